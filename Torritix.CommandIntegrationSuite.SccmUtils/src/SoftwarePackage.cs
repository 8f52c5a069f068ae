using System;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// A software package of the suite as it is built from an installer and published to
    /// Configuration Manager: its name, version, installer, program command line and source folder.
    /// </summary>
    public class SoftwarePackage : ICloneable
    {
        protected Version _VersionInfo;

        /// <summary>
        /// Creates an empty package.
        /// </summary>
        public SoftwarePackage()
        {
        }

        /// <summary>
        /// Creates a package for the installer at the given path.
        /// </summary>
        /// <param name="pathToExe">Path of the installer the package is built from</param>
        public SoftwarePackage(string pathToExe)
        {
            this.pathToExe = pathToExe;
        }

        /// <summary>
        /// Creates a package of a version whose files are at the given source path.
        /// </summary>
        /// <param name="version">Version of the package; text that is no version leaves it unset</param>
        /// <param name="pkgSourcePath">Source folder of the package</param>
        public SoftwarePackage(string version, string pkgSourcePath)
        {
            Version.TryParse(version, out _VersionInfo);
            PkgSourcePath = pkgSourcePath;
        }

        /// <summary>
        /// Name of the package in Configuration Manager
        /// </summary>
        public virtual string PackageName { get; set; }

        /// <summary>
        /// Name that tells this package apart from its other versions
        /// </summary>
        public virtual string UniquePackageName { get; set; }

        /// <summary>
        /// Version of the package
        /// </summary>
        public Version VersionInfo
        {
            get { return _VersionInfo; }
            set { _VersionInfo = value; }
        }

        /// <summary>
        /// Source folder of the package's files
        /// </summary>
        public string PkgSourcePath { get; set; }

        /// <summary>
        /// Path of the installer the package is built from
        /// </summary>
        public string pathToExe { get; set; }

        /// <summary>
        /// Command line of the package's program
        /// </summary>
        public string CommandLineToLaunch { get; set; }

        /// <summary>
        /// Folder the package's source folder is made in (on the site share or one the user chose)
        /// </summary>
        public string PackageFolderPath { get; set; }

        /// <summary>
        /// Whether the user asked for the package's hardware inventory MOF to be imported
        /// </summary>
        public bool MofFileImportCheckedStatus { get; set; }

        /// <summary>
        /// Whether the hardware inventory MOF was imported
        /// </summary>
        public bool MofFileImportStatus { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
