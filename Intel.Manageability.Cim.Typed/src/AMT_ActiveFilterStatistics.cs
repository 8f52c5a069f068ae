using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Helper;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Statistics for one filter on one element. Antecedent and Dependent together are the key. The
	/// class derives straight from CimBase, so every other field is declared here.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_ActiveFilterStatistics")]
	[XmlRoot(ElementName = "AMT_ActiveFilterStatistics", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_ActiveFilterStatistics", IsNullable = false)]
	public class AMT_ActiveFilterStatistics : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_ActiveFilterStatistics()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_ActiveFilterStatistics(string xml) : base((IWSManClient)null)
		{
			// No client is attached, so this instance can hold parsed data but cannot reach the
			// device by itself.
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <remarks>
		/// Only needed if you want to use the Get/Put. Not needed if you are only using Enumerate()
		/// </remarks>
		/// <param name="client">Needed for the Get/Put operations</param>
		public AMT_ActiveFilterStatistics(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the ActivationTime property from the instance
		/// </summary>
		public virtual void RemoveActivationTime()
		{
			RemoveField("ActivationTime");
		}
		/// <summary>
		/// Check if property ActivationTime exists in the instance
		/// </summary>
		public virtual bool ActivationTimeExist
		{
			get
			{
				return ContainsField("ActivationTime");
			}
		}
		/// <summary>
		/// Setter for ActivationTime property
		/// </summary>
		/// <value>
		/// The time this filter is required to be activated. This
		/// is so the filter can be activated sometime in the
		/// future. If the value is NULL in this property or this
		/// instance is missing, the firmware should proceed to
		/// analyze the other filters to check for matches or
		/// mismatches
		/// 
		/// </value>
		[CimFieldAttribute()]
		public virtual CimDateTime ActivationTime
		{
		
			get
			{
				// A value written by the setter reads back only if CimDateTime.Parse accepts the
				// output of CimDateTime.ToString.
				return CimDateTime.Parse(this["ActivationTime"][0]);
			}
			set
			{
				// A null value throws NullReferenceException on ToString before the field is
				// stored.
				SetOrAddField("ActivationTime", value.ToString());
			}
		}
		/// <summary>
		/// Setter for Antecedent property
		/// </summary>
		/// <value>
		/// The CIM_NetworkPortFilterSettingData instance which is
		/// associated with the statistics
		/// </value>
		[CimFieldAttribute(true)]
		public virtual CimReference Antecedent
		{
		
			get
			{
				string[] valueFromDevice = GetField("Antecedent");
				// Only the first value is used, and a new reference is built on every read.
				return new CimReference("Antecedent", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				// A null value throws on Serialize before anything is stored.
				SetOrAddField("Antecedent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Setter for Dependent property
		/// </summary>
		/// <value>
		/// The CIM_ManagedElement instance which the
		/// NetworkPortFilterSetingData is defined on
		/// </value>
		[CimFieldAttribute(true)]
		public virtual CimReference Dependent
		{
		
			get
			{
				string[] valueFromDevice = GetField("Dependent");
				return new CimReference("Dependent", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				SetOrAddField("Dependent", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the FilterMatched property from the instance
		/// </summary>
		public virtual void RemoveFilterMatched()
		{
			RemoveField("FilterMatched");
		}
		/// <summary>
		/// Check if property FilterMatched exists in the instance
		/// </summary>
		public virtual bool FilterMatchedExist
		{
			get
			{
				return ContainsField("FilterMatched");
			}
		}
		/// <summary>
		/// Setter for FilterMatched property
		/// </summary>
		/// <value>
		/// Indicates whether the firmware has match or mismatch for
		/// the filter
		/// </value>
		[CimFieldAttribute()]
		public virtual bool FilterMatched
		{
		
			get
			{
				// Accepts "true" or "false" in any case. "1" or "0" throws FormatException.
				return Boolean.Parse(this["FilterMatched"][0]);
			}
			set
			{
			
			// Lowered so that "True" is stored as "true".
			SetOrAddField("FilterMatched", value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the LastResetTime property from the instance
		/// </summary>
		public virtual void RemoveLastResetTime()
		{
			RemoveField("LastResetTime");
		}
		/// <summary>
		/// Check if property LastResetTime exists in the instance
		/// </summary>
		public virtual bool LastResetTimeExist
		{
			get
			{
				return ContainsField("LastResetTime");
			}
		}
		/// <summary>
		/// Setter for LastResetTime property
		/// </summary>
		/// <value>
		/// Last time these statistics were reset by the client
		/// </value>
		[CimFieldAttribute()]
		public virtual CimDateTime LastResetTime
		{
		
			get
			{
				// Parsed the same way as ActivationTime, so the same round-trip rule applies.
				return CimDateTime.Parse(this["LastResetTime"][0]);
			}
			set
			{
				SetOrAddField("LastResetTime", value.ToString());
			}
		}
		/// <summary>
		/// Remove the ReadCount property from the instance
		/// </summary>
		public virtual void RemoveReadCount()
		{
			RemoveField("ReadCount");
		}
		/// <summary>
		/// Check if property ReadCount exists in the instance
		/// </summary>
		public virtual bool ReadCountExist
		{
			get
			{
				return ContainsField("ReadCount");
			}
		}
		/// <summary>
		/// Setter for ReadCount property
		/// </summary>
		/// <value>
		/// The number of times this statistics instance has been
		/// read.
		/// </value>
		[CimFieldAttribute()]
		public virtual uint ReadCount
		{
		
			get
			{
				// Invariant culture. Values outside 0 to 4294967295 throw OverflowException.
				return UInt32.Parse(this["ReadCount"][0], System.Globalization.CultureInfo.InvariantCulture);
			}
			set
			{
			
			SetOrAddField("ReadCount", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Gets all <see cref="AMT_ActiveFilterStatistics"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_ActiveFilterStatistics}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_ActiveFilterStatistics> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_ActiveFilterStatistics>(CimBase.Enumerate<AMT_ActiveFilterStatistics>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_ActiveFilterStatistics"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_ActiveFilterStatistics}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_ActiveFilterStatistics> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_ActiveFilterStatistics>(CimBase.Enumerate<AMT_ActiveFilterStatistics>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_ActiveFilterStatistics"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_ActiveFilterStatistics>(client);
		}
		/// <summary>
		/// Hides the base key set and adds both reference keys, which together select one
		/// statistics instance.
		/// </summary>
		new public class CimKeys : CimBase.CimKeys
		{
			public virtual CimReference Antecedent
			{
			
				get
				{
					string valueFromDevice = GetKey("Antecedent");
					// The namespace is written out here and must stay equal to the XmlType
					// namespace of the class.
					return new CimReference("Antecedent", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_ActiveFilterStatistics", valueFromDevice);
				}
				set
				{
					SetOrAddKey("Antecedent", value);
				}
			}
			public virtual CimReference Dependent
			{
			
				get
				{
					string valueFromDevice = GetKey("Dependent");
					return new CimReference("Dependent", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_ActiveFilterStatistics", valueFromDevice);
				}
				set
				{
					SetOrAddKey("Dependent", value);
				}
			}
		}
	}
}
