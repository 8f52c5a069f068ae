using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torritix.Common;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    /// <summary>
    /// The manifest (ManifestFileName) inside a driver library CAB or DUP: the library version and
    /// release, and the systems and operating systems whose drivers it holds.
    /// </summary>
    [XmlRoot("DriverLibraryManifest")]
    public class DriverLibraryManifest : XmlSerialized
    {
        public DriverLibraryManifest()
        {
            systemComponent = new List<SystemComponent>();
        }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string ReleaseID { get; set; }

        [XmlAttribute]
        public string Timestamp { get; set; }

        [XmlAttribute]
        public string ApplicationVersion { get; set; }

        [XmlElement("SystemComponent")]
        public List<SystemComponent> systemComponent { get; set; }

        /// <summary>The library file the manifest was read from (set by the reader).</summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>Where the library's content is copied for its packages (set by the reader).</summary>
        [XmlIgnore]
        public string ContentDestinationPath { get; set; }
    }

    /// <summary>A system (model) of the driver library.</summary>
    public class SystemComponent
    {
        public SystemComponent()
        {
            OperatingSystems = new List<SystemOS>();
        }

        [XmlAttribute]
        public string SystemID { get; set; }

        [XmlAttribute]
        public string Model { get; set; }

        [XmlAttribute]
        public string LOB { get; set; }

        [XmlElement("OperatingSystem")]
        public List<SystemOS> OperatingSystems { get; set; }
    }

    /// <summary>
    /// An operating system of a system component. Type is "win" for Windows drivers and "winpe" for
    /// WinPE drivers; Version is the OS version (6.1, 10.0) or, in older libraries, the WinPE version
    /// (3.0, 4.0, 5.0).
    /// </summary>
    public class SystemOS
    {
        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string OSArchitecture { get; set; }

        [XmlIgnore]
        public string OSMajorVersion
        {
            get { return VersionPart(0); }
        }

        [XmlIgnore]
        public string OSMinorVersion
        {
            get { return VersionPart(1); }
        }

        [XmlIgnore]
        public bool ContainsWinPE3xDrivers
        {
            get { return IsWinPE(3, 1); }
        }

        [XmlIgnore]
        public bool ContainsWinPE4xDrivers
        {
            get { return IsWinPE(4, 2); }
        }

        [XmlIgnore]
        public bool ContainsWinPE5xDrivers
        {
            get { return IsWinPE(5, 3); }
        }

        private string VersionPart(int index)
        {
            string[] parts = (Version ?? string.Empty).Split('.');
            return parts.Length > index ? parts[index] : "0";
        }

        /// <summary>WinPE n.x is tagged n.0 (legacy) or 6.minor.</summary>
        private bool IsWinPE(int legacyMajor, int minor)
        {
            Version version;
            if (!System.Version.TryParse(Version, out version))
            {
                return false;
            }
            return version.Major == legacyMajor || (version.Major == 6 && version.Minor == minor);
        }
    }
}
