using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// Describes EDITOR element
    /// </summary>
    public class EDITOR
    {
        [XmlAttribute("NAME")]
        public string NAME { get; set; }
        [XmlAttribute("VERSION")]
        public string VERSION { get; set; }
    }

    /// <summary>
    /// Describes REGISTRY_ENTRIES element: one ATTRIBUTE element per BIOS attribute.
    /// </summary>
    public class RegistryEntries
    {
        [XmlElement("ATTRIBUTE")]
        public List<BiosAttribute> Attribute { get; set; }
    }

    /// <summary>
    /// Describes ATTRIBUTE element: a BIOS attribute, its numeric ID (the AttributeIDMap value),
    /// its name on the client and, for an enumeration, its values.
    /// </summary>
    public class BiosAttribute
    {
        [XmlAttribute("ID")]
        public string AttributeID { get; set; }
        [XmlAttribute("NAME")]
        public string AttributeName { get; set; }
        /// <summary>
        /// CIM_BIOSEnumeration, CIM_BIOSInteger, CIM_BIOSString or CIM_BIOSPassword.
        /// </summary>
        [XmlAttribute("TYPE")]
        public string AttributeType { get; set; }
        [XmlElement("DISPLAY_NAME")]
        public string DisplayName { get; set; }
        [XmlElement("LEGACY_ONLY")]
        public string LegacyOnly { get; set; }
        [XmlElement("HELP_TEXT")]
        public string HelpText { get; set; }
        /// <summary>
        /// "[minimum,maximum,step]" of an integer attribute.
        /// </summary>
        [XmlElement("REFERENCE_INTEGER_RANGE")]
        public string ReferenceIntegerRange { get; set; }
        [XmlElement("REFERENCE_DEFAULT")]
        public string ReferenceDefault { get; set; }
        [XmlElement("RESTRICTIONS")]
        public string Restrictions { get; set; }
        [XmlElement("VALUE")]
        public List<AttributeValue> AttributeValues { get; set; }
    }

    /// <summary>
    /// Describes VALUE element: one value of an enumeration attribute.
    /// </summary>
    public class AttributeValue
    {
        [XmlAttribute("ID")]
        public string ValueID { get; set; }
        [XmlAttribute("NAME")]
        public string ValueName { get; set; }
        [XmlAttribute("DISPLAY_NAME")]
        public string ValueDisplayName { get; set; }
    }
}
