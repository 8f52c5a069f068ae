using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Setting data of a managed element. InstanceID is the key; ElementName names the
	/// setting.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_SettingData")]
	[XmlRoot(ElementName = "CIM_SettingData", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_SettingData", IsNullable = false)]
	public class CIM_SettingData : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_SettingData() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_SettingData(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_SettingData(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the InstanceID property from the instance
		/// </summary>
		public override void RemoveInstanceID()
		{
			RemoveField("InstanceID");
		}
		/// <summary>
		/// Check if property InstanceID exists in the instance
		/// </summary>
		public override bool InstanceIDExist
		{
			get
			{
				return ContainsField("InstanceID");
			}
		}
		/// <summary>
		/// Setter for InstanceID property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public override string InstanceID
		{
			get
			{
				return GetField("InstanceID")[0];
			}
			set
			{
				SetOrAddField("InstanceID", value);
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_SettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_SettingData objects</returns>
		public new static Collection<CIM_SettingData> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_SettingData>(Enumerate<CIM_SettingData>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_SettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_SettingData objects</returns>
		public new static Collection<CIM_SettingData> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_SettingData>(Enumerate<CIM_SettingData>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_SettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_SettingData>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_SettingData class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
