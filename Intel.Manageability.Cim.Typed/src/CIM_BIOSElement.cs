using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The BIOS of the system. Name and Version are the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BIOSElement")]
	[XmlRoot(ElementName = "CIM_BIOSElement", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BIOSElement", IsNullable = false)]
	public class CIM_BIOSElement : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_BIOSElement() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_BIOSElement(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_BIOSElement(IWSManClient client) : base(client)
		{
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
		/// Remove the Version property from the instance
		/// </summary>
		public virtual void RemoveVersion()
		{
			RemoveField("Version");
		}
		/// <summary>
		/// Check if property Version exists in the instance
		/// </summary>
		public virtual bool VersionExist
		{
			get
			{
				return ContainsField("Version");
			}
		}
		/// <summary>
		/// Setter for Version property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual string Version
		{
			get
			{
				return GetField("Version")[0];
			}
			set
			{
				SetOrAddField("Version", value);
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_BIOSElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_BIOSElement objects</returns>
		public new static Collection<CIM_BIOSElement> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_BIOSElement>(Enumerate<CIM_BIOSElement>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_BIOSElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_BIOSElement objects</returns>
		public new static Collection<CIM_BIOSElement> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_BIOSElement>(Enumerate<CIM_BIOSElement>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_BIOSElement class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_BIOSElement>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_BIOSElement class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
