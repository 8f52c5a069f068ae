// Stand-in for WMI (System.Management) and the servers behind it (the ConfigMgr SMS provider,
// managed hosts): the in-memory repository of namespaces, classes and instances. It is loaded from
// the JSON file that the environment variable WMI_REPOSITORY names and written back after each
// Put, Delete or method, so a run's result can be read afterwards. Without the variable the
// repository starts empty and stays in memory.
//
// File form:
// { "namespaces": { "root\\sms": { "SMS_ProviderLocation": { "keys": ["Machine"], "instances": [ {...} ] } },
//                   "\\\\pc1\\root\\cimv2": { ... } },          <- a namespace of one host only
//   "counters": { "ABC": 3 } }                                     <- last IDs handed out per site
// A class entry may also give "superclass" and "properties" (name -> CIM type name). An embedded
// object is a JSON object with "__CLASS". Namespaces without a host part serve every host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Management.StandIn
{
    internal sealed partial class WmiClass
    {
        internal WmiClass(string name)
        {
            Name = name;
        }

        internal string Name { get; }
        internal string Superclass { get; set; }
        internal List<string> Keys { get; } = new List<string>();
        internal Dictionary<string, string> PropertyTypes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal List<WmiObject> Instances { get; } = new List<WmiObject>();
    }

    internal sealed partial class WmiNamespace
    {
        internal WmiNamespace(string key)
        {
            Key = key;
        }

        internal string Key { get; }
        internal Dictionary<string, WmiClass> Classes { get; } = new Dictionary<string, WmiClass>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The site code of an SMS site namespace (root\sms\site_ABC gives ABC), else null.</summary>
        internal string SiteCode
        {
            get
            {
                int i = Key.LastIndexOf("\\site_", StringComparison.OrdinalIgnoreCase);
                return i < 0 ? null : Key.Substring(i + 6).ToUpperInvariant();
            }
        }
    }

    internal sealed partial class WmiRepository
    {
        internal const string FileVariable = "WMI_REPOSITORY";

        private static WmiRepository _current;
        private static readonly object _sync = new object();

        private readonly Dictionary<string, WmiNamespace> _namespaces = new Dictionary<string, WmiNamespace>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, long> _counters = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        private DateTime _loadedStamp;

        private WmiRepository(string path)
        {
            FilePath = path;
        }

        internal static object Sync => _sync;

        internal string FilePath { get; }

        /// <summary>
        /// The repository of the file the environment names now. It is read again when the
        /// variable names another file or the file was changed by someone else.
        /// </summary>
        internal static WmiRepository Current
        {
            get
            {
                lock (_sync)
                {
                    string path = Environment.GetEnvironmentVariable(FileVariable);
                    path = string.IsNullOrWhiteSpace(path) ? null : Path.GetFullPath(path);
                    if (_current == null || !string.Equals(_current.FilePath, path, StringComparison.Ordinal)
                        || (path != null && File.Exists(path) && File.GetLastWriteTimeUtc(path) != _current._loadedStamp))
                    {
                        _current = new WmiRepository(path);
                        _current.Load();
                    }
                    return _current;
                }
            }
        }

        #region namespaces and classes

        /// <summary>Namespace key: lower-case path; a host part is kept unless it names this machine.</summary>
        internal static string NamespaceKey(string host, string path)
        {
            path = (path ?? string.Empty).Replace('/', '\\').Trim('\\');
            if (path.StartsWith("\\", StringComparison.Ordinal) == false && path.Length == 0)
            {
                path = "root\\cimv2";
            }
            return IsLocal(host) ? path : "\\\\" + host + "\\" + path;
        }

        internal static bool IsLocal(string host)
        {
            return string.IsNullOrEmpty(host) || host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The namespace a host sees: the host's own one where the file has it, else the shared
        /// one. Null if neither exists and create is false.
        /// </summary>
        internal WmiNamespace GetNamespace(string host, string path, bool create)
        {
            WmiNamespace ns;
            string own = NamespaceKey(host, path);
            if (_namespaces.TryGetValue(own, out ns))
            {
                return ns;
            }
            string shared = NamespaceKey(null, path);
            if (_namespaces.TryGetValue(shared, out ns))
            {
                return ns;
            }
            if (!create)
            {
                return null;
            }
            ns = new WmiNamespace(shared);
            _namespaces[shared] = ns;
            return ns;
        }

        internal WmiNamespace GetNamespace(string key, bool create)
        {
            WmiNamespace ns;
            if (!_namespaces.TryGetValue(key, out ns) && create)
            {
                ns = new WmiNamespace(key);
                _namespaces[key] = ns;
            }
            return ns;
        }

        internal WmiClass GetClass(WmiNamespace ns, string className, bool create)
        {
            WmiClass cls;
            if (ns.Classes.TryGetValue(className, out cls))
            {
                return cls;
            }
            if (!create)
            {
                return null;
            }
            cls = new WmiClass(className);
            KnownClasses.Apply(cls);
            ns.Classes[className] = cls;
            return cls;
        }

        /// <summary>Superclass of a class, from the file or the known provider schema.</summary>
        internal string SuperclassOf(WmiNamespace ns, string className)
        {
            WmiClass cls = ns == null ? null : GetClass(ns, className, false);
            if (cls?.Superclass != null)
            {
                return cls.Superclass;
            }
            return KnownClasses.SuperclassOf(className);
        }

        internal bool IsA(WmiNamespace ns, string className, string ancestor)
        {
            for (string c = className; c != null; c = SuperclassOf(ns, c))
            {
                if (string.Equals(c, ancestor, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        internal IList<string> KeysOf(WmiNamespace ns, string className)
        {
            for (string c = className; c != null; c = SuperclassOf(ns, c))
            {
                WmiClass cls = ns == null ? null : GetClass(ns, c, false);
                if (cls != null && cls.Keys.Count > 0)
                {
                    return cls.Keys;
                }
                IList<string> known = KnownClasses.KeysOf(c);
                if (known != null)
                {
                    return known;
                }
            }
            return new List<string>();
        }

        /// <summary>Instances of the class and of the classes derived from it.</summary>
        internal IEnumerable<WmiObject> InstancesOf(WmiNamespace ns, string className)
        {
            if (ns == null)
            {
                return Enumerable.Empty<WmiObject>();
            }
            return ns.Classes.Values.Where(c => IsA(ns, c.Name, className)).SelectMany(c => c.Instances).ToList();
        }

        #endregion

        #region instances

        /// <summary>A new instance carrying the class's declared properties, all null.</summary>
        internal WmiObject NewInstance(WmiNamespace ns, string className)
        {
            var obj = new WmiObject(className, ns?.Key);
            // Every declared property starts as null here, whereas a WMI class can give a property
            // a default value that new instances take.
            foreach (string p in DeclaredProperties(ns, className))
            {
                obj.Declare(p);
            }
            return obj;
        }

        internal IEnumerable<string> DeclaredProperties(WmiNamespace ns, string className)
        {
            var names = new List<string>();
            for (string c = className; c != null; c = SuperclassOf(ns, c))
            {
                WmiClass cls = ns == null ? null : GetClass(ns, c, false);
                names.InsertRange(0, cls != null && cls.PropertyTypes.Count > 0 ? cls.PropertyTypes.Keys : KnownClasses.PropertiesOf(c).Select(p => p.Key));
            }
            foreach (string key in KeysOf(ns, className))
            {
                if (!names.Contains(key, StringComparer.OrdinalIgnoreCase)) names.Insert(0, key);
            }
            return names.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        internal string CimTypeOf(WmiNamespace ns, string className, string property)
        {
            for (string c = className; c != null; c = SuperclassOf(ns, c))
            {
                WmiClass cls = ns == null ? null : GetClass(ns, c, false);
                string t;
                if (cls != null && cls.PropertyTypes.TryGetValue(property, out t))
                {
                    return t;
                }
                t = KnownClasses.PropertiesOf(c).FirstOrDefault(p => string.Equals(p.Key, property, StringComparison.OrdinalIgnoreCase)).Value;
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>A copy of a stored object that also carries the class's properties it lacks (as null), as WMI hands it out.</summary>
        internal WmiObject Complete(WmiNamespace ns, WmiObject stored)
        {
            WmiObject copy = stored.Clone();
            foreach (string p in DeclaredProperties(ns, stored.ClassName))
            {
                copy.Declare(p);
            }
            return copy;
        }

        internal WmiObject Find(WmiNamespace ns, ObjectPathParser path)
        {
            if (ns == null || path == null)
            {
                return null;
            }
            IList<string> keys = KeysOf(ns, path.ClassName);
            foreach (WmiObject obj in InstancesOf(ns, path.ClassName))
            {
                if (path.Singleton)
                {
                    return obj;
                }
                bool all = path.Keys.Count > 0;
                foreach (KeyValuePair<string, object> kv in path.Keys)
                {
                    string name = kv.Key ?? (keys.Count > 0 ? keys[0] : null);
                    if (!WqlEvaluator.ValuesEqual(obj[name], kv.Value))
                    {
                        all = false;
                        break;
                    }
                }
                if (all)
                {
                    return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores a copy of the object in its namespace. Empty keys get a value first, as the
        /// provider gives them: a string ID key the site code and the next number in 5 hex digits
        /// (ABC0000A), an integer key one more than the highest in the class. Returns the stored
        /// copy.
        /// </summary>
        internal WmiObject Put(WmiNamespace ns, WmiObject obj)
        {
            IList<string> keys = KeysOf(ns, obj.ClassName);
            foreach (string key in keys)
            {
                object v = obj[key];
                if (v == null || (v is string s && s.Length == 0) || (v is long l && l == 0 && keys.Count == 1))
                {
                    obj[key] = NewKeyValue(ns, obj.ClassName, key);
                }
            }
            // An instance of a class that the namespace does not hold gets that class created
            // here, whereas WMI refuses to store an instance of a class that is not defined.
            WmiClass cls = GetClass(ns, obj.ClassName, true);
            WmiObject stored = keys.Count == 0 ? null : Find(ns, new ObjectPathParser(obj.RelativePath(keys)));
            if (stored == null)
            {
                stored = obj.Clone();
                stored.Namespace = ns.Key;
                cls.Instances.Add(stored);
            }
            else
            {
                stored.CopyFrom(obj);
            }
            obj.Namespace = ns.Key;
            Save();
            return stored;
        }

        internal bool Delete(WmiNamespace ns, WmiObject obj)
        {
            foreach (WmiClass cls in ns.Classes.Values)
            {
                int i = cls.Instances.IndexOf(obj);
                if (i < 0)
                {
                    IList<string> keys = KeysOf(ns, obj.ClassName);
                    WmiObject stored = keys.Count == 0 ? null : Find(ns, new ObjectPathParser(obj.RelativePath(keys)));
                    i = stored == null ? -1 : cls.Instances.IndexOf(stored);
                }
                if (i >= 0)
                {
                    object id = cls.Instances[i]["PackageID"];
                    cls.Instances.RemoveAt(i);
                    if (string.Equals(cls.Name, "SMS_Package", StringComparison.OrdinalIgnoreCase))
                    {
                        // The provider deletes a package's programs, distribution point rows and folder items (ObjectType 2) with it.
                        GetClass(ns, "SMS_Program", false)?.Instances.RemoveAll(o => WqlEvaluator.ValuesEqual(o["PackageID"], id));
                        GetClass(ns, "SMS_DistributionPoint", false)?.Instances.RemoveAll(o => WqlEvaluator.ValuesEqual(o["PackageID"], id));
                        GetClass(ns, "SMS_ObjectContainerItem", false)?.Instances.RemoveAll(o => WqlEvaluator.ValuesEqual(o["InstanceKey"], id) && WqlEvaluator.ValuesEqual(o["ObjectType"], 2L));
                    }
                    Save();
                    return true;
                }
            }
            return false;
        }

        private object NewKeyValue(WmiNamespace ns, string className, string key)
        {
            string type = CimTypeOf(ns, className, key);
            bool numeric = type != null ? !string.Equals(type, "String", StringComparison.OrdinalIgnoreCase) : KnownClasses.IsNumericKey(key);
            if (numeric)
            {
                long max = InstancesOf(ns, KnownClasses.RootOf(className) ?? className)
                    .Select(o => o[key]).OfType<long>().DefaultIfEmpty(0).Max();
                return max + 1;
            }
            if (key.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && ns.SiteCode != null)
            {
                string site = ns.SiteCode;
                long n;
                _counters.TryGetValue(site, out n);
                _counters[site] = ++n;
                return site + n.ToString("X5");
            }
            return Guid.NewGuid().ToString("B").ToUpperInvariant();
        }

        #endregion

        #region file

        private void Load()
        {
            _namespaces.Clear();
            _counters.Clear();
            if (FilePath == null || !File.Exists(FilePath))
            {
                return;
            }
            JObject root;
            using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(FilePath))) { DateParseHandling = DateParseHandling.None })
            {
                root = JObject.Load(reader);
            }
            if (root["counters"] is JObject counters)
            {
                foreach (JProperty c in counters.Properties())
                {
                    _counters[c.Name] = (long)c.Value;
                }
            }
            if (root["namespaces"] is JObject namespaces)
            {
                foreach (JProperty n in namespaces.Properties())
                {
                    string key = n.Name.StartsWith("\\\\", StringComparison.Ordinal)
                        ? NamespaceKey(n.Name.Substring(2).Split('\\')[0], n.Name.Substring(2).Substring(n.Name.Substring(2).IndexOf('\\') + 1))
                        : NamespaceKey(null, n.Name);
                    var ns = new WmiNamespace(key);
                    _namespaces[key] = ns;
                    foreach (JProperty c in ((JObject)n.Value).Properties())
                    {
                        var cls = new WmiClass(c.Name);
                        var def = (JObject)c.Value;
                        cls.Superclass = (string)def["superclass"];
                        if (def["keys"] is JArray keys)
                        {
                            cls.Keys.AddRange(keys.Select(k => (string)k));
                        }
                        else
                        {
                            KnownClasses.Apply(cls);
                        }
                        if (def["properties"] is JObject props)
                        {
                            foreach (JProperty p in props.Properties())
                            {
                                cls.PropertyTypes[p.Name] = (string)p.Value;
                            }
                        }
                        if (def["instances"] is JArray instances)
                        {
                            foreach (JObject i in instances.OfType<JObject>())
                            {
                                WmiObject obj = FromJson(i, c.Name);
                                obj.Namespace = key;
                                cls.Instances.Add(obj);
                            }
                        }
                        ns.Classes[c.Name] = cls;
                    }
                }
            }
            _loadedStamp = File.GetLastWriteTimeUtc(FilePath);
        }

        /// <summary>Writes the repository back to its file (if it has one).</summary>
        internal void Save()
        {
            if (FilePath == null)
            {
                return;
            }
            var namespaces = new JObject();
            foreach (WmiNamespace ns in _namespaces.Values)
            {
                var classes = new JObject();
                foreach (WmiClass cls in ns.Classes.Values)
                {
                    var def = new JObject();
                    if (cls.Superclass != null) def["superclass"] = cls.Superclass;
                    if (cls.Keys.Count > 0) def["keys"] = new JArray(cls.Keys);
                    if (cls.PropertyTypes.Count > 0) def["properties"] = JObject.FromObject(cls.PropertyTypes);
                    def["instances"] = new JArray(cls.Instances.Select(i => ToJson(i, false)));
                    classes[cls.Name] = def;
                }
                namespaces[ns.Key] = classes;
            }
            var root = new JObject { ["namespaces"] = namespaces, ["counters"] = JObject.FromObject(_counters) };
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, root.ToString(Formatting.Indented));
            _loadedStamp = File.GetLastWriteTimeUtc(FilePath);
        }

        internal static WmiObject FromJson(JObject json, string className)
        {
            string cls = (string)json["__CLASS"] ?? className;
            var obj = new WmiObject(cls, null);
            foreach (JProperty p in json.Properties())
            {
                if (p.Name == "__CLASS") continue;
                obj[p.Name] = FromJsonValue(p.Value);
            }
            return obj;
        }

        private static object FromJsonValue(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                case JTokenType.Object: return FromJson((JObject)token, null);
                case JTokenType.Array: return ((JArray)token).Select(FromJsonValue).ToArray();
                case JTokenType.Integer: return (long)token;
                case JTokenType.Float: return (double)token;
                case JTokenType.Boolean: return (bool)token;
                case JTokenType.Date: return ManagementDateTimeConverter.ToDmtfDateTime((DateTime)token);
                default: return (string)token;
            }
        }

        internal static JObject ToJson(WmiObject obj, bool withClass)
        {
            var json = new JObject();
            if (withClass) json["__CLASS"] = obj.ClassName;
            foreach (string name in obj.Names)
            {
                json[name] = ToJsonValue(obj[name]);
            }
            return json;
        }

        private static JToken ToJsonValue(object value)
        {
            switch (value)
            {
                case null: return JValue.CreateNull();
                case WmiObject o: return ToJson(o, true);
                case object[] a: return new JArray(a.Select(ToJsonValue));
                default: return new JValue(value);
            }
        }

        #endregion
    }
}
