/*
 * Models a CIM indication, an event record that derives directly from CimBase. It holds correlated
 * indication identifiers, filter name, identifier, time, severity codes and sequence data. Every
 * property keeps its value as text in the CimBase field store and converts it on each read. Each
 * field has a Remove method and an Exist test so callers can check presence before reading.
 * Numbers use invariant-culture text, the time goes through CimDateTime, and the correlated list
 * is held as a string array. Static Enumerate and Delete forward to the generic CimBase
 * operations, and the nested CimKeys adds no keys.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Intel.Manageability.WSManagement;
using Intel.Manageability;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Intel.Manageability.Cim.Typed
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Indication")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_Indication", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Indication", IsNullable = false)]
    public class CIM_Indication :
        CimBase
    {
        public CIM_Indication()
            : base()
        {
        }

        /// <summary>
        /// Uses a null client, so the indication is built only from the XML text through
        /// Deserialize.
        /// </summary>
        public CIM_Indication (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_Indication(IWSManClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Removes the whole list. CorrelatedIndicationsExist then reports false.
        /// </summary>
        public virtual void RemoveCorrelatedIndications()
        {
            RemoveField("CorrelatedIndications");
        }
        public virtual bool CorrelatedIndicationsExist
        {
            get
            {
                return ContainsField("CorrelatedIndications");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string[] CorrelatedIndications
        {
            get
            {
                // Every stored value becomes one array element, so the whole list is returned
                // rather than only element 0.
                return CimTypesUtils.StringArrayToArray<string>(this["CorrelatedIndications"]);
            }
            set
            {
                // Each element becomes one stored value, and the array replaces the field in one
                // SetOrAddField call.
                string[] cimValue = CimTypesUtils.ArrayToStringArray<string>(value);
                SetOrAddField("CorrelatedIndications", cimValue);
            }
        }
        
        
        public virtual void RemoveIndicationFilterName()
        {
            RemoveField("IndicationFilterName");
        }
        public virtual bool IndicationFilterNameExist
        {
            get
            {
                return ContainsField("IndicationFilterName");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string IndicationFilterName
        {
            get
            {
                // Only the first stored value is returned.
                return GetField("IndicationFilterName")[0];
            }
            set
            {
                SetOrAddField("IndicationFilterName", value);
            }
        }
        
        
        public virtual void RemoveIndicationIdentifier()
        {
            RemoveField("IndicationIdentifier");
        }
        public virtual bool IndicationIdentifierExist
        {
            get
            {
                return ContainsField("IndicationIdentifier");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string IndicationIdentifier
        {
            get
            {
                return GetField("IndicationIdentifier")[0];
            }
            set
            {
                SetOrAddField("IndicationIdentifier", value);
            }
        }
        
        
        public virtual void RemoveIndicationTime()
        {
            RemoveField("IndicationTime");
        }
        public virtual bool IndicationTimeExist
        {
            get
            {
                return ContainsField("IndicationTime");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual CimDateTime IndicationTime
        {
            get
            {
               // The first stored value is handed to CimDateTime.Parse. The setter stores the
               // output of CimDateTime.ToString, so values written through this property are read
               // back through the matching parse.
               return CimDateTime.Parse(this["IndicationTime"][0]);
            }
            set
            {
                // Stored as the text from the CimDateTime's own ToString, not from a DateTime
                // format string.
                SetOrAddField("IndicationTime", value.ToString());
            }
        }
        
        
        public virtual void RemoveOtherSeverity()
        {
            RemoveField("OtherSeverity");
        }
        public virtual bool OtherSeverityExist
        {
            get
            {
                return ContainsField("OtherSeverity");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string OtherSeverity
        {
            get
            {
                // Read as the first stored value with no conversion. Whether it is used alongside
                // PerceivedSeverity is not enforced here.
                return GetField("OtherSeverity")[0];
            }
            set
            {
                SetOrAddField("OtherSeverity", value);
            }
        }
        
        
        public virtual void RemovePerceivedSeverity()
        {
            RemoveField("PerceivedSeverity");
        }
        public virtual bool PerceivedSeverityExist
        {
            get
            {
                return ContainsField("PerceivedSeverity");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual ushort PerceivedSeverity
        {
            get
            {
               // Invariant parsing of the first value. Text outside the ushort range throws
               // OverflowException, and non-numeric text throws FormatException.
               return UInt16.Parse(this["PerceivedSeverity"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Written as invariant decimal text, for example 2 as "2", matching the getter's
                // parse.
                SetOrAddField("PerceivedSeverity", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        
        public virtual void RemoveSequenceContext()
        {
            RemoveField("SequenceContext");
        }
        public virtual bool SequenceContextExist
        {
            get
            {
                return ContainsField("SequenceContext");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string SequenceContext
        {
            get
            {
                // Returned as stored, with no conversion.
                return GetField("SequenceContext")[0];
            }
            set
            {
                SetOrAddField("SequenceContext", value);
            }
        }
        
        
        public virtual void RemoveSequenceNumber()
        {
            RemoveField("SequenceNumber");
        }
        public virtual bool SequenceNumberExist
        {
            get
            {
                return ContainsField("SequenceNumber");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual long SequenceNumber
        {
            get
            {
               // Parsed as a signed 64-bit value, so negative text such as "-1" reads as -1. Text
               // beyond the long range throws OverflowException.
               return Int64.Parse(this["SequenceNumber"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Invariant formatting keeps the text culture-independent; -1 is stored as "-1".
                SetOrAddField("SequenceNumber", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        
        
    
    
    
    

        /// <summary>
        /// Filters by the given keys and returns the matches in a Collection. This class adds no
        /// typed keys, so only keys from CimBase.CimKeys apply.
        /// </summary>
        public static Collection<CIM_Indication> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_Indication>(CimBase.Enumerate<CIM_Indication>(client, cimKeys));
        }
        public static Collection<CIM_Indication> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_Indication>(CimBase.Enumerate<CIM_Indication>(client));
        }
        
        
        /// <summary>
        /// Forwards to the generic base Delete for this type.
        /// </summary>
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_Indication>(client);
        }

        
        /// <summary>
        /// Declares no keys but shadows the inherited name with new, so CIM_Indication.CimKeys is a
        /// distinct type that derives from CimBase.CimKeys.
        /// </summary>
        public new class CimKeys : CimBase.CimKeys
        {
}
    
    
    
    }
}
