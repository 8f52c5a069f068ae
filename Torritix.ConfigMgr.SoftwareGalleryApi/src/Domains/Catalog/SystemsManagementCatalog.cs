/*
 * Maps the root element of a catalog XML document in the given namespace for deserialization,
 * collecting each SoftwareDistributionPackage child into one application entry.
 */
using System.Xml.Serialization;
using Torritix.Common;
using ServiceContracts.Sccm;

namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog
{
    [XmlRoot(Namespace = "http://schemas.microsoft.com/sms/2005/04/CorporatePublishing/SystemsManagementCatalog.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://schemas.microsoft.com/sms/2005/04/CorporatePublishing/SystemsManagementCatalog.xsd")]
    public class SystemsManagementCatalog : XmlSerialized
    {
        [XmlElement("SoftwareDistributionPackage")]
        public SystemsManagementCatalogApplication[] Applications { get; set; }
    }
}
