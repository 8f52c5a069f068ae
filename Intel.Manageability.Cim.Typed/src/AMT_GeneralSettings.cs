using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The general settings of Intel(r) AMT, such as the host and domain name it uses.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_GeneralSettings")]
	[XmlRoot(ElementName = "AMT_GeneralSettings", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_GeneralSettings", IsNullable = false)]
	public class AMT_GeneralSettings : CIM_SettingData
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_GeneralSettings() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_GeneralSettings(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_GeneralSettings(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the HostName property from the instance
		/// </summary>
		public virtual void RemoveHostName()
		{
			RemoveField("HostName");
		}
		/// <summary>
		/// Check if property HostName exists in the instance
		/// </summary>
		public virtual bool HostNameExist
		{
			get
			{
				return ContainsField("HostName");
			}
		}
		/// <summary>
		/// Setter for HostName property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string HostName
		{
			get
			{
				return GetField("HostName")[0];
			}
			set
			{
				SetOrAddField("HostName", value);
			}
		}
		/// <summary>
		/// Remove the DomainName property from the instance
		/// </summary>
		public virtual void RemoveDomainName()
		{
			RemoveField("DomainName");
		}
		/// <summary>
		/// Check if property DomainName exists in the instance
		/// </summary>
		public virtual bool DomainNameExist
		{
			get
			{
				return ContainsField("DomainName");
			}
		}
		/// <summary>
		/// Setter for DomainName property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string DomainName
		{
			get
			{
				return GetField("DomainName")[0];
			}
			set
			{
				SetOrAddField("DomainName", value);
			}
		}
		/// <summary>
		/// Enumerate instances of AMT_GeneralSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of AMT_GeneralSettings objects</returns>
		public new static Collection<AMT_GeneralSettings> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_GeneralSettings>(Enumerate<AMT_GeneralSettings>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of AMT_GeneralSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of AMT_GeneralSettings objects</returns>
		public new static Collection<AMT_GeneralSettings> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_GeneralSettings>(Enumerate<AMT_GeneralSettings>(client));
		}
		/// <summary>
		/// Delete the instances of AMT_GeneralSettings class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<AMT_GeneralSettings>(client);
		}
		/// <summary>
		/// Represents the keys of the AMT_GeneralSettings class.
		/// </summary>
		public new class CimKeys : CIM_SettingData.CimKeys
		{
		}
	}
}
