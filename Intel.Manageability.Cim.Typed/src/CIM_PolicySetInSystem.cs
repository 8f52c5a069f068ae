/*
 * Typed wrapper for an association that redeclares Antecedent and Dependent from
 * CIM_PolicyInSystem and adds one optional UInt16 field, Priority. References are stored as
 * serialized text and rebuilt as new CimReference objects on each read. Priority follows the
 * Remove, Exist and typed-property pattern with invariant-culture parsing. CIM_PolicyRuleInSystem
 * derives from this class and inherits Priority unchanged. Enumerate and Delete pass this concrete
 * type to the generic helpers.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetInSystem")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicySetInSystem", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetInSystem", IsNullable=false)]
    [Serializable]
    public class CIM_PolicySetInSystem: CIM_PolicyInSystem
    {
        public CIM_PolicySetInSystem()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicySetInSystem(string xml)
            :
            base((IWSManClient)null)
        {
            // CIM_PolicyInSystem has both a string and a client constructor, so the cast is needed
            // to call the client one with null before Deserialize fills the fields.
            Deserialize(xml);
        }
        public CIM_PolicySetInSystem(IWSManClient client)
            :
            base(client)
        {
        }
        
        
        /// <summary>
        /// Overrides CIM_PolicyInSystem.Antecedent, which is itself an override, so this class's
        /// attribute applies. The getter reads element zero and wraps it with XmlNamespace.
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
                // Stores Serialize(false) text, which the getter passes back to the CimReference
                // constructor.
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
        /// The Priority getter has no branch for a missing field, so callers check PriorityExist
        /// first. This method removes the field by name.
        /// </summary>
        public virtual void RemovePriority()
        {
            RemoveField("Priority");
        }
        public virtual bool PriorityExist
        {
            get
            {
                return ContainsField("Priority");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual UInt16 Priority
        {
            get
            {
                // UInt16.Parse with the invariant culture: "10" gives 10, while "-1" or "70000"
                // throws OverflowException and non-numeric text throws FormatException.
                return UInt16.Parse(this["Priority"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Writes plain decimal digits, e.g. 10 becomes "10", so the getter reads back the
                // same number.
                SetOrAddField("Priority", value.ToString(CultureInfo.InvariantCulture));
            }
        }
    
        public static Collection<CIM_PolicySetInSystem> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicySetInSystem>(Enumerate<CIM_PolicySetInSystem>(client, cimKeys));
        }
        public static Collection<CIM_PolicySetInSystem> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicySetInSystem>(Enumerate<CIM_PolicySetInSystem>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicySetInSystem>(client);
        }
    
        /// <summary>
        /// Inherits CIM_PolicyInSystem.CimKeys and hides it by name. CIM_PolicyRuleInSystem.CimKeys
        /// extends this class in turn. Priority is not among the keys.
        /// </summary>
        public class CimKeys: CIM_PolicyInSystem.CimKeys
        {
            public virtual CimReference Antecedent
            {
                get
                {
                    string cimRefUri = this.GetKey("Antecedent");
                    // Uses this class's literal namespace URI when rebuilding the key reference,
                    // not XmlNamespace.
                    return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetInSystem", cimRefUri);
                }
                set
                {
                    SetOrAddKey("Antecedent", value);
                }
            }
            
            public virtual CimReference Dependent
            {
                get
                {
                    string cimRefUri = this.GetKey("Dependent");
                    return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySetInSystem", cimRefUri);
                }
                set
                {
                    // The CimReference object goes to SetOrAddKey as is, unlike the field setter,
                    // which stores serialized text.
                    SetOrAddKey("Dependent", value);
                }
            }
        }
    
    }
}
