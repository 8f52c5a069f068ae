// Stands in for Intel AMT devices on the network: the devices are read from the JSON file named by the
// AMT_DEVICES_FILE environment variable on each request, and the file is written back after a change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AmtDevice
{
    public static class DeviceStore
    {
        public const string FileVariable = "AMT_DEVICES_FILE";
        static readonly object Sync = new object();

        public static string FilePath => Environment.GetEnvironmentVariable(FileVariable);

        /// <summary>
        /// Reaches the device at address (a host name or a URL) and logs in. A host not in the file fails as
        /// an unreachable device, a wrong user name or password as a refused login. The action runs on the
        /// device's state; when it changes that state, the file is saved.
        /// </summary>
        public static T Run<T>(string address, string user, string password, Func<Device, T> action)
        {
            return Open(address, device =>
            {
                if (device.User != user || device.Password != password) throw new AccessDeniedException();
                return action(device);
            });
        }

        /// <summary>The device's state as the device itself sees it (no login), for the alerts it sends.</summary>
        public static Device Read(string host) => Open(host, d => d);

        static T Open<T>(string address, Func<Device, T> action)
        {
            lock (Sync)
            {
                string path = FilePath;
                JObject root = string.IsNullOrEmpty(path) || !File.Exists(path) ? new JObject() : JObject.Parse(File.ReadAllText(path));
                var parents = ((root["classes"] as JObject) ?? new JObject()).Properties().ToDictionary(p => p.Name, p => (string)p.Value, StringComparer.OrdinalIgnoreCase);
                JArray devices = root["devices"] as JArray ?? new JArray();
                JObject entry = devices.OfType<JObject>().FirstOrDefault(d => string.Equals((string)d["host"], Host(address), StringComparison.OrdinalIgnoreCase));
                if (entry == null) throw new DeviceUnreachableException(address);
                var device = Read(entry, parents);
                T result = action(device);
                if (device.Changed)
                {
                    Write(device, entry);
                    File.WriteAllText(path, root.ToString(Formatting.Indented));
                }
                return result;
            }
        }

        /// <summary>The host part of a name, an address or a URL such as http://host:16992/wsman.</summary>
        public static string Host(string address)
        {
            if (address == null) return null;
            Uri uri;
            if (address.Contains("://") && Uri.TryCreate(address, UriKind.Absolute, out uri)) return uri.Host;
            return address.Trim();
        }

        static Device Read(JObject entry, Dictionary<string, string> parents)
        {
            var device = new Device((string)entry["host"], parents) { User = (string)entry["user"], Password = (string)entry["password"] };
            foreach (JObject i in (entry["instances"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var inst = new CimInstance((string)i["class"]);
                foreach (var k in (i["keys"] as JArray ?? new JArray())) inst.Keys.Add((string)k);
                foreach (var p in ((i["properties"] as JObject) ?? new JObject()).Properties())
                {
                    var values = p.Value is JArray arr ? arr.Select(ReadValue).ToList() : new List<object> { ReadValue(p.Value) };
                    inst.Properties.Add(new KeyValuePair<string, List<object>>(p.Name, values));
                }
                device.Instances.Add(inst);
            }
            foreach (JObject s in (entry["subscriptions"] as JArray ?? new JArray()).OfType<JObject>())
                device.Subscriptions.Add(s.Properties().ToDictionary(p => p.Name, p => (string)p.Value));
            return device;
        }

        static object ReadValue(JToken token)
        {
            if (token is JObject o && o["$ref"] != null)
            {
                var r = new CimRef((string)o["$ref"]);
                foreach (var p in o.Properties().Where(p => p.Name != "$ref"))
                    r.Selectors.Add(new KeyValuePair<string, object>(p.Name, ReadValue(p.Value)));
                return r;
            }
            if (token.Type == JTokenType.Boolean) return ((bool)token) ? "true" : "false";
            return (string)token;
        }

        static JToken WriteValue(object value)
        {
            if (value is CimRef r)
            {
                var o = new JObject { ["$ref"] = r.ClassName };
                foreach (var s in r.Selectors) o[s.Key] = WriteValue(s.Value);
                return o;
            }
            return new JValue((string)value);
        }

        static void Write(Device device, JObject entry)
        {
            var instances = new JArray();
            foreach (var inst in device.Instances)
            {
                var o = new JObject { ["class"] = inst.ClassName };
                if (inst.Keys.Count > 0) o["keys"] = new JArray(inst.Keys);
                var props = new JObject();
                foreach (var p in inst.Properties)
                    props[p.Key] = p.Value.Count == 1 ? WriteValue(p.Value[0]) : new JArray(p.Value.Select(WriteValue));
                o["properties"] = props;
                instances.Add(o);
            }
            entry["instances"] = instances;
            entry["subscriptions"] = new JArray(device.Subscriptions.Select(s => new JObject(s.Select(kv => new JProperty(kv.Key, kv.Value)))));
        }
    }
}
