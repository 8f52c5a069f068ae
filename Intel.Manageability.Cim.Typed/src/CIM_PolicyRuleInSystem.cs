/*
 * Typed wrapper one level below CIM_PolicySetInSystem. It redeclares the Antecedent and Dependent
 * references and inherits the optional Priority field, with its Remove and Exist members, from
 * that class. References are kept as serialized strings and rebuilt as new CimReference objects on
 * each read. Enumerate and Delete return or act on this exact type through the inherited generic
 * helpers. The nested CimKeys rebuilds both references from key values under this class's
 * namespace URI.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRuleInSystem")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicyRuleInSystem", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRuleInSystem", IsNullable=false)]
    [Serializable]
    public class CIM_PolicyRuleInSystem: CIM_PolicySetInSystem
    {
        public CIM_PolicyRuleInSystem()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicyRuleInSystem(string xml)
            :
            base((IWSManClient)null)
        {
            // CIM_PolicySetInSystem has both a string and a client constructor, so the cast picks
            // the client one with null. Deserialize then fills the fields from the XML.
            Deserialize(xml);
        }
        public CIM_PolicyRuleInSystem(IWSManClient client)
            :
            base(client)
        {
        }
        
        
        /// <summary>
        /// Overrides CIM_PolicySetInSystem.Antecedent so this class's attribute applies. It reads
        /// element zero and wraps it with XmlNamespace.
        /// </summary>
        [CimFieldAttribute(true, false)]
        public override CimReference Antecedent
        {
            get
            {
                string cimRef = this.GetField("Antecedent")[0];
                return new CimReference("Antecedent", XmlNamespace, cimRef);
            }
            set
            {
                // Stores the Serialize(false) text of the reference, which the getter passes back
                // to the CimReference constructor.
                SetOrAddField("Antecedent", value.Serialize(false));
            }
        }
        
        
        [CimFieldAttribute(true, false)]
        public override CimReference Dependent
        {
            get
            {
                string cimRef = this.GetField("Dependent")[0];
                return new CimReference("Dependent", XmlNamespace, cimRef);
            }
            set
            {
                SetOrAddField("Dependent", value.Serialize(false));
            }
        }
    
        /// <summary>
        /// The keys argument is typed as CimBase.CimKeys, so this class's CimKeys or any other
        /// derived keys object can be passed.
        /// </summary>
        public static Collection<CIM_PolicyRuleInSystem> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicyRuleInSystem>(Enumerate<CIM_PolicyRuleInSystem>(client, cimKeys));
        }
        public static Collection<CIM_PolicyRuleInSystem> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicyRuleInSystem>(Enumerate<CIM_PolicyRuleInSystem>(client));
        }
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicyRuleInSystem>(client);
        }
    
        /// <summary>
        /// Inherits CIM_PolicySetInSystem.CimKeys and hides it by name, redeclaring both reference
        /// keys.
        /// </summary>
        public class CimKeys: CIM_PolicySetInSystem.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string cimRefUri = this.GetKey("Antecedent");
                    // Uses this class's literal namespace URI, not XmlNamespace, when rebuilding
                    // the key reference.
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRuleInSystem", cimRefUri);
                }
                set
                {
                    // The CimReference object is passed to SetOrAddKey directly rather than as
                    // serialized text.
                    SetOrAddKey("Antecedent", value);
                }
            }
            
            public virtual CimReference Dependent
            {
                get
                {
                    string cimRefUri = this.GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRuleInSystem", cimRefUri);
                }
                set
                {
                    SetOrAddKey("Dependent", value);
                }
            }
        }
    
    }
}
