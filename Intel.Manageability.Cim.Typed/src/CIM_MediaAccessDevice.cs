using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A device that reads or writes media (a disk or an optical drive).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_MediaAccessDevice")]
	[XmlRoot(ElementName = "CIM_MediaAccessDevice", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_MediaAccessDevice", IsNullable = false)]
	public class CIM_MediaAccessDevice : CIM_LogicalDevice
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_MediaAccessDevice() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_MediaAccessDevice(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_MediaAccessDevice(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the MaxMediaSize property from the instance
		/// </summary>
		public virtual void RemoveMaxMediaSize()
		{
			RemoveField("MaxMediaSize");
		}
		/// <summary>
		/// Check if property MaxMediaSize exists in the instance
		/// </summary>
		public virtual bool MaxMediaSizeExist
		{
			get
			{
				return ContainsField("MaxMediaSize");
			}
		}
		/// <summary>
		/// Setter for MaxMediaSize property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ulong MaxMediaSize
		{
			get
			{
				return UInt64.Parse(this["MaxMediaSize"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("MaxMediaSize", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_MediaAccessDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_MediaAccessDevice objects</returns>
		public new static Collection<CIM_MediaAccessDevice> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_MediaAccessDevice>(Enumerate<CIM_MediaAccessDevice>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_MediaAccessDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_MediaAccessDevice objects</returns>
		public new static Collection<CIM_MediaAccessDevice> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_MediaAccessDevice>(Enumerate<CIM_MediaAccessDevice>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_MediaAccessDevice class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_MediaAccessDevice>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_MediaAccessDevice class.
		/// </summary>
		public new class CimKeys : CIM_LogicalDevice.CimKeys
		{
		}
	}
}
