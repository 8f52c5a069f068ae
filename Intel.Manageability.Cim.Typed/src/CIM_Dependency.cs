using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association where the Dependent element depends on the Antecedent one. Both
	/// references together are the key; derived associations override them.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Dependency")]
	[XmlRoot(ElementName = "CIM_Dependency", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Dependency", IsNullable = false)]
	public class CIM_Dependency : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_Dependency() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_Dependency(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_Dependency(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the Antecedent property from the instance
		/// </summary>
		public virtual void RemoveAntecedent()
		{
			RemoveField("Antecedent");
		}
		/// <summary>
		/// Check if property Antecedent exists in the instance
		/// </summary>
		public virtual bool AntecedentExist
		{
			get
			{
				return ContainsField("Antecedent");
			}
		}
		/// <summary>
		/// Setter for Antecedent property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference Antecedent
		{
			get
			{
				return new CimReference("Antecedent", this.XmlNamespace, GetField("Antecedent")[0]);
			}
			set
			{
				SetOrAddField("Antecedent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the Dependent property from the instance
		/// </summary>
		public virtual void RemoveDependent()
		{
			RemoveField("Dependent");
		}
		/// <summary>
		/// Check if property Dependent exists in the instance
		/// </summary>
		public virtual bool DependentExist
		{
			get
			{
				return ContainsField("Dependent");
			}
		}
		/// <summary>
		/// Setter for Dependent property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference Dependent
		{
			get
			{
				return new CimReference("Dependent", this.XmlNamespace, GetField("Dependent")[0]);
			}
			set
			{
				SetOrAddField("Dependent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_Dependency class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_Dependency objects</returns>
		public static Collection<CIM_Dependency> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_Dependency>(Enumerate<CIM_Dependency>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_Dependency class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_Dependency objects</returns>
		public static Collection<CIM_Dependency> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_Dependency>(Enumerate<CIM_Dependency>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_Dependency class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_Dependency>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_Dependency class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
