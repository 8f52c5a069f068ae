/*
 * Typed wrapper for a policy set that adds three optional fields to CIM_Policy: two UInt16 values
 * and a string array. Each field has a Remove method, an Exist flag and a property that converts
 * between stored text and the typed value, using the invariant culture for numbers. CIM_PolicyRule
 * derives from this class, and CIM_PolicyRule.CimKeys derives from the CimKeys declared here,
 * which adds no keys. Enumerate and Delete pass this type to the inherited generic helpers.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySet")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicySet", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicySet", IsNullable=false)]
    [Serializable]
    public class CIM_PolicySet: CIM_Policy
    {
        public CIM_PolicySet()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicySet(string xml)
            :
            base((IWSManClient)null)
        {
            // The cast selects the base constructor that takes a client. The base starts with
            // null, and Deserialize supplies the fields.
            Deserialize(xml);
        }
        public CIM_PolicySet(IWSManClient client)
            :
            base(client)
        {
        }
        
        /// <summary>
        /// The Enabled getter has no branch for a missing field, so callers check EnabledExist
        /// first. This method removes the field by name.
        /// </summary>
        public virtual void RemoveEnabled()
        {
            RemoveField("Enabled");
        }
        public virtual bool EnabledExist
        {
            get
            {
                return ContainsField("Enabled");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual UInt16 Enabled
        {
            get
            {
                // UInt16.Parse with the invariant culture: "1" gives 1. Out-of-range text such as
                // "65536" throws OverflowException.
                return UInt16.Parse(this["Enabled"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                SetOrAddField("Enabled", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        public virtual void RemovePolicyDecisionStrategy()
        {
            RemoveField("PolicyDecisionStrategy");
        }
        public virtual bool PolicyDecisionStrategyExist
        {
            get
            {
                return ContainsField("PolicyDecisionStrategy");
            }
        }
        /// <summary>
        /// Same UInt16 conversion as Enabled.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual UInt16 PolicyDecisionStrategy
        {
            get
            {
                return UInt16.Parse(this["PolicyDecisionStrategy"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                SetOrAddField("PolicyDecisionStrategy", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        public virtual void RemovePolicyRoles()
        {
            RemoveField("PolicyRoles");
        }
        public virtual bool PolicyRolesExist
        {
            get
            {
                return ContainsField("PolicyRoles");
            }
        }
        /// <summary>
        /// Unlike the scalar fields, which read only element zero, this getter passes every stored
        /// value to CimTypesUtils. A field holding three strings therefore comes back as a
        /// three-element array.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual String[] PolicyRoles
        {
            get
            {
                return CimTypesUtils.StringArrayToArray<System.String>(this["PolicyRoles"]);
            }
            set
            {
                // The whole array is converted to strings and stored as the complete value list of
                // PolicyRoles in one call.
                String[] tmpArr = CimTypesUtils.ArrayToStringArray<System.String>(value);
                SetOrAddField("PolicyRoles", tmpArr);
            }
        }
    
        public static Collection<CIM_PolicySet> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicySet>(Enumerate<CIM_PolicySet>(client, cimKeys));
        }
        public static Collection<CIM_PolicySet> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicySet>(Enumerate<CIM_PolicySet>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicySet>(client);
        }
    
        /// <summary>
        /// Declares no keys; its key properties all come from CIM_Policy.CimKeys, and
        /// CIM_PolicyRule.CimKeys extends it.
        /// </summary>
        public class CimKeys: CIM_Policy.CimKeys
        {
        }
    
    }
}
