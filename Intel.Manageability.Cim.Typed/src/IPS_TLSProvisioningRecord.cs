using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A record of a remote (TLS) provisioning. ProvisioningTLSMode: 1 PKI, 2 PSK.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_TLSProvisioningRecord")]
	[XmlRoot(ElementName = "IPS_TLSProvisioningRecord", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_TLSProvisioningRecord", IsNullable = false)]
	public class IPS_TLSProvisioningRecord : IPS_ProvisioningAuditRecord
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_TLSProvisioningRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_TLSProvisioningRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_TLSProvisioningRecord(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ProvisioningTLSMode property from the instance
		/// </summary>
		public virtual void RemoveProvisioningTLSMode()
		{
			RemoveField("ProvisioningTLSMode");
		}
		/// <summary>
		/// Check if property ProvisioningTLSMode exists in the instance
		/// </summary>
		public virtual bool ProvisioningTLSModeExist
		{
			get
			{
				return ContainsField("ProvisioningTLSMode");
			}
		}
		/// <summary>
		/// Setter for ProvisioningTLSMode property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort ProvisioningTLSMode
		{
			get
			{
				return UInt16.Parse(this["ProvisioningTLSMode"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("ProvisioningTLSMode", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the ProvServerIP property from the instance
		/// </summary>
		public virtual void RemoveProvServerIP()
		{
			RemoveField("ProvServerIP");
		}
		/// <summary>
		/// Check if property ProvServerIP exists in the instance
		/// </summary>
		public virtual bool ProvServerIPExist
		{
			get
			{
				return ContainsField("ProvServerIP");
			}
		}
		/// <summary>
		/// Setter for ProvServerIP property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string ProvServerIP
		{
			get
			{
				return GetField("ProvServerIP")[0];
			}
			set
			{
				SetOrAddField("ProvServerIP", value);
			}
		}
		/// <summary>
		/// Remove the ProvServerFQDN property from the instance
		/// </summary>
		public virtual void RemoveProvServerFQDN()
		{
			RemoveField("ProvServerFQDN");
		}
		/// <summary>
		/// Check if property ProvServerFQDN exists in the instance
		/// </summary>
		public virtual bool ProvServerFQDNExist
		{
			get
			{
				return ContainsField("ProvServerFQDN");
			}
		}
		/// <summary>
		/// Setter for ProvServerFQDN property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string ProvServerFQDN
		{
			get
			{
				return GetField("ProvServerFQDN")[0];
			}
			set
			{
				SetOrAddField("ProvServerFQDN", value);
			}
		}
		/// <summary>
		/// Remove the SecureDNS property from the instance
		/// </summary>
		public virtual void RemoveSecureDNS()
		{
			RemoveField("SecureDNS");
		}
		/// <summary>
		/// Check if property SecureDNS exists in the instance
		/// </summary>
		public virtual bool SecureDNSExist
		{
			get
			{
				return ContainsField("SecureDNS");
			}
		}
		/// <summary>
		/// Setter for SecureDNS property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual bool SecureDNS
		{
			get
			{
				return Boolean.Parse(this["SecureDNS"][0]);
			}
			set
			{
				SetOrAddField("SecureDNS", value.ToString().ToLower(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the HostInitiated property from the instance
		/// </summary>
		public virtual void RemoveHostInitiated()
		{
			RemoveField("HostInitiated");
		}
		/// <summary>
		/// Check if property HostInitiated exists in the instance
		/// </summary>
		public virtual bool HostInitiatedExist
		{
			get
			{
				return ContainsField("HostInitiated");
			}
		}
		/// <summary>
		/// Setter for HostInitiated property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual bool HostInitiated
		{
			get
			{
				return Boolean.Parse(this["HostInitiated"][0]);
			}
			set
			{
				SetOrAddField("HostInitiated", value.ToString().ToLower(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the SelectedHashData property from the instance
		/// </summary>
		public virtual void RemoveSelectedHashData()
		{
			RemoveField("SelectedHashData");
		}
		/// <summary>
		/// Check if property SelectedHashData exists in the instance
		/// </summary>
		public virtual bool SelectedHashDataExist
		{
			get
			{
				return ContainsField("SelectedHashData");
			}
		}
		/// <summary>
		/// Setter for SelectedHashData property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual byte[] SelectedHashData
		{
			get
			{
				return Convert.FromBase64String(this["SelectedHashData"][0]);
			}
			set
			{
				SetOrAddField("SelectedHashData", Convert.ToBase64String(value));
			}
		}
		/// <summary>
		/// Remove the SelectedHashType property from the instance
		/// </summary>
		public virtual void RemoveSelectedHashType()
		{
			RemoveField("SelectedHashType");
		}
		/// <summary>
		/// Check if property SelectedHashType exists in the instance
		/// </summary>
		public virtual bool SelectedHashTypeExist
		{
			get
			{
				return ContainsField("SelectedHashType");
			}
		}
		/// <summary>
		/// Setter for SelectedHashType property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort SelectedHashType
		{
			get
			{
				return UInt16.Parse(this["SelectedHashType"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("SelectedHashType", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the HashIsOemDefault property from the instance
		/// </summary>
		public virtual void RemoveHashIsOemDefault()
		{
			RemoveField("HashIsOemDefault");
		}
		/// <summary>
		/// Check if property HashIsOemDefault exists in the instance
		/// </summary>
		public virtual bool HashIsOemDefaultExist
		{
			get
			{
				return ContainsField("HashIsOemDefault");
			}
		}
		/// <summary>
		/// Setter for HashIsOemDefault property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual bool HashIsOemDefault
		{
			get
			{
				return Boolean.Parse(this["HashIsOemDefault"][0]);
			}
			set
			{
				SetOrAddField("HashIsOemDefault", value.ToString().ToLower(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the CaCertificateSerials property from the instance
		/// </summary>
		public virtual void RemoveCaCertificateSerials()
		{
			RemoveField("CaCertificateSerials");
		}
		/// <summary>
		/// Check if property CaCertificateSerials exists in the instance
		/// </summary>
		public virtual bool CaCertificateSerialsExist
		{
			get
			{
				return ContainsField("CaCertificateSerials");
			}
		}
		/// <summary>
		/// Setter for CaCertificateSerials property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string CaCertificateSerials
		{
			get
			{
				return GetField("CaCertificateSerials")[0];
			}
			set
			{
				SetOrAddField("CaCertificateSerials", value);
			}
		}
		/// <summary>
		/// Remove the IsTimeValid property from the instance
		/// </summary>
		public virtual void RemoveIsTimeValid()
		{
			RemoveField("IsTimeValid");
		}
		/// <summary>
		/// Check if property IsTimeValid exists in the instance
		/// </summary>
		public virtual bool IsTimeValidExist
		{
			get
			{
				return ContainsField("IsTimeValid");
			}
		}
		/// <summary>
		/// Setter for IsTimeValid property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual bool IsTimeValid
		{
			get
			{
				return Boolean.Parse(this["IsTimeValid"][0]);
			}
			set
			{
				SetOrAddField("IsTimeValid", value.ToString().ToLower(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of IPS_TLSProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_TLSProvisioningRecord objects</returns>
		public new static Collection<IPS_TLSProvisioningRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_TLSProvisioningRecord>(Enumerate<IPS_TLSProvisioningRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_TLSProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_TLSProvisioningRecord objects</returns>
		public new static Collection<IPS_TLSProvisioningRecord> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_TLSProvisioningRecord>(Enumerate<IPS_TLSProvisioningRecord>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_TLSProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_TLSProvisioningRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_TLSProvisioningRecord class.
		/// </summary>
		public new class CimKeys : IPS_ProvisioningAuditRecord.CimKeys
		{
		}
	}
}
