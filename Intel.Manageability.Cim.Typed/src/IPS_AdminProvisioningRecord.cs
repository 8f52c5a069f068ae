using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A record of a provisioning into admin control mode.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_AdminProvisioningRecord")]
	[XmlRoot(ElementName = "IPS_AdminProvisioningRecord", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_AdminProvisioningRecord", IsNullable = false)]
	public class IPS_AdminProvisioningRecord : IPS_ProvisioningAuditRecord
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_AdminProvisioningRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_AdminProvisioningRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_AdminProvisioningRecord(IWSManClient client) : base(client)
		{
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
		/// Enumerate instances of IPS_AdminProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_AdminProvisioningRecord objects</returns>
		public new static Collection<IPS_AdminProvisioningRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_AdminProvisioningRecord>(Enumerate<IPS_AdminProvisioningRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_AdminProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_AdminProvisioningRecord objects</returns>
		public new static Collection<IPS_AdminProvisioningRecord> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_AdminProvisioningRecord>(Enumerate<IPS_AdminProvisioningRecord>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_AdminProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_AdminProvisioningRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_AdminProvisioningRecord class.
		/// </summary>
		public new class CimKeys : IPS_ProvisioningAuditRecord.CimKeys
		{
		}
	}
}
