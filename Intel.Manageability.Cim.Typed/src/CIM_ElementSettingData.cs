using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a managed element and its setting data. IsCurrent and
	/// IsNext: 1 yes, 2 no (IsNext 3: next, for a single use).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ElementSettingData")]
	[XmlRoot(ElementName = "CIM_ElementSettingData", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ElementSettingData", IsNullable = false)]
	public class CIM_ElementSettingData : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_ElementSettingData() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_ElementSettingData(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_ElementSettingData(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ManagedElement property from the instance
		/// </summary>
		public virtual void RemoveManagedElement()
		{
			RemoveField("ManagedElement");
		}
		/// <summary>
		/// Check if property ManagedElement exists in the instance
		/// </summary>
		public virtual bool ManagedElementExist
		{
			get
			{
				return ContainsField("ManagedElement");
			}
		}
		/// <summary>
		/// Setter for ManagedElement property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference ManagedElement
		{
			get
			{
				return new CimReference("ManagedElement", this.XmlNamespace, GetField("ManagedElement")[0]);
			}
			set
			{
				SetOrAddField("ManagedElement", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the SettingData property from the instance
		/// </summary>
		public virtual void RemoveSettingData()
		{
			RemoveField("SettingData");
		}
		/// <summary>
		/// Check if property SettingData exists in the instance
		/// </summary>
		public virtual bool SettingDataExist
		{
			get
			{
				return ContainsField("SettingData");
			}
		}
		/// <summary>
		/// Setter for SettingData property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference SettingData
		{
			get
			{
				return new CimReference("SettingData", this.XmlNamespace, GetField("SettingData")[0]);
			}
			set
			{
				SetOrAddField("SettingData", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the IsCurrent property from the instance
		/// </summary>
		public virtual void RemoveIsCurrent()
		{
			RemoveField("IsCurrent");
		}
		/// <summary>
		/// Check if property IsCurrent exists in the instance
		/// </summary>
		public virtual bool IsCurrentExist
		{
			get
			{
				return ContainsField("IsCurrent");
			}
		}
		/// <summary>
		/// Setter for IsCurrent property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort IsCurrent
		{
			get
			{
				return UInt16.Parse(this["IsCurrent"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("IsCurrent", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the IsNext property from the instance
		/// </summary>
		public virtual void RemoveIsNext()
		{
			RemoveField("IsNext");
		}
		/// <summary>
		/// Check if property IsNext exists in the instance
		/// </summary>
		public virtual bool IsNextExist
		{
			get
			{
				return ContainsField("IsNext");
			}
		}
		/// <summary>
		/// Setter for IsNext property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort IsNext
		{
			get
			{
				return UInt16.Parse(this["IsNext"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("IsNext", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_ElementSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_ElementSettingData objects</returns>
		public static Collection<CIM_ElementSettingData> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_ElementSettingData>(Enumerate<CIM_ElementSettingData>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_ElementSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_ElementSettingData objects</returns>
		public static Collection<CIM_ElementSettingData> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_ElementSettingData>(Enumerate<CIM_ElementSettingData>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_ElementSettingData class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_ElementSettingData>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_ElementSettingData class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
