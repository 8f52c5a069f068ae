using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The setup and configuration service of Intel(r) AMT.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SetupAndConfigurationService")]
	[XmlRoot(ElementName = "AMT_SetupAndConfigurationService", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SetupAndConfigurationService", IsNullable = false)]
	public class AMT_SetupAndConfigurationService : CIM_Service
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_SetupAndConfigurationService() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_SetupAndConfigurationService(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_SetupAndConfigurationService(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Enumerate instances of AMT_SetupAndConfigurationService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of AMT_SetupAndConfigurationService objects</returns>
		public new static Collection<AMT_SetupAndConfigurationService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_SetupAndConfigurationService>(Enumerate<AMT_SetupAndConfigurationService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of AMT_SetupAndConfigurationService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of AMT_SetupAndConfigurationService objects</returns>
		public new static Collection<AMT_SetupAndConfigurationService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_SetupAndConfigurationService>(Enumerate<AMT_SetupAndConfigurationService>(client));
		}
		/// <summary>
		/// Delete the instances of AMT_SetupAndConfigurationService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<AMT_SetupAndConfigurationService>(client);
		}
		/// <summary>
		/// Represents the keys of the AMT_SetupAndConfigurationService class.
		/// </summary>
		public new class CimKeys : CIM_Service.CimKeys
		{
		}
	}
}
