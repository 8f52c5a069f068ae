// Stand-in for the ConfigMgr SMS provider's class schema: the base classes, keys and properties of
// the SMS classes the code reaches (SmsProviderSchema.json, taken from what the callers read and
// write), used where the repository file does not define a class itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace System.Management.StandIn
{
    internal static partial class KnownClasses
    {
        private static readonly Dictionary<string, JObject> _classes = Load();

        private static readonly HashSet<string> _numericKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "CI_ID", "ContainerNodeID", "MemberID", "CategoryInstanceID", "AdminID", "ReportID", "Index"
        };

        private static Dictionary<string, JObject> Load()
        {
            using (Stream s = typeof(KnownClasses).Assembly.GetManifestResourceStream("System.Management.StandIn.SmsProviderSchema.json"))
            using (var reader = new StreamReader(s))
            {
                return JObject.Parse(reader.ReadToEnd()).Properties().ToDictionary(p => p.Name, p => (JObject)p.Value, StringComparer.OrdinalIgnoreCase);
            }
        }

        private static JObject Class(string className)
        {
            JObject c;
            return className != null && _classes.TryGetValue(className, out c) ? c : null;
        }

        internal static string SuperclassOf(string className) => (string)Class(className)?["superclass"];

        internal static IList<string> KeysOf(string className) => (Class(className)?["keys"] as JArray)?.Select(k => (string)k).ToList();

        /// <summary>Property names and CIM type names declared by the class itself.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> PropertiesOf(string className) =>
            (Class(className)?["properties"] as JObject)?.Properties().Select(p => new KeyValuePair<string, string>(p.Name, (string)p.Value))
            ?? Enumerable.Empty<KeyValuePair<string, string>>();

        /// <summary>The topmost known class above this one (where its keys are numbered).</summary>
        internal static string RootOf(string className)
        {
            string root = null;
            for (string c = SuperclassOf(className); c != null; c = SuperclassOf(c))
            {
                root = c;
            }
            return root;
        }

        internal static bool IsNumericKey(string key) => _numericKeys.Contains(key);

        internal static void Apply(WmiClass cls)
        {
            if (cls.Superclass == null)
            {
                cls.Superclass = SuperclassOf(cls.Name);
            }
        }
    }
}
