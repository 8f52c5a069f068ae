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
	/// Limits for agents and actions. All four fields are unsigned counts that are read and written
	/// the same way.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceCapabilities")]
	[XmlRoot(ElementName = "AMT_AgentPresenceCapabilities", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_AgentPresenceCapabilities", IsNullable = false)]
	public class AMT_AgentPresenceCapabilities : CIM_Capabilities
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_AgentPresenceCapabilities()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_AgentPresenceCapabilities(string xml) : base((IWSManClient)null)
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
		public AMT_AgentPresenceCapabilities(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the MaxEacAgents property from the instance
		/// </summary>
		public virtual void RemoveMaxEacAgents()
		{
			RemoveField("MaxEacAgents");
		}
		/// <summary>
		/// Check if property MaxEacAgents exists in the instance
		/// </summary>
		public virtual bool MaxEacAgentsExist
		{
			get
			{
				return ContainsField("MaxEacAgents");
			}
		}
		/// <summary>
		/// Setter for MaxEacAgents property
		/// </summary>
		/// <value>
		/// Maximum number of Embedded Application Controller agents
		/// </value>
		[CimFieldAttribute()]
		public virtual uint MaxEacAgents
		{
		
			get
			{
				// Invariant culture. Negative text such as "-1" and values above 4294967295 throw
				// OverflowException.
				return UInt32.Parse(this["MaxEacAgents"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			// Written with invariant culture to match the getter, so a value that is set reads
			// back unchanged.
			SetOrAddField("MaxEacAgents", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MaxTotalActions property from the instance
		/// </summary>
		public virtual void RemoveMaxTotalActions()
		{
			RemoveField("MaxTotalActions");
		}
		/// <summary>
		/// Check if property MaxTotalActions exists in the instance
		/// </summary>
		public virtual bool MaxTotalActionsExist
		{
			get
			{
				return ContainsField("MaxTotalActions");
			}
		}
		/// <summary>
		/// Setter for MaxTotalActions property
		/// </summary>
		/// <value>
		/// Maximum number of actions that can be supported
		/// </value>
		[CimFieldAttribute()]
		public virtual uint MaxTotalActions
		{
		
			get
			{
				// Same parsing and range rules as MaxEacAgents.
				return UInt32.Parse(this["MaxTotalActions"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			SetOrAddField("MaxTotalActions", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MaxTotalAgents property from the instance
		/// </summary>
		public virtual void RemoveMaxTotalAgents()
		{
			RemoveField("MaxTotalAgents");
		}
		/// <summary>
		/// Check if property MaxTotalAgents exists in the instance
		/// </summary>
		public virtual bool MaxTotalAgentsExist
		{
			get
			{
				return ContainsField("MaxTotalAgents");
			}
		}
		/// <summary>
		/// Setter for MaxTotalAgents property
		/// </summary>
		/// <value>
		/// Maximum number of agents
		/// </value>
		[CimFieldAttribute()]
		public virtual uint MaxTotalAgents
		{
		
			get
			{
				// Same parsing and range rules as MaxEacAgents.
				return UInt32.Parse(this["MaxTotalAgents"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			SetOrAddField("MaxTotalAgents", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the MinGuaranteedActionListSize property from the instance
		/// </summary>
		public virtual void RemoveMinGuaranteedActionListSize()
		{
			RemoveField("MinGuaranteedActionListSize");
		}
		/// <summary>
		/// Check if property MinGuaranteedActionListSize exists in the instance
		/// </summary>
		public virtual bool MinGuaranteedActionListSizeExist
		{
			get
			{
				return ContainsField("MinGuaranteedActionListSize");
			}
		}
		/// <summary>
		/// Setter for MinGuaranteedActionListSize property
		/// </summary>
		/// <value>
		/// Minumum guaranteed action list sized supported by all
		/// agents individually. Maximum actions within agent could
		/// be higher. 
		/// </value>
		[CimFieldAttribute()]
		public virtual uint MinGuaranteedActionListSize
		{
		
			get
			{
				// Same parsing and range rules as MaxEacAgents. Zero parses normally.
				return UInt32.Parse(this["MinGuaranteedActionListSize"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			SetOrAddField("MinGuaranteedActionListSize", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Gets all <see cref="AMT_AgentPresenceCapabilities"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceCapabilities}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceCapabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_AgentPresenceCapabilities>(CimBase.Enumerate<AMT_AgentPresenceCapabilities>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_AgentPresenceCapabilities"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_AgentPresenceCapabilities}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_AgentPresenceCapabilities> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_AgentPresenceCapabilities>(CimBase.Enumerate<AMT_AgentPresenceCapabilities>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_AgentPresenceCapabilities"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_AgentPresenceCapabilities>(client);
		}
		/// <summary>
		/// Hides the base key set but adds no keys, so selection uses only the keys from
		/// CIM_Capabilities.
		/// </summary>
		new public class CimKeys : CIM_Capabilities.CimKeys
		{
		}
	}
}
