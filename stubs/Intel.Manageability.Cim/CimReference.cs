// Stands in for the Intel AMT SDK CIM framework's reference (Intel.Manageability.Cim.CimReference): a
// reference-valued field, that is a WS-Addressing endpoint reference (Address + ReferenceParameters with the
// resource URI and the selector set) to an instance on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public class CimReference
    {
        const string Addressing = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        const string Wsman = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd";

        /// <summary>The resource URI and selectors of the reference.</summary>
        public class ReferenceParameters
        {
            public string ResourceURI;
            public List<KeyValuePair<string, string>> SelectorSet = new List<KeyValuePair<string, string>>();
        }

        public string Name;
        public string XmlNamespace;
        public string Address = "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous";
        public ReferenceParameters referenceParameters = new ReferenceParameters();

        /// <param name="name">The field that holds the reference</param>
        /// <param name="xmlNamespace">The namespace of the class that holds the field</param>
        /// <param name="xml">The reference as the device sent it (the field's XML content)</param>
        public CimReference(string name, string xmlNamespace, string xml)
        {
            Name = name;
            XmlNamespace = xmlNamespace;
            if (string.IsNullOrEmpty(xml)) return;
            var holder = XElement.Parse("<r>" + xml + "</r>");
            var address = holder.Descendants().FirstOrDefault(e => e.Name.LocalName == "Address");
            if (address != null) Address = address.Value.Trim();
            var uri = holder.Descendants().FirstOrDefault(e => e.Name.LocalName == "ResourceURI");
            if (uri == null) return;
            referenceParameters.ResourceURI = uri.Value.Trim();
            var set = uri.Parent.Elements().FirstOrDefault(e => e.Name.LocalName == "SelectorSet");
            if (set == null) return;
            foreach (var s in set.Elements().Where(e => e.Name.LocalName == "Selector"))
                referenceParameters.SelectorSet.Add(new KeyValuePair<string, string>((string)s.Attribute("Name"),
                    s.HasElements ? string.Concat(s.Elements().First().Elements().Select(c => c.ToString(SaveOptions.DisableFormatting))) : s.Value.Trim()));
        }

        /// <summary>A reference to an instance of the class at resourceUri with the given selectors.</summary>
        public CimReference(string name, string xmlNamespace, string resourceUri, IEnumerable<KeyValuePair<string, string>> selectors)
        {
            Name = name;
            XmlNamespace = xmlNamespace;
            referenceParameters.ResourceURI = resourceUri;
            referenceParameters.SelectorSet.AddRange(selectors);
        }

        /// <summary>The selectors as a name/value map (a reference selector holds its EPR XML).</summary>
        public IDictionary<string, string> Selectors()
        {
            var map = new Dictionary<string, string>();
            foreach (var s in referenceParameters.SelectorSet) map[s.Key] = s.Value;
            return map;
        }

        /// <summary>
        /// The reference as XML. With isSerializeResourceURI false it is the field content (Address and
        /// ReferenceParameters); with true it is the whole field element, named Name in XmlNamespace.
        /// </summary>
        public string Serialize(bool isSerializeResourceURI)
        {
            XNamespace a = Addressing, w = Wsman;
            var set = new XElement(w + "SelectorSet", referenceParameters.SelectorSet.Select(s => new XElement(w + "Selector", new XAttribute("Name", s.Key),
                s.Value != null && s.Value.TrimStart().StartsWith("<", StringComparison.Ordinal)
                    ? (object)new XElement(a + "EndpointReference", XElement.Parse("<r>" + s.Value + "</r>").Elements()) : s.Value)));
            var parts = new[]
            {
                new XElement(a + "Address", new XAttribute(XNamespace.Xmlns + "a", Addressing), Address),
                new XElement(a + "ReferenceParameters", new XAttribute(XNamespace.Xmlns + "a", Addressing), new XAttribute(XNamespace.Xmlns + "w", Wsman),
                    new XElement(w + "ResourceURI", referenceParameters.ResourceURI), set)
            };
            if (isSerializeResourceURI)
            {
                XNamespace h = XmlNamespace ?? "";
                return new XElement(h + (Name ?? "Reference"), parts).ToString(SaveOptions.DisableFormatting);
            }
            return string.Concat(parts.Select(p => p.ToString(SaveOptions.DisableFormatting)));
        }

        public override string ToString() => Serialize(false);
    }
}
