/*
 * Maps the AMT_SystemPowerScheme settings class onto three typed string properties, ElementName,
 * InstanceID and SchemeGUID. Each property is stored as a single named field, and the getters
 * return element [0] as is. InstanceID and SchemeGUID carry a true first attribute argument, and
 * CimKeys exposes both of them as selector keys. SetPowerScheme sends no parameters and returns
 * only Invoke's status. Enumerate and Delete forward to the generic helpers for this type.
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
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme")]
	[XmlRoot("AMT_SystemPowerScheme", Namespace="http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme", IsNullable = false)]
	public class AMT_SystemPowerScheme : CIM_SettingData
	{
		#region Ctor

		public AMT_SystemPowerScheme() : base() {}
	    public AMT_SystemPowerScheme(string xml) : base((IWSManClient)null) { Deserialize(xml); }
		public AMT_SystemPowerScheme(IWSManClient client) : base(client) {}
		#endregion // Ctor

		#region Properties 
		/// <summary>
		/// Overrides the inherited ElementName so it is read and written through this class's field
		/// store.
		/// </summary>
		[CimFieldAttribute(false , true)]
		public override string ElementName { 
			get
			{
				return GetField("ElementName")[0];
			}
			set
			{
				SetOrAddField("ElementName", value);
			}
		}

		[CimFieldAttribute(true , true)]
		public override string InstanceID { 
			get
			{
				return GetField("InstanceID")[0];
			}
			set
			{
				SetOrAddField("InstanceID", value);
			}
		}

		[CimFieldAttribute(true , true)]
		public virtual string SchemeGUID { 
			get
			{
				return GetField("SchemeGUID")[0];
			}
			set
			{
				SetOrAddField("SchemeGUID", value);
			}
		}
		#endregion // Properties 

		public new static Collection<AMT_SystemPowerScheme> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_SystemPowerScheme>(Enumerate<AMT_SystemPowerScheme>(client, cimKeys));
		}
		public new static Collection<AMT_SystemPowerScheme> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_SystemPowerScheme>(Enumerate<AMT_SystemPowerScheme>(client));
		}
		public new static void Delete(IWSManClient client)
		{
			 Delete<AMT_SystemPowerScheme>(client);
		}
		#region Methods 

		#region SetPowerScheme
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme", IsNullable = false)]
		class SetPowerScheme_INPUT : CimParams
		{
            public SetPowerScheme_INPUT(string ns) : base(ns) { }
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme", IsNullable = false)]
		class SetPowerScheme_OUTPUT : CimParams
		{
            public SetPowerScheme_OUTPUT() : base("")
			{

			}
 		}


		/// <summary>
		/// The input holds no fields, so the request names only the method. No output field is
		/// read, and the uint status is returned unchanged.
		/// </summary>
		public virtual uint SetPowerScheme()
		{
		   SetPowerScheme_INPUT inParams = new  SetPowerScheme_INPUT(XmlNamespace);
		   SetPowerScheme_OUTPUT outParams = new  SetPowerScheme_OUTPUT();

			uint ret_value = Invoke<SetPowerScheme_INPUT, SetPowerScheme_OUTPUT>("SetPowerScheme", inParams , out outParams);

		    return ret_value;
		}
		#endregion // SetPowerScheme

		#endregion // Methods 
		#region Keys
		new public class CimKeys : CIM_SettingData.CimKeys
        {

			public virtual string InstanceID
			{
					get
					{
						return GetKey("InstanceID");
					}
					set
					{
						SetOrAddKey("InstanceID" ,value);
					}
			}
			/// <summary>
			/// The second key beside InstanceID, matching the SchemeGUID property above.
			/// </summary>
			public virtual string SchemeGUID
			{
					get
					{
						return GetKey("SchemeGUID");
					}
					set
					{
						SetOrAddKey("SchemeGUID" ,value);
					}
			}
        }
		#endregion // Keys
	}
	#endregion // Classes
}
#endregion // Enums
