using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Helper;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Declares no fields of its own. Every property comes from CIM_Service; this class only fixes
	/// the XML name and namespace used to serialize and enumerate it.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceService")]
	[XmlRoot(ElementName = "AMT_AgentPresenceService", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceService", IsNullable = false)]
	public class AMT_AgentPresenceService : CIM_Service
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_AgentPresenceService()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_AgentPresenceService(string xml) : base((IWSManClient)null)
		{
			// No client is attached, so this instance can hold parsed data but cannot reach the
			// device by itself.
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <remarks>
		/// Only needed if you want to use the Get/Put. Not needed if you are only using Enumerate()
		/// </remarks>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_AgentPresenceService(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Gets all <see cref="AMT_AgentPresenceService"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceService}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// The parameter is typed as the base CimKeys, so any key set, including this class's
			// own, can narrow the enumeration.
			return new Collection<AMT_AgentPresenceService>(CimBase.Enumerate<AMT_AgentPresenceService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_AgentPresenceService"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceService}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_AgentPresenceService>(CimBase.Enumerate<AMT_AgentPresenceService>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_AgentPresenceService"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_AgentPresenceService>(client);
		}
		/// <summary>
		/// Hides the base key set but adds no keys, so selection uses only the keys from
		/// CIM_Service.
		/// </summary>
		new public class CimKeys : CIM_Service.CimKeys
		{
		}
	}
}
