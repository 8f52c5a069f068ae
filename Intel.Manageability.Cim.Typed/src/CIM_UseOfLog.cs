using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a log (Antecedent) and the element that uses it
	/// (Dependent).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_UseOfLog")]
	[XmlRoot(ElementName = "CIM_UseOfLog", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_UseOfLog", IsNullable = false)]
	public class CIM_UseOfLog : CIM_Dependency
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_UseOfLog() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_UseOfLog(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_UseOfLog(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the Antecedent property from the instance
		/// </summary>
		public override void RemoveAntecedent()
		{
			RemoveField("Antecedent");
		}
		/// <summary>
		/// Check if property Antecedent exists in the instance
		/// </summary>
		public override bool AntecedentExist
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
		public override CimReference Antecedent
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
		public override void RemoveDependent()
		{
			RemoveField("Dependent");
		}
		/// <summary>
		/// Check if property Dependent exists in the instance
		/// </summary>
		public override bool DependentExist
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
		public override CimReference Dependent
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
		/// Enumerate instances of CIM_UseOfLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_UseOfLog objects</returns>
		public new static Collection<CIM_UseOfLog> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_UseOfLog>(Enumerate<CIM_UseOfLog>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_UseOfLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_UseOfLog objects</returns>
		public new static Collection<CIM_UseOfLog> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_UseOfLog>(Enumerate<CIM_UseOfLog>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_UseOfLog class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_UseOfLog>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_UseOfLog class.
		/// </summary>
		public new class CimKeys : CIM_Dependency.CimKeys
		{
		}
	}
}
