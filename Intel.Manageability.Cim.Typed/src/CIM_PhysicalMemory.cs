using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A memory module of the system.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalMemory")]
	[XmlRoot(ElementName = "CIM_PhysicalMemory", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalMemory", IsNullable = false)]
	public class CIM_PhysicalMemory : CIM_PhysicalElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_PhysicalMemory() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_PhysicalMemory(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_PhysicalMemory(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the Capacity property from the instance
		/// </summary>
		public virtual void RemoveCapacity()
		{
			RemoveField("Capacity");
		}
		/// <summary>
		/// Check if property Capacity exists in the instance
		/// </summary>
		public virtual bool CapacityExist
		{
			get
			{
				return ContainsField("Capacity");
			}
		}
		/// <summary>
		/// Setter for Capacity property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ulong Capacity
		{
			get
			{
				return UInt64.Parse(this["Capacity"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("Capacity", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the Speed property from the instance
		/// </summary>
		public virtual void RemoveSpeed()
		{
			RemoveField("Speed");
		}
		/// <summary>
		/// Check if property Speed exists in the instance
		/// </summary>
		public virtual bool SpeedExist
		{
			get
			{
				return ContainsField("Speed");
			}
		}
		/// <summary>
		/// Setter for Speed property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint Speed
		{
			get
			{
				return UInt32.Parse(this["Speed"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("Speed", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MemoryType property from the instance
		/// </summary>
		public virtual void RemoveMemoryType()
		{
			RemoveField("MemoryType");
		}
		/// <summary>
		/// Check if property MemoryType exists in the instance
		/// </summary>
		public virtual bool MemoryTypeExist
		{
			get
			{
				return ContainsField("MemoryType");
			}
		}
		/// <summary>
		/// Setter for MemoryType property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort MemoryType
		{
			get
			{
				return UInt16.Parse(this["MemoryType"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("MemoryType", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalMemory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_PhysicalMemory objects</returns>
		public new static Collection<CIM_PhysicalMemory> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_PhysicalMemory>(Enumerate<CIM_PhysicalMemory>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalMemory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_PhysicalMemory objects</returns>
		public new static Collection<CIM_PhysicalMemory> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_PhysicalMemory>(Enumerate<CIM_PhysicalMemory>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_PhysicalMemory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_PhysicalMemory>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_PhysicalMemory class.
		/// </summary>
		public new class CimKeys : CIM_PhysicalElement.CimKeys
		{
		}
	}
}
