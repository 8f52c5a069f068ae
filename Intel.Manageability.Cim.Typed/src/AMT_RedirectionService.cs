using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The redirection (SOL and IDER) service. EnabledState 32768 none, 32769 IDER,
	/// 32770 SOL, 32771 both.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RedirectionService")]
	[XmlRoot(ElementName = "AMT_RedirectionService", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RedirectionService", IsNullable = false)]
	public class AMT_RedirectionService : CIM_Service
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_RedirectionService() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_RedirectionService(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_RedirectionService(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of AMT_RedirectionService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of AMT_RedirectionService objects</returns>
		public new static Collection<AMT_RedirectionService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_RedirectionService>(Enumerate<AMT_RedirectionService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of AMT_RedirectionService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of AMT_RedirectionService objects</returns>
		public new static Collection<AMT_RedirectionService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_RedirectionService>(Enumerate<AMT_RedirectionService>(client));
		}
		/// <summary>
		/// Delete the instances of AMT_RedirectionService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<AMT_RedirectionService>(client);
		}
		/// <summary>
		/// Represents the keys of the AMT_RedirectionService class.
		/// </summary>
		public new class CimKeys : CIM_Service.CimKeys
		{
		}
	}
}
