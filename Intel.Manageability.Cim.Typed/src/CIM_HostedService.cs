/*
 * Models the CIM association between a hosting element and a service it hosts, as a subclass of
 * CIM_HostedDependency that redeclares the Antecedent and Dependent references. Each reference is
 * kept as serialized text in the inherited field store and rebuilt from its first stored value on
 * every read. Instances are built empty, from a WS-Management client, or from XML text. The static
 * Enumerate and Delete calls pass this type to the generic CimBase operations. The nested CimKeys
 * builds key filters whose references carry this class's namespace.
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedService")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_HostedService", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedService", IsNullable = false)]
    public class CIM_HostedService :
        CIM_HostedDependency
    {
        public CIM_HostedService()
            : base()
        {
        }

        /// <summary>
        /// Because the client is null, this form serves to parse XML that is already in hand, with
        /// Deserialize filling the fields.
        /// </summary>
        public CIM_HostedService (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_HostedService(IWSManClient client)
            : base(client)
        {
        }

        [CimFieldAttribute(true, false)]
        public override CimReference Antecedent
        {
            get
            {
                // Reads take element 0 of the stored values and wrap it in a new CimReference in
                // the instance's namespace.
                string field = GetField("Antecedent")[0];
                return new CimReference("Antecedent", XmlNamespace, field);
            }
            set
            {
                // Stored as the text from Serialize(false); the getter rebuilds a CimReference
                // from that text.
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
        /// Copies the base enumeration result into a Collection&lt;CIM_HostedService&gt;. A
        /// CIM_HostedService.CimKeys can be passed as the filter since it derives from
        /// CimBase.CimKeys.
        /// </summary>
        public static Collection<CIM_HostedService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_HostedService>(CimBase.Enumerate<CIM_HostedService>(client, cimKeys));
        }
        public static Collection<CIM_HostedService> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_HostedService>(CimBase.Enumerate<CIM_HostedService>(client));
        }
        
        
        /// <summary>
        /// Delegates to the generic CimBase.Delete, typed to this class.
        /// </summary>
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_HostedService>(client);
        }

        
        /// <summary>
        /// Hides the inherited CimKeys with new, so code naming CIM_HostedService.CimKeys gets
        /// getters that build references in this class's namespace.
        /// </summary>
        public new class CimKeys : CIM_HostedDependency.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string field = GetKey("Antecedent");
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedService", field);
                }
                set
                {
                    // SetOrAddKey stores the reference under the key name, replacing an earlier
                    // value with the same name.
                    SetOrAddKey("Antecedent", (value));
                }
            }
        
            public virtual CimReference Dependent
            {
                get
                {
                    string field = GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedService", field);
                }
                set
                {
                    SetOrAddKey("Dependent", (value));
                }
            }
        
        }
    
    
    
    }
}
