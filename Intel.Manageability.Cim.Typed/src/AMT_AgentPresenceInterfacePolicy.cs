using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Helper;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Per-interface switch for agent presence. The only field it adds to AMT_InterfacePolicy is
	/// Enabled.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceInterfacePolicy")]
	[XmlRoot(ElementName = "AMT_AgentPresenceInterfacePolicy", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceInterfacePolicy", IsNullable = false)]
	public class AMT_AgentPresenceInterfacePolicy : AMT_InterfacePolicy
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_AgentPresenceInterfacePolicy()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_AgentPresenceInterfacePolicy(string xml) : base((IWSManClient)null)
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
		public AMT_AgentPresenceInterfacePolicy(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the Enabled property from the instance
		/// </summary>
		public virtual void RemoveEnabled()
		{
			// Removing the field is different from setting it to false. Afterwards EnabledExist
			// returns false, and the instance holds no value at all.
			RemoveField("Enabled");
		}
		/// <summary>
		/// Check if property Enabled exists in the instance
		/// </summary>
		public virtual bool EnabledExist
		{
			get
			{
				return ContainsField("Enabled");
			}
		}
		/// <summary>
		/// Setter for Enabled property
		/// </summary>
		/// <value>
		/// Flag to indicate whether the Agent Presence is enabled
		/// on this interface.
		/// </value>
		[CimFieldAttribute()]
		public virtual bool Enabled
		{
		
			get
			{
				// Accepts "true" or "false" in any case. "1" or "0" throws FormatException.
				return Boolean.Parse(this["Enabled"][0]);
			}
			set
			{
			
			// Lowered so that "True" is stored as "true", the form the getter reads.
			SetOrAddField("Enabled", value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Gets all <see cref="AMT_AgentPresenceInterfacePolicy"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceInterfacePolicy}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceInterfacePolicy> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_AgentPresenceInterfacePolicy>(CimBase.Enumerate<AMT_AgentPresenceInterfacePolicy>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_AgentPresenceInterfacePolicy"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceInterfacePolicy}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceInterfacePolicy> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_AgentPresenceInterfacePolicy>(CimBase.Enumerate<AMT_AgentPresenceInterfacePolicy>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_AgentPresenceInterfacePolicy"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_AgentPresenceInterfacePolicy>(client);
		}
		/// <summary>
		/// Hides the base key set but adds no keys, so selection uses only the keys from
		/// AMT_InterfacePolicy.
		/// </summary>
		new public class CimKeys : AMT_InterfacePolicy.CimKeys
		{
		}
	}
}
