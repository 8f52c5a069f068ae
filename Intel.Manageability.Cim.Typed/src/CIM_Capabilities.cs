using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// What a managed element is able to do. InstanceID is the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Capabilities")]
	[XmlRoot(ElementName = "CIM_Capabilities", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Capabilities", IsNullable = false)]
	public class CIM_Capabilities : CIM_ManagedElement
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Capabilities() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Capabilities(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Capabilities(IWSManClient client) : base(client)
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
		/// Enumerate instances of CIM_Capabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Capabilities objects</returns>
		public new static Collection<CIM_Capabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Capabilities>(Enumerate<CIM_Capabilities>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Capabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Capabilities objects</returns>
		public new static Collection<CIM_Capabilities> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Capabilities>(Enumerate<CIM_Capabilities>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Capabilities class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_Capabilities>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Capabilities class.
		/// </summary>
		public new class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}
}
