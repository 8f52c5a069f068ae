/*
 * Describes for XmlSerializer the XML layout of a BIOS attribute catalog. It has a
 * biosAttributeConfig root with a schemaVersion attribute and repeated biosAttribute elements
 * directly beneath it. Each of those elements gives a category, name, display name, input type,
 * optional length and range limits, and possible values. The quoted names fix the XML, so
 * properties can be renamed freely, but changing a quoted name changes which XML matches.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Torritix.Common;

namespace Torritix.Command.vProOutOfBand.Defs
{
    [XmlRoot("biosAttributeConfig")]
    public class BiosAttributeConfigXml : XmlSerialized
    {
        [XmlAttribute("schemaVersion")]
        public string SchemaVersion { get; set; }

        [XmlElement("biosAttribute")]
        public List<BiosAttribute> BiosAttributes { get; set; }
    }
    
    public class BiosAttribute
    {
        public BiosAttribute()
        {
            Category = BiosCategoryType.General;
        }

        [XmlElement("category")]
        public BiosCategoryType Category { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("displayName")]
        public string DisplayName { get; set; }

        [XmlElement("inputType")]
        public BiosInputType InputType { get; set; }

        [XmlElement("valueLength")]
        public ValueLength ValueLength { get; set; }
        
        [XmlElement("valueRange")]
        public ValueRange ValueRange { get; set; }

        [XmlElement("possibleValues")]
        public BiosAttributeValueList BiosAttributePossibleValues { get; set; }
    }

    public class ValueLength
    {
        [XmlElement("min")]
        public int Min { get; set; }
        
        [XmlElement("max")]
        public int Max { get; set; }
    }

    public class ValueRange
    {
        /// <summary>
        /// XmlSerializer runs this constructor before reading, so omitted elements keep these
        /// values. DefaultValue copies Min only here, so XML with min 5 and no default attribute
        /// leaves DefaultValue at 0.
        /// </summary>
        public ValueRange()
        {
            Min = 0;
            Max = int.MaxValue;
            Step = 1;
            DefaultValue = Min;
        }

        [XmlAttribute("default")]
        public int DefaultValue { get; set; }
        
        [XmlElement("min")]
        public int Min { get; set; }
        
        [XmlElement("max")]
        public int Max { get; set; }
        
        [XmlElement("step")]
        public int Step { get; set; }
    }

    public class BiosAttributeValueList
    {
        [XmlElement("value")]
        public List<BiosAttributeValue> Value { get; set; }
    }

    public class BiosAttributeValue
    {
        /// <summary>
        /// The default attribute is read as xs:boolean text such as true or false; when it is
        /// absent, the value stays false.
        /// </summary>
        [XmlAttribute("default")]
        public bool IsDefault { get; set; }
        
        [XmlElement("display")]
        public string Display { get; set; }

        [XmlElement("bios")]
        public string Bios { get; set; }
    }
}
