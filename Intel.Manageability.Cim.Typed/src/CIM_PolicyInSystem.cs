/*
 * Typed wrapper for an association whose two ends, Antecedent and Dependent, are stored as
 * serialized reference strings and read back as CimReference objects. Each read builds a new
 * CimReference from the stored text, so changing a returned reference does not change the field
 * until it is assigned back. Constructors, Enumerate and Delete follow the same pattern as the
 * other typed classes here. The nested CimKeys rebuilds both references from key values under this
 * class's namespace URI.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyInSystem")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicyInSystem", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyInSystem", IsNullable=false)]
    [Serializable]
    public class CIM_PolicyInSystem: CIM_HostedDependency
    {
        public CIM_PolicyInSystem()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicyInSystem(string xml)
            :
            base((IWSManClient)null)
        {
            // The cast selects the base constructor that takes a client, so the base gets a null
            // client and the XML alone supplies the field values.
            Deserialize(xml);
        }
        public CIM_PolicyInSystem(IWSManClient client)
            :
            base(client)
        {
        }
        
        
        /// <summary>
        /// Overrides the inherited Antecedent so this class's CimFieldAttribute(true, false)
        /// applies. The getter wraps the first stored string in a CimReference named Antecedent,
        /// using XmlNamespace.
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
                // Stores the reference as text produced by Serialize(false), which is the form the
                // getter later hands to the CimReference constructor.
                SetOrAddField("Antecedent", value.Serialize(false));
            }
        }
        
        
        [CimFieldAttribute(true, false)]
        public override CimReference Dependent
        {
            get
            {
                string cimRef = this.GetField("Dependent")[0];
                // Built the same way as Antecedent: from the first stored string and XmlNamespace.
                return new CimReference("Dependent", XmlNamespace, cimRef);
            }
            set
            {
                SetOrAddField("Dependent", value.Serialize(false));
            }
        }
    
        public static Collection<CIM_PolicyInSystem> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicyInSystem>(Enumerate<CIM_PolicyInSystem>(client, cimKeys));
        }
        public static Collection<CIM_PolicyInSystem> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicyInSystem>(Enumerate<CIM_PolicyInSystem>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicyInSystem>(client);
        }
    
        /// <summary>
        /// Hides CIM_HostedDependency.CimKeys by name while inheriting from it, so its key
        /// properties stay available.
        /// </summary>
        public class CimKeys: CIM_HostedDependency.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string cimRefUri = this.GetKey("Antecedent");
                    // The namespace here is this class's literal URI, while the field getters
                    // above use the XmlNamespace property.
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyInSystem", cimRefUri);
                }
                set
                {
                    // Hands the CimReference object itself to SetOrAddKey, not its serialized
                    // string as the field setter does.
                    SetOrAddKey("Antecedent", value);
                }
            }
            
            public virtual CimReference Dependent
            {
                get
                {
                    string cimRefUri = this.GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyInSystem", cimRefUri);
                }
                set
                {
                    SetOrAddKey("Dependent", value);
                }
            }
        }
    
    }
}
