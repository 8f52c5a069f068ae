using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A processor of the system. Speeds are in MHz.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Processor")]
	[XmlRoot(ElementName = "CIM_Processor", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Processor", IsNullable = false)]
	public class CIM_Processor : CIM_LogicalDevice
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Processor() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Processor(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Processor(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the CurrentClockSpeed property from the instance
		/// </summary>
		public virtual void RemoveCurrentClockSpeed()
		{
			RemoveField("CurrentClockSpeed");
		}
		/// <summary>
		/// Check if property CurrentClockSpeed exists in the instance
		/// </summary>
		public virtual bool CurrentClockSpeedExist
		{
			get
			{
				return ContainsField("CurrentClockSpeed");
			}
		}
		/// <summary>
		/// Setter for CurrentClockSpeed property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint CurrentClockSpeed
		{
			get
			{
				return UInt32.Parse(this["CurrentClockSpeed"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("CurrentClockSpeed", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MaxClockSpeed property from the instance
		/// </summary>
		public virtual void RemoveMaxClockSpeed()
		{
			RemoveField("MaxClockSpeed");
		}
		/// <summary>
		/// Check if property MaxClockSpeed exists in the instance
		/// </summary>
		public virtual bool MaxClockSpeedExist
		{
			get
			{
				return ContainsField("MaxClockSpeed");
			}
		}
		/// <summary>
		/// Setter for MaxClockSpeed property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint MaxClockSpeed
		{
			get
			{
				return UInt32.Parse(this["MaxClockSpeed"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("MaxClockSpeed", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the Family property from the instance
		/// </summary>
		public virtual void RemoveFamily()
		{
			RemoveField("Family");
		}
		/// <summary>
		/// Check if property Family exists in the instance
		/// </summary>
		public virtual bool FamilyExist
		{
			get
			{
				return ContainsField("Family");
			}
		}
		/// <summary>
		/// Setter for Family property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort Family
		{
			get
			{
				return UInt16.Parse(this["Family"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("Family", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_Processor class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Processor objects</returns>
		public new static Collection<CIM_Processor> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Processor>(Enumerate<CIM_Processor>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Processor class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Processor objects</returns>
		public new static Collection<CIM_Processor> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Processor>(Enumerate<CIM_Processor>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Processor class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Processor>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Processor class.
		/// </summary>
		public new class CimKeys : CIM_LogicalDevice.CimKeys
		{
		}
	}
}
