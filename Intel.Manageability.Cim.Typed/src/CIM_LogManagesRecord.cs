using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// An association between a log and the records it holds.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_LogManagesRecord")]
	[XmlRoot(ElementName = "CIM_LogManagesRecord", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_LogManagesRecord", IsNullable = false)]
	public class CIM_LogManagesRecord : CimBase
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public CIM_LogManagesRecord() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public CIM_LogManagesRecord(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public CIM_LogManagesRecord(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the Log property from the instance
		/// </summary>
		public virtual void RemoveLog()
		{
			RemoveField("Log");
		}
		/// <summary>
		/// Check if property Log exists in the instance
		/// </summary>
		public virtual bool LogExist
		{
			get
			{
				return ContainsField("Log");
			}
		}
		/// <summary>
		/// Setter for Log property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference Log
		{
			get
			{
				return new CimReference("Log", this.XmlNamespace, GetField("Log")[0]);
			}
			set
			{
				SetOrAddField("Log", value.Serialize(false));
			}
		}
		/// <summary>
		/// Remove the Record property from the instance
		/// </summary>
		public virtual void RemoveRecord()
		{
			RemoveField("Record");
		}
		/// <summary>
		/// Check if property Record exists in the instance
		/// </summary>
		public virtual bool RecordExist
		{
			get
			{
				return ContainsField("Record");
			}
		}
		/// <summary>
		/// Setter for Record property
		/// </summary>
		[CimFieldAttribute(true, true)]
		public virtual CimReference Record
		{
			get
			{
				return new CimReference("Record", this.XmlNamespace, GetField("Record")[0]);
			}
			set
			{
				SetOrAddField("Record", value.Serialize(false));
			}
		}
		/// <summary>
		/// Enumerate instances of CIM_LogManagesRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of CIM_LogManagesRecord objects</returns>
		public static Collection<CIM_LogManagesRecord> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<CIM_LogManagesRecord>(Enumerate<CIM_LogManagesRecord>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of CIM_LogManagesRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of CIM_LogManagesRecord objects</returns>
		public static Collection<CIM_LogManagesRecord> Enumerate(IWSManClient client)
		{
			return new Collection<CIM_LogManagesRecord>(Enumerate<CIM_LogManagesRecord>(client));
		}
		/// <summary>
		/// Delete the instances of CIM_LogManagesRecord class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public static void Delete(IWSManClient client)
		{
			Delete<CIM_LogManagesRecord>(client);
		}
		/// <summary>
		/// Represents the keys of the CIM_LogManagesRecord class.
		/// </summary>
		public class CimKeys : CimBase.CimKeys
		{
		}
	}
}
