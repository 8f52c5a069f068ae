// Stands in for the Intel AMT SDK CIM framework's base class (Intel.Manageability.Cim.CimBase): the base of
// the typed CIM classes. Reads, enumerates, traverses associations and invokes methods over IWSManClient.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using AmtDevice;
using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public abstract class CimBase : CimData
    {
        [NonSerialized] IWSManClient client;
        // The endpoint reference the device gave with this instance, if it came from the device.
        string epr;

        protected CimBase() { }

        protected CimBase(IWSManClient client) { this.client = client; }

        /// <summary>The resource URI (and XML namespace) of the class, from its XmlRoot/XmlType attribute.</summary>
        public string XmlNamespace => NamespaceOf(GetType());

        static string NamespaceOf(Type type)
        {
            var root = (XmlRootAttribute)type.GetCustomAttributes(typeof(XmlRootAttribute), false).FirstOrDefault();
            if (!string.IsNullOrEmpty(root?.Namespace)) return root.Namespace;
            var xmlType = (XmlTypeAttribute)type.GetCustomAttributes(typeof(XmlTypeAttribute), false).FirstOrDefault();
            if (!string.IsNullOrEmpty(xmlType?.Namespace)) return xmlType.Namespace;
            return CimRef.ResourceUriOf(type.Name);
        }

        /// <summary>The selectors of this instance: its fields marked as CIM keys.</summary>
        IDictionary<string, string> KeySelectors()
        {
            var map = new Dictionary<string, string>();
            foreach (var p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var field = (CimFieldAttribute)Attribute.GetCustomAttribute(p, typeof(CimFieldAttribute), true);
                if (field != null && field.IsKey && ContainsField(p.Name) && GetField(p.Name).Length > 0) map[p.Name] = GetField(p.Name)[0];
            }
            return map;
        }

        IDictionary<string, string> Selectors() => epr != null ? new CimReference(null, null, epr).Selectors() : KeySelectors();

        IWSManClient Client
        {
            get
            {
                if (client == null) throw new InvalidOperationException("The instance has no WS-Management client");
                return client;
            }
        }

        /// <summary>A reference to this instance (as the device gave it, else built from the key fields).</summary>
        public virtual CimReference Reference
        {
            get
            {
                string ns = XmlNamespace;
                return epr != null ? new CimReference(CimRef.ClassOf(ns), ns, epr) : new CimReference(CimRef.ClassOf(ns), ns, ns, KeySelectors());
            }
        }

        /// <summary>Reads the instance selected by the key fields set on this object (the only instance when none is set).</summary>
        public virtual void Get()
        {
            var selectors = KeySelectors();
            Deserialize(Client.Get(XmlNamespace, selectors.Count > 0 ? selectors : null));
        }

        /// <summary>Reads the instance the reference points at.</summary>
        public virtual void Get(CimReference reference)
        {
            if (reference == null) throw new ArgumentNullException(nameof(reference));
            Deserialize(Client.Get(reference.referenceParameters.ResourceURI ?? XmlNamespace, reference.Selectors()));
            epr = reference.Serialize(false);
        }

        /// <summary>Invokes a method of the class on this instance; returns its ReturnValue, the reply's fields are in output.</summary>
        public uint Invoke<TIn, TOut>(string methodName, TIn input, out TOut output) where TIn : CimParams where TOut : CimParams
        {
            string reply = Client.Invoke(XmlNamespace, Selectors(), methodName, input?.Serialize(methodName + "_INPUT", XmlNamespace));
            output = (TOut)Activator.CreateInstance(typeof(TOut), true);
            output.Deserialize(reply);
            string[] rc = output.GetField("ReturnValue");
            return rc != null && rc.Length > 0 ? uint.Parse(rc[0]) : 0;
        }

        static T Make<T>(Type type, IWSManClient client, KeyValuePair<string, string> item) where T : CimBase
        {
            var obj = (T)Activator.CreateInstance(type, true);
            obj.client = client;
            obj.Deserialize(item.Key);
            obj.epr = item.Value;
            return obj;
        }

        public static IList<T> Enumerate<T>(IWSManClient client) where T : CimBase => Enumerate<T>(client, null);

        /// <summary>The instances of T whose fields match the keys set in cimKeys (all when none is set).</summary>
        public static IList<T> Enumerate<T>(IWSManClient client, CimKeys cimKeys) where T : CimBase
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            var selectors = cimKeys?.Selectors();
            return client.Enumerate(NamespaceOf(typeof(T)), selectors != null && selectors.Count > 0 ? selectors : null)
                .Select(item => Make<T>(typeof(T), client, item)).ToList();
        }

        /// <summary>Deletes every instance of T.</summary>
        public static void Delete<T>(IWSManClient client) where T : CimBase
        {
            foreach (T item in Enumerate<T>(client)) client.Delete(NamespaceOf(typeof(T)), item.Selectors());
        }

        /// <summary>The typed class of an instance of className: the class of that name beside baseType, else baseType.</summary>
        static Type TypedClass(Type baseType, string className)
        {
            var type = baseType.Assembly.GetType(baseType.Namespace + "." + className, false);
            return type != null && baseType.IsAssignableFrom(type) && !type.IsAbstract ? type : baseType;
        }

        /// <summary>
        /// The instances associated with the referenced object through associationClass, of resultClass (or a
        /// class derived from it, made as that typed class); role and resultRole narrow the traversal when not null.
        /// </summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient client, CimReference objectReference, Type resultClass, Type associationClass, string role, string resultRole)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            var items = client.EnumerateAssociation(objectReference.Serialize(false), associationClass == null ? null : CimRef.ClassOf(NamespaceOf(associationClass)),
                resultClass == null ? null : CimRef.ClassOf(NamespaceOf(resultClass)), role, resultRole, false);
            return new Collection<CimBase>(items.Select(i => Make<CimBase>(TypedClass(resultClass, CimRef.Parse(i.Value).ClassName), client, i)).ToList());
        }

        /// <summary>The association instances of associationClass that refer to the referenced object (in role when not null).</summary>
        public static Collection<CimBase> EnumerateAssociations(IWSManClient client, CimReference objectReference, Type associationClass, string role)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            var items = client.EnumerateAssociation(objectReference.Serialize(false), CimRef.ClassOf(NamespaceOf(associationClass)), null, role, null, true);
            return new Collection<CimBase>(items.Select(i => Make<CimBase>(TypedClass(associationClass, CimRef.Parse(i.Value).ClassName), client, i)).ToList());
        }

        /// <summary>The key values that select instances of a class.</summary>
        [Serializable]
        public class CimKeys
        {
            readonly List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();

            public CimKeys() { }

            public string GetKey(string name) => keys.FirstOrDefault(k => k.Key == name).Value;

            public void SetOrAddKey(string name, string value)
            {
                keys.RemoveAll(k => k.Key == name);
                keys.Add(new KeyValuePair<string, string>(name, value));
            }

            public void SetOrAddKey(string name, CimReference value) => SetOrAddKey(name, value?.Serialize(false));

            internal IDictionary<string, string> Selectors() => keys.Where(k => k.Value != null).ToDictionary(k => k.Key, k => k.Value);
        }
    }
}
