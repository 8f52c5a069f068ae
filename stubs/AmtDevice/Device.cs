// Stands in for an Intel AMT device: the WS-Management operations (Get, Put, Create, Delete, Enumerate by
// selector or WQL filter, association traversal, method invocation) acting on the device's CIM instances.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AmtDevice
{
    /// <summary>An instance as the device returns it: its XML and its endpoint reference.</summary>
    public sealed class DeviceItem
    {
        internal DeviceItem(CimInstance inst) { Xml = inst.ToXml(); Epr = inst.Reference().ToXml(); }
        public string Xml { get; }
        public string Epr { get; }
    }

    public sealed partial class Device
    {
        readonly Dictionary<string, string> parents;

        internal Device(string host, Dictionary<string, string> parents) { Host = host; this.parents = parents; }

        public string Host { get; }
        public string User { get; internal set; }
        public string Password { get; internal set; }
        public List<CimInstance> Instances { get; } = new List<CimInstance>();
        /// <summary>WS-Eventing subscriptions recorded on the device (listener address, filter, sender id...).</summary>
        public List<Dictionary<string, string>> Subscriptions { get; } = new List<Dictionary<string, string>>();
        public bool Changed { get; set; }

        /// <summary>True when className is ancestor or derives from it (the "classes" map of the device file gives each class's parent).</summary>
        public bool IsA(string className, string ancestor)
        {
            for (string c = className; c != null; c = parents.TryGetValue(c, out var p) ? p : null)
                if (string.Equals(c, ancestor, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        IEnumerable<CimInstance> Select(string className, IEnumerable<KeyValuePair<string, object>> selectors)
        {
            return Instances.Where(i => (className == null || IsA(i.ClassName, className)) && (selectors == null || selectors.All(s => Has(i, s.Key, s.Value))));
        }

        bool Has(CimInstance inst, string name, object value)
        {
            var values = inst[name];
            if (values == null) return false;
            if (value is CimRef want) { var target = Resolve(want); return target != null && values.OfType<CimRef>().Any(v => Resolve(v) == target); }
            return values.Any(v => v is string s && string.Equals(s, (string)value, StringComparison.Ordinal));
        }

        /// <summary>The instance a reference points at, or null.</summary>
        public CimInstance Resolve(CimRef r) => r == null ? null : Select(r.ClassName, r.Selectors).FirstOrDefault();

        static List<KeyValuePair<string, object>> Selectors(IDictionary<string, string> selectors)
        {
            return selectors?.Select(s => new KeyValuePair<string, object>(s.Key, CimRef.LooksLikeXml(s.Value) ? (object)CimRef.Parse(s.Value) : s.Value)).ToList();
        }

        CimInstance Single(string resourceUri, IDictionary<string, string> selectors)
        {
            var found = Select(CimRef.ClassOf(resourceUri), Selectors(selectors)).ToList();
            if (found.Count == 0) throw new WsmanFault("DestinationUnreachable", "No instance of " + CimRef.ClassOf(resourceUri) + " matches the selectors");
            if (found.Count > 1) throw new WsmanFault("InvalidSelectors", "The selectors match more than one instance of " + CimRef.ClassOf(resourceUri));
            return found[0];
        }

        public DeviceItem Get(string resourceUri, IDictionary<string, string> selectors) => new DeviceItem(Single(resourceUri, selectors));

        public IList<DeviceItem> Enumerate(string resourceUri, IDictionary<string, string> selectors)
        {
            return Select(CimRef.ClassOf(resourceUri), Selectors(selectors)).Select(i => new DeviceItem(i)).ToList();
        }

        /// <summary>
        /// Only SELECT * with equality tests joined by AND is accepted here; OR, NOT, a property
        /// list, and comparisons such as &lt; or LIKE all end in a CannotProcessFilter fault,
        /// although WQL itself allows them.
        /// </summary>
        static readonly Regex Wql = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+?))?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex Condition = new Regex(@"^\s*(\w+)\s*=\s*(?:'([^']*)'|""([^""]*)""|(\S+))\s*$");

        /// <summary>Enumerates by a WQL filter of the form SELECT * FROM Class [WHERE Prop='value' [AND ...]].</summary>
        public IList<DeviceItem> EnumerateWql(string query)
        {
            var m = Wql.Match(query ?? "");
            if (!m.Success) throw new WsmanFault("CannotProcessFilter", "Unsupported filter: " + query);
            var selectors = new List<KeyValuePair<string, object>>();
            if (m.Groups[2].Success)
            {
                foreach (var part in Regex.Split(m.Groups[2].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
                {
                    var c = Condition.Match(part);
                    if (!c.Success) throw new WsmanFault("CannotProcessFilter", "Unsupported condition: " + part);
                    string v = c.Groups[2].Success ? c.Groups[2].Value : c.Groups[3].Success ? c.Groups[3].Value : c.Groups[4].Value;
                    selectors.Add(new KeyValuePair<string, object>(c.Groups[1].Value, v));
                }
            }
            return Select(m.Groups[1].Value, selectors).Select(i => new DeviceItem(i)).ToList();
        }

        public DeviceItem Put(string resourceUri, IDictionary<string, string> selectors, string xml)
        {
            var inst = Single(resourceUri, selectors);
            var keys = new HashSet<string>(inst.KeyNames(), StringComparer.OrdinalIgnoreCase);
            // Properties the XML leaves out keep their old values, and key properties given in it
            // are ignored, so this merges into the stored instance, whereas a WS-Transfer Put
            // replaces the resource's whole representation with the one sent.
            foreach (var p in CimInstance.FromXml(inst.ClassName, xml).Properties.Where(p => !keys.Contains(p.Key)))
                inst.Set(p.Key, p.Value.ToArray());
            Changed = true;
            return new DeviceItem(inst);
        }

        CimRef Add(CimInstance inst)
        {
            var r = inst.Reference();
            if (r.Selectors.Count > 0 && Resolve(r) != null) throw new WsmanFault("AlreadyExists", "An instance of " + inst.ClassName + " with these keys already exists");
            Instances.Add(inst);
            Changed = true;
            return r;
        }

        public void Delete(string resourceUri, IDictionary<string, string> selectors)
        {
            Instances.Remove(Single(resourceUri, selectors));
            Changed = true;
        }

        /// <summary>
        /// The instances reached from the object through associations of assocClass (any when null), where the
        /// object plays role and the result plays resultRole (any when null), of resultClass (any when null).
        /// </summary>
        public IList<DeviceItem> EnumerateAssociated(string objectEpr, string assocClass, string resultClass, string role, string resultRole)
        {
            var source = Resolve(CimRef.Parse(objectEpr));
            var found = new List<CimInstance>();
            if (source == null) return new List<DeviceItem>();
            foreach (var assoc in References(source, assocClass, role))
            {
                foreach (var p in assoc.Properties.Where(p => resultRole == null || string.Equals(p.Key, resultRole, StringComparison.OrdinalIgnoreCase)))
                {
                    foreach (var target in p.Value.OfType<CimRef>().Select(Resolve))
                        if (target != null && target != source && (resultClass == null || IsA(target.ClassName, resultClass)) && !found.Contains(target))
                            found.Add(target);
                }
            }
            return found.Select(i => new DeviceItem(i)).ToList();
        }

        /// <summary>The association instances of assocClass (any when null) that refer to the object in role (any when null).</summary>
        public IList<DeviceItem> EnumerateReferences(string objectEpr, string assocClass, string role)
        {
            var source = Resolve(CimRef.Parse(objectEpr));
            return source == null ? new List<DeviceItem>() : References(source, assocClass, role).Select(i => new DeviceItem(i)).ToList();
        }

        IEnumerable<CimInstance> References(CimInstance source, string assocClass, string role)
        {
            return Instances.Where(a => (assocClass == null || IsA(a.ClassName, assocClass)) &&
                a.Properties.Any(p => (role == null || string.Equals(p.Key, role, StringComparison.OrdinalIgnoreCase)) && p.Value.OfType<CimRef>().Any(r => Resolve(r) == source))).ToList();
        }
    }
}
