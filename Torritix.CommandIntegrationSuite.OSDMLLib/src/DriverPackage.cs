using System.Collections.Generic;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>
    /// A ConfigMgr driver package made from a driver library: the drivers of one system (Platform),
    /// operating system (OSType) and architecture. PackageRootPaths are the library folders the
    /// package takes its drivers from, relative to the library's content folder.
    /// </summary>
    public class DriverPackage
    {
        public DriverPackage()
        {
            PackageRootPaths = new List<string>();
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public string Architecture { get; set; }

        public string Platform { get; set; }

        public string OSType { get; set; }

        /// <summary>The package's own source folder on the site share.</summary>
        public string PackageSourcePath { get; set; }

        public List<string> PackageRootPaths { get; set; }

        public List<string> SystemCabDriverInfFiles { get; set; }

        public List<string> SystemCabDriverOemFiles { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
