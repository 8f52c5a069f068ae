using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The memory of the system as a storage extent.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Memory")]
	[XmlRoot(ElementName = "CIM_Memory", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Memory", IsNullable = false)]
	public class CIM_Memory : CIM_LogicalDevice
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Memory() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Memory(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Memory(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of CIM_Memory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Memory objects</returns>
		public new static Collection<CIM_Memory> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Memory>(Enumerate<CIM_Memory>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Memory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Memory objects</returns>
		public new static Collection<CIM_Memory> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Memory>(Enumerate<CIM_Memory>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Memory class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Memory>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Memory class.
		/// </summary>
		public new class CimKeys : CIM_LogicalDevice.CimKeys
		{
		}
	}
}
