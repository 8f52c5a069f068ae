/*
 * Maps the AMT_SystemDefensePolicy CIM class onto typed properties. Each property reads or writes
 * one named field in the base class's string field store, converting uint and bool values to and
 * from invariant-culture text. Static Enumerate and Delete forward to the generic CIM helpers for
 * this type, and the nested CimKeys exposes InstanceID as the selector key. GetTimeout, SetTimeout
 * and UpdateStatistics each fill a private _INPUT object with only the arguments given, call
 * Invoke with the method name and return its uint status. GetTimeout also copies the Timeout
 * output, but only when that status is 0.
 */
using System;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Globalization;
using Intel.Manageability.Cim.Untyped;

#region Enums
namespace Intel.Manageability.Cim.Typed
{
	#region Enums

	#endregion // Enums

	#region Classes
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy")]
	[XmlRoot("AMT_SystemDefensePolicy", Namespace="http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
	public class AMT_SystemDefensePolicy : CIM_ManagedElement
	{
		#region Ctor

		public AMT_SystemDefensePolicy() : base() {}
	    /// <summary>
	    /// Builds the instance from an XML document rather than from a client: the base is given a
	    /// null client, and Deserialize then fills the fields.
	    /// </summary>
	    public AMT_SystemDefensePolicy(string xml) : base((IWSManClient)null) { Deserialize(xml); }
		public AMT_SystemDefensePolicy(IWSManClient client) : base(client) {}
		#endregion // Ctor

		#region Properties 
		public virtual void RemoveAntiSpoofingSupport()
		{
			RemoveField("AntiSpoofingSupport");
		}
		/// <summary>
		/// Shares its field name with RemoveAntiSpoofingSupport and the AntiSpoofingSupport
		/// property, so callers can test for the optional field before the getter parses it.
		/// </summary>
		public virtual bool AntiSpoofingSupportExist { 
			get
			{
				return ContainsField("AntiSpoofingSupport");
			}
		}


		/// <summary>
		/// The getter parses only the first stored string, using the invariant culture, so
		/// non-numeric text or a value above 4294967295 throws from uint.Parse. The setter writes 3
		/// as "3" whatever the current culture is.
		/// </summary>
		[CimFieldAttribute(false , false)]
		public virtual uint AntiSpoofingSupport { 
			get
			{
				return uint.Parse(this["AntiSpoofingSupport"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("AntiSpoofingSupport", value.ToString(CultureInfo.InvariantCulture));  
			}
		}

		public virtual void RemoveFilterCreationHandles()
		{
			RemoveField("FilterCreationHandles");
		}
		public virtual bool FilterCreationHandlesExist { 
			get
			{
				return ContainsField("FilterCreationHandles");
			}
		}


		/// <summary>
		/// This is a multi-valued field. Unlike the scalar properties, which read element [0], it
		/// converts the whole value list in both directions through CimTypesUtils.
		/// </summary>
		[CimFieldAttribute(false , false)]
		public virtual uint[] FilterCreationHandles { 
			get
			{
				return CimTypesUtils.StringArrayToArray<uint>(this["FilterCreationHandles"]);
			}
			set
			{
                var valueAsStr = CimTypesUtils.ArrayToStringArray<uint>(value);
				SetOrAddField("FilterCreationHandles", valueAsStr);   
			}
		}

		/// <summary>
		/// Its first attribute argument is true, as it is for every property that a CimKeys class
		/// in these files also exposes. The property is overridden so the field is read and written
		/// under this class.
		/// </summary>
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

		public virtual void RemovePolicyName()
		{
			RemoveField("PolicyName");
		}
		public virtual bool PolicyNameExist { 
			get
			{
				return ContainsField("PolicyName");
			}
		}


		[CimFieldAttribute(false , false)]
		public virtual string PolicyName { 
			get
			{
				return GetField("PolicyName")[0];
			}
			set
			{
				SetOrAddField("PolicyName", value);
			}
		}

		/// <summary>
		/// Unlike AntiSpoofingSupport, this field has no Exist or Remove companion, so there is no
		/// typed way to test for it before the getter parses element [0].
		/// </summary>
		[CimFieldAttribute(false , true)]
		public virtual uint PolicyPrecedence { 
			get
			{
				return uint.Parse(this["PolicyPrecedence"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("PolicyPrecedence", value.ToString(CultureInfo.InvariantCulture));  
			}
		}

		/// <summary>
		/// Bool fields are written in lower case: true.ToString() gives "True", which is lowered
		/// with the invariant culture to "true". bool.Parse in the getter accepts either casing.
		/// The five properties that follow use the same pattern.
		/// </summary>
		[CimFieldAttribute(false , true)]
		public virtual bool RxDefaultCount { 
			get
			{
				return bool.Parse(this["RxDefaultCount"][0]);
			}
			set
			{
				SetOrAddField("RxDefaultCount", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}

		[CimFieldAttribute(false , true)]
		public virtual bool RxDefaultDrop { 
			get
			{
				return bool.Parse(this["RxDefaultDrop"][0]);
			}
			set
			{
				SetOrAddField("RxDefaultDrop", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}

		[CimFieldAttribute(false , true)]
		public virtual bool RxDefaultMatchEvent { 
			get
			{
				return bool.Parse(this["RxDefaultMatchEvent"][0]);
			}
			set
			{
				SetOrAddField("RxDefaultMatchEvent", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}

		[CimFieldAttribute(false , true)]
		public virtual bool TxDefaultCount { 
			get
			{
				return bool.Parse(this["TxDefaultCount"][0]);
			}
			set
			{
				SetOrAddField("TxDefaultCount", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}

		[CimFieldAttribute(false , true)]
		public virtual bool TxDefaultDrop { 
			get
			{
				return bool.Parse(this["TxDefaultDrop"][0]);
			}
			set
			{
				SetOrAddField("TxDefaultDrop", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}

		[CimFieldAttribute(false , true)]
		public virtual bool TxDefaultMatchEvent { 
			get
			{
				return bool.Parse(this["TxDefaultMatchEvent"][0]);
			}
			set
			{
				SetOrAddField("TxDefaultMatchEvent", value.ToString().ToLower(CultureInfo.InvariantCulture));  
			}
		}
		#endregion // Properties 

		/// <summary>
		/// Hides the base Enumerate so callers get a Collection of this concrete type, wrapped
		/// around the generic helper's result. The cimKeys overload passes the keys on to that
		/// helper.
		/// </summary>
		public new static Collection<AMT_SystemDefensePolicy> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_SystemDefensePolicy>(Enumerate<AMT_SystemDefensePolicy>(client, cimKeys));
		}
		public new static Collection<AMT_SystemDefensePolicy> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_SystemDefensePolicy>(Enumerate<AMT_SystemDefensePolicy>(client));
		}
		/// <summary>
		/// Forwards to the generic Delete for this type, passing only the client and no keys.
		/// </summary>
		public new static void Delete(IWSManClient client)
		{
			 Delete<AMT_SystemDefensePolicy>(client);
		}
		#region Methods 

		#region GetTimeout
		/// <summary>
		/// GetTimeout sends no arguments, so its input object carries only the namespace taken from
		/// XmlNamespace.
		/// </summary>
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class GetTimeout_INPUT : CimParams
		{
            public GetTimeout_INPUT(string ns) : base(ns) { }
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class GetTimeout_OUTPUT : CimParams
		{
            /// <summary>
            /// Output objects are built with an empty namespace. Invoke's out argument then
            /// replaces this instance.
            /// </summary>
            public GetTimeout_OUTPUT() : base("")
			{

			}
			[CimFieldAttribute(false , false)]
			public virtual uint Timeout { 
				get
				{
					return uint.Parse(this["Timeout"][0], CultureInfo.InvariantCulture);
				}
			}
 		}


		/// <summary>
		/// Returns Invoke's status and sets outTimeout. Example: status 0 with a Timeout field of
		/// "30" yields 30. Any nonzero status, or status 0 without the field, leaves outTimeout at
		/// 0, so check the return value before trusting a 0.
		/// </summary>
		public virtual uint GetTimeout( out uint outTimeout)
		{
		   GetTimeout_INPUT inParams = new  GetTimeout_INPUT(XmlNamespace);
		   GetTimeout_OUTPUT outParams = new  GetTimeout_OUTPUT();

			uint ret_value = Invoke<GetTimeout_INPUT, GetTimeout_OUTPUT>("GetTimeout", inParams , out outParams);

			outTimeout = 0;
			if( ( ret_value == 0 ) && (outParams.ContainsField("Timeout")))
			{
				outTimeout = outParams.Timeout;
			}

		    return ret_value;
		}
		#endregion // GetTimeout

		#region SetTimeout
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class SetTimeout_INPUT : CimParams
		{
            public SetTimeout_INPUT(string ns) : base(ns) { }
				[CimFieldAttribute(false , true)]
				public virtual uint Timeout { 
					set
					{
						SetOrAddField("Timeout", value.ToString(CultureInfo.InvariantCulture));  
					}
				}
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class SetTimeout_OUTPUT : CimParams
		{
            public SetTimeout_OUTPUT() : base("")
			{

			}
 		}


		/// <summary>
		/// A null inTimeout leaves the Timeout field out of the request instead of sending 0. The
		/// call is still made and its status returned.
		/// </summary>
		public virtual uint SetTimeout(uint? inTimeout )
		{
		   SetTimeout_INPUT inParams = new  SetTimeout_INPUT(XmlNamespace);
			if(inTimeout != null)
			{
				inParams.Timeout = inTimeout.Value;
			}
		   SetTimeout_OUTPUT outParams = new  SetTimeout_OUTPUT();

			uint ret_value = Invoke<SetTimeout_INPUT, SetTimeout_OUTPUT>("SetTimeout", inParams , out outParams);

		    return ret_value;
		}
		#endregion // SetTimeout

		#region UpdateStatistics
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class UpdateStatistics_INPUT : CimParams
		{
            public UpdateStatistics_INPUT(string ns) : base(ns) { }
				[CimFieldAttribute(false , false)]
				public virtual CimReference NetworkInterface { 
					set
					{
						// The reference is serialized without its resource URI, the same way the
						// reference setters in the association class store theirs.
						SetOrAddField("NetworkInterface", value.Serialize(isSerializeResourceURI:false));  
					}
				}

				[CimFieldAttribute(false , true)]
				public virtual bool ResetOnRead { 
					set
					{
						SetOrAddField("ResetOnRead", value.ToString().ToLower(CultureInfo.InvariantCulture));  
					}
				}
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemDefensePolicy", IsNullable = false)]
		class UpdateStatistics_OUTPUT : CimParams
		{
            public UpdateStatistics_OUTPUT() : base("")
			{

			}
 		}


		/// <summary>
		/// Both arguments are optional. A null inNetworkInterface or inResetOnRead omits that
		/// field, while false is sent as "false" rather than omitted. No output fields are read;
		/// only the status is returned.
		/// </summary>
		public virtual uint UpdateStatistics(CimReference inNetworkInterface , bool? inResetOnRead )
		{
		   UpdateStatistics_INPUT inParams = new  UpdateStatistics_INPUT(XmlNamespace);
			if(inNetworkInterface != null)
			{
				inParams.NetworkInterface =  inNetworkInterface;
			}
			if(inResetOnRead != null)
			{
				inParams.ResetOnRead = inResetOnRead.Value;
			}
		   UpdateStatistics_OUTPUT outParams = new  UpdateStatistics_OUTPUT();

			uint ret_value = Invoke<UpdateStatistics_INPUT, UpdateStatistics_OUTPUT>("UpdateStatistics", inParams , out outParams);

		    return ret_value;
		}
		#endregion // UpdateStatistics

		#endregion // Methods 
		#region Keys
		/// <summary>
		/// Selector keys for this class. InstanceID is read and written by name through GetKey and
		/// SetOrAddKey, separately from the instance's own InstanceID field.
		/// </summary>
		new public class CimKeys : CIM_ManagedElement.CimKeys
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
        }
		#endregion // Keys
	}
	#endregion // Classes
}
#endregion // Enums
