/*
 * Typed wrapper for a policy rule that extends CIM_PolicySet with four string key fields and six
 * optional fields. Key properties read the first stored string. Each optional field comes as a
 * group of three: a Remove method, an Exist flag and a typed property. That property converts
 * between the stored text and a UInt16, a Boolean or a String. Numbers are parsed and written with
 * the invariant culture, so the stored text does not vary with the thread's locale. Enumerate and
 * Delete pass this type to the inherited generic helpers. CimKeys adds the four key names to those
 * it inherits through CIM_PolicySet.CimKeys.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRule")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_PolicyRule", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PolicyRule", IsNullable=false)]
    [Serializable]
    public class CIM_PolicyRule: CIM_PolicySet
    {
        public CIM_PolicyRule()
            :
            base()
        {
        }
        /// <summary>
        /// Class constructor used for xml-based deserialization purposes.
        /// </summary>
        public CIM_PolicyRule(string xml)
            :
            base((IWSManClient)null)
        {
            // The cast is needed because CIM_PolicySet has both a string and a client constructor,
            // so a bare null would be ambiguous. The client constructor runs with null, then
            // Deserialize fills the fields.
            Deserialize(xml);
        }
        public CIM_PolicyRule(IWSManClient client)
            :
            base(client)
        {
        }
        
        /// <summary>
        /// The typed getter below has no branch for a missing field, so callers check
        /// ConditionListTypeExist before reading. This method removes the field by name.
        /// </summary>
        public virtual void RemoveConditionListType()
        {
            RemoveField("ConditionListType");
        }
        public virtual bool ConditionListTypeExist
        {
            get
            {
                return ContainsField("ConditionListType");
            }
        }
        /// <summary>
        /// The getter parses the first stored string with UInt16.Parse. For example, "3" gives 3.
        /// Text outside 0 to 65535, such as "70000", throws OverflowException, and non-numeric text
        /// throws FormatException.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual UInt16 ConditionListType
        {
            get
            {
                return UInt16.Parse(this["ConditionListType"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Writes the value as plain decimal digits: 1000 becomes "1000" in any locale,
                // which the getter parses back to 1000.
                SetOrAddField("ConditionListType", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        
        /// <summary>
        /// Key string field with CimFieldAttribute(true, true). It has no Remove or Exist members
        /// and returns element zero of the stored values.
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
        
        /// <summary>
        /// Removes the field by name. ExecutionStrategy follows the same Remove, Exist and UInt16
        /// conversion pattern as ConditionListType.
        /// </summary>
        public virtual void RemoveExecutionStrategy()
        {
            RemoveField("ExecutionStrategy");
        }
        public virtual bool ExecutionStrategyExist
        {
            get
            {
                return ContainsField("ExecutionStrategy");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual UInt16 ExecutionStrategy
        {
            get
            {
                // Throws on missing-digit or out-of-range text, in the same way as
                // ConditionListType.
                return UInt16.Parse(this["ExecutionStrategy"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                SetOrAddField("ExecutionStrategy", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        public virtual void RemoveMandatory()
        {
            RemoveField("Mandatory");
        }
        public virtual bool MandatoryExist
        {
            get
            {
                return ContainsField("Mandatory");
            }
        }
        /// <summary>
        /// Boolean.ToString yields "True" or "False", and the setter lowercases it to "true" or
        /// "false". Boolean.Parse in the getter accepts either case, so a value written here reads
        /// back unchanged.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual Boolean Mandatory
        {
            get
            {
                // Stored text other than true or false, in any letter case, makes Boolean.Parse
                // throw FormatException.
                return Boolean.Parse(this["Mandatory"][0]);
            }
            set
            {
                SetOrAddField("Mandatory", value.ToString().ToLower(CultureInfo.InvariantCulture));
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
        /// <summary>
        /// Same UInt16 conversion as ConditionListType. This member is unrelated to
        /// CIM_PolicySetInSystem.Priority, since neither class derives from the other.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual UInt16 Priority
        {
            get
            {
                return UInt16.Parse(this["Priority"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                SetOrAddField("Priority", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        public virtual void RemoveRuleUsage()
        {
            RemoveField("RuleUsage");
        }
        public virtual bool RuleUsageExist
        {
            get
            {
                return ContainsField("RuleUsage");
            }
        }
        /// <summary>
        /// Unlike the numeric optional fields, RuleUsage is stored and returned as text with no
        /// conversion. It is read through GetField rather than the indexer.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual System.String RuleUsage
        {
            get
            {
                return this.GetField("RuleUsage")[0];
            }
            set
            {
                SetOrAddField("RuleUsage", value);
            }
        }
        
        public virtual void RemoveSequencedActions()
        {
            RemoveField("SequencedActions");
        }
        public virtual bool SequencedActionsExist
        {
            get
            {
                return ContainsField("SequencedActions");
            }
        }
        /// <summary>
        /// Same UInt16 conversion and Exist check as the other numeric optional fields.
        /// </summary>
        [CimFieldAttribute(false, false)]
        public virtual UInt16 SequencedActions
        {
            get
            {
                return UInt16.Parse(this["SequencedActions"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                SetOrAddField("SequencedActions", value.ToString(CultureInfo.InvariantCulture));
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
        /// Wraps the generic helper's result in a Collection of CIM_PolicyRule. The keys argument
        /// is passed on unchanged.
        /// </summary>
        public static Collection<CIM_PolicyRule> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_PolicyRule>(Enumerate<CIM_PolicyRule>(client, cimKeys));
        }
        public static Collection<CIM_PolicyRule> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_PolicyRule>(Enumerate<CIM_PolicyRule>(client));
        }
        /// <summary>
        /// Only the client and this type argument reach the generic Delete helper.
        /// </summary>
        public static void Delete(IWSManClient client)
        {
            Delete<CIM_PolicyRule>(client);
        }
    
        /// <summary>
        /// Adds four key names to those inherited from CIM_PolicySet.CimKeys, which adds none of
        /// its own to CIM_Policy.CimKeys. None of the optional fields appear as keys.
        /// </summary>
        public class CimKeys: CIM_PolicySet.CimKeys
        {
            public virtual System.String CreationClassName
            {
                get
                {
                    return this.GetKey("CreationClassName");
                }
                set
                {
                    SetOrAddKey("CreationClassName", value);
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
