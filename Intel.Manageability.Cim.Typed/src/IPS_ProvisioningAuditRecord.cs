using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A record of how Intel(r) AMT was provisioned. InstanceID is the key; the derived
	/// classes tell the provisioning method.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ProvisioningAuditRecord")]
	[XmlRoot(ElementName = "IPS_ProvisioningAuditRecord", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_ProvisioningAuditRecord", IsNullable = false)]
	public class IPS_ProvisioningAuditRecord : CIM_RecordForLog
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_ProvisioningAuditRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_ProvisioningAuditRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_ProvisioningAuditRecord(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the InstanceID property from the instance
		/// </summary>
		public override void RemoveInstanceID()
		{
			RemoveField("InstanceID");
		}
		/// <summary>
		/// Check if property InstanceID exists in the instance
		/// </summary>
		public override bool InstanceIDExist
		{
			get
			{
				return ContainsField("InstanceID");
			}
		}
		/// <summary>
		/// Setter for InstanceID property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public override string InstanceID
		{
			get
			{
				return GetField("InstanceID")[0];
			}
			set
			{
				SetOrAddField("InstanceID", value);
			}
		}
		/// <summary>
		/// Remove the CreationTimeStamp property from the instance
		/// </summary>
		public virtual void RemoveCreationTimeStamp()
		{
			RemoveField("CreationTimeStamp");
		}
		/// <summary>
		/// Check if property CreationTimeStamp exists in the instance
		/// </summary>
		public virtual bool CreationTimeStampExist
		{
			get
			{
				return ContainsField("CreationTimeStamp");
			}
		}
		/// <summary>
		/// Setter for CreationTimeStamp property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual CimDateTime CreationTimeStamp
		{
			get
			{
				return CimDateTime.Parse(this["CreationTimeStamp"][0]);
			}
			set
			{
				SetOrAddField("CreationTimeStamp", value.ToString());
			}
		}
		/// <summary>
		/// Enumerate instances of IPS_ProvisioningAuditRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_ProvisioningAuditRecord objects</returns>
		public new static Collection<IPS_ProvisioningAuditRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_ProvisioningAuditRecord>(Enumerate<IPS_ProvisioningAuditRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_ProvisioningAuditRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_ProvisioningAuditRecord objects</returns>
		public new static Collection<IPS_ProvisioningAuditRecord> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_ProvisioningAuditRecord>(Enumerate<IPS_ProvisioningAuditRecord>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_ProvisioningAuditRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_ProvisioningAuditRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_ProvisioningAuditRecord class.
		/// </summary>
		public new class CimKeys : CIM_RecordForLog.CimKeys
		{
		}
	}
}
