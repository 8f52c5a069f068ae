/*
 * Two plain property-bag classes that describe a driver library and a driver pack. Their
 * DisplayName and Browsable attributes set how components that read properties through
 * TypeDescriptor, such as a PropertyGrid or a bound grid, label or hide each property.
 * DriverLibraryData adds line of business, cab file name and two size fields to the members the
 * two classes share. Every string field starts empty except the release date, which is later
 * parsed back with Convert.ToDateTime when the lists are filtered by date.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Torritix.CommandIntegrationSuite.OSDMLLib;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    /// <summary>
    /// One row of the driver library list. The Filter class matches on OS, Architecture and LOB
    /// without regard to case, and on the calendar day of ReleaseDate.
    /// </summary>
    public class DriverLibraryData
    {
        private string _OperatingSystem = string.Empty;
        private string _Architecture = string.Empty;
        private string _LOB = string.Empty;
        private string _Model = string.Empty; 
        /// <summary>
        /// Defaults to the current local time formatted in the current culture. A record whose date
        /// is never set therefore still parses in the date filter and counts as released on the day
        /// it was created.
        /// </summary>
        private string _ReleaseDate = System.DateTime.Now.ToString();
        private string _Version = string.Empty;
        private string _ReleaseID = string.Empty;
        private string _CABFileName = string.Empty;
        /// <summary>
        /// Each instance gets its own DriverPackageInformation, so PackageInfo is not null unless a
        /// caller assigns null.
        /// </summary>
        private OSDMLLib.DriverPackageInformation _PackageInfo = new DriverPackageInformation();
        private string _DriverPackSize = string.Empty;
        /// <summary>
        /// Raw byte count kept beside the Size text. Nothing here keeps the two in step, so a
        /// caller that changes one must set the other too.
        /// </summary>
        private long _DriverPackSizeNotFormatted = 0;

        public DriverLibraryData()
        {
        }

        [DisplayName("Operating System")]
        public string OS
        {
            set { _OperatingSystem = value; }
            get { return _OperatingSystem; }
        }

        [DisplayName("Architecture")]
        public string Architecture
        {
            set { _Architecture = value; }
            get { return _Architecture; }
        }

        [DisplayName("LOB")]
        public string LOB
        {
            set { _LOB = value; }
            get { return _LOB; }
        }

        [DisplayName("Model")]
        public string Model
        {
            set { _Model = value; }
            get { return _Model; }
        }

        [DisplayName("Release Date")]
        public string ReleaseDate
        {
            set { _ReleaseDate = value; }
            get { return _ReleaseDate; }
        }

        [DisplayName("Version")]
        public string Version
        {
            set { _Version = value; }
            get { return _Version; }
        }

        /// <summary>
        /// An empty display name gives this column no caption in views that use the attribute.
        /// </summary>
        [DisplayName("")]
        public string ReleaseID
        {
            set { _ReleaseID = value; }
            get { return _ReleaseID; }
        }

        [DisplayName("Driver Library Name")]
        public string CABFileName
        {
            set { _CABFileName = value; }
            get { return _CABFileName; }
        }

        [Browsable(false)]
        public OSDMLLib.DriverPackageInformation PackageInfo
        {
            set { _PackageInfo = value; }
            get { return _PackageInfo; }
        }


        /// <summary>
        /// Display text only. The numeric value lives in SizeNotFormatted.
        /// </summary>
        [DisplayName("Size")]
        public string Size
        {
            set { _DriverPackSize = value; }
            get { return _DriverPackSize; }
        }

        [DisplayName("SizeNotFormatted")]
        public long SizeNotFormatted
        {
            set { _DriverPackSizeNotFormatted = value; }
            get { return _DriverPackSizeNotFormatted; }
        }
    }

    /// <summary>
    /// Holds the same members as DriverLibraryData minus LOB, CABFileName and the size fields. It
    /// shares no base class with it, so a change to a common property must be made in both.
    /// </summary>
    public class DriverPackData
    {
        private string _OperatingSystem = string.Empty;
        private string _Architecture = string.Empty;
        private string _Model = string.Empty;
        /// <summary>
        /// Same default as the library record: the creation time as current-culture text.
        /// </summary>
        private string _ReleaseDate = System.DateTime.Now.ToString();
        private string _Version = string.Empty;
        private string _ReleaseID = string.Empty;
        private OSDMLLib.DriverPackageInformation _PackageInfo = new DriverPackageInformation(); 

        public DriverPackData()
        {
        }
            
        [DisplayName("Operating System")]
        public string OS
        {
            set { _OperatingSystem = value; }
            get { return _OperatingSystem; }
        }

        [DisplayName("Architecture")]
        public string Architecture
        {
            set { _Architecture = value; }
            get { return _Architecture; }
        }

        [DisplayName("Model")]
        public string Model
        {
            set { _Model = value; }
            get { return _Model; }
        }

        [DisplayName("Release Date")]
        public string ReleaseDate
        {
            set { _ReleaseDate = value; }
            get { return _ReleaseDate; }
        }

        [DisplayName("Version")]
        public string Version
        {
            set { _Version = value; }
            get { return _Version; }
        }

        [DisplayName("")]
        public string ReleaseID
        {
            set { _ReleaseID = value; }
            get { return _ReleaseID; }
        }
        
        /// <summary>
        /// Hidden from browsing for the same reason as in DriverLibraryData.
        /// </summary>
        [Browsable(false)]
        public OSDMLLib.DriverPackageInformation PackageInfo
        {
            set { _PackageInfo = value; }
            get { return _PackageInfo; }
        }
    }
}
