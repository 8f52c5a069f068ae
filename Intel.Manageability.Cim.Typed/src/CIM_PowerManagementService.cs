using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The power management service: changes the power state of the elements it manages.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService")]
	[XmlRoot(ElementName = "CIM_PowerManagementService", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService", IsNullable = false)]
	public class CIM_PowerManagementService : CIM_Service
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_PowerManagementService() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_PowerManagementService(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_PowerManagementService(IWSManClient client) : base(client)
		{
		}
		#region methods
		/// <summary>
		/// <para>Method RequestPowerStateChange: asks the service to bring ManagedElement to PowerState.</para>
		/// </summary>
		/// <param name="outJob">OUT CimReference (Job)</param>
		public virtual uint RequestPowerStateChange(System.Nullable<ushort> inPowerState, CimReference inManagedElement, CimDateTime inTime, CimDateTime inTimeoutPeriod, out CimReference outJob)
		{
			CIM_PowerManagementService.RequestPowerStateChange_INPUT input = new CIM_PowerManagementService.RequestPowerStateChange_INPUT(this.XmlNamespace);
			if (inPowerState.HasValue)
			{
				input.PowerState = inPowerState.Value;
			}
			if (inManagedElement != null)
			{
				input.ManagedElement = inManagedElement;
			}
			if (inTime != null)
			{
				input.Time = inTime;
			}
			if (inTimeoutPeriod != null)
			{
				input.TimeoutPeriod = inTimeoutPeriod;
			}
			CIM_PowerManagementService.RequestPowerStateChange_OUTPUT output = new CIM_PowerManagementService.RequestPowerStateChange_OUTPUT();
			uint returnCode = this.Invoke<CIM_PowerManagementService.RequestPowerStateChange_INPUT, CIM_PowerManagementService.RequestPowerStateChange_OUTPUT>("RequestPowerStateChange", input, out output);
			outJob = null;
			if (returnCode == 0 && output.ContainsField("Job"))
			{
				outJob = output.Job;
			}
			return returnCode;
		}
		#endregion
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService", IsNullable = false)]
		private class RequestPowerStateChange_INPUT : CimParams
		{
			public RequestPowerStateChange_INPUT(string ns) : base(ns)
			{
			}
			[CimFieldAttribute(false, false)]
			public virtual ushort PowerState
			{
				set
				{
					this.SetOrAddField("PowerState", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			[CimFieldAttribute(false, false)]
			public virtual CimReference ManagedElement
			{
				set
				{
					this.SetOrAddField("ManagedElement", value.Serialize(false));
				}
			}
			[CimFieldAttribute(false, false)]
			public virtual CimDateTime Time
			{
				set
				{
					this.SetOrAddField("Time", value.ToString());
				}
			}
			[CimFieldAttribute(false, false)]
			public virtual CimDateTime TimeoutPeriod
			{
				set
				{
					this.SetOrAddField("TimeoutPeriod", value.ToString());
				}
			}
		}
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService", IsNullable = false)]
		private class RequestPowerStateChange_OUTPUT : CimParams
		{
			public RequestPowerStateChange_OUTPUT() : base("")
			{
			}
			[CimFieldAttribute(false, false)]
			public virtual CimReference Job
			{
				get
				{
					return new CimReference("Job", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService", this.GetField("Job")[0]);
				}
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_PowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_PowerManagementService objects</returns>
		public new static Collection<CIM_PowerManagementService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_PowerManagementService>(Enumerate<CIM_PowerManagementService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_PowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_PowerManagementService objects</returns>
		public new static Collection<CIM_PowerManagementService> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_PowerManagementService>(Enumerate<CIM_PowerManagementService>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_PowerManagementService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<CIM_PowerManagementService>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_PowerManagementService class.
		/// </summary>
		public new class CimKeys : CIM_Service.CimKeys
		{
		}
	}
}
