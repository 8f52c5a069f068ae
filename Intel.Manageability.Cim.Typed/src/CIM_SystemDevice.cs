using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a system (GroupComponent) and one of its devices
	/// (PartComponent).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_SystemDevice")]
	[XmlRoot(ElementName = "CIM_SystemDevice", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_SystemDevice", IsNullable = false)]
	public class CIM_SystemDevice : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_SystemDevice() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_SystemDevice(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_SystemDevice(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the GroupComponent property from the instance
		/// </summary>
		public virtual void RemoveGroupComponent()
		{
			RemoveField("GroupComponent");
		}
		/// <summary>
		/// Check if property GroupComponent exists in the instance
		/// </summary>
		public virtual bool GroupComponentExist
		{
			get
			{
				return ContainsField("GroupComponent");
			}
		}
		/// <summary>
		/// Setter for GroupComponent property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference GroupComponent
		{
			get
			{
				return new CimReference("GroupComponent", this.XmlNamespace, GetField("GroupComponent")[0]);
			}
			set
			{
				SetOrAddField("GroupComponent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the PartComponent property from the instance
		/// </summary>
		public virtual void RemovePartComponent()
		{
			RemoveField("PartComponent");
		}
		/// <summary>
		/// Check if property PartComponent exists in the instance
		/// </summary>
		public virtual bool PartComponentExist
		{
			get
			{
				return ContainsField("PartComponent");
			}
		}
		/// <summary>
		/// Setter for PartComponent property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference PartComponent
		{
			get
			{
				return new CimReference("PartComponent", this.XmlNamespace, GetField("PartComponent")[0]);
			}
			set
			{
				SetOrAddField("PartComponent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_SystemDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_SystemDevice objects</returns>
		public static Collection<CIM_SystemDevice> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_SystemDevice>(Enumerate<CIM_SystemDevice>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_SystemDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_SystemDevice objects</returns>
		public static Collection<CIM_SystemDevice> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_SystemDevice>(Enumerate<CIM_SystemDevice>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_SystemDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_SystemDevice>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_SystemDevice class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
