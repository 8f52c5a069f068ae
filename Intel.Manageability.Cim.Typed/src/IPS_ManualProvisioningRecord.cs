using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A record of a manual provisioning.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ManualProvisioningRecord")]
	[XmlRoot(ElementName = "IPS_ManualProvisioningRecord", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ManualProvisioningRecord", IsNullable = false)]
	public class IPS_ManualProvisioningRecord : IPS_ProvisioningAuditRecord
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_ManualProvisioningRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_ManualProvisioningRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_ManualProvisioningRecord(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of IPS_ManualProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_ManualProvisioningRecord objects</returns>
		public new static Collection<IPS_ManualProvisioningRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_ManualProvisioningRecord>(Enumerate<IPS_ManualProvisioningRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_ManualProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_ManualProvisioningRecord objects</returns>
		public new static Collection<IPS_ManualProvisioningRecord> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_ManualProvisioningRecord>(Enumerate<IPS_ManualProvisioningRecord>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_ManualProvisioningRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_ManualProvisioningRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_ManualProvisioningRecord class.
		/// </summary>
		public new class CimKeys : IPS_ProvisioningAuditRecord.CimKeys
		{
		}
	}
}
