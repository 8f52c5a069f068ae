/*
 * Exposes the AMT_SystemDefenseService CIM class, which has no properties or methods of its own.
 * It adds typed constructors, hides Enumerate and Delete with versions bound to this type, and
 * declares an empty CimKeys that keeps whatever CIM_Service.CimKeys defines. The XML constructor
 * deserializes into an instance that has no client.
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
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefenseService")]
	[XmlRoot("AMT_SystemDefenseService", Namespace="http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefenseService", IsNullable = false)]
	public class AMT_SystemDefenseService : CIM_Service
	{
		#region Ctor

		public AMT_SystemDefenseService() : base() {}
	    public AMT_SystemDefenseService(string xml) : base((IWSManClient)null) { Deserialize(xml); }
		public AMT_SystemDefenseService(IWSManClient client) : base(client) {}
		#endregion // Ctor

		#region Properties 
		#endregion // Properties 

		/// <summary>
		/// Wraps the generic helper's result in a Collection of this concrete type, passing the
		/// given keys through.
		/// </summary>
		public new static Collection<AMT_SystemDefenseService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_SystemDefenseService>(Enumerate<AMT_SystemDefenseService>(client, cimKeys));
		}
		public new static Collection<AMT_SystemDefenseService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_SystemDefenseService>(Enumerate<AMT_SystemDefenseService>(client));
		}
		public new static void Delete(IWSManClient client)
		{
			 Delete<AMT_SystemDefenseService>(client);
		}
		#region Keys
		new public class CimKeys : CIM_Service.CimKeys
        {
        }
		#endregion // Keys
	}
	#endregion // Classes
}
#endregion // Enums
