using System;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// The user consent (opt-in) service. OptInRequired: 0 none, 1 for KVM, 4294967295
	/// for all; OptInCodeTimeout in seconds.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_OptInService")]
	[XmlRoot(ElementName = "IPS_OptInService", Namespace = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_OptInService", IsNullable = false)]
	public class IPS_OptInService : CIM_Service
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public IPS_OptInService() : base()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public IPS_OptInService(string xml) : base((IWSManClient)null)
		{
			this.Deserialize(xml);
		}
		/// <summary>
		/// Use this constructor to the CIM class with a WsmanClient instance
		/// </summary>
		/// <param name="client">Needed for the Get/Put operations</param>
		public IPS_OptInService(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Remove the OptInRequired property from the instance
		/// </summary>
		public virtual void RemoveOptInRequired()
		{
			RemoveField("OptInRequired");
		}
		/// <summary>
		/// Check if property OptInRequired exists in the instance
		/// </summary>
		public virtual bool OptInRequiredExist
		{
			get
			{
				return ContainsField("OptInRequired");
			}
		}
		/// <summary>
		/// Setter for OptInRequired property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint OptInRequired
		{
			get
			{
				return UInt32.Parse(this["OptInRequired"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("OptInRequired", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Remove the OptInCodeTimeout property from the instance
		/// </summary>
		public virtual void RemoveOptInCodeTimeout()
		{
			RemoveField("OptInCodeTimeout");
		}
		/// <summary>
		/// Check if property OptInCodeTimeout exists in the instance
		/// </summary>
		public virtual bool OptInCodeTimeoutExist
		{
			get
			{
				return ContainsField("OptInCodeTimeout");
			}
		}
		/// <summary>
		/// Setter for OptInCodeTimeout property
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint OptInCodeTimeout
		{
			get
			{
				return UInt32.Parse(this["OptInCodeTimeout"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("OptInCodeTimeout", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// Enumerate instances of IPS_OptInService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <param name="cimKeys">Keys for selecting the instances</param>
		/// <returns>Collection of IPS_OptInService objects</returns>
		public new static Collection<IPS_OptInService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<IPS_OptInService>(Enumerate<IPS_OptInService>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate instances of IPS_OptInService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		/// <returns>Collection of IPS_OptInService objects</returns>
		public new static Collection<IPS_OptInService> Enumerate(IWSManClient client)
		{
			return new Collection<IPS_OptInService>(Enumerate<IPS_OptInService>(client));
		}
		/// <summary>
		/// Delete the instances of IPS_OptInService class at an endpoint.
		/// </summary>
		/// <param name="client">WS-Management client</param>
		public new static void Delete(IWSManClient client)
		{
			Delete<IPS_OptInService>(client);
		}
		/// <summary>
		/// Represents the keys of the IPS_OptInService class.
		/// </summary>
		public new class CimKeys : CIM_Service.CimKeys
		{
		}
	}
}
