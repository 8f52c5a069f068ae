using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The power states an element supports.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementCapabilities")]
	[XmlRoot(ElementName = "CIM_PowerManagementCapabilities", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementCapabilities", IsNullable = false)]
	public class CIM_PowerManagementCapabilities : CIM_Capabilities
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_PowerManagementCapabilities() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_PowerManagementCapabilities(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_PowerManagementCapabilities(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the PowerStatesSupported property from the instance
		/// </summary>
		public virtual void RemovePowerStatesSupported()
		{
			RemoveField("PowerStatesSupported");
		}
		/// <summary>
		/// Check if property PowerStatesSupported exists in the instance
		/// </summary>
		public virtual bool PowerStatesSupportedExist
		{
			get
			{
				return ContainsField("PowerStatesSupported");
			}
		}
		/// <summary>
		/// Setter for PowerStatesSupported property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort[] PowerStatesSupported
		{
			get
			{
				return CimTypesUtils.StringArrayToArray<ushort>(this["PowerStatesSupported"]);
			}
			set
			{
				SetOrAddField("PowerStatesSupported", CimTypesUtils.ArrayToStringArray<ushort>(value));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_PowerManagementCapabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_PowerManagementCapabilities objects</returns>
		public new static Collection<CIM_PowerManagementCapabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_PowerManagementCapabilities>(Enumerate<CIM_PowerManagementCapabilities>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_PowerManagementCapabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_PowerManagementCapabilities objects</returns>
		public new static Collection<CIM_PowerManagementCapabilities> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_PowerManagementCapabilities>(Enumerate<CIM_PowerManagementCapabilities>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_PowerManagementCapabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_PowerManagementCapabilities>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_PowerManagementCapabilities class.
		/// </summary>
		public new class CimKeys : CIM_Capabilities.CimKeys
		{
		}
	}
}
