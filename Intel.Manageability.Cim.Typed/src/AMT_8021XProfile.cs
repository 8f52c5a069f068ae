using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Helper;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Settings of one wired 802.1X profile. Every field except Enabled has a Remove method and an
	/// Exist check; Enabled has neither.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021XProfile")]
	[XmlRoot(ElementName = "AMT_8021XProfile", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021XProfile", IsNullable = false)]
	public class AMT_8021XProfile : CIM_SettingData
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_8021XProfile()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_8021XProfile(string xml) : base((IWSManClient)null)
		{
			// No client is attached, so this instance can hold parsed data but cannot reach the
			// device by itself.
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <remarks>
		/// Only needed if you want to use the Get/Put. Not needed if you are only using Enumerate()
		/// </remarks>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_8021XProfile(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ActiveInS0 property from the instance
		/// </summary>
		public virtual void RemoveActiveInS0()
		{
			RemoveField("ActiveInS0");
		}
		/// <summary>
		/// Check if property ActiveInS0 exists in the instance
		/// </summary>
		public virtual bool ActiveInS0Exist
		{
			get
			{
				return ContainsField("ActiveInS0");
			}
		}
		/// <summary>
		/// Setter for ActiveInS0 property
		/// </summary>
		/// <value>
		/// Indicates that this profile is to be active/or not
		/// when the system is in S0. If matched, the filter is
		/// active. If this property is NULL or this instance is
		/// missing, then the state of this filter is, by
		/// default, active for S0
		/// </value>
		[CimFieldAttribute()]
		public virtual bool ActiveInS0
		{
		
			get
			{
				// Boolean.Parse accepts "true" or "false" in any case, but not "1" or "0"; those
				// XML boolean forms throw FormatException here.
				return Boolean.Parse(this["ActiveInS0"][0]);
			}
			set
			{
			
			// bool.ToString gives "True" or "False". Lowering it gives the "true" or "false"
			// spelling, which the getter reads back.
			SetOrAddField("ActiveInS0", value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the AuthenticationProtocol property from the instance
		/// </summary>
		public virtual void RemoveAuthenticationProtocol()
		{
			RemoveField("AuthenticationProtocol");
		}
		/// <summary>
		/// Check if property AuthenticationProtocol exists in the instance
		/// </summary>
		public virtual bool AuthenticationProtocolExist
		{
			get
			{
				return ContainsField("AuthenticationProtocol");
			}
		}
		/// <summary>
		/// Setter for AuthenticationProtocol property
		/// </summary>
		/// <value>
		/// Indicates the authentication protocol that supports  this profile.  
		/// 0 - EAP-TLS
		/// 1 - EAP-TTLS/MSCHAPv2
		/// 2 - PEAPv0/EAP-MSCHAPv2
		/// 3 - PEAPv1/EAP-GTC
		/// 4 - EAP-FAST 
		/// </value>
		[CimFieldAttribute()]
		public virtual ushort AuthenticationProtocol
		{
		
			get
			{
				// Invariant culture makes the device text parse the same under any host locale.
				// Text above 65535 throws OverflowException, and non-numeric text throws
				// FormatException.
				return UInt16.Parse(this["AuthenticationProtocol"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			// Any ushort is stored. The setter does not restrict the value to the listed protocol
			// codes 0 through 4.
			SetOrAddField("AuthenticationProtocol", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the ClientCertificate property from the instance
		/// </summary>
		public virtual void RemoveClientCertificate()
		{
			RemoveField("ClientCertificate");
		}
		/// <summary>
		/// Check if property ClientCertificate exists in the instance
		/// </summary>
		public virtual bool ClientCertificateExist
		{
			get
			{
				return ContainsField("ClientCertificate");
			}
		}
		/// <summary>
		/// Setter for ClientCertificate property
		/// </summary>
		[CimFieldAttribute()]
		public virtual CimReference ClientCertificate
		{
		
			get
			{
				string[] valueFromDevice = GetField("ClientCertificate");
				// Only the first value is used, and a new reference is built on every read.
				return new CimReference("ClientCertificate", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				// A null value throws NullReferenceException on Serialize before the field is
				// touched.
				SetOrAddField("ClientCertificate", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the Domain property from the instance
		/// </summary>
		public virtual void RemoveDomain()
		{
			RemoveField("Domain");
		}
		/// <summary>
		/// Check if property Domain exists in the instance
		/// </summary>
		public virtual bool DomainExist
		{
			get
			{
				return ContainsField("Domain");
			}
		}
		/// <summary>
		/// Setter for Domain property
		/// </summary>
		/// <value>
		/// Domain name required for authentication.  
		/// Currently not used.
		/// </value>
		[CimFieldAttribute()]
		public virtual string Domain
		{
		
			get
			{
				return GetField("Domain")[0];
			}
			set
			{
				SetOrAddField("Domain", value);
			}
		}
		/// <summary>
		/// Setter for Enabled property
		/// </summary>
		/// <value>
		/// Specifies that the profile is enabled for use
		/// </value>
		[CimFieldAttribute(false, true)]
		public virtual bool Enabled
		{
		
			get
			{
				// Same parsing rules as ActiveInS0: only "true" or "false" in any case are
				// accepted.
				return Boolean.Parse(this["Enabled"][0]);
			}
			set
			{
			
			// Lowered so the stored text is "true" or "false", the same form the other boolean
			// fields write.
			SetOrAddField("Enabled", value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the PACPassword property from the instance
		/// </summary>
		public virtual void RemovePACPassword()
		{
			RemoveField("PACPassword");
		}
		/// <summary>
		/// Check if property PACPassword exists in the instance
		/// </summary>
		public virtual bool PACPasswordExist
		{
			get
			{
				return ContainsField("PACPassword");
			}
		}
		/// <summary>
		/// Setter for PACPassword property
		/// </summary>
		/// <value>
		/// User password required for PAC authentication 
		/// </value>
		[CimFieldAttribute()]
		public virtual string PACPassword
		{
		
			get
			{
				return GetField("PACPassword")[0];
			}
			set
			{
				// The password is stored unchanged as field text, with no encoding applied.
				SetOrAddField("PACPassword", value);
			}
		}
		/// <summary>
		/// Remove the Password property from the instance
		/// </summary>
		public virtual void RemovePassword()
		{
			RemoveField("Password");
		}
		/// <summary>
		/// Check if property Password exists in the instance
		/// </summary>
		public virtual bool PasswordExist
		{
			get
			{
				return ContainsField("Password");
			}
		}
		/// <summary>
		/// Setter for Password property
		/// </summary>
		/// <value>
		/// User password required by the client to authenticate to
		/// the authentication server, if not using a client
		/// certificate.
		/// </value>
		[CimFieldAttribute()]
		public virtual string Password
		{
		
			get
			{
				return GetField("Password")[0];
			}
			set
			{
				// Stored unchanged as field text, the same as PACPassword.
				SetOrAddField("Password", value);
			}
		}
		/// <summary>
		/// Remove the ProtectedAccessCredential property from the instance
		/// </summary>
		public virtual void RemoveProtectedAccessCredential()
		{
			RemoveField("ProtectedAccessCredential");
		}
		/// <summary>
		/// Check if property ProtectedAccessCredential exists in the instance
		/// </summary>
		public virtual bool ProtectedAccessCredentialExist
		{
			get
			{
				return ContainsField("ProtectedAccessCredential");
			}
		}
		/// <summary>
		/// Setter for ProtectedAccessCredential property
		/// </summary>
		/// <value>
		/// User PAC (Protected Access Credential) required for PAC
		/// authentication 
		/// </value>
		[CimFieldAttribute()]
		public virtual byte[] ProtectedAccessCredential
		{
		
			get
			{
				// Decodes Base64 field text, so "AQID" gives the bytes 1, 2 and 3. Text that is
				// not valid Base64 throws FormatException.
				return Convert.FromBase64String(GetField("ProtectedAccessCredential")[0]);
			}
			set
			{
				// Every 3 bytes become 4 characters, with padding, so a 32-byte credential is
				// stored as 44 characters. A null array throws ArgumentNullException.
				SetOrAddField("ProtectedAccessCredential",Convert.ToBase64String(value));
			}
		}
		/// <summary>
		/// Remove the PxeTimeout property from the instance
		/// </summary>
		public virtual void RemovePxeTimeout()
		{
			RemoveField("PxeTimeout");
		}
		/// <summary>
		/// Check if property PxeTimeout exists in the instance
		/// </summary>
		public virtual bool PxeTimeoutExist
		{
			get
			{
				return ContainsField("PxeTimeout");
			}
		}
		/// <summary>
		/// Setter for PxeTimeout property
		/// </summary>
		/// <value>
		/// Used to determine the 802.1X wait time during a PXE
		/// session
		/// The value provided by the client may not be granted
		/// since it can exceed the limit due to platform timeout
		/// constraints Therefore, the device should return the
		/// value it sets for this property Range: 5 through 100
		/// only
		/// </value>
		[CimFieldAttribute()]
		public virtual uint PxeTimeout
		{
		
			get
			{
				// Text above 4294967295 or below zero throws OverflowException.
				return UInt32.Parse(this["PxeTimeout"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			// The setter does not check the 5 to 100 range. The number is stored unchanged, and
			// the value read back from the device may differ from the one written.
			SetOrAddField("PxeTimeout", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the RoamingIdentity property from the instance
		/// </summary>
		public virtual void RemoveRoamingIdentity()
		{
			RemoveField("RoamingIdentity");
		}
		/// <summary>
		/// Check if property RoamingIdentity exists in the instance
		/// </summary>
		public virtual bool RoamingIdentityExist
		{
			get
			{
				return ContainsField("RoamingIdentity");
			}
		}
		/// <summary>
		/// Setter for RoamingIdentity property
		/// </summary>
		/// <value>
		/// The roaming identity of the profile if EAP-TTLS or
		/// PEAPv0/EAP-MSCHAPv2 is used.  The identity passed to
		/// the Authenticator in the unprotected tunnel. This would
		/// be the login name without the domain information. If a
		/// Roaming identity exists then this string will be used
		/// 
		/// </value>
		[CimFieldAttribute()]
		public virtual string RoamingIdentity
		{
		
			get
			{
				return GetField("RoamingIdentity")[0];
			}
			set
			{
				SetOrAddField("RoamingIdentity", value);
			}
		}
		/// <summary>
		/// Remove the ServerCertificateIssuer property from the instance
		/// </summary>
		public virtual void RemoveServerCertificateIssuer()
		{
			RemoveField("ServerCertificateIssuer");
		}
		/// <summary>
		/// Check if property ServerCertificateIssuer exists in the instance
		/// </summary>
		public virtual bool ServerCertificateIssuerExist
		{
			get
			{
				return ContainsField("ServerCertificateIssuer");
			}
		}
		/// <summary>
		/// Setter for ServerCertificateIssuer property
		/// </summary>
		[CimFieldAttribute()]
		public virtual CimReference ServerCertificateIssuer
		{
		
			get
			{
				string[] valueFromDevice = GetField("ServerCertificateIssuer");
				return new CimReference("ServerCertificateIssuer", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				SetOrAddField("ServerCertificateIssuer", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the ServerCertificateName property from the instance
		/// </summary>
		public virtual void RemoveServerCertificateName()
		{
			RemoveField("ServerCertificateName");
		}
		/// <summary>
		/// Check if property ServerCertificateName exists in the instance
		/// </summary>
		public virtual bool ServerCertificateNameExist
		{
			get
			{
				return ContainsField("ServerCertificateName");
			}
		}
		/// <summary>
		/// Setter for ServerCertificateName property
		/// </summary>
		/// <value>
		/// If the peer Certificate hash does not match the value
		/// provided, cannot communicate with the network
		/// </value>
		[CimFieldAttribute()]
		public virtual string ServerCertificateName
		{
		
			get
			{
				return GetField("ServerCertificateName")[0];
			}
			set
			{
				SetOrAddField("ServerCertificateName", value);
			}
		}
		/// <summary>
		/// Remove the ServerCertificateNameComparison property from the instance
		/// </summary>
		public virtual void RemoveServerCertificateNameComparison()
		{
			RemoveField("ServerCertificateNameComparison");
		}
		/// <summary>
		/// Check if property ServerCertificateNameComparison exists in the instance
		/// </summary>
		public virtual bool ServerCertificateNameComparisonExist
		{
			get
			{
				return ContainsField("ServerCertificateNameComparison");
			}
		}
		/// <summary>
		/// Setter for ServerCertificateNameComparison property
		/// </summary>
		/// <value>
		/// Type of comparison the firmware will use to compare the
		/// peer certificate with the property ServerCertificateName
		/// 0 - Complete Match
		/// 1 - Ends With Match
		/// </value>
		[CimFieldAttribute()]
		public virtual ushort ServerCertificateNameComparison
		{
		
			get
			{
				// Parsed the same way as AuthenticationProtocol: invariant culture, and values
				// above 65535 overflow.
				return UInt16.Parse(this["ServerCertificateNameComparison"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			// Only 0 and 1 are listed, but any ushort is stored.
			SetOrAddField("ServerCertificateNameComparison", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the Username property from the instance
		/// </summary>
		public virtual void RemoveUsername()
		{
			RemoveField("Username");
		}
		/// <summary>
		/// Check if property Username exists in the instance
		/// </summary>
		public virtual bool UsernameExist
		{
			get
			{
				return ContainsField("Username");
			}
		}
		/// <summary>
		/// Setter for Username property
		/// </summary>
		/// <value>
		/// User id required by the client to authenticate to the
		/// authentication server, if not using a client
		/// certificate.
		/// </value>
		[CimFieldAttribute()]
		public virtual string Username
		{
		
			get
			{
				return GetField("Username")[0];
			}
			set
			{
				SetOrAddField("Username", value);
			}
		}
		/// <summary>
		/// Gets all <see cref="AMT_8021XProfile"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_8021XProfile}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_8021XProfile> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_8021XProfile>(CimBase.Enumerate<AMT_8021XProfile>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_8021XProfile"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_8021XProfile}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_8021XProfile> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_8021XProfile>(CimBase.Enumerate<AMT_8021XProfile>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_8021XProfile"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_8021XProfile>(client);
		}
		/// <summary>
		/// Hides the base key set but adds no keys, so selection uses only the keys from
		/// CIM_SettingData.
		/// </summary>
		new public class CimKeys : CIM_SettingData.CimKeys
		{
		}
	}
}
