/*
 * Typed view of an association that links two CIM objects by reference, through the
 * ElementInContext and ElementProvidingContext properties, both overridden from
 * CIM_CredentialContext. Reference values sit in the inherited field store as serialized XML
 * strings. Getters rebuild a CimReference from the first stored string, and setters serialize the
 * reference back. The nested CimKeys class exposes the same two references as keys for the
 * Enumerate overload that filters by keys, and the static Delete hands this type to CimBase.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;
namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// This class exposes CIM class "AMT_RemoteAccessCredentialContext".
	/// </summary>
	[SerializableAttribute]
	[XmlTypeAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCredentialContext")]
	[XmlRootAttribute("AMT_RemoteAccessCredentialContext", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCredentialContext", IsNullable = false)]
	public class AMT_RemoteAccessCredentialContext : CIM_CredentialContext
	{
		#region constructors
		///<exclude/>
		public AMT_RemoteAccessCredentialContext()
		{
		}
		///<exclude/>
		public AMT_RemoteAccessCredentialContext(string xml) : base((IWSManClient)null)
		{
			// No client is attached; the field values come from Deserialize reading the XML text.
			this.Deserialize(xml);
		}
		///<exclude/>
		public AMT_RemoteAccessCredentialContext(IWSManClient client) : base(client)
		{
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "ElementInContext".</para>
		/// </summary>
		[CimFieldAttribute(true, false)]
		public override CimReference ElementInContext
		{
			get
			{
				// The first stored string holds the reference as XML; it is wrapped under this
				// instance's XmlNamespace.
				string xml = this.GetField("ElementInContext")[0];
				return new CimReference("ElementInContext", this.XmlNamespace, xml);
			}
			set
			{
				// Serializes the reference to an XML string before storing it, which is the form
				// the getter rebuilds from.
				this.SetOrAddField("ElementInContext", value.Serialize(false));
			}
		}
		/// <summary>
		/// <para>Gets or sets cim field "ElementProvidingContext".</para>
		/// </summary>
		[CimFieldAttribute(true, false)]
		public override CimReference ElementProvidingContext
		{
			get
			{
				// Same rebuild as ElementInContext, under the field name ElementProvidingContext.
				string xml = this.GetField("ElementProvidingContext")[0];
				return new CimReference("ElementProvidingContext", this.XmlNamespace, xml);
			}
			set
			{
				// Stored as serialized XML, matching the getter's input.
				this.SetOrAddField("ElementProvidingContext", value.Serialize(false));
			}
		}
		#endregion
		#region enumerators
///<exclude/>
		public static Collection<AMT_RemoteAccessCredentialContext> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// Narrows the enumeration with the given keys, such as a CimKeys carrying one or both
			// references.
			return new Collection<AMT_RemoteAccessCredentialContext>(CimBase.Enumerate<AMT_RemoteAccessCredentialContext>(client, cimKeys));
		}
		///<exclude/>
		public static Collection<AMT_RemoteAccessCredentialContext> Enumerate(IWSManClient client)
		{
			// Unfiltered form of the enumeration above.
			return new Collection<AMT_RemoteAccessCredentialContext>(CimBase.Enumerate<AMT_RemoteAccessCredentialContext>(client));
		}

		#endregion
		#region delete mehod
		///<exclude/>
		public static void Delete(IWSManClient client)
		{
			// Static call on the type; no instance or keys are involved.
			CimBase.Delete<AMT_RemoteAccessCredentialContext>(client);
		}
		#endregion
		#region Keys class
		///<exclude/>
		public new class CimKeys : CIM_CredentialContext.CimKeys
		{
			///<exclude/>
			public virtual CimReference ElementInContext
			{
				get
				{
					// The key getter uses this class's fixed schema namespace, not an instance's
					// XmlNamespace.
					string key = this.GetKey("ElementInContext");
					return new CimReference("ElementInContext", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCredentialContext", key);
				}
				set
				{
					// The key stores the CimReference object itself, whereas the instance property
					// stores its serialized string.
					this.SetOrAddKey("ElementInContext", value);
				}
			}
			///<exclude/>
			public virtual CimReference ElementProvidingContext
			{
				get
				{
					// Same fixed-namespace rebuild as the ElementInContext key.
					string key = this.GetKey("ElementProvidingContext");
					return new CimReference("ElementProvidingContext", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCredentialContext", key);
				}
				set
				{
					// Stores the reference object as the key value, as the other key setter does.
					this.SetOrAddKey("ElementProvidingContext", value);
				}
			}
			///<exclude/>
			public CimKeys() { }
		}
		#endregion
	}
}
