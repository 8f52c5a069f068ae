/*
 * Holds the descriptive data for one Windows PE library entry as a plain property bag. Its
 * attributes shape how a property grid shows it: DisplayName sets the captions and
 * Browsable(false) hides OSVersion and PackageInfo. Every string field starts empty except the
 * release date, and the package information starts as a new object. As a result, no getter returns
 * null unless a caller assigns null.
 */
using Torritix.CommandIntegrationSuite.OSDMLLib;
using System;
using System.ComponentModel;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    /// <summary>
    /// WinPE Utility Class
    /// </summary>
    public class WinPELibraryData
    {
        #region Members

        private string _OperatingSystem = string.Empty;
        private string _OSVersion = string.Empty;
        private string _Architecture = string.Empty;
        /// <summary>
        /// This is the local creation time formatted with the current culture, so the text varies
        /// with regional settings. Because it is stored as a string, any sorting compares text and
        /// not dates.
        /// </summary>
        private string _ReleaseDate = DateTime.Now.ToString();
        private string _WinPEVersion = string.Empty;
        private string _Version = string.Empty;
        private string _ReleaseID = string.Empty;
        /// <summary>
        /// Each instance gets its own DriverPackageInformation, so changing one entry's package
        /// information does not affect another entry.
        /// </summary>
        private DriverPackageInformation _PackageInfo = new DriverPackageInformation();

        #endregion

        #region Properties

        /// <summary>
        /// In a property grid the caption shows as "Operating System", while code still refers to
        /// the property as OS.
        /// </summary>
        [DisplayName("Operating System")]
        public string OS
        {
            get { return (_OperatingSystem); }
            set { _OperatingSystem = value; }
        }

        [Browsable(false)]
        public string OSVersion
        {
            get { return (_OSVersion); }
            set { _OSVersion = value; }
        }

        [DisplayName("Architecture")]
        public string Architecture
        {
            get { return (_Architecture); }
            set { _Architecture = value; }
        }

        [DisplayName("Release Date")]
        public string ReleaseDate
        {
            get { return (_ReleaseDate); }
            set { _ReleaseDate = value; }
        }

        [DisplayName("Windows PE Version")]
        public string WinPEVersion
        {
            get { return (_WinPEVersion); }
            set { _WinPEVersion = value; }
        }

        [DisplayName("Version")]
        public string Version
        {
            get { return (_Version); }
            set { _Version = value; }
        }

        /// <summary>
        /// An empty DisplayName equals DisplayNameAttribute.Default, so the property descriptor
        /// falls back to the property name ReleaseID as the caption.
        /// </summary>
        [DisplayName("")]
        public string ReleaseID
        {
            get { return (_ReleaseID); }
            set { _ReleaseID = value; }
        }

        [Browsable(false)]
        public DriverPackageInformation PackageInfo
        {
            get { return (_PackageInfo); }
            set { _PackageInfo = value; }
        }

        #endregion
    }
}
