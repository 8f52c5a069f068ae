/*
 * Holds the fixed names, descriptions, file names and program settings for the EMA deployment
 * package and the EMAConfig package in ConfigMgr. The disk space, its unit and the program
 * duration are stored as strings, not numbers.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects {
    internal static class VProAmtConfigMgrEMAPackageConstants {
        internal const string TorritixPackageFolderName = "Torritix vPro-AMT EMA Deployment";

        /// <summary>
        /// The task sequence code uses this same text as the EMAConfig package base name when it
        /// builds versioned package names.
        /// </summary>
        internal const string EMAConfigPackageName = "vPro-AMT EMAConfig Package";
        internal const string EMAConfigPackageDescriptionFormat = "Package used to execute EMAConfigTool for AMT client discovery.";

        internal const string EMAPackageName = "EMA";
        internal const string EMAPackageDescriptionFormat = "Package used to execute EMA Agent Files for AMT client discovery and configuration. ";
        /// <summary>
        /// This is a verbatim literal, so the backslashes are path separators, not escape
        /// sequences.
        /// </summary>
        internal const string EMAPackagePartialSourcePath = @"OSD\lib\Packages\Deployment\Torritix\Client";
        internal const string EMAAgentFileName = "EmaAgent.exe";
        internal const string EMAAgentPolicName = "EmaAgent.msh";
        internal const string EMAConfigTool = "EMAConfigTool.exe";
        internal const string ProgramName = "EMA Program";
        internal const string ProgramDescription = "Program used to distribute the EMA Agent executable required by AMT client discovery and configuration.";
        internal const bool DoCreateProgram = true;
        internal const string ProgramCommandline = "EmaAgent.exe /?";
        internal const string ProgramDiskSpace = "20";
        internal const string ProgramDiskSpaceUnit = "MB";
        internal const string ProgramDuration = "120";
    }
}
