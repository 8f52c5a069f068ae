using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A computer system: the managed host (Name "ManagedSystem") or the Intel(r) AMT
	/// subsystem (Name "Intel(r) AMT"). CreationClassName and Name together are the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ComputerSystem")]
	[XmlRoot(ElementName = "CIM_ComputerSystem", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ComputerSystem", IsNullable = false)]
	public class CIM_ComputerSystem : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_ComputerSystem() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_ComputerSystem(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_ComputerSystem(IWSManClient client) : base(client)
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
		/// Enumerate instances of CIM_ComputerSystem class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_ComputerSystem objects</returns>
		public new static Collection<CIM_ComputerSystem> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_ComputerSystem>(Enumerate<CIM_ComputerSystem>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_ComputerSystem class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_ComputerSystem objects</returns>
		public new static Collection<CIM_ComputerSystem> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_ComputerSystem>(Enumerate<CIM_ComputerSystem>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_ComputerSystem class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_ComputerSystem>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_ComputerSystem class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
			public virtual string Name
			{
				get
				{
					return GetKey("Name");
				}
				set
				{
					SetOrAddKey("Name", value);
				}
			}
		}
	}
}
