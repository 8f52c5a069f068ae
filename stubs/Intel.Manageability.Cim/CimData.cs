// Stands in for the Intel AMT SDK CIM framework's field store (Intel.Manageability.Cim.CimData): the named
// values of a CIM instance or of method parameters, read from and written to their WS-Management XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AmtDevice;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public class CimData
    {
        readonly List<KeyValuePair<string, List<string>>> fields = new List<KeyValuePair<string, List<string>>>();

        int IndexOf(string name) => fields.FindIndex(f => f.Key == name);

        /// <summary>The values of a field, or null when the instance does not hold it. A reference is held as its EPR XML.</summary>
        public string[] GetField(string name)
        {
            int i = IndexOf(name);
            return i < 0 ? null : fields[i].Value.ToArray();
        }

        public string[] this[string name] => GetField(name);

        public bool ContainsField(string name) => IndexOf(name) >= 0;

        public void SetOrAddField(string name, string value) => SetOrAddField(name, new[] { value });

        public void SetOrAddField(string name, string[] values)
        {
            var entry = new KeyValuePair<string, List<string>>(name, new List<string>(values ?? new string[0]));
            int i = IndexOf(name);
            if (i >= 0) fields[i] = entry; else fields.Add(entry);
        }

        public void RemoveField(string name)
        {
            int i = IndexOf(name);
            if (i >= 0) fields.RemoveAt(i);
        }

        /// <summary>Reads the fields from the XML of an instance: one field per child element, repeated elements make an array.</summary>
        public virtual void Deserialize(string xml)
        {
            fields.Clear();
            foreach (var e in XElement.Parse(xml).Elements())
            {
                string value = e.HasElements ? string.Concat(e.Elements().Select(c => c.ToString(SaveOptions.DisableFormatting))) : e.Value;
                int i = IndexOf(e.Name.LocalName);
                if (i >= 0) fields[i].Value.Add(value); else fields.Add(new KeyValuePair<string, List<string>>(e.Name.LocalName, new List<string> { value }));
            }
        }

        /// <summary>Writes the fields as the XML element elementName in namespace ns; a value that is XML (a reference) is written as elements.</summary>
        public string Serialize(string elementName, string ns)
        {
            XNamespace h = ns ?? "";
            var root = new XElement(h + elementName, new XAttribute(XNamespace.Xmlns + "h", h.NamespaceName));
            foreach (var f in fields)
                foreach (var v in f.Value)
                    root.Add(new XElement(h + f.Key, CimRef.LooksLikeXml(v) ? (object)XElement.Parse("<r>" + v + "</r>").Elements() : v));
            return root.ToString(SaveOptions.DisableFormatting);
        }
    }
}
