using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Helper;

namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// Association between a credential and the element it applies to. Both ends are key fields,
	/// and each is held as a serialized reference.
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021xCredentialContext")]
	[XmlRoot(ElementName = "AMT_8021xCredentialContext", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021xCredentialContext", IsNullable = false)]
	public class AMT_8021xCredentialContext : CIM_CredentialContext
	{
		/// <remarks>
		/// Empty constructor required for serialization/deserialization purposes.
		/// </remarks>
		public AMT_8021xCredentialContext()
		{
		}
		/// <summary>
		/// Use this constructor to create an instance from XML
		/// </summary>
		/// <param name="xml">The class represented as XML</param>
		public AMT_8021xCredentialContext(string xml) : base((IWSManClient)null)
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
		public AMT_8021xCredentialContext(IWSManClient client) : base(client)
		{
		}
		/// <summary>
		/// Setter for ElementInContext property
		/// </summary>
		/// <param name="value">The value to set</param>
		[CimFieldAttribute(true)]
		public override CimReference ElementInContext
		{
		
			get
			{
				// Only the first value is used. The reference is rebuilt on every read, so
				// changing the returned object does not change the stored field.
				string[] valueFromDevice = GetField("ElementInContext");
				return new CimReference("ElementInContext", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				// A null value throws NullReferenceException on Serialize before anything is
				// stored.
				SetOrAddField("ElementInContext", value.Serialize(false));
			}
		}
		/// <summary>
		/// Setter for ElementProvidingContext property
		/// </summary>
		/// <param name="value">The value to set</param>
		[CimFieldAttribute(true)]
		public override CimReference ElementProvidingContext
		{
		
			get
			{
				string[] valueFromDevice = GetField("ElementProvidingContext");
				return new CimReference("ElementProvidingContext", this.XmlNamespace, valueFromDevice[0]);
			}
			set
			{
				SetOrAddField("ElementProvidingContext", value.Serialize(false));
			}
		}
		/// <summary>
		/// Gets all <see cref="AMT_8021xCredentialContext"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_8021xCredentialContext}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_8021xCredentialContext> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			return new Collection<AMT_8021xCredentialContext>(CimBase.Enumerate<AMT_8021xCredentialContext>(client, cimKeys));
		}
		/// <summary>
		/// Enumerate all <see cref="AMT_8021xCredentialContext"/> instances on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		/// <returns>
		/// <see cref="Collection{AMT_8021xCredentialContext}"/> of all instances found on the device
		/// </returns>
		static public Collection<AMT_8021xCredentialContext> Enumerate(IWSManClient client)
		{
			return new Collection<AMT_8021xCredentialContext>(CimBase.Enumerate<AMT_8021xCredentialContext>(client));
		}
		/// <summary>
		/// Deletes the instance of <see cref="AMT_8021xCredentialContext"/> on the device
		/// </summary>
		/// <param name="client">
		/// <see cref="IWSManClient"/> instance to communicate with the device
		/// </param>
		static public void Delete(IWSManClient client)
		{
			CimBase.Delete<AMT_8021xCredentialContext>(client);
		}
		/// <summary>
		/// Hides the base key set so that selectors for this class also carry the two reference
		/// keys.
		/// </summary>
		new public class CimKeys : CIM_CredentialContext.CimKeys
		{
			public virtual CimReference ElementInContext
			{
			
				get
				{
					string valueFromDevice = GetKey("ElementInContext");
					// The namespace is written out here rather than taken from XmlNamespace, so it
					// must stay equal to the XmlType namespace of the class.
					return new CimReference("ElementInContext", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021xCredentialContext", valueFromDevice);
				}
				set
				{
					// The reference object is stored as a key as it is, unlike the instance
					// setter, which serializes it first.
					SetOrAddKey("ElementInContext", value);
				}
			}
			public virtual CimReference ElementProvidingContext
			{
			
				get
				{
					string valueFromDevice = GetKey("ElementProvidingContext");
					return new CimReference("ElementProvidingContext", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_8021xCredentialContext", valueFromDevice);
				}
				set
				{
					SetOrAddKey("ElementProvidingContext", value);
				}
			}
		}
	}
}
