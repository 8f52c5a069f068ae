// Stands in for an Intel AMT device: one CIM instance held by the device (class, key names, properties).
// A property value is a string or a CimRef; a property may hold several values (a CIM array).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AmtDevice
{
    public sealed class CimInstance
    {
        public string ClassName { get; set; }
        /// <summary>Names of the key properties; they make up the instance's endpoint reference.</summary>
        public List<string> Keys { get; } = new List<string>();
        public List<KeyValuePair<string, List<object>>> Properties { get; } = new List<KeyValuePair<string, List<object>>>();

        static readonly string[] CommonKeys = { "CreationClassName", "Name", "SystemCreationClassName", "SystemName", "DeviceID", "Tag", "InstanceID" };

        public CimInstance(string className) { ClassName = className; }

        public List<object> this[string name]
        {
            get { return Properties.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value; }
        }

        public string Value(string name)
        {
            var v = this[name];
            return v != null && v.Count > 0 ? v[0] as string : null;
        }

        public void Set(string name, params object[] values)
        {
            int i = Properties.FindIndex(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
            var entry = new KeyValuePair<string, List<object>>(i >= 0 ? Properties[i].Key : name, values.ToList());
            if (i >= 0) Properties[i] = entry; else Properties.Add(entry);
        }

        /// <summary>Keys given in the device file, else every reference property (an association), else the usual CIM key names present.</summary>
        public IEnumerable<string> KeyNames()
        {
            if (Keys.Count > 0) return Keys;
            var refs = Properties.Where(p => p.Value.Any(v => v is CimRef)).Select(p => p.Key).ToList();
            if (refs.Count > 0) return refs;
            return CommonKeys.Where(k => this[k] != null);
        }

        public CimRef Reference()
        {
            var r = new CimRef(ClassName);
            foreach (var k in KeyNames())
            {
                var v = this[k];
                if (v != null && v.Count > 0) r.Selectors.Add(new KeyValuePair<string, object>(Properties.First(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Key, v[0]));
            }
            return r;
        }

        public string ToXml()
        {
            XNamespace h = CimRef.ResourceUriOf(ClassName);
            var root = new XElement(h + ClassName, new XAttribute(XNamespace.Xmlns + "h", h.NamespaceName));
            foreach (var p in Properties)
                foreach (var v in p.Value)
                    root.Add(new XElement(h + p.Key, v is CimRef r ? (object)r.ToElements() : v));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Reads the properties of an instance (or of method parameters) from its XML.</summary>
        public static CimInstance FromXml(string className, string xml)
        {
            var root = XElement.Parse(xml);
            var inst = new CimInstance(className ?? root.Name.LocalName);
            foreach (var e in root.Elements())
            {
                object v = e.Descendants().Any(d => d.Name.LocalName == "ResourceURI") ? CimRef.FromElement(e) : (object)e.Value;
                var existing = inst[e.Name.LocalName];
                if (existing != null) existing.Add(v); else inst.Properties.Add(new KeyValuePair<string, List<object>>(e.Name.LocalName, new List<object> { v }));
            }
            return inst;
        }
    }
}
