using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The base of the policy classes.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Policy")]
	[XmlRoot(ElementName = "CIM_Policy", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Policy", IsNullable = false)]
	public class CIM_Policy : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Policy() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Policy(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Policy(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of CIM_Policy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Policy objects</returns>
		public new static Collection<CIM_Policy> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Policy>(Enumerate<CIM_Policy>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Policy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Policy objects</returns>
		public new static Collection<CIM_Policy> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Policy>(Enumerate<CIM_Policy>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Policy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Policy>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Policy class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
