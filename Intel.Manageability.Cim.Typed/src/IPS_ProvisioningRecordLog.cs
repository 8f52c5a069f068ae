using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The log of the provisioning audit records.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ProvisioningRecordLog")]
	[XmlRoot(ElementName = "IPS_ProvisioningRecordLog", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ProvisioningRecordLog", IsNullable = false)]
	public class IPS_ProvisioningRecordLog : CIM_RecordLog
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_ProvisioningRecordLog() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_ProvisioningRecordLog(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_ProvisioningRecordLog(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of IPS_ProvisioningRecordLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_ProvisioningRecordLog objects</returns>
		public new static Collection<IPS_ProvisioningRecordLog> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_ProvisioningRecordLog>(Enumerate<IPS_ProvisioningRecordLog>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_ProvisioningRecordLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_ProvisioningRecordLog objects</returns>
		public new static Collection<IPS_ProvisioningRecordLog> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_ProvisioningRecordLog>(Enumerate<IPS_ProvisioningRecordLog>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_ProvisioningRecordLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_ProvisioningRecordLog>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_ProvisioningRecordLog class.
		/// </summary>
		public new class CimKeys : CIM_RecordLog.CimKeys
		{
		}
	}
}
