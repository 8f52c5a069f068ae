using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The root of the CIM classes: the fields every managed element has. InstanceID is
	/// virtual so that the classes where it is the key can mark it so.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ManagedElement")]
	[XmlRoot(ElementName = "CIM_ManagedElement", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ManagedElement", IsNullable = false)]
	public class CIM_ManagedElement : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_ManagedElement() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_ManagedElement(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_ManagedElement(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ElementName property from the instance
		/// </summary>
		public virtual void RemoveElementName()
		{
			RemoveField("ElementName");
		}
		/// <summary>
		/// Check if property ElementName exists in the instance
		/// </summary>
		public virtual bool ElementNameExist
		{
			get
			{
				return ContainsField("ElementName");
			}
		}
		/// <summary>
		/// Setter for ElementName property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string ElementName
		{
			get
			{
				return GetField("ElementName")[0];
			}
			set
			{
				SetOrAddField("ElementName", value);
			}
		}
		/// <summary>
		/// Remove the InstanceID property from the instance
		/// </summary>
		public virtual void RemoveInstanceID()
		{
			RemoveField("InstanceID");
		}
		/// <summary>
		/// Check if property InstanceID exists in the instance
		/// </summary>
		public virtual bool InstanceIDExist
		{
			get
			{
				return ContainsField("InstanceID");
			}
		}
		/// <summary>
		/// Setter for InstanceID property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual string InstanceID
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
		/// Enumerate instances of CIM_ManagedElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_ManagedElement objects</returns>
		public static Collection<CIM_ManagedElement> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_ManagedElement>(Enumerate<CIM_ManagedElement>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_ManagedElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_ManagedElement objects</returns>
		public static Collection<CIM_ManagedElement> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_ManagedElement>(Enumerate<CIM_ManagedElement>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_ManagedElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_ManagedElement>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_ManagedElement class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
