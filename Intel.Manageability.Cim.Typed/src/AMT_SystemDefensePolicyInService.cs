/*
 * Represents a CIM_Dependency association whose two endpoints, Antecedent and Dependent, are
 * CimReference values held in the field store as XML strings. The getters rebuild a CimReference
 * from that XML and the instance's XmlNamespace; the setters serialize without the resource URI.
 * Enumerate and Delete forward to the generic helpers, and CimKeys exposes both references as
 * selector keys.
 */
using System;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Intel.Manageability.Cim.Untyped;

#region Enums
namespace Intel.Manageability.Cim.Typed
{
	#region Enums

	#endregion // Enums

	#region Classes
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicyInService")]
	[XmlRoot("AMT_SystemDefensePolicyInService", Namespace="http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicyInService", IsNullable = false)]
	public class AMT_SystemDefensePolicyInService : CIM_Dependency
	{
		#region Ctor

		public AMT_SystemDefensePolicyInService() : base() {}
	    public AMT_SystemDefensePolicyInService(string xml) : base((IWSManClient)null) { Deserialize(xml); }
		public AMT_SystemDefensePolicyInService(IWSManClient client) : base(client) {}
		#endregion // Ctor

		#region Properties 
		[CimFieldAttribute(true , false)]
		public override CimReference Antecedent { 
			get
			{
				// Takes the first stored value as reference XML and wraps it in a new CimReference
				// on every access. To write a change back, assign it through the setter.
				string fieldXml = GetField("Antecedent")[0];
				CimReference field = new CimReference("Antecedent", XmlNamespace, fieldXml);
				return field;
			}
			set
			{
				SetOrAddField("Antecedent", value.Serialize(isSerializeResourceURI:false));
			}
		}

		[CimFieldAttribute(true , false)]
		public override CimReference Dependent { 
			get
			{
				string fieldXml = GetField("Dependent")[0];
				CimReference field = new CimReference("Dependent", XmlNamespace, fieldXml);
				return field;
			}
			set
			{
				SetOrAddField("Dependent", value.Serialize(isSerializeResourceURI:false));
			}
		}
		#endregion // Properties 

		public new static Collection<AMT_SystemDefensePolicyInService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_SystemDefensePolicyInService>(Enumerate<AMT_SystemDefensePolicyInService>(client, cimKeys));
		}
		public new static Collection<AMT_SystemDefensePolicyInService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_SystemDefensePolicyInService>(Enumerate<AMT_SystemDefensePolicyInService>(client));
		}
		public new static void Delete(IWSManClient client)
		{
			 Delete<AMT_SystemDefensePolicyInService>(client);
		}
		#region Keys
		new public class CimKeys : CIM_Dependency.CimKeys
        {

			public virtual CimReference Antecedent
			{
					get
					{
						string key = GetKey("Antecedent");
						// Uses the fixed namespace literal instead of XmlNamespace, because the
						// key set is not an instance of this class.
						CimReference keyRef = new CimReference("Antecedent", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicyInService", key);
						return keyRef ;
					}
					set
					{
						// Hands the CimReference itself to SetOrAddKey, whereas the Antecedent
						// property setter stores serialized XML.
						SetOrAddKey("Antecedent" ,value);
					}
			}
			public virtual CimReference Dependent
			{
					get
					{
						string key = GetKey("Dependent");
						CimReference keyRef = new CimReference("Dependent", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicyInService", key);
						return keyRef ;
					}
					set
					{
						SetOrAddKey("Dependent" ,value);
					}
			}
        }
		#endregion // Keys
	}
	#endregion // Classes
}
#endregion // Enums
