/*
 * Describes an SCCM package to create on a server: credentials, name, version, description and
 * source path, plus an optional program.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmPackageData {
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }
        public string PackageName { get; set; }
        public string PackageVersion { get; set; }
        public string PackageDescription { get; set; }
        public string PackageSourcePath { get; set; }
        /// <summary>
        /// Selects whether a program is created; the Program fields below hold its command line,
        /// its disk space with unit, and its duration, all as strings.
        /// </summary>
        public bool DoCreateProgram { get; set; }
        public string ProgramName { get; set; }
        public string ProgramDescription { get; set; }
        public string ProgramCommandLine { get; set; }
        public string ProgramDiskSpace { get; set; }
        public string ProgramDiskSpaceUnit { get; set; }
        public string ProgramDuration { get; set; }
    }
}
