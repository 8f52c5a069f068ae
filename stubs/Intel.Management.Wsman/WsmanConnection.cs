// Stands in for the Intel WS-Management client library (Intel.Management.Wsman.WsmanConnection): each
// request reaches the AMT device stand-in at the host of Address, logging in with Username and Password.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using AmtDevice;

namespace Intel.Management.Wsman
{
    public class WsmanConnection : IWsmanConnection
    {
        public WsmanOptions Options { get; } = new WsmanOptions();
        public string Address { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Call never reads AuthenticationScheme in this stub, so every request logs in with
        /// Username and Password whatever scheme is set. The library uses this property to choose
        /// Digest or Negotiate (Kerberos).
        /// </summary>
        public string AuthenticationScheme { get; set; } = "Digest";

        internal T Call<T>(Func<Device, T> action)
        {
            if (string.IsNullOrEmpty(Address)) throw new WsmanConnectionException("No address is set", null);
            try
            {
                return DeviceStore.Run(Address, Username, Password, action);
            }
            catch (DeviceException e)
            {
                throw new WsmanConnectionException(e.Message, e);
            }
        }

        public IManagedReference NewReference(string resourceUriOrQuery) => new ManagedReference(this, resourceUriOrQuery);

        public IManagedInstance Identify()
        {
            return Call(d =>
            {
                XNamespace id = "http://schemas.dmtf.org/wbem/wsman/identity/1/wsmanidentity.xsd";
                var version = d.Instances.FirstOrDefault(i => i.ClassName == "CIM_SoftwareIdentity" && i.Value("InstanceID") == "AMT FW Core Version")?.Value("VersionString");
                return (IManagedInstance)new ManagedInstance(this, new XElement(id + "IdentifyResponse",
                    new XElement(id + "ProtocolVersion", "http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd"),
                    new XElement(id + "ProductVendor", "Intel Corporation"),
                    new XElement(id + "ProductVersion", version != null ? "AMT " + version : "AMT")));
            });
        }

        public void Close() { }
    }

    class ManagedReference : IManagedReference
    {
        readonly WsmanConnection connection;
        readonly string resourceUri;
        readonly string query;
        readonly Dictionary<string, string> selectors = new Dictionary<string, string>();

        internal ManagedReference(WsmanConnection connection, string resourceUriOrQuery)
        {
            this.connection = connection;
            string text = resourceUriOrQuery.Trim();
            if (text.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase))
            {
                query = text;
                resourceUri = CimRef.ResourceUriOf(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[3]);
            }
            else
            {
                resourceUri = text.Contains("/") ? text : CimRef.ResourceUriOf(text);
            }
        }

        IList<DeviceItem> Select(Device d) => query != null ? d.EnumerateWql(query) : d.Enumerate(resourceUri, selectors.Count > 0 ? selectors : null);

        /// <summary>The selectors that address the one instance this reference stands for.</summary>
        Dictionary<string, string> Target(Device d)
        {
            if (query == null) return selectors.Count > 0 ? selectors : null;
            var items = Select(d);
            if (items.Count != 1) throw new WsmanFault(items.Count == 0 ? "DestinationUnreachable" : "InvalidSelectors", "The query selects " + items.Count + " instances: " + query);
            return CimRef.Parse(items[0].Epr).Selectors.ToDictionary(s => s.Key, s => s.Value is CimRef r ? r.ToXml() : (string)s.Value);
        }

        /// <summary>The reference as EPR XML, as a selector or method parameter value.</summary>
        internal string Epr(Device d)
        {
            var items = Select(d);
            if (items.Count == 0) throw new WsmanFault("DestinationUnreachable", "No instance for the reference " + (query ?? resourceUri));
            return items[0].Epr;
        }

        /// <summary>
        /// This stub ignores filterDialect and filter, and the items come only from the reference's
        /// selectors or query. The library sends the filter with its enumeration request.
        /// </summary>
        public IWsmanEnumeration Enumerate(string filterDialect, string filter)
        {
            return connection.Call(d => new WsmanEnumeration(Select(d).Select(i => (object)new WsmanItem(new ManagedInstance(connection, XElement.Parse(i.Xml)))).ToList()));
        }

        public void AddSelector(string name, IManagedReference value)
        {
            selectors[name] = connection.Call(d => ((ManagedReference)value).Epr(d));
        }

        public IManagedInstance Get() => connection.Call(d => new ManagedInstance(connection, XElement.Parse(d.Get(resourceUri, Target(d)).Xml)));

        public IManagedInstance CreateMethodInput(string methodName)
        {
            XNamespace h = resourceUri;
            return new ManagedInstance(connection, new XElement(h + (methodName + "_INPUT"), new XAttribute(XNamespace.Xmlns + "h", resourceUri))) { Reference = this };
        }

        public IWsmanResponse InvokeMethod(IManagedInstance input)
        {
            var instance = (ManagedInstance)input;
            string method = instance.Element.Name.LocalName;
            method = method.EndsWith("_INPUT", StringComparison.Ordinal) ? method.Substring(0, method.Length - 6) : method;
            return connection.Call(d =>
            {
                instance.ResolveReferences(d);
                return new ManagedInstance(connection, XElement.Parse(d.Invoke(resourceUri, Target(d), method, instance.Xml)));
            });
        }
    }

    class ManagedInstance : IManagedInstance, IWsmanResponse
    {
        readonly List<KeyValuePair<string, ManagedReference>> pendingReferences = new List<KeyValuePair<string, ManagedReference>>();

        internal ManagedInstance(IWsmanConnection connection, XElement element) { Connection = connection; Element = element; }

        internal XElement Element { get; }
        internal ManagedReference Reference { get; set; }
        public IWsmanConnection Connection { get; }
        public string Xml => Element.ToString(SaveOptions.DisableFormatting);

        public IWsmanItem GetProperty(string name) => new WsmanItem(Element.Elements().Where(e => e.Name.LocalName == name).ToList());

        public void AddProperty(string name, string value) => Element.Add(new XElement(Element.Name.Namespace + name, value));

        public void SetProperty(string name, string value)
        {
            Element.Elements().Where(e => e.Name.LocalName == name).Remove();
            AddProperty(name, value);
        }

        /// <summary>A reference-valued parameter; the device resolves it to its endpoint reference when the method is invoked.</summary>
        public void SetProperty(string name, IManagedReference value)
        {
            Element.Elements().Where(e => e.Name.LocalName == name).Remove();
            pendingReferences.RemoveAll(p => p.Key == name);
            pendingReferences.Add(new KeyValuePair<string, ManagedReference>(name, (ManagedReference)value));
        }

        internal void ResolveReferences(Device d)
        {
            foreach (var p in pendingReferences)
            {
                Element.Elements().Where(e => e.Name.LocalName == p.Key).Remove();
                Element.Add(new XElement(Element.Name.Namespace + p.Key, CimRef.Parse(p.Value.Epr(d)).ToElements()));
            }
            pendingReferences.Clear();
        }

        public override string ToString() => Xml;
    }

    class WsmanItem : IWsmanItem
    {
        readonly ManagedInstance instance;
        readonly List<XElement> values;

        internal WsmanItem(ManagedInstance instance) { this.instance = instance; values = new List<XElement> { instance.Element }; }
        internal WsmanItem(List<XElement> values) { this.values = values; }

        public IManagedInstance Object => instance ?? (values.Count > 0 ? new ManagedInstance(null, values[0]) : null);
        public bool IsNull => values.Count == 0 || values.All(v => (string)v.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")) == "true");
        public int Count => values.Count;
        public IWsmanItem Item(int index) => new WsmanItem(new List<XElement> { values[index] });

        public bool IsA(string className)
        {
            if (instance != null) return instance.Element.Name.LocalName == className;
            var uri = values.SelectMany(v => v.Descendants()).FirstOrDefault(e => e.Name.LocalName == "ResourceURI");
            return uri != null && CimRef.ClassOf(uri.Value.Trim()) == className;
        }

        public IEnumerator GetEnumerator() => values.Select(v => (object)new WsmanItem(new List<XElement> { v })).GetEnumerator();

        public override string ToString() => instance != null ? instance.Xml : values.Count == 0 ? string.Empty
            : values[0].HasElements ? string.Concat(values[0].Elements().Select(e => e.ToString(SaveOptions.DisableFormatting))) : values[0].Value;
    }

    class WsmanEnumeration : IWsmanEnumeration
    {
        readonly List<object> items;
        internal WsmanEnumeration(List<object> items) { this.items = items; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
