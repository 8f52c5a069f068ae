using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Boot settings. OwningEntity tells whose settings these are.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootSettingData")]
	[XmlRoot(ElementName = "CIM_BootSettingData", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootSettingData", IsNullable = false)]
	public class CIM_BootSettingData : CIM_SettingData
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_BootSettingData() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_BootSettingData(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_BootSettingData(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the OwningEntity property from the instance
		/// </summary>
		public virtual void RemoveOwningEntity()
		{
			RemoveField("OwningEntity");
		}
		/// <summary>
		/// Check if property OwningEntity exists in the instance
		/// </summary>
		public virtual bool OwningEntityExist
		{
			get
			{
				return ContainsField("OwningEntity");
			}
		}
		/// <summary>
		/// Setter for OwningEntity property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string OwningEntity
		{
			get
			{
				return GetField("OwningEntity")[0];
			}
			set
			{
				SetOrAddField("OwningEntity", value);
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_BootSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_BootSettingData objects</returns>
		public new static Collection<CIM_BootSettingData> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_BootSettingData>(Enumerate<CIM_BootSettingData>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_BootSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_BootSettingData objects</returns>
		public new static Collection<CIM_BootSettingData> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_BootSettingData>(Enumerate<CIM_BootSettingData>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_BootSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_BootSettingData>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_BootSettingData class.
		/// </summary>
		public new class CimKeys : CIM_SettingData.CimKeys
		{
		}
	}
}
