using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A network port of the system. MaxSpeed is in bits per second.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_EthernetPort")]
	[XmlRoot(ElementName = "CIM_EthernetPort", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_EthernetPort", IsNullable = false)]
	public class CIM_EthernetPort : CIM_LogicalDevice
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_EthernetPort() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_EthernetPort(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_EthernetPort(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the LinkTechnology property from the instance
		/// </summary>
		public virtual void RemoveLinkTechnology()
		{
			RemoveField("LinkTechnology");
		}
		/// <summary>
		/// Check if property LinkTechnology exists in the instance
		/// </summary>
		public virtual bool LinkTechnologyExist
		{
			get
			{
				return ContainsField("LinkTechnology");
			}
		}
		/// <summary>
		/// Setter for LinkTechnology property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort LinkTechnology
		{
			get
			{
				return UInt16.Parse(this["LinkTechnology"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("LinkTechnology", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MaxSpeed property from the instance
		/// </summary>
		public virtual void RemoveMaxSpeed()
		{
			RemoveField("MaxSpeed");
		}
		/// <summary>
		/// Check if property MaxSpeed exists in the instance
		/// </summary>
		public virtual bool MaxSpeedExist
		{
			get
			{
				return ContainsField("MaxSpeed");
			}
		}
		/// <summary>
		/// Setter for MaxSpeed property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ulong MaxSpeed
		{
			get
			{
				return UInt64.Parse(this["MaxSpeed"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("MaxSpeed", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_EthernetPort class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_EthernetPort objects</returns>
		public new static Collection<CIM_EthernetPort> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_EthernetPort>(Enumerate<CIM_EthernetPort>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_EthernetPort class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_EthernetPort objects</returns>
		public new static Collection<CIM_EthernetPort> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_EthernetPort>(Enumerate<CIM_EthernetPort>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_EthernetPort class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_EthernetPort>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_EthernetPort class.
		/// </summary>
		public new class CimKeys : CIM_LogicalDevice.CimKeys
		{
		}
	}
}
