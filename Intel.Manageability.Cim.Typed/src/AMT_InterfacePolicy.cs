using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A policy that applies per network interface. It adds no field to CIM_Policy;
	/// derived policies add their settings.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_InterfacePolicy")]
	[XmlRoot(ElementName = "AMT_InterfacePolicy", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_InterfacePolicy", IsNullable = false)]
	public class AMT_InterfacePolicy : CIM_Policy
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_InterfacePolicy() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_InterfacePolicy(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_InterfacePolicy(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of AMT_InterfacePolicy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of AMT_InterfacePolicy objects</returns>
		public new static Collection<AMT_InterfacePolicy> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_InterfacePolicy>(Enumerate<AMT_InterfacePolicy>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of AMT_InterfacePolicy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of AMT_InterfacePolicy objects</returns>
		public new static Collection<AMT_InterfacePolicy> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_InterfacePolicy>(Enumerate<AMT_InterfacePolicy>(client));
		}
		/// <summary>
		/// Delete the instances of AMT_InterfacePolicy class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<AMT_InterfacePolicy>(client);
		}
		/// <summary>
		/// Represents the keys of the AMT_InterfacePolicy class.
		/// </summary>
		public new class CimKeys : CIM_Policy.CimKeys
		{
		}
	}
}
