using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between an element providing a context and an element in that
	/// context. Both references together are the key.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_CredentialContext")]
	[XmlRoot(ElementName = "CIM_CredentialContext", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_CredentialContext", IsNullable = false)]
	public class CIM_CredentialContext : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_CredentialContext() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_CredentialContext(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_CredentialContext(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ElementInContext property from the instance
		/// </summary>
		public virtual void RemoveElementInContext()
		{
			RemoveField("ElementInContext");
		}
		/// <summary>
		/// Check if property ElementInContext exists in the instance
		/// </summary>
		public virtual bool ElementInContextExist
		{
			get
			{
				return ContainsField("ElementInContext");
			}
		}
		/// <summary>
		/// Setter for ElementInContext property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference ElementInContext
		{
			get
			{
				return new CimReference("ElementInContext", this.XmlNamespace, GetField("ElementInContext")[0]);
			}
			set
			{
				SetOrAddField("ElementInContext", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the ElementProvidingContext property from the instance
		/// </summary>
		public virtual void RemoveElementProvidingContext()
		{
			RemoveField("ElementProvidingContext");
		}
		/// <summary>
		/// Check if property ElementProvidingContext exists in the instance
		/// </summary>
		public virtual bool ElementProvidingContextExist
		{
			get
			{
				return ContainsField("ElementProvidingContext");
			}
		}
		/// <summary>
		/// Setter for ElementProvidingContext property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference ElementProvidingContext
		{
			get
			{
				return new CimReference("ElementProvidingContext", this.XmlNamespace, GetField("ElementProvidingContext")[0]);
			}
			set
			{
				SetOrAddField("ElementProvidingContext", value.Serialize(false));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_CredentialContext class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_CredentialContext objects</returns>
		public static Collection<CIM_CredentialContext> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_CredentialContext>(Enumerate<CIM_CredentialContext>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_CredentialContext class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_CredentialContext objects</returns>
		public static Collection<CIM_CredentialContext> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_CredentialContext>(Enumerate<CIM_CredentialContext>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_CredentialContext class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_CredentialContext>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_CredentialContext class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
