using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A service hosted by a system. The four naming fields together are the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Service")]
	[XmlRoot(ElementName = "CIM_Service", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Service", IsNullable = false)]
	public class CIM_Service : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Service() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Service(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Service(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the CreationClassName property from the instance
		/// </summary>
		public virtual void RemoveCreationClassName()
		{
			RemoveField("CreationClassName");
		}
		/// <summary>
		/// Check if property CreationClassName exists in the instance
		/// </summary>
		public virtual bool CreationClassNameExist
		{
			get
			{
				return ContainsField("CreationClassName");
			}
		}
		/// <summary>
		/// Setter for CreationClassName property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string CreationClassName
		{
			get
			{
				return GetField("CreationClassName")[0];
			}
			set
			{
				SetOrAddField("CreationClassName", value);
			}
		}
		/// <summary>
		/// Remove the Name property from the instance
		/// </summary>
		public virtual void RemoveName()
		{
			RemoveField("Name");
		}
		/// <summary>
		/// Check if property Name exists in the instance
		/// </summary>
		public virtual bool NameExist
		{
			get
			{
				return ContainsField("Name");
			}
		}
		/// <summary>
		/// Setter for Name property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string Name
		{
			get
			{
				return GetField("Name")[0];
			}
			set
			{
				SetOrAddField("Name", value);
			}
		}
		/// <summary>
		/// Remove the SystemCreationClassName property from the instance
		/// </summary>
		public virtual void RemoveSystemCreationClassName()
		{
			RemoveField("SystemCreationClassName");
		}
		/// <summary>
		/// Check if property SystemCreationClassName exists in the instance
		/// </summary>
		public virtual bool SystemCreationClassNameExist
		{
			get
			{
				return ContainsField("SystemCreationClassName");
			}
		}
		/// <summary>
		/// Setter for SystemCreationClassName property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string SystemCreationClassName
		{
			get
			{
				return GetField("SystemCreationClassName")[0];
			}
			set
			{
				SetOrAddField("SystemCreationClassName", value);
			}
		}
		/// <summary>
		/// Remove the SystemName property from the instance
		/// </summary>
		public virtual void RemoveSystemName()
		{
			RemoveField("SystemName");
		}
		/// <summary>
		/// Check if property SystemName exists in the instance
		/// </summary>
		public virtual bool SystemNameExist
		{
			get
			{
				return ContainsField("SystemName");
			}
		}
		/// <summary>
		/// Setter for SystemName property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string SystemName
		{
			get
			{
				return GetField("SystemName")[0];
			}
			set
			{
				SetOrAddField("SystemName", value);
			}
		}
		/// <summary>
		/// Remove the EnabledState property from the instance
		/// </summary>
		public virtual void RemoveEnabledState()
		{
			RemoveField("EnabledState");
		}
		/// <summary>
		/// Check if property EnabledState exists in the instance
		/// </summary>
		public virtual bool EnabledStateExist
		{
			get
			{
				return ContainsField("EnabledState");
			}
		}
		/// <summary>
		/// Setter for EnabledState property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort EnabledState
		{
			get
			{
				return UInt16.Parse(this["EnabledState"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("EnabledState", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_Service class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Service objects</returns>
		public new static Collection<CIM_Service> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Service>(Enumerate<CIM_Service>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Service class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Service objects</returns>
		public new static Collection<CIM_Service> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Service>(Enumerate<CIM_Service>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Service class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Service>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Service class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
