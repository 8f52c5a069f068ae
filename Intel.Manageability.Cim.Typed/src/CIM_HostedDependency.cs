/*
 * Defines the CIM hosted-dependency association between two elements as a typed layer over
 * CIM_Dependency, and serves as the base that CIM_HostedAccessPoint and CIM_HostedService extend.
 * Antecedent and Dependent overrides keep each reference as serialized field text and rebuild it
 * from the first stored value on each read. Static Enumerate and Delete forward to the generic
 * CimBase operations with this type as the argument. The nested CimKeys carries the same two
 * references for filtering.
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedDependency")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_HostedDependency", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedDependency", IsNullable = false)]
    public class CIM_HostedDependency :
        CIM_Dependency
    {
        public CIM_HostedDependency()
            : base()
        {
        }

        /// <summary>
        /// No client is attached; the XML text alone fills the fields through Deserialize.
        /// </summary>
        public CIM_HostedDependency (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_HostedDependency(IWSManClient client)
            : base(client)
        {
        }

        [CimFieldAttribute(true, false)]
        public override CimReference Antecedent
        {
            get
            {
                // Index 0 picks the first value stored under the name. The rebuilt reference takes
                // the instance's XmlNamespace, so a subclass instance reports its own namespace
                // here.
                string field = GetField("Antecedent")[0];
                return new CimReference("Antecedent", XmlNamespace, field);
            }
            set
            {
                // Serialize(false) turns the reference into the text form that the getter later
                // parses back.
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
        /// Any CimBase.CimKeys subclass is accepted. This class's CimKeys adds typed Antecedent and
        /// Dependent keys for narrowing the search.
        /// </summary>
        public static Collection<CIM_HostedDependency> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_HostedDependency>(CimBase.Enumerate<CIM_HostedDependency>(client, cimKeys));
        }
        public static Collection<CIM_HostedDependency> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_HostedDependency>(CimBase.Enumerate<CIM_HostedDependency>(client));
        }
        
        
        /// <summary>
        /// Forwards to the generic base Delete with this type as the argument.
        /// </summary>
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_HostedDependency>(client);
        }

        
        /// <summary>
        /// The new modifier hides CIM_Dependency.CimKeys under this class name, so subclasses can
        /// derive from CIM_HostedDependency.CimKeys.
        /// </summary>
        public new class CimKeys : CIM_Dependency.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string field = GetKey("Antecedent");
                    // The namespace here is the fixed URI of this class, not the XmlNamespace of
                    // any instance.
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedDependency", field);
                }
                set
                {
                    SetOrAddKey("Antecedent", (value));
                }
            }
        
            public virtual CimReference Dependent
            {
                get
                {
                    string field = GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_HostedDependency", field);
                }
                set
                {
                    SetOrAddKey("Dependent", (value));
                }
            }
        
        }
    
    
    
    }
}
