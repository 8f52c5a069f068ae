using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The KVM redirection settings. EnabledByMEBx tells whether KVM is enabled in the
	/// MEBx.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_KVMRedirectionSettingData")]
	[XmlRoot(ElementName = "IPS_KVMRedirectionSettingData", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_KVMRedirectionSettingData", IsNullable = false)]
	public class IPS_KVMRedirectionSettingData : CIM_SettingData
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_KVMRedirectionSettingData() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_KVMRedirectionSettingData(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_KVMRedirectionSettingData(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the EnabledByMEBx property from the instance
		/// </summary>
		public virtual void RemoveEnabledByMEBx()
		{
			RemoveField("EnabledByMEBx");
		}
		/// <summary>
		/// Check if property EnabledByMEBx exists in the instance
		/// </summary>
		public virtual bool EnabledByMEBxExist
		{
			get
			{
				return ContainsField("EnabledByMEBx");
			}
		}
		/// <summary>
		/// Setter for EnabledByMEBx property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual bool EnabledByMEBx
		{
			get
			{
				return Boolean.Parse(this["EnabledByMEBx"][0]);
			}
			set
			{
				SetOrAddField("EnabledByMEBx", value.ToString().ToLower(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of IPS_KVMRedirectionSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_KVMRedirectionSettingData objects</returns>
		public new static Collection<IPS_KVMRedirectionSettingData> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_KVMRedirectionSettingData>(Enumerate<IPS_KVMRedirectionSettingData>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_KVMRedirectionSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_KVMRedirectionSettingData objects</returns>
		public new static Collection<IPS_KVMRedirectionSettingData> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_KVMRedirectionSettingData>(Enumerate<IPS_KVMRedirectionSettingData>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_KVMRedirectionSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_KVMRedirectionSettingData>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_KVMRedirectionSettingData class.
		/// </summary>
		public new class CimKeys : CIM_SettingData.CimKeys
		{
		}
	}
}
