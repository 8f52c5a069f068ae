using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The chassis of the system. ChassisPackageType tells its form (3 desktop, 9 laptop,
	/// 10 notebook, 13 all in one, 30 tablet, 31 convertible, 32 detachable).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Chassis")]
	[XmlRoot(ElementName = "CIM_Chassis", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Chassis", IsNullable = false)]
	public class CIM_Chassis : CIM_PhysicalPackage
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Chassis() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Chassis(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Chassis(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ChassisPackageType property from the instance
		/// </summary>
		public virtual void RemoveChassisPackageType()
		{
			RemoveField("ChassisPackageType");
		}
		/// <summary>
		/// Check if property ChassisPackageType exists in the instance
		/// </summary>
		public virtual bool ChassisPackageTypeExist
		{
			get
			{
				return ContainsField("ChassisPackageType");
			}
		}
		/// <summary>
		/// Setter for ChassisPackageType property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort ChassisPackageType
		{
			get
			{
				return UInt16.Parse(this["ChassisPackageType"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("ChassisPackageType", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_Chassis class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Chassis objects</returns>
		public new static Collection<CIM_Chassis> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Chassis>(Enumerate<CIM_Chassis>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Chassis class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Chassis objects</returns>
		public new static Collection<CIM_Chassis> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Chassis>(Enumerate<CIM_Chassis>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Chassis class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Chassis>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Chassis class.
		/// </summary>
		public new class CimKeys : CIM_PhysicalPackage.CimKeys
		{
		}
	}
}
