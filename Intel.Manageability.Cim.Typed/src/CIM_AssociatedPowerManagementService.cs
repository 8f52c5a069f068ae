using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a power management service and the element it manages,
	/// carrying the element's power state.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_AssociatedPowerManagementService")]
	[XmlRoot(ElementName = "CIM_AssociatedPowerManagementService", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_AssociatedPowerManagementService", IsNullable = false)]
	public class CIM_AssociatedPowerManagementService : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_AssociatedPowerManagementService() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_AssociatedPowerManagementService(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_AssociatedPowerManagementService(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ServiceProvided property from the instance
		/// </summary>
		public virtual void RemoveServiceProvided()
		{
			RemoveField("ServiceProvided");
		}
		/// <summary>
		/// Check if property ServiceProvided exists in the instance
		/// </summary>
		public virtual bool ServiceProvidedExist
		{
			get
			{
				return ContainsField("ServiceProvided");
			}
		}
		/// <summary>
		/// Setter for ServiceProvided property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference ServiceProvided
		{
			get
			{
				return new CimReference("ServiceProvided", this.XmlNamespace, GetField("ServiceProvided")[0]);
			}
			set
			{
				SetOrAddField("ServiceProvided", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the UserOfService property from the instance
		/// </summary>
		public virtual void RemoveUserOfService()
		{
			RemoveField("UserOfService");
		}
		/// <summary>
		/// Check if property UserOfService exists in the instance
		/// </summary>
		public virtual bool UserOfServiceExist
		{
			get
			{
				return ContainsField("UserOfService");
			}
		}
		/// <summary>
		/// Setter for UserOfService property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference UserOfService
		{
			get
			{
				return new CimReference("UserOfService", this.XmlNamespace, GetField("UserOfService")[0]);
			}
			set
			{
				SetOrAddField("UserOfService", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the PowerState property from the instance
		/// </summary>
		public virtual void RemovePowerState()
		{
			RemoveField("PowerState");
		}
		/// <summary>
		/// Check if property PowerState exists in the instance
		/// </summary>
		public virtual bool PowerStateExist
		{
			get
			{
				return ContainsField("PowerState");
			}
		}
		/// <summary>
		/// Setter for PowerState property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort PowerState
		{
			get
			{
				return UInt16.Parse(this["PowerState"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("PowerState", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the AvailableRequestedPowerStates property from the instance
		/// </summary>
		public virtual void RemoveAvailableRequestedPowerStates()
		{
			RemoveField("AvailableRequestedPowerStates");
		}
		/// <summary>
		/// Check if property AvailableRequestedPowerStates exists in the instance
		/// </summary>
		public virtual bool AvailableRequestedPowerStatesExist
		{
			get
			{
				return ContainsField("AvailableRequestedPowerStates");
			}
		}
		/// <summary>
		/// Setter for AvailableRequestedPowerStates property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort[] AvailableRequestedPowerStates
		{
			get
			{
				return CimTypesUtils.StringArrayToArray<ushort>(this["AvailableRequestedPowerStates"]);
			}
			set
			{
				SetOrAddField("AvailableRequestedPowerStates", CimTypesUtils.ArrayToStringArray<ushort>(value));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_AssociatedPowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_AssociatedPowerManagementService objects</returns>
		public static Collection<CIM_AssociatedPowerManagementService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_AssociatedPowerManagementService>(Enumerate<CIM_AssociatedPowerManagementService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_AssociatedPowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_AssociatedPowerManagementService objects</returns>
		public static Collection<CIM_AssociatedPowerManagementService> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_AssociatedPowerManagementService>(Enumerate<CIM_AssociatedPowerManagementService>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_AssociatedPowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_AssociatedPowerManagementService>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_AssociatedPowerManagementService class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
