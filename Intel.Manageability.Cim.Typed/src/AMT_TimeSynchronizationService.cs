/*
 * Maps the AMT_TimeSynchronizationService class. It has two optional uint fields,
 * LocalTimeSyncEnabled and TimeSource, each with Exist and Remove companions, plus three methods
 * invoked through the base Invoke. GetLowAccuracyTimeSynch returns a Ta0 value,
 * SetHighAccuracyTimeSynch sends up to three values (Ta0, Tm1 and Tm2), and EnableLocalTimeSync
 * sends a bool. Each method builds a private _INPUT object holding only the arguments supplied and
 * returns the uint status. Numbers travel as invariant-culture text and bools as lower-case "true"
 * or "false". CimKeys adds no keys of its own.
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
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService")]
	[XmlRoot("AMT_TimeSynchronizationService", Namespace="http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
	public class AMT_TimeSynchronizationService : CIM_Service
	{
		#region Ctor

		public AMT_TimeSynchronizationService() : base() {}
	    public AMT_TimeSynchronizationService(string xml) : base((IWSManClient)null) { Deserialize(xml); }
		public AMT_TimeSynchronizationService(IWSManClient client) : base(client) {}
		#endregion // Ctor

		#region Properties 
		public virtual void RemoveLocalTimeSyncEnabled()
		{
			RemoveField("LocalTimeSyncEnabled");
		}
		/// <summary>
		/// Lets callers test for the optional field first, because the getter below parses element
		/// [0] without checking that it is there.
		/// </summary>
		public virtual bool LocalTimeSyncEnabledExist { 
			get
			{
				return ContainsField("LocalTimeSyncEnabled");
			}
		}


		/// <summary>
		/// A bare uint with no enum attached here. The getter throws from uint.Parse on non-numeric
		/// text or on values above 4294967295.
		/// </summary>
		[CimFieldAttribute(false , false)]
		public virtual uint LocalTimeSyncEnabled { 
			get
			{
				return uint.Parse(this["LocalTimeSyncEnabled"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("LocalTimeSyncEnabled", value.ToString(CultureInfo.InvariantCulture));  
			}
		}

		public virtual void RemoveTimeSource()
		{
			RemoveField("TimeSource");
		}
		/// <summary>
		/// Plays the same role for TimeSource as LocalTimeSyncEnabledExist does for its field: test
		/// it before the unconditional parse in the getter.
		/// </summary>
		public virtual bool TimeSourceExist { 
			get
			{
				return ContainsField("TimeSource");
			}
		}


		[CimFieldAttribute(false , false)]
		public virtual uint TimeSource { 
			get
			{
				return uint.Parse(this["TimeSource"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("TimeSource", value.ToString(CultureInfo.InvariantCulture));  
			}
		}
		#endregion // Properties 

		/// <summary>
		/// Passes the given keys through to the generic helper and wraps the result in a Collection
		/// of this type.
		/// </summary>
		public new static Collection<AMT_TimeSynchronizationService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_TimeSynchronizationService>(Enumerate<AMT_TimeSynchronizationService>(client, cimKeys));
		}
		public new static Collection<AMT_TimeSynchronizationService> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_TimeSynchronizationService>(Enumerate<AMT_TimeSynchronizationService>(client));
		}
		public new static void Delete(IWSManClient client)
		{
			 Delete<AMT_TimeSynchronizationService>(client);
		}
		#region Methods 

		#region GetLowAccuracyTimeSynch
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class GetLowAccuracyTimeSynch_INPUT : CimParams
		{
            public GetLowAccuracyTimeSynch_INPUT(string ns) : base(ns) { }
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class GetLowAccuracyTimeSynch_OUTPUT : CimParams
		{
            public GetLowAccuracyTimeSynch_OUTPUT() : base("")
			{

			}
			/// <summary>
			/// Read-only: output parameters are only parsed after Invoke has returned them.
			/// </summary>
			[CimFieldAttribute(false , false)]
			public virtual uint Ta0 { 
				get
				{
					return uint.Parse(this["Ta0"][0], CultureInfo.InvariantCulture);
				}
			}
 		}


		/// <summary>
		/// outTa0 starts at 0 and is replaced only when the status is 0 and the response carries
		/// Ta0. Example: status 0 with Ta0 "1500" gives 1500, while status 1 gives 0 even if Ta0
		/// was present.
		/// </summary>
		public virtual uint GetLowAccuracyTimeSynch( out uint outTa0)
		{
		   GetLowAccuracyTimeSynch_INPUT inParams = new  GetLowAccuracyTimeSynch_INPUT(XmlNamespace);
		   GetLowAccuracyTimeSynch_OUTPUT outParams = new  GetLowAccuracyTimeSynch_OUTPUT();

			uint ret_value = Invoke<GetLowAccuracyTimeSynch_INPUT, GetLowAccuracyTimeSynch_OUTPUT>("GetLowAccuracyTimeSynch", inParams , out outParams);

			outTa0 = 0;
			if( ( ret_value == 0 ) && (outParams.ContainsField("Ta0")))
			{
				outTa0 = outParams.Ta0;
			}

		    return ret_value;
		}
		#endregion // GetLowAccuracyTimeSynch

		#region SetHighAccuracyTimeSynch
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class SetHighAccuracyTimeSynch_INPUT : CimParams
		{
            public SetHighAccuracyTimeSynch_INPUT(string ns) : base(ns) { }
				[CimFieldAttribute(false , true)]
				public virtual uint Ta0 { 
					set
					{
						SetOrAddField("Ta0", value.ToString(CultureInfo.InvariantCulture));  
					}
				}

				[CimFieldAttribute(false , true)]
				public virtual uint Tm1 { 
					set
					{
						SetOrAddField("Tm1", value.ToString(CultureInfo.InvariantCulture));  
					}
				}

				[CimFieldAttribute(false , true)]
				public virtual uint Tm2 { 
					set
					{
						SetOrAddField("Tm2", value.ToString(CultureInfo.InvariantCulture));  
					}
				}
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class SetHighAccuracyTimeSynch_OUTPUT : CimParams
		{
            public SetHighAccuracyTimeSynch_OUTPUT() : base("")
			{

			}
 		}


		/// <summary>
		/// The three values are optional and added independently, so passing (10, null, 30) sends
		/// only Ta0 and Tm2. The call is made even when all three are null, and only the status
		/// comes back.
		/// </summary>
		public virtual uint SetHighAccuracyTimeSynch(uint? inTa0 , uint? inTm1 , uint? inTm2 )
		{
		   SetHighAccuracyTimeSynch_INPUT inParams = new  SetHighAccuracyTimeSynch_INPUT(XmlNamespace);
			if(inTa0 != null)
			{
				inParams.Ta0 = inTa0.Value;
			}
			if(inTm1 != null)
			{
				inParams.Tm1 = inTm1.Value;
			}
			if(inTm2 != null)
			{
				inParams.Tm2 = inTm2.Value;
			}
		   SetHighAccuracyTimeSynch_OUTPUT outParams = new  SetHighAccuracyTimeSynch_OUTPUT();

			uint ret_value = Invoke<SetHighAccuracyTimeSynch_INPUT, SetHighAccuracyTimeSynch_OUTPUT>("SetHighAccuracyTimeSynch", inParams , out outParams);

		    return ret_value;
		}
		#endregion // SetHighAccuracyTimeSynch

		#region EnableLocalTimeSync
		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class EnableLocalTimeSync_INPUT : CimParams
		{
            public EnableLocalTimeSync_INPUT(string ns) : base(ns) { }
				[CimFieldAttribute(false , true)]
				public virtual bool Enable { 
					set
					{
						// True is sent as "true": bool.ToString gives "True", which is lowered
						// with the invariant culture.
						SetOrAddField("Enable", value.ToString().ToLower(CultureInfo.InvariantCulture));  
					}
				}
		}

		[Serializable()]
		[XmlType(AnonymousType = true)]
		[XmlRoot(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_TimeSynchronizationService", IsNullable = false)]
		class EnableLocalTimeSync_OUTPUT : CimParams
		{
            public EnableLocalTimeSync_OUTPUT() : base("")
			{

			}
 		}


		/// <summary>
		/// A null inEnable omits the Enable field entirely, which is not the same as passing false.
		/// </summary>
		public virtual uint EnableLocalTimeSync(bool? inEnable )
		{
		   EnableLocalTimeSync_INPUT inParams = new  EnableLocalTimeSync_INPUT(XmlNamespace);
			if(inEnable != null)
			{
				inParams.Enable = inEnable.Value;
			}
		   EnableLocalTimeSync_OUTPUT outParams = new  EnableLocalTimeSync_OUTPUT();

			uint ret_value = Invoke<EnableLocalTimeSync_INPUT, EnableLocalTimeSync_OUTPUT>("EnableLocalTimeSync", inParams , out outParams);

		    return ret_value;
		}
		#endregion // EnableLocalTimeSync

		#endregion // Methods 
		#region Keys
		/// <summary>
		/// Adds no keys; selection relies on whatever CIM_Service.CimKeys defines.
		/// </summary>
		new public class CimKeys : CIM_Service.CimKeys
        {
        }
		#endregion // Keys
	}
	#endregion // Classes
}
#endregion // Enums
