using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// A physical element. CreationClassName and Tag together are the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalElement")]
	[XmlRoot(ElementName = "CIM_PhysicalElement", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PhysicalElement", IsNullable = false)]
	public class CIM_PhysicalElement : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_PhysicalElement() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_PhysicalElement(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_PhysicalElement(IWSManClient client) : base(client)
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
		/// Remove the Tag property from the instance
		/// </summary>
		public virtual void RemoveTag()
		{
			RemoveField("Tag");
		}
		/// <summary>
		/// Check if property Tag exists in the instance
		/// </summary>
		public virtual bool TagExist
		{
			get
			{
				return ContainsField("Tag");
			}
		}
		/// <summary>
		/// Setter for Tag property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string Tag
		{
			get
			{
				return GetField("Tag")[0];
			}
			set
			{
				SetOrAddField("Tag", value);
			}
		}
		/// <summary>
		/// Remove the Model property from the instance
		/// </summary>
		public virtual void RemoveModel()
		{
			RemoveField("Model");
		}
		/// <summary>
		/// Check if property Model exists in the instance
		/// </summary>
		public virtual bool ModelExist
		{
			get
			{
				return ContainsField("Model");
			}
		}
		/// <summary>
		/// Setter for Model property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string Model
		{
			get
			{
				return GetField("Model")[0];
			}
			set
			{
				SetOrAddField("Model", value);
			}
		}
		/// <summary>
		/// Remove the SerialNumber property from the instance
		/// </summary>
		public virtual void RemoveSerialNumber()
		{
			RemoveField("SerialNumber");
		}
		/// <summary>
		/// Check if property SerialNumber exists in the instance
		/// </summary>
		public virtual bool SerialNumberExist
		{
			get
			{
				return ContainsField("SerialNumber");
			}
		}
		/// <summary>
		/// Setter for SerialNumber property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string SerialNumber
		{
			get
			{
				return GetField("SerialNumber")[0];
			}
			set
			{
				SetOrAddField("SerialNumber", value);
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_PhysicalElement objects</returns>
		public new static Collection<CIM_PhysicalElement> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_PhysicalElement>(Enumerate<CIM_PhysicalElement>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_PhysicalElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_PhysicalElement objects</returns>
		public new static Collection<CIM_PhysicalElement> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_PhysicalElement>(Enumerate<CIM_PhysicalElement>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_PhysicalElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_PhysicalElement>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_PhysicalElement class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
