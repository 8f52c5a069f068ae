using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The settings of Intel(r) AMT on a network port.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_EthernetPortSettings")]
	[XmlRoot(ElementName = "AMT_EthernetPortSettings", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_EthernetPortSettings", IsNullable = false)]
	public class AMT_EthernetPortSettings : CIM_SettingData
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_EthernetPortSettings() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_EthernetPortSettings(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_EthernetPortSettings(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the MACAddress property from the instance
		/// </summary>
		public virtual void RemoveMACAddress()
		{
			RemoveField("MACAddress");
		}
		/// <summary>
		/// Check if property MACAddress exists in the instance
		/// </summary>
		public virtual bool MACAddressExist
		{
			get
			{
				return ContainsField("MACAddress");
			}
		}
		/// <summary>
		/// Setter for MACAddress property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string MACAddress
		{
			get
			{
				return GetField("MACAddress")[0];
			}
			set
			{
				SetOrAddField("MACAddress", value);
			}
		}
		/// <summary>
		/// Remove the IPAddress property from the instance
		/// </summary>
		public virtual void RemoveIPAddress()
		{
			RemoveField("IPAddress");
		}
		/// <summary>
		/// Check if property IPAddress exists in the instance
		/// </summary>
		public virtual bool IPAddressExist
		{
			get
			{
				return ContainsField("IPAddress");
			}
		}
		/// <summary>
		/// Setter for IPAddress property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string IPAddress
		{
			get
			{
				return GetField("IPAddress")[0];
			}
			set
			{
				SetOrAddField("IPAddress", value);
			}
		}
		/// <summary>
		/// Enumerate instances of AMT_EthernetPortSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of AMT_EthernetPortSettings objects</returns>
		public new static Collection<AMT_EthernetPortSettings> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_EthernetPortSettings>(Enumerate<AMT_EthernetPortSettings>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of AMT_EthernetPortSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of AMT_EthernetPortSettings objects</returns>
		public new static Collection<AMT_EthernetPortSettings> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_EthernetPortSettings>(Enumerate<AMT_EthernetPortSettings>(client));
		}
		/// <summary>
		/// Delete the instances of AMT_EthernetPortSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<AMT_EthernetPortSettings>(client);
		}
		/// <summary>
		/// Represents the keys of the AMT_EthernetPortSettings class.
		/// </summary>
		public new class CimKeys : CIM_SettingData.CimKeys
		{
		}
	}
}
