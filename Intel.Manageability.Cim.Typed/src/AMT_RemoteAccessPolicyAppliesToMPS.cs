/*
 * Typed view of an association between a policy set and the managed element it applies to, with
 * two extra unsigned 16-bit fields, MpsType and OrderOfAccess. The two references are stored as
 * serialized XML strings and rebuilt into CimReference objects on read. The numeric fields are
 * parsed from, and written as, invariant-culture text, and each has an Exist check and a Remove
 * method. CimKeys exposes ManagedElement and PolicySet as keys for filtered enumeration, and the
 * static Enumerate and Delete calls pass this type to CimBase.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;
namespace Intel.Manageability.Cim.Typed
{
	/// <summary>
	/// This class exposes CIM class "AMT_RemoteAccessPolicyAppliesToMPS".
	/// </summary>
	[SerializableAttribute]
	[XmlTypeAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyAppliesToMPS")]
	[XmlRootAttribute("AMT_RemoteAccessPolicyAppliesToMPS", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyAppliesToMPS", IsNullable = false)]
	public class AMT_RemoteAccessPolicyAppliesToMPS : CIM_PolicySetAppliesToElement
	{
		#region constructors
		///<exclude/>
		public AMT_RemoteAccessPolicyAppliesToMPS()
		{
		}
		///<exclude/>
		public AMT_RemoteAccessPolicyAppliesToMPS(string xml) : base((IWSManClient)null)
		{
			// Built from XML alone, with a null client.
			this.Deserialize(xml);
		}
		///<exclude/>
		public AMT_RemoteAccessPolicyAppliesToMPS(IWSManClient client) : base(client)
		{
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "ManagedElement".</para>
		/// </summary>
		[CimFieldAttribute(true, false)]
		public override CimReference ManagedElement
		{
			get
			{
				// The first stored string is the reference's XML, rebuilt under this instance's
				// XmlNamespace.
				string xml = this.GetField("ManagedElement")[0];
				return new CimReference("ManagedElement", this.XmlNamespace, xml);
			}
			set
			{
				// Serialized to XML text before storing, the form the getter reads.
				this.SetOrAddField("ManagedElement", value.Serialize(false));
			}
		}
		///<exclude/>
		public virtual void RemoveMpsType()
		{
			// After removal, MpsTypeExist is the check to make before reading MpsType again.
			this.RemoveField("MpsType");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "MpsType".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort MpsType
		{
			get
			{
				// Parsed as an unsigned 16-bit value, so "65535" is the largest accepted value and
				// "65536" raises OverflowException.
				return ushort.Parse(this["MpsType"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Written as invariant-culture decimal text, e.g. 2 becomes "2".
				SetOrAddField("MpsType", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "MpsType" exists.</para>
		/// </summary>
		public virtual bool MpsTypeExist
		{
			get
			{
				// The MpsType getter indexes the first value without this check, so callers test
				// here first.
				return this.ContainsField("MpsType");
			}
		}
		///<exclude/>
		public virtual void RemoveOrderOfAccess()
		{
			// Drops the OrderOfAccess field; OrderOfAccessExist reports its presence.
			this.RemoveField("OrderOfAccess");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "OrderOfAccess".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual ushort OrderOfAccess
		{
			get
			{
				// Same 16-bit parse as MpsType: first value only, values above 65535 overflow.
				return ushort.Parse(this["OrderOfAccess"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Decimal text, parsed back by the getter above.
				SetOrAddField("OrderOfAccess", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "OrderOfAccess" exists.</para>
		/// </summary>
		public virtual bool OrderOfAccessExist
		{
			get
			{
				// Presence test to use before reading OrderOfAccess.
				return this.ContainsField("OrderOfAccess");
			}
		}
		/// <summary>
		/// <para>Gets or sets cim field "PolicySet".</para>
		/// </summary>
		[CimFieldAttribute(true, false)]
		public override CimReference PolicySet
		{
			get
			{
				// Rebuilds the PolicySet reference from its stored XML under this instance's
				// namespace.
				string xml = this.GetField("PolicySet")[0];
				return new CimReference("PolicySet", this.XmlNamespace, xml);
			}
			set
			{
				// Stores the serialized XML of the reference.
				this.SetOrAddField("PolicySet", value.Serialize(false));
			}
		}
		#endregion
		#region enumerators
///<exclude/>
		public static Collection<AMT_RemoteAccessPolicyAppliesToMPS> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// Filters by keys, e.g. a CimKeys with ManagedElement and PolicySet set.
			return new Collection<AMT_RemoteAccessPolicyAppliesToMPS>(CimBase.Enumerate<AMT_RemoteAccessPolicyAppliesToMPS>(client, cimKeys));
		}
		///<exclude/>
		public static Collection<AMT_RemoteAccessPolicyAppliesToMPS> Enumerate(IWSManClient client)
		{
			// Unfiltered form of the enumeration above.
			return new Collection<AMT_RemoteAccessPolicyAppliesToMPS>(CimBase.Enumerate<AMT_RemoteAccessPolicyAppliesToMPS>(client));
		}

		#endregion
		#region delete mehod
		///<exclude/>
		public static void Delete(IWSManClient client)
		{
			// Static delete for this type through the client.
			CimBase.Delete<AMT_RemoteAccessPolicyAppliesToMPS>(client);
		}
		#endregion
		#region Keys class
		///<exclude/>
		public new class CimKeys : CIM_PolicySetAppliesToElement.CimKeys
		{
			///<exclude/>
			public virtual CimReference ManagedElement
			{
				get
				{
					// The key is rebuilt with this class's fixed schema namespace rather than an
					// instance namespace.
					string key = this.GetKey("ManagedElement");
					return new CimReference("ManagedElement", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyAppliesToMPS", key);
				}
				set
				{
					// Stores the reference object itself as the key, unlike the instance property,
					// which stores serialized XML.
					this.SetOrAddKey("ManagedElement", value);
				}
			}
			///<exclude/>
			public virtual CimReference PolicySet
			{
				get
				{
					string key = this.GetKey("PolicySet");
					// Same fixed-namespace rebuild as the ManagedElement key.
					return new CimReference("PolicySet", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyAppliesToMPS", key);
				}
				set
				{
					// Stores the reference object as the PolicySet key.
					this.SetOrAddKey("PolicySet", value);
				}
			}
			///<exclude/>
			public CimKeys() { }
		}
		#endregion
	}
}
