// Stands in for the Intel AMT SDK CIM framework's reference (Intel.Manageability.Cim.CimReference): a
// reference-valued field, that is a WS-Addressing endpoint reference (Address + ReferenceParameters with the
// resource URI and the selector set) to an instance on the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AmtDevice;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public class CimReference
    {
        /// <summary>The resource URI and selectors of the reference.</summary>
        public class ReferenceParameters
        {
            public string ResourceURI;
            public List<KeyValuePair<string, string>> SelectorSet = new List<KeyValuePair<string, string>>();
        }

        public string Name;
        public string XmlNamespace;
        public ReferenceParameters referenceParameters = new ReferenceParameters();

        /// <param name="name">The field that holds the reference</param>
        /// <param name="xmlNamespace">The namespace of the class that holds the field</param>
        /// <param name="xml">The reference as the device sent it (the field's XML content)</param>
        public CimReference(string name, string xmlNamespace, string xml)
        {
            Name = name;
            XmlNamespace = xmlNamespace;
            if (string.IsNullOrEmpty(xml)) return;
            var reference = CimRef.Parse(xml);
            referenceParameters.ResourceURI = reference.ResourceUri;
            referenceParameters.SelectorSet.AddRange(reference.Selectors.Select(s =>
                new KeyValuePair<string, string>(s.Key, s.Value is CimRef inner ? inner.ToXml() : (string)s.Value)));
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
            var reference = new CimRef(CimRef.ClassOf(referenceParameters.ResourceURI));
            reference.Selectors.AddRange(referenceParameters.SelectorSet.Select(s =>
                new KeyValuePair<string, object>(s.Key, CimRef.LooksLikeXml(s.Value) ? CimRef.Parse(s.Value) : (object)s.Value)));
            if (!isSerializeResourceURI) return reference.ToXml();
            XNamespace h = XmlNamespace ?? "";
            return new XElement(h + (Name ?? "Reference"), reference.ToElements()).ToString(SaveOptions.DisableFormatting);
        }

        public override string ToString() => Serialize(false);
    }
}
