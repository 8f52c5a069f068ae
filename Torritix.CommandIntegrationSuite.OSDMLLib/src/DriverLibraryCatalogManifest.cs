using System.Collections.Generic;
using System.Xml.Serialization;
using Torritix.Common;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>
    /// The driver library catalog (the manifest inside the catalog CAB, or a local XML catalog): the
    /// location the libraries are downloaded from and one entry per driver library.
    /// </summary>
    [XmlRoot("DriverLibraryCatalogManifest")]
    public class DriverLibraryCatalogManifest : XmlSerialized
    {
        public DriverLibraryCatalogManifest()
        {
            DriverPackages = new List<DriverPackageInfo>();
        }

        [XmlAttribute]
        public string BaseLocation { get; set; }

        [XmlElement("DriverPackage")]
        public List<DriverPackageInfo> DriverPackages { get; set; }

        /// <summary>The file the catalog was read from (set by the reader).</summary>
        [XmlIgnore]
        public string FilePath { get; set; }
    }

    /// <summary>A driver library of the catalog; Path is relative to the catalog's BaseLocation.</summary>
    public class DriverPackageInfo
    {
        [XmlAttribute]
        public string DriverPackageType { get; set; }

        [XmlAttribute]
        public string Path { get; set; }

        [XmlAttribute]
        public string TorritixVersion { get; set; }

        [XmlAttribute]
        public string ReleaseID { get; set; }

        [XmlAttribute]
        public string ReleaseDate { get; set; }

        [XmlAttribute]
        public long Size { get; set; }

        public SupportedOperatingSystems SupportedOperatingSystems { get; set; }

        public SupportedSystems SupportedSystems { get; set; }

        /// <summary>The download location (BaseLocation + Path), set from the catalog.</summary>
        [XmlIgnore]
        public string FilePath { get; set; }
    }

    public class SupportedOperatingSystems
    {
        public SupportedOperatingSystems()
        {
            OSs = new List<PackageOS>();
        }

        [XmlElement("OperatingSystem")]
        public List<PackageOS> OSs { get; set; }
    }

    public class PackageOS
    {
        [XmlAttribute]
        public string MajorVersion { get; set; }

        [XmlAttribute]
        public string MinorVersion { get; set; }

        [XmlAttribute]
        public string OsDisplayName { get; set; }

        [XmlAttribute]
        public string OSVersion { get; set; }

        [XmlAttribute]
        public string OsArchitecture { get; set; }
    }

    public class SupportedSystems
    {
        public SupportedSystems()
        {
            Brands = new List<Brand>();
        }

        [XmlElement("Brand")]
        public List<Brand> Brands { get; set; }
    }

    public class Brand
    {
        public Brand()
        {
            Models = new List<Model>();
        }

        [XmlAttribute]
        public string BrandDisplayName { get; set; }

        [XmlElement("Model")]
        public List<Model> Models { get; set; }
    }

    public class Model
    {
        [XmlAttribute]
        public string SmBiosName { get; set; }

        [XmlAttribute]
        public string SystemID { get; set; }
    }
}
