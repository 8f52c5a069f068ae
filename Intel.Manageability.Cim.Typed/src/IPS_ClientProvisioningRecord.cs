using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A record of a provisioning into client control mode. HashAlgorithm: 2 SHA256,
	/// 3 SHA384.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ClientProvisioningRecord")]
	[XmlRoot(ElementName = "IPS_ClientProvisioningRecord", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ClientProvisioningRecord", IsNullable = false)]
	public class IPS_ClientProvisioningRecord : IPS_ProvisioningAuditRecord
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_ClientProvisioningRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_ClientProvisioningRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_ClientProvisioningRecord(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the HashAlgorithm property from the instance
		/// </summary>
		public virtual void RemoveHashAlgorithm()
		{
			RemoveField("HashAlgorithm");
		}
		/// <summary>
		/// Check if property HashAlgorithm exists in the instance
		/// </summary>
		public virtual bool HashAlgorithmExist
		{
			get
			{
				return ContainsField("HashAlgorithm");
			}
		}
		/// <summary>
		/// Setter for HashAlgorithm property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort HashAlgorithm
		{
			get
			{
				return UInt16.Parse(this["HashAlgorithm"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("HashAlgorithm", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the ProvCertificateHash property from the instance
		/// </summary>
		public virtual void RemoveProvCertificateHash()
		{
			RemoveField("ProvCertificateHash");
		}
		/// <summary>
		/// Check if property ProvCertificateHash exists in the instance
		/// </summary>
		public virtual bool ProvCertificateHashExist
		{
			get
			{
				return ContainsField("ProvCertificateHash");
			}
		}
		/// <summary>
		/// Setter for ProvCertificateHash property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual byte[] ProvCertificateHash
		{
			get
			{
				return Convert.FromBase64String(this["ProvCertificateHash"][0]);
			}
			set
			{
				SetOrAddField("ProvCertificateHash", Convert.ToBase64String(value));
			}
		}
		/// <summary>
		/// Enumerate instances of IPS_ClientProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_ClientProvisioningRecord objects</returns>
		public new static Collection<IPS_ClientProvisioningRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_ClientProvisioningRecord>(Enumerate<IPS_ClientProvisioningRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_ClientProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_ClientProvisioningRecord objects</returns>
		public new static Collection<IPS_ClientProvisioningRecord> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_ClientProvisioningRecord>(Enumerate<IPS_ClientProvisioningRecord>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_ClientProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_ClientProvisioningRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_ClientProvisioningRecord class.
		/// </summary>
		public new class CimKeys : IPS_ProvisioningAuditRecord.CimKeys
		{
		}
	}
}
