/*
 * Models IEEE 802.1x settings data, adding authentication fields to the inherited CIM_SettingData.
 * These cover protocol code, domain, user name, passwords, pre-shared key, protected access
 * credential, roaming identity and server certificate name matching. Every value lives as text in
 * the CimBase field store. Numeric codes go through invariant-culture conversion, byte arrays
 * through Base64, and strings are stored unchanged. Each field has a Remove method and an Exist
 * test so callers can check presence before a getter converts the first stored value. Static
 * Enumerate and Delete pass this type to the generic CimBase operations, and the nested CimKeys
 * adds no keys.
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_IEEE8021xSettings")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_IEEE8021xSettings", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_IEEE8021xSettings", IsNullable = false)]
    public class CIM_IEEE8021xSettings :
        CIM_SettingData
    {
        public CIM_IEEE8021xSettings()
            : base()
        {
        }

        /// <summary>
        /// Builds a detached instance: the client is null and the fields come only from the XML
        /// text through Deserialize.
        /// </summary>
        public CIM_IEEE8021xSettings (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_IEEE8021xSettings(IWSManClient client)
            : base(client)
        {
        }

        /// <summary>
        /// After removal AuthenticationProtocolExist turns false. The getter should not be called
        /// until the field is set again.
        /// </summary>
        public virtual void RemoveAuthenticationProtocol()
        {
            RemoveField("AuthenticationProtocol");
        }
        public virtual bool AuthenticationProtocolExist
        {
            get
            {
                return ContainsField("AuthenticationProtocol");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual ushort AuthenticationProtocol
        {
            get
            {
               // Invariant parsing means "5" reads as 5 on any machine. Text outside 0 to 65535,
               // such as "70000", throws OverflowException, and non-numeric text throws
               // FormatException.
               return UInt16.Parse(this["AuthenticationProtocol"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Written with the invariant culture so that the getter's invariant parse accepts
                // it back; 5 is stored as "5".
                SetOrAddField("AuthenticationProtocol", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        
        public virtual void RemoveDomain()
        {
            RemoveField("Domain");
        }
        public virtual bool DomainExist
        {
            get
            {
                return ContainsField("Domain");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string Domain
        {
            get
            {
                // Strings are returned exactly as stored, from the first value under the name.
                return GetField("Domain")[0];
            }
            set
            {
                // The string goes into the field store unchanged, with no encoding step.
                SetOrAddField("Domain", value);
            }
        }
        
        
        public virtual void RemovePACPassword()
        {
            RemoveField("PACPassword");
        }
        public virtual bool PACPasswordExist
        {
            get
            {
                return ContainsField("PACPassword");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string PACPassword
        {
            get
            {
                return GetField("PACPassword")[0];
            }
            set
            {
                SetOrAddField("PACPassword", value);
            }
        }
        
        
        public virtual void RemovePSK()
        {
            RemoveField("PSK");
        }
        public virtual bool PSKExist
        {
            get
            {
                return ContainsField("PSK");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual byte[] PSK
        {
            get
            {
                // The stored text is Base64. "AQID" decodes to the three bytes 1, 2, 3, and text
                // that is not valid Base64 throws FormatException.
                return System.Convert.FromBase64String(GetField("PSK")[0]);
            }
            set
            {
                // Encodes the bytes as Base64 text, so the bytes 1, 2, 3 are stored as "AQID". A
                // null array makes Convert.ToBase64String throw ArgumentNullException before
                // anything is stored.
                SetOrAddField("PSK", System.Convert.ToBase64String(value));
            }
        }
        
        
        public virtual void RemovePassword()
        {
            RemoveField("Password");
        }
        public virtual bool PasswordExist
        {
            get
            {
                return ContainsField("Password");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string Password
        {
            get
            {
                return GetField("Password")[0];
            }
            set
            {
                SetOrAddField("Password", value);
            }
        }
        
        
        public virtual void RemoveProtectedAccessCredential()
        {
            RemoveField("ProtectedAccessCredential");
        }
        public virtual bool ProtectedAccessCredentialExist
        {
            get
            {
                return ContainsField("ProtectedAccessCredential");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual byte[] ProtectedAccessCredential
        {
            get
            {
                // Same Base64 decoding as PSK: the first stored value is turned back into bytes on
                // every read, so each call returns a new array.
                return System.Convert.FromBase64String(GetField("ProtectedAccessCredential")[0]);
            }
            set
            {
                // Stored as Base64 text, the same way as PSK.
                SetOrAddField("ProtectedAccessCredential", System.Convert.ToBase64String(value));
            }
        }
        
        
        public virtual void RemoveRoamingIdentity()
        {
            RemoveField("RoamingIdentity");
        }
        public virtual bool RoamingIdentityExist
        {
            get
            {
                return ContainsField("RoamingIdentity");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string RoamingIdentity
        {
            get
            {
                // Returned as the raw first stored value, with no conversion.
                return GetField("RoamingIdentity")[0];
            }
            set
            {
                SetOrAddField("RoamingIdentity", value);
            }
        }
        
        
        public virtual void RemoveServerCertificateName()
        {
            RemoveField("ServerCertificateName");
        }
        public virtual bool ServerCertificateNameExist
        {
            get
            {
                return ContainsField("ServerCertificateName");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string ServerCertificateName
        {
            get
            {
                // Returns the first stored value. How it is compared is set by the separate
                // ServerCertificateNameComparison code.
                return GetField("ServerCertificateName")[0];
            }
            set
            {
                SetOrAddField("ServerCertificateName", value);
            }
        }
        
        
        
        public virtual void RemoveServerCertificateNameComparison()
        {
            RemoveField("ServerCertificateNameComparison");
        }
        public virtual bool ServerCertificateNameComparisonExist
        {
            get
            {
                return ContainsField("ServerCertificateNameComparison");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual ushort ServerCertificateNameComparison
        {
            get
            {
               // Parsed as an invariant-culture ushort, with the same range and format rules as
               // AuthenticationProtocol.
               return UInt16.Parse(this["ServerCertificateNameComparison"][0], CultureInfo.InvariantCulture);
            }
            set
            {
                // Stored as invariant decimal text so the getter's parse round-trips it.
                SetOrAddField("ServerCertificateNameComparison", value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        
        
        
        
        
        public virtual void RemoveUsername()
        {
            RemoveField("Username");
        }
        public virtual bool UsernameExist
        {
            get
            {
                return ContainsField("Username");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual string Username
        {
            get
            {
                // Read back as the first stored value, unchanged.
                return GetField("Username")[0];
            }
            set
            {
                SetOrAddField("Username", value);
            }
        }
        
        
        
    
    
    
    

        /// <summary>
        /// Accepts any CimBase.CimKeys. Because this class's CimKeys declares nothing, filtering
        /// relies on keys inherited from CIM_SettingData.CimKeys.
        /// </summary>
        public static Collection<CIM_IEEE8021xSettings> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_IEEE8021xSettings>(CimBase.Enumerate<CIM_IEEE8021xSettings>(client, cimKeys));
        }
        public static Collection<CIM_IEEE8021xSettings> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_IEEE8021xSettings>(CimBase.Enumerate<CIM_IEEE8021xSettings>(client));
        }
        
        
        /// <summary>
        /// Forwards to the generic base Delete with this type.
        /// </summary>
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_IEEE8021xSettings>(client);
        }

        
        /// <summary>
        /// Empty, yet needed so that CIM_IEEE8021xSettings.CimKeys exists as a name and inherits
        /// the keys of CIM_SettingData.CimKeys.
        /// </summary>
        public new class CimKeys : CIM_SettingData.CimKeys
        {
}
    
    
    
    }
}
