/*
 * Models a CIM association that ties a hosting element to an access point, holding its Antecedent
 * and Dependent references as serialized text in the field store inherited from CimBase. Each
 * property read takes the first stored value and builds a fresh CimReference in the instance's XML
 * namespace. Each write serializes the reference and stores it. Instances come from a
 * WS-Management client, from XML text given to the constructor, or from the static Enumerate
 * calls. Those calls can be narrowed by a keys object made from the nested CimKeys class.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Intel.Manageability.WSManagement;
using Intel.Manageability;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using System.Collections.ObjectModel;

namespace Intel.Manageability.Cim.Typed
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedAccessPoint")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_HostedAccessPoint", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedAccessPoint", IsNullable = false)]
    public class CIM_HostedAccessPoint :
        CIM_HostedDependency
    {
        public CIM_HostedAccessPoint()
            : base()
        {
        }

        /// <summary>
        /// The client passed up the chain is null, so this instance is filled only from the given
        /// XML text by Deserialize, which runs after every base constructor has finished.
        /// </summary>
        public CIM_HostedAccessPoint (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_HostedAccessPoint(IWSManClient client)
            : base(client)
        {
        }

        [CimFieldAttribute(true, false)]
        public override CimReference Antecedent
        {
            get
            {
                // Only the first stored value is used. The namespace comes from the XmlNamespace
                // property, not from the literal that CimKeys uses.
                string field = GetField("Antecedent")[0];
                return new CimReference("Antecedent", XmlNamespace, field);
            }
            set
            {
                // The reference is stored in serialized form, with false passed to Serialize. The
                // getter rebuilds a new CimReference from that text on every read, so changing a
                // returned reference does not change the stored field.
                SetOrAddField("Antecedent", (value).Serialize(false));
            }
        }
        
        [CimFieldAttribute(true, false)]
        public override CimReference Dependent
        {
            get
            {
                string field = GetField("Dependent")[0];
                return new CimReference("Dependent", XmlNamespace, field);
            }
            set
            {
                SetOrAddField("Dependent", (value).Serialize(false));
            }
        }
    

    
    
    
    

        /// <summary>
        /// The parameter is typed CimBase.CimKeys, so a CIM_HostedAccessPoint.CimKeys with
        /// Antecedent and Dependent set can be passed to narrow the result. The base result is
        /// wrapped in a Collection for the caller.
        /// </summary>
        public static Collection<CIM_HostedAccessPoint> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_HostedAccessPoint>(CimBase.Enumerate<CIM_HostedAccessPoint>(client, cimKeys));
        }
        public static Collection<CIM_HostedAccessPoint> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_HostedAccessPoint>(CimBase.Enumerate<CIM_HostedAccessPoint>(client));
        }
        
        
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_HostedAccessPoint>(client);
        }

        
        /// <summary>
        /// Declared with new, so CIM_HostedAccessPoint.CimKeys resolves to this class rather than
        /// the inherited one. Its getters tag references with this class's namespace literal.
        /// </summary>
        public new class CimKeys : CIM_HostedDependency.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string field = GetKey("Antecedent");
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedAccessPoint", field);
                }
                set
                {
                    // The reference is handed to SetOrAddKey as is. Setting the same key again
                    // goes through SetOrAddKey instead of adding a second entry.
                    SetOrAddKey("Antecedent", (value));
                }
            }
        
            public virtual CimReference Dependent
            {
                get
                {
                    string field = GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedAccessPoint", field);
                }
                set
                {
                    SetOrAddKey("Dependent", (value));
                }
            }
        
        }
    
    
    
    }
}
