using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a system and the software installed on it.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_InstalledSoftwareIdentity")]
	[XmlRoot(ElementName = "CIM_InstalledSoftwareIdentity", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_InstalledSoftwareIdentity", IsNullable = false)]
	public class CIM_InstalledSoftwareIdentity : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_InstalledSoftwareIdentity() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_InstalledSoftwareIdentity(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_InstalledSoftwareIdentity(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the System property from the instance
		/// </summary>
		public virtual void RemoveSystem()
		{
			RemoveField("System");
		}
		/// <summary>
		/// Check if property System exists in the instance
		/// </summary>
		public virtual bool SystemExist
		{
			get
			{
				return ContainsField("System");
			}
		}
		/// <summary>
		/// Setter for System property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference System
		{
			get
			{
				return new CimReference("System", this.XmlNamespace, GetField("System")[0]);
			}
			set
			{
				SetOrAddField("System", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the InstalledSoftware property from the instance
		/// </summary>
		public virtual void RemoveInstalledSoftware()
		{
			RemoveField("InstalledSoftware");
		}
		/// <summary>
		/// Check if property InstalledSoftware exists in the instance
		/// </summary>
		public virtual bool InstalledSoftwareExist
		{
			get
			{
				return ContainsField("InstalledSoftware");
			}
		}
		/// <summary>
		/// Setter for InstalledSoftware property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference InstalledSoftware
		{
			get
			{
				return new CimReference("InstalledSoftware", this.XmlNamespace, GetField("InstalledSoftware")[0]);
			}
			set
			{
				SetOrAddField("InstalledSoftware", value.Serialize(false));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_InstalledSoftwareIdentity class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_InstalledSoftwareIdentity objects</returns>
		public static Collection<CIM_InstalledSoftwareIdentity> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_InstalledSoftwareIdentity>(Enumerate<CIM_InstalledSoftwareIdentity>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_InstalledSoftwareIdentity class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_InstalledSoftwareIdentity objects</returns>
		public static Collection<CIM_InstalledSoftwareIdentity> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_InstalledSoftwareIdentity>(Enumerate<CIM_InstalledSoftwareIdentity>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_InstalledSoftwareIdentity class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_InstalledSoftwareIdentity>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_InstalledSoftwareIdentity class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
