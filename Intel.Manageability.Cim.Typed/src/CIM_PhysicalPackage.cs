using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A physical package holding other elements. PackageType 15 is storage media.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalPackage")]
	[XmlRoot(ElementName = "CIM_PhysicalPackage", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalPackage", IsNullable = false)]
	public class CIM_PhysicalPackage : CIM_PhysicalElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_PhysicalPackage() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_PhysicalPackage(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_PhysicalPackage(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the PackageType property from the instance
		/// </summary>
		public virtual void RemovePackageType()
		{
			RemoveField("PackageType");
		}
		/// <summary>
		/// Check if property PackageType exists in the instance
		/// </summary>
		public virtual bool PackageTypeExist
		{
			get
			{
				return ContainsField("PackageType");
			}
		}
		/// <summary>
		/// Setter for PackageType property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort PackageType
		{
			get
			{
				return UInt16.Parse(this["PackageType"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("PackageType", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_PhysicalPackage objects</returns>
		public new static Collection<CIM_PhysicalPackage> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_PhysicalPackage>(Enumerate<CIM_PhysicalPackage>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_PhysicalPackage objects</returns>
		public new static Collection<CIM_PhysicalPackage> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_PhysicalPackage>(Enumerate<CIM_PhysicalPackage>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_PhysicalPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_PhysicalPackage>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_PhysicalPackage class.
		/// </summary>
		public new class CimKeys : CIM_PhysicalElement.CimKeys
		{
		}
	}
}
