using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between the physical package (Antecedent) of a computer system and
	/// the system (Dependent).
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ComputerSystemPackage")]
	[XmlRoot(ElementName = "CIM_ComputerSystemPackage", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ComputerSystemPackage", IsNullable = false)]
	public class CIM_ComputerSystemPackage : CIM_Dependency
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_ComputerSystemPackage() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_ComputerSystemPackage(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_ComputerSystemPackage(IWSManClient client) : base(client)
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
		/// Enumerate instances of CIM_ComputerSystemPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_ComputerSystemPackage objects</returns>
		public new static Collection<CIM_ComputerSystemPackage> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_ComputerSystemPackage>(Enumerate<CIM_ComputerSystemPackage>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_ComputerSystemPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_ComputerSystemPackage objects</returns>
		public new static Collection<CIM_ComputerSystemPackage> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_ComputerSystemPackage>(Enumerate<CIM_ComputerSystemPackage>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_ComputerSystemPackage class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_ComputerSystemPackage>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_ComputerSystemPackage class.
		/// </summary>
		public new class CimKeys : CIM_Dependency.CimKeys
		{
		}
	}
}
