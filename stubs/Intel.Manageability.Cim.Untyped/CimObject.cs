// Stands in for the Intel AMT SDK untyped CIM object (Intel.Manageability.Cim.Untyped.CimObject): an
// instance of a class named at run time, read, written (Put) and called (Invoke) over IWSManClient.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AmtDevice;
using Intel.Manageability.Cim;
using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Untyped
{
    [Serializable]
    public class CimObject : CimData
    {
        [NonSerialized] readonly IWSManClient client;

        /// <param name="className">The class name (CIM_BootConfigSetting) or its resource URI</param>
        public CimObject(string className, IWSManClient client)
        {
            XmlNamespace = className.Contains("/") ? className : CimRef.ResourceUriOf(className);
            this.client = client;
        }

        public string XmlNamespace { get; }

        public string ClassName => CimRef.ClassOf(XmlNamespace);

        static IDictionary<string, string> Selectors(CimKeys keys) =>
            keys == null || keys.cimKeys.Count == 0 ? null : keys.cimKeys.ToDictionary(k => k.Name, k => k.Value);

        /// <summary>Writes this object's fields to the instance the keys select.</summary>
        public void Put(CimKeys keys)
        {
            Deserialize(client.Put(XmlNamespace, Selectors(keys), Serialize(ClassName, XmlNamespace)));
        }

        /// <summary>Reads the instance the keys select into this object.</summary>
        public void Get(CimKeys keys)
        {
            Deserialize(client.Get(XmlNamespace, Selectors(keys)));
        }

        /// <summary>Invokes a method on the instance the keys select; returns its ReturnValue, the reply's fields are in output.</summary>
        public uint Invoke(string methodName, CimKeys keys, CimParams input, out CimParams output)
        {
            string reply = client.Invoke(XmlNamespace, Selectors(keys), methodName, input?.Serialize(methodName + "_INPUT", XmlNamespace));
            output = new CimParams(XmlNamespace);
            output.Deserialize(reply);
            string[] rc = output.GetField("ReturnValue");
            return rc != null && rc.Length > 0 ? uint.Parse(rc[0]) : 0;
        }

        static Collection<CimObjectReferencePair> Pairs(IWSManClient client, IEnumerable<KeyValuePair<string, string>> items)
        {
            var result = new Collection<CimObjectReferencePair>();
            foreach (var item in items)
            {
                var reference = new CimReference(null, null, item.Value);
                var obj = new CimObject(reference.referenceParameters.ResourceURI, client);
                obj.Deserialize(item.Key);
                reference.Name = obj.ClassName;
                reference.XmlNamespace = obj.XmlNamespace;
                result.Add(new CimObjectReferencePair(obj, reference));
            }
            return result;
        }

        /// <summary>The instances of className whose fields match the keys (all when keys is null or empty).</summary>
        public static Collection<CimObjectReferencePair> Enumerate(IWSManClient client, string className, CimKeys keys)
        {
            return Pairs(client, client.Enumerate(new CimObject(className, client).XmlNamespace, Selectors(keys)));
        }

        /// <summary>The instances of resultClass associated with the referenced object through associationClass (role and resultRole narrow it when not null).</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient client, CimReference objectReference, string resultClass, string associationClass, string role, string resultRole)
        {
            return Pairs(client, client.EnumerateAssociation(objectReference.Serialize(false), associationClass, resultClass, role, resultRole, false));
        }

        /// <summary>The association instances of associationClass that refer to the referenced object (in role when not null).</summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociations(IWSManClient client, CimReference objectReference, string associationClass, string role)
        {
            return Pairs(client, client.EnumerateAssociation(objectReference.Serialize(false), associationClass, null, role, null, true));
        }

        /// <summary>The keys that select one instance.</summary>
        [Serializable]
        public class CimKeys
        {
            public List<Key> cimKeys = new List<Key>();
        }
    }
}
