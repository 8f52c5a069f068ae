// Stands in for an Intel AMT device: a WS-Management endpoint reference (resource class + selectors),
// written and read as the <a:Address>/<a:ReferenceParameters> XML a device sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AmtDevice
{
    public sealed class CimRef
    {
        public const string Addressing = "http://schemas.xmlsoap.org/ws/2004/08/addressing";
        public const string Wsman = "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd";
        public const string Anonymous = "http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous";

        public string ClassName { get; }
        public List<KeyValuePair<string, object>> Selectors { get; } = new List<KeyValuePair<string, object>>();

        public CimRef(string className) { ClassName = className; }

        public string ResourceUri => ResourceUriOf(ClassName);

        /// <summary>The resource URI of a class: the schema a class belongs to follows from its prefix.</summary>
        public static string ResourceUriOf(string className)
        {
            if (className.StartsWith("AMT_", StringComparison.Ordinal)) return "http://intel.com/wbem/wscim/1/amt-schema/1/" + className;
            if (className.StartsWith("IPS_", StringComparison.Ordinal)) return "http://intel.com/wbem/wscim/1/ips-schema/1/" + className;
            return "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/" + className;
        }

        public static string ClassOf(string resourceUri)
        {
            if (string.IsNullOrEmpty(resourceUri)) return resourceUri;
            int i = resourceUri.TrimEnd('/').LastIndexOf('/');
            return i < 0 ? resourceUri : resourceUri.Substring(i + 1);
        }

        /// <summary>The reference parameters as child elements (Address, ReferenceParameters).</summary>
        public IEnumerable<XElement> ToElements()
        {
            XNamespace a = Addressing, w = Wsman;
            var set = new XElement(w + "SelectorSet", Selectors.Select(s => new XElement(w + "Selector", new XAttribute("Name", s.Key),
                s.Value is CimRef r ? (object)new XElement(a + "EndpointReference", r.ToElements()) : s.Value)));
            yield return new XElement(a + "Address", new XAttribute(XNamespace.Xmlns + "a", Addressing), Anonymous);
            yield return new XElement(a + "ReferenceParameters", new XAttribute(XNamespace.Xmlns + "a", Addressing), new XAttribute(XNamespace.Xmlns + "w", Wsman),
                new XElement(w + "ResourceURI", ResourceUri), set);
        }

        /// <summary>The reference as an XML fragment (the content of a reference-valued property).</summary>
        public string ToXml() => string.Concat(ToElements().Select(e => e.ToString(SaveOptions.DisableFormatting)));

        public static bool LooksLikeXml(string text) => text != null && text.TrimStart().StartsWith("<", StringComparison.Ordinal);

        /// <summary>Reads a reference from its XML fragment, or from the element that holds it.</summary>
        public static CimRef Parse(string xml)
        {
            var holder = XElement.Parse("<r>" + xml + "</r>");
            return FromElement(holder);
        }

        public static CimRef FromElement(XElement holder)
        {
            var uri = holder.Descendants().FirstOrDefault(e => e.Name.LocalName == "ResourceURI");
            if (uri == null) throw new FormatException("Not an endpoint reference: no ResourceURI");
            var r = new CimRef(ClassOf(uri.Value.Trim()));
            var set = uri.Parent.Elements().FirstOrDefault(e => e.Name.LocalName == "SelectorSet");
            if (set != null)
            {
                foreach (var s in set.Elements().Where(e => e.Name.LocalName == "Selector"))
                {
                    var inner = s.Elements().FirstOrDefault();
                    r.Selectors.Add(new KeyValuePair<string, object>((string)s.Attribute("Name"),
                        inner != null ? (object)FromElement(inner) : s.Value.Trim()));
                }
            }
            return r;
        }

    }
}
