/*
 * Models IEEE 802.1x capabilities as a typed view over the text field store inherited through
 * CIM_Capabilities. It exposes two boolean flags and a list of supported authentication protocol
 * codes. Every property stores its value as text and converts it on each read. Each field also has
 * a Remove method and an Exist test, so callers can drop a field or check for it before the getter
 * parses it. The static Enumerate and Delete calls forward to CimBase with this type. The nested
 * CimKeys adds no keys of its own.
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_IEEE8021xCapabilities")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_IEEE8021xCapabilities", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_IEEE8021xCapabilities", IsNullable = false)]
    public class CIM_IEEE8021xCapabilities :
        CIM_Capabilities
    {
        public CIM_IEEE8021xCapabilities()
            : base()
        {
        }

        /// <summary>
        /// With a null client the instance only holds data parsed from the XML text.
        /// </summary>
        public CIM_IEEE8021xCapabilities (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_IEEE8021xCapabilities(IWSManClient client)
            : base(client)
        {
        }

        /// <summary>
        /// Removing the field makes FastRoamingSupportedExist false. Callers reading after a
        /// removal should test Exist first, because the getter parses the first stored value.
        /// </summary>
        public virtual void RemoveFastRoamingSupported()
        {
            RemoveField("FastRoamingSupported");
        }
        public virtual bool FastRoamingSupportedExist
        {
            get
            {
                return ContainsField("FastRoamingSupported");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual bool FastRoamingSupported
        {
            get
            {
               // Boolean.Parse ignores case, so the lowercase text written by the setter and text
               // such as "True" both read back as a bool. Any other text throws FormatException.
               return Boolean.Parse(this["FastRoamingSupported"][0]);
            }
            set
            {
                // true becomes "True" from ToString and then "true" after the invariant
                // lowercasing, which keeps the stored text the same whatever the current culture
                // is.
                SetOrAddField("FastRoamingSupported", value.ToString().ToLower(CultureInfo.InvariantCulture));
            }
        }
        
        
        
        public virtual void RemoveRoamingSupported()
        {
            RemoveField("RoamingSupported");
        }
        public virtual bool RoamingSupportedExist
        {
            get
            {
                return ContainsField("RoamingSupported");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual bool RoamingSupported
        {
            get
            {
               return Boolean.Parse(this["RoamingSupported"][0]);
            }
            set
            {
                // Same encoding as FastRoamingSupported: false is stored as "false".
                SetOrAddField("RoamingSupported", value.ToString().ToLower(CultureInfo.InvariantCulture));
            }
        }
        
        
        
        public virtual void RemoveSupportedAuthenticationProtocols()
        {
            RemoveField("SupportedAuthenticationProtocols");
        }
        public virtual bool SupportedAuthenticationProtocolsExist
        {
            get
            {
                return ContainsField("SupportedAuthenticationProtocols");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual ushort[] SupportedAuthenticationProtocols
        {
            get
            {
                // Every stored value of the field becomes one element of the ushort array, through
                // CimTypesUtils, so the whole list is read, not only element 0.
                return CimTypesUtils.StringArrayToArray<ushort>(this["SupportedAuthenticationProtocols"]);
            }
            set
            {
                // Each ushort is turned into one string, and the whole array replaces the field in
                // a single SetOrAddField call.
                string[] cimValue = CimTypesUtils.ArrayToStringArray<ushort>(value);
                SetOrAddField("SupportedAuthenticationProtocols", cimValue);
            }
        }
        
        
        
    
    
    
    

        /// <summary>
        /// Enumerates instances of this class, filtered by the given keys, and wraps them in a
        /// Collection.
        /// </summary>
        public static Collection<CIM_IEEE8021xCapabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_IEEE8021xCapabilities>(CimBase.Enumerate<CIM_IEEE8021xCapabilities>(client, cimKeys));
        }
        public static Collection<CIM_IEEE8021xCapabilities> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_IEEE8021xCapabilities>(CimBase.Enumerate<CIM_IEEE8021xCapabilities>(client));
        }
        
        
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_IEEE8021xCapabilities>(client);
        }

        
        /// <summary>
        /// Has no members of its own, but the new declaration makes
        /// CIM_IEEE8021xCapabilities.CimKeys name a type that inherits every key from
        /// CIM_Capabilities.CimKeys.
        /// </summary>
        public new class CimKeys : CIM_Capabilities.CimKeys
        {
}
    
    
    
    }
}
