using Torritix.CommandIntegrationSuite.SccmUtils.Exceptions;
using static Torritix.CommandIntegrationSuite.SccmUtils.Globals;
using Torritix.CommandIntegrationSuite.SccmUtils.Logger;
using Torritix.CommandIntegrationSuite.SccmUtils.SoftwarePackages;
using Torritix.CommandIntegrationSuite.SccmUtils.Utils;
using System.IO;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Represents a CCTK install package
    /// </summary>
    public class CCTKPackage : SoftwarePackage, System.ICloneable
    {
        #region Overridden properties
        /// <summary>
        /// Returns the package's unique name
        /// </summary>
        public override string UniquePackageName => "Configuration Package " + _VersionInfo?.ToString();

        /// <summary>
        /// Returns the package's name
        /// </summary>
        public override string PackageName => "Configuration Package";
        #endregion


        /// <summary>
        /// Creates a new CCTK Package
        /// </summary>
        /// <param name="PVersion">Version of the package</param>
        /// <param name="PacakgeSourcePath">UNC path where CCTK was placed</param>
        public CCTKPackage(string PVersion, string PacakgeSourcePath)
            : base(PVersion, PacakgeSourcePath)
        {
        }
        /// <summary>
        /// Creates a new CCTK Package
        /// </summary>
        public CCTKPackage()
        {
        }
        /// <summary>
        /// Populates an object with the data contained in an MSI
        /// </summary>
        /// <param name="Msi">An MSI</param>
        public void PopulateFromMsiInfo(MsiInfo Msi)
        {
            // The source folder is built from the MSI version, so each version gets its own
            // subfolder under OSDPackageFolderPath, e.g. version 4.0.1 gives
            // OSDPackageFolderPath\4.0.1\CCTK.
            PkgSourcePath = Path.Combine(OSDPackageFolderPath, Msi.VersionInfo.ToString());
            // The fixed CCTK folder is appended after the version folder, so changing this order
            // changes where the package source is expected.
            PkgSourcePath = Path.Combine(PkgSourcePath, "CCTK");
            // UniquePackageName reads _VersionInfo, so after this call it becomes "Configuration
            // Package " followed by the MSI version.
            _VersionInfo = Msi.VersionInfo;
        }
    }
}
