using Torritix.Common;
using System.Xml.Serialization;

namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// Describes REGISTRY structure
    /// </summary>
    [XmlRoot("REGISTRY")]
    public class BiosAttributeRegistryXml : XmlSerialized
    {
        /// <summary>
        /// Gets or sets the registry declaration.
        /// </summary>
        /// <value>
        /// The registry declaration.
        /// </value>
        [XmlElement("REGISTRY_DECLARATION")]
        public RegistryDeclaration RegistryDeclaration { get; set; }

        /// <summary>
        /// Gets or sets the registry entries.
        /// </summary>
        /// <value>
        /// The registry entries.
        /// </value>
        [XmlElement("REGISTRY_ENTRIES")]
        public RegistryEntries RegistryEntries { get; set; }
    }

    /// <summary>
    /// Describes RegistryDeclaration element
    /// </summary>
    public class RegistryDeclaration
    {
        /// <summary>
        /// Gets or sets the identification.
        /// </summary>
        /// <value>
        /// The identification.
        /// </value>
        [XmlElement("IDENTIFICATION")]
        public IDENTIFICATION Identification { get; set; }
        /// <summary>
        /// Element and attribute names must match the file exactly, including case; an element that
        /// is absent leaves its property null.
        /// </summary>
        [XmlElement("SPECIFICATION")]
        public SPECIFICATION Specification { get; set; }
        [XmlElement("CIM_SCHEMA")]
        public CIM_SCHEMA Cim_Schema { get; set; }
        [XmlElement("OWNING_ENTITY")]
        public OWNING_ENTITY Owning_Entity { get; set; }
        [XmlElement("EDITOR")]
        public EDITOR Editor { get; set; }
        /// <summary>
        /// This takes the element's text content, not an attribute.
        /// </summary>
        [XmlElement("DESCRIPTION")]
        public string DESCRIPTION { get; set; }
    }

    /// <summary>
    /// Describes IDENTIFICATION element
    /// </summary>
    public class IDENTIFICATION
    {
        /// <summary>
        /// Gets or sets the LANGUAGE.
        /// </summary>
        /// <value>
        /// The LANGUAGE.
        /// </value>
        [XmlAttribute("LANGUAGE")]
        public string LANGUAGE { get; set; }
        /// <summary>
        /// These are attributes on the IDENTIFICATION element, not child elements.
        /// </summary>
        [XmlAttribute("VERSION")]
        public string VERSION { get; set; }
        [XmlAttribute("NAME")]
        public string NAME { get; set; }
    }

    /// <summary>
    /// Describes SPECIFICATION element
    /// </summary>
    public class SPECIFICATION
    {
        [XmlAttribute("VERSION")]
        public string VERSION { get; set; }
        [XmlAttribute("NAME")]
        public string NAME { get; set; }
    }

    /// <summary>
    /// Describes CIM_SCHEMA element
    /// </summary>
    public class CIM_SCHEMA
    {
        [XmlAttribute("VERSION")]
        public string VERSION { get; set; }
    }

    /// <summary>
    /// Describes OWNING_ENTITY element
    /// </summary>
    public class OWNING_ENTITY
    {
        [XmlAttribute("NAME")]
        public string NAME { get; set; }
    }
}
