/*
 * Pairs a download location with a list of driver package entries. Both start non-null, as an
 * empty string and an empty list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class DriverLibraryProcessingInfo
    {
        private string _downloadLocation = string.Empty;
        private List<DriverPackageInformation> _librariesList = new List<DriverPackageInformation>();

        public DriverLibraryProcessingInfo()
        {
            
        }

        public string DownloadLocation
        {
            get
            {
                return _downloadLocation;
            }
            set
            {
                _downloadLocation = value;
            }
        }

        public List<DriverPackageInformation> LibrariesList
        {
            get
            {
                return _librariesList;
            }
            // The setter replaces the whole list and accepts null, which removes the non-null
            // default.
            set
            {
                _librariesList = value;
            }
        }
    }
}
