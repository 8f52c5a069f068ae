/*
 * Typed wrapper for an association between a policy set and a managed element. It derives directly
 * from CimBase and holds two reference fields, ManagedElement and PolicySet. Each reference is
 * stored as serialized text and rebuilt as a new CimReference on every read, so changing a
 * returned reference has no effect until it is assigned back. Enumerate and Delete pass this type
 * to CimBase's generic helpers. The nested CimKeys rebuilds both references from key values under
 * this class's literal namespace URI.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetAppliesToElement")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicySetAppliesToElement", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetAppliesToElement", IsNullable=false)]
    [Serializable]
    public class CIM_PolicySetAppliesToElement: CimBase
    {
        public CIM_PolicySetAppliesToElement()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicySetAppliesToElement(string xml)
            :
            base(null)
        {
            // The base constructor runs first with null. Deserialize then fills the two reference
            // fields from the XML text.
            Deserialize(xml);
        }
        public CIM_PolicySetAppliesToElement(IWSManClient client)
            :
            base(client)
        {
        }
        
        
        /// <summary>
        /// Declared virtual rather than override, so a subclass can override it the way
        /// CIM_PolicyInSystem overrides its inherited references. The getter wraps element zero
        /// with XmlNamespace.
        /// </summary>
        [CimFieldAttribute(true, false)]
        public virtual CimReference ManagedElement
        {
            get
            {
                string cimRef = this.GetField("ManagedElement")[0];
                return new CimReference("ManagedElement", XmlNamespace, cimRef);
            }
            set
            {
                // Stores the Serialize(false) text, the same form the getter passes to the
                // CimReference constructor.
                SetOrAddField("ManagedElement", value.Serialize(false));
            }
        }
        
        
        /// <summary>
        /// Same storage pattern as ManagedElement, under the field name PolicySet.
        /// </summary>
        [CimFieldAttribute(true, false)]
        public virtual CimReference PolicySet
        {
            get
            {
                string cimRef = this.GetField("PolicySet")[0];
                return new CimReference("PolicySet", XmlNamespace, cimRef);
            }
            set
            {
                SetOrAddField("PolicySet", value.Serialize(false));
            }
        }
    
        /// <summary>
        /// Wraps the generic helper's result in a Collection of this type. The keys argument goes
        /// to the helper unchanged.
        /// </summary>
        public static Collection<CIM_PolicySetAppliesToElement> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicySetAppliesToElement>(Enumerate<CIM_PolicySetAppliesToElement>(client, cimKeys));
        }
        public static Collection<CIM_PolicySetAppliesToElement> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicySetAppliesToElement>(Enumerate<CIM_PolicySetAppliesToElement>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicySetAppliesToElement>(client);
        }
    
        /// <summary>
        /// Extends CimBase.CimKeys directly, adding the two reference keys.
        /// </summary>
        public class CimKeys: CimBase.CimKeys
        {
            public virtual CimReference ManagedElement
            {
                get
                {
                    string cimRefUri = this.GetKey("ManagedElement");
                    // The literal URI here matches this class's XmlTypeAttribute namespace rather
                    // than reading XmlNamespace.
                    return new CimReference("ManagedElement", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetAppliesToElement", cimRefUri);
                }
                set
                {
                    // Passes the CimReference object itself to SetOrAddKey, not serialized text.
                    SetOrAddKey("ManagedElement", value);
                }
            }
            
            public virtual CimReference PolicySet
            {
                get
                {
                    string cimRefUri = this.GetKey("PolicySet");
                    return new CimReference("PolicySet", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetAppliesToElement", cimRefUri);
                }
                set
                {
                    SetOrAddKey("PolicySet", value);
                }
            }
        }
    
    }
}
