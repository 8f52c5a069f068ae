/*
 * Supplies fixed names, descriptions and settings for a deployment package, its program and three
 * task sequences that run ACUConfig to discover, configure or unconfigure AMT clients. Each
 * description format string holds one composite-format placeholder, {0}, which takes an Intel SCS
 * version text.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    internal static class VProAmtConfigMgrPackageConstants
    {
        internal const string TorritixPackageFolderName = "Torritix vPro-AMT Deployment";

        internal const string AcuConfigPackageName = "vPro-AMT ACUConfig Package";
        internal const string AcuConfigPackageDescriptionFormat = "Package used to execute ACUConfig for AMT client discovery and configuration. (This version corresponds to Intel SCS {0}.)";
        /// <summary>
        /// Verbatim literal, so the backslashes stay path separators rather than escape sequences.
        /// </summary>
        internal const string AcuConfigPackagePartialSourcePath = @"OSD\lib\Packages\Deployment\Torritix\Client";
        internal const string AcuConfigExeFileName = "ACUConfig.exe";

        internal const string ProgramName = "vPro-AMT ACUConfig Package Program";
        internal const string ProgramDescription = "Program used to distribute the ACUConfig executable required by AMT client discovery and configuration.";
        internal const bool DoCreateProgram = true;
        internal const string ProgramCommandline = "ACUConfig.exe /?";
        /// <summary>
        /// Disk space is kept as text, and its unit is stored separately in ProgramDiskSpaceUnit,
        /// so "20" with "MB" means 20 megabytes.
        /// </summary>
        internal const string ProgramDiskSpace = "20";
        internal const string ProgramDiskSpaceUnit = "MB";
        internal const string ProgramDuration = "120";
    }

    public enum VProAmtConfigMgrTaskSequenceTypes
    {
        /// <summary>
        /// Implicit values are 0, 1 and 2 for Discover, Configure and Unconfigure.
        /// </summary>
        Discover,
        Configure,
        Unconfigure,
        /// <summary>
        /// Both aliases reuse existing values, 1 and 2, so they compare equal to Configure and
        /// Unconfigure, and ToString on such a value may return either name.
        /// </summary>
        ConfigureAmtClient = Configure,
        UnconfigureAmtClient = Unconfigure
    }

    internal static class VProAmtConfigMgrTaskSequencesConstants
    {
        internal const string TorritixTaskSequenceFolderName = "Torritix vPro-AMT Task Sequences";
        internal const string DiscoverTaskSequenceName = "vPro-AMT Discover Client";
        internal const string DiscoverTaskSequenceDescriptionFormat = "Task sequence used to discover AMT clients. (This version corresponds to Intel SCS {0}.)";
        internal const string ConfigureTaskSequenceName = "vPro-AMT Configure Client";
        internal const string ConfigureTaskSequenceDescriptionFormat = "Task sequence used to configure AMT clients. (This version corresponds to Intel SCS {0}.)";
        internal const string UnconfigureTaskSequenceName = "vPro-AMT Unconfigure Client";
        internal const string UnconfigureTaskSequenceDescriptionFormat = "Task sequence used to unconfigure AMT clients. (This version corresponds to Intel SCS {0}.)";
    }
}
