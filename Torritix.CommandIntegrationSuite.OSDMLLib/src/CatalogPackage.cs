/*
 * Holds one catalog entry: its name, the driver library manifest, the cab driver details, and the
 * driver packages built from them. Every member is a plain property over a backing field.
 */
using Torritix.CommandIntegrationSuite.OSDLib;
using System.Collections.Generic;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class CatalogPackage
    {
        /// <summary>
        /// All three fields start as new empty objects, so callers can add items without a null
        /// check unless a setter later assigns null.
        /// </summary>
        private DriverLibraryManifest _cabManifest = new DriverLibraryManifest();
        private List<CabDriverInformation> _cabDriverInfo = new List<CabDriverInformation>();
        private List<DriverPackage> _dvrPackage = new List<DriverPackage>();

        public string Name { get; set; }

        public DriverLibraryManifest LibraryManifest
        {
            get { return _cabManifest; }
            set { _cabManifest = value; }
        }

        public List<CabDriverInformation> CabDriverInfo
        {
            get { return _cabDriverInfo; }
            set { _cabDriverInfo = value; }
        }

        public List<DriverPackage> DriverPackage
        {
            get { return _dvrPackage; }
            set { _dvrPackage = value; }
        }
    }
}
