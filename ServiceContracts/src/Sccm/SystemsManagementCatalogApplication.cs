using System;
using System.Xml.Serialization;

namespace ServiceContracts.Sccm {
    /// <summary>
    /// One software distribution package of a systems-management catalog: its properties, localized
    /// text, installable item and applicability rules, read from the catalog XML.
    /// </summary>
    public class SystemsManagementCatalogApplication {
        public CatalogProperties Properties { get; set; }
        public CatalogLocalizedProperties LocalizedProperties { get; set; }
        public InstallableItemApplicabilityRulesIsInstallable IsInstallable { get; set; }
        public CatalogInstallableItem InstallableItem { get; set; }
        public CatalogSupersededPackages SupersededPackages { get; set; }
    }

    public class CatalogProperties {
        [XmlAttribute] public string PackageId { get; set; }
        [XmlAttribute] public string ConfigMgrAppId { get; set; }
        [XmlAttribute] public string PublicationState { get; set; }
        [XmlAttribute] public DateTime CreationDate { get; set; }
        public string VendorName { get; set; }
        public string MoreInfoUrl { get; set; }
    }

    public class CatalogLocalizedProperties {
        public string Language { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public string Description { get; set; }
        public string Architecture { get; set; }
    }

    public class CatalogInstallableItem {
        [XmlAttribute] public string Id { get; set; }
        public InstallableItemApplicabilityRules ApplicabilityRules { get; set; }
        public CatalogCommandLineInstallerData CommandLineInstallerData { get; set; }
        public CatalogOriginFile OriginFile { get; set; }
    }

    public class InstallableItemApplicabilityRules {
        public InstallableItemApplicabilityRulesMetadata Metadata { get; set; }
        public InstallableItemApplicabilityRulesIsInstalled IsInstalled { get; set; }
        public InstallableItemApplicabilityRulesIsInstallable IsInstallable { get; set; }
    }

    public class InstallableItemApplicabilityRulesMetadata {
        public MsiApplicationMetadata MsiApplicationMetadata { get; set; }
    }

    public class MsiApplicationMetadata {
        [XmlAttribute] public string ProductCode { get; set; }
    }

    public class InstallableItemApplicabilityRulesIsInstalled {
    }

    public class InstallableItemApplicabilityRulesIsInstallable {
        [XmlAttribute] public string ProductVersion { get; set; }
        public And And { get; set; }
    }

    public class CatalogCommandLineInstallerData {
        [XmlAttribute] public string Program { get; set; }
        [XmlAttribute] public string Arguments { get; set; }
    }

    public class CatalogOriginFile {
        [XmlAttribute] public string FileName { get; set; }
        [XmlAttribute] public string DirectoryPath { get; set; }
        [XmlAttribute] public string OriginUri { get; set; }
        [XmlAttribute] public long Size { get; set; }
    }

    public class CatalogSupersededPackages {
        [XmlElement("PackageId")] public string[] PackageId { get; set; }
    }

    /// <summary>
    /// All of its rules must hold: alternatives of platforms, a platform, a Windows version or a WMI query.
    /// </summary>
    public class And {
        [XmlElement("Or", typeof(AndOr))]
        [XmlElement("And", typeof(AndOrAnd))]
        [XmlElement("WindowsVersion", typeof(WindowsVersion))]
        [XmlElement("WmiQuery", typeof(WmiQuery))]
        public object[] Items { get; set; }
    }

    /// <summary>
    /// One of its platforms must hold.
    /// </summary>
    public class AndOr {
        [XmlElement("And")] public AndOrAnd[] And { get; set; }
    }

    /// <summary>
    /// A platform: a Windows version on a processor architecture.
    /// </summary>
    public class AndOrAnd {
        public WindowsVersion WindowsVersion { get; set; }
        public Processor Processor { get; set; }
    }

    /// <summary>
    /// Comparison is the name of the operation against the version: EqualTo, GreaterThan,
    /// GreaterThanOrEqualTo, LessThan or LessThanOrEqualTo.
    /// </summary>
    public class WindowsVersion {
        [XmlAttribute] public string Comparison { get; set; }
        [XmlAttribute] public byte MajorVersion { get; set; }
        [XmlAttribute] public byte MinorVersion { get; set; }
    }

    /// <summary>
    /// Architecture holds the processor architecture code (0 x86, 9 x64, ...).
    /// </summary>
    public class Processor {
        [XmlAttribute] public ushort Architecture { get; set; }
    }

    public class WmiQuery {
        [XmlAttribute] public string Namespace { get; set; }
        [XmlAttribute] public string Class { get; set; }
        [XmlAttribute] public string Property { get; set; }
        [XmlAttribute] public string WhereClause { get; set; }
    }
}
