/*
 * Typed wrapper for a policy condition instance exchanged through a WS-Management client. Each
 * property reads or writes one named string field in the field store inherited through CIM_Policy,
 * and every getter returns only the first stored value. Objects are built in one of three ways:
 * empty, bound to a client, or filled from an XML string at construction. The static Enumerate and
 * Delete methods pass this concrete type to the inherited generic helpers, so results come back
 * typed as CIM_PolicyCondition. The nested CimKeys class holds the same six names as key values
 * and can be passed to Enumerate.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyCondition")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicyCondition", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyCondition", IsNullable=false)]
    [Serializable]
    public class CIM_PolicyCondition: CIM_Policy
    {
        /// <summary>
        /// Calls the parameterless base constructor and sets no fields, so every property is unset
        /// until assigned or deserialized.
        /// </summary>
        public CIM_PolicyCondition()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicyCondition(string xml)
            :
            base((IWSManClient)null)
        {
            // The cast makes the call resolve to the base constructor that takes a client, so the
            // base starts with a null client and the fields are filled only here from the XML
            // text; an object built this way starts with no client.
            Deserialize(xml);
        }
        /// <summary>
        /// Passes the client to the base constructor and sets no fields of its own.
        /// </summary>
        public CIM_PolicyCondition(IWSManClient client)
            :
            base(client)
        {
        }
        
        
        /// <summary>
        /// The six string properties below all follow one pattern and all carry
        /// CimFieldAttribute(true, true). Unlike the optional fields in CIM_PolicyRule, they have
        /// no Remove method or Exist flag. Each getter takes element zero of the stored value list,
        /// so extra values under the same name are ignored.
        /// </summary>
        [CimFieldAttribute(true, true)]
        public virtual System.String CreationClassName
        {
            get
            {
                return this.GetField("CreationClassName")[0];
            }
            set
            {
                SetOrAddField("CreationClassName", value);
            }
        }
        
        
        [CimFieldAttribute(true, true)]
        public virtual System.String PolicyConditionName
        {
            get
            {
                return this.GetField("PolicyConditionName")[0];
            }
            set
            {
                SetOrAddField("PolicyConditionName", value);
            }
        }
        
        
        [CimFieldAttribute(true, true)]
        public virtual System.String PolicyRuleCreationClassName
        {
            get
            {
                return this.GetField("PolicyRuleCreationClassName")[0];
            }
            set
            {
                SetOrAddField("PolicyRuleCreationClassName", value);
            }
        }
        
        
        [CimFieldAttribute(true, true)]
        public virtual System.String PolicyRuleName
        {
            get
            {
                return this.GetField("PolicyRuleName")[0];
            }
            set
            {
                SetOrAddField("PolicyRuleName", value);
            }
        }
        
        
        [CimFieldAttribute(true, true)]
        public virtual System.String SystemCreationClassName
        {
            get
            {
                return this.GetField("SystemCreationClassName")[0];
            }
            set
            {
                SetOrAddField("SystemCreationClassName", value);
            }
        }
        
        
        [CimFieldAttribute(true, true)]
        public virtual System.String SystemName
        {
            get
            {
                return this.GetField("SystemName")[0];
            }
            set
            {
                SetOrAddField("SystemName", value);
            }
        }
    
        /// <summary>
        /// Wraps the generic helper's result in a Collection typed for this class. The keys
        /// parameter is typed as CimBase.CimKeys, so a CIM_PolicyCondition.CimKeys instance can be
        /// passed; it reaches the helper unchanged.
        /// </summary>
        public static Collection<CIM_PolicyCondition> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicyCondition>(Enumerate<CIM_PolicyCondition>(client, cimKeys));
        }
        /// <summary>
        /// Same as the overload above, but no keys reach the generic helper.
        /// </summary>
        public static Collection<CIM_PolicyCondition> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicyCondition>(Enumerate<CIM_PolicyCondition>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper; no instance or
        /// key values are passed.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicyCondition>(client);
        }
    
        /// <summary>
        /// Deriving from CIM_Policy.CimKeys keeps that class's key properties alongside the six
        /// below. Because this nested type has the same name, it hides the inherited one, so
        /// CIM_PolicyCondition.CimKeys refers to this class.
        /// </summary>
        public class CimKeys: CIM_Policy.CimKeys
        {
            public virtual System.String CreationClassName
            {
                get
                {
                    // GetKey returns a single string here, unlike the field getters above, which
                    // index element zero of a list.
                    return this.GetKey("CreationClassName");
                }
                set
                {
                    SetOrAddKey("CreationClassName", value);
                }
            }
            
            public virtual System.String PolicyConditionName
            {
                get
                {
                    return this.GetKey("PolicyConditionName");
                }
                set
                {
                    SetOrAddKey("PolicyConditionName", value);
                }
            }
            
            public virtual System.String PolicyRuleCreationClassName
            {
                get
                {
                    return this.GetKey("PolicyRuleCreationClassName");
                }
                set
                {
                    SetOrAddKey("PolicyRuleCreationClassName", value);
                }
            }
            
            public virtual System.String PolicyRuleName
            {
                get
                {
                    return this.GetKey("PolicyRuleName");
                }
                set
                {
                    SetOrAddKey("PolicyRuleName", value);
                }
            }
            
            public virtual System.String SystemCreationClassName
            {
                get
                {
                    return this.GetKey("SystemCreationClassName");
                }
                set
                {
                    SetOrAddKey("SystemCreationClassName", value);
                }
            }
            
            public virtual System.String SystemName
            {
                get
                {
                    return this.GetKey("SystemName");
                }
                set
                {
                    SetOrAddKey("SystemName", value);
                }
            }
        }
    
    }
}
