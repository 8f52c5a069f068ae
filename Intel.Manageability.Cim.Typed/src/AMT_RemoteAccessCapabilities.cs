/*
 * Wraps one set of remote-access capability limits, read from or written to a WS-Management
 * endpoint, as four unsigned counters over the string field store inherited through
 * CIM_Capabilities. Each counter follows the same pattern. Its getter parses the first stored
 * string value, its setter writes the number back as invariant-culture text, an Exist property
 * reports whether the field is present, and a Remove method drops it. An instance is built from
 * XML text, from a client, or by the static Enumerate calls, which ask CimBase for matching
 * instances and wrap the result in a Collection.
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
	/// This class exposes CIM class "AMT_RemoteAccessCapabilities".
	/// </summary>
	[SerializableAttribute]
	[XmlTypeAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCapabilities")]
	[XmlRootAttribute("AMT_RemoteAccessCapabilities", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessCapabilities", IsNullable = false)]
	public class AMT_RemoteAccessCapabilities : CIM_Capabilities
	{
		#region constructors
		///<exclude/>
		public AMT_RemoteAccessCapabilities()
		{
		}
		///<exclude/>
		public AMT_RemoteAccessCapabilities(string xml) : base((IWSManClient)null)
		{
			// No client is passed to the base, so the field values come only from Deserialize
			// parsing the given XML text.
			this.Deserialize(xml);
		}
		///<exclude/>
		public AMT_RemoteAccessCapabilities(IWSManClient client) : base(client)
		{
		}
		#endregion
		#region methods
		///<exclude/>
		public virtual void RemoveMaxMpsPerPolicy()
		{
			// Pairs with MaxMpsPerPolicyExist: once the field is removed here, callers should
			// check presence there before using the getter.
			this.RemoveField("MaxMpsPerPolicy");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "MaxMpsPerPolicy".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint MaxMpsPerPolicy
		{
			get
			{
				// Only the first stored value is read. uint.Parse with the invariant culture turns
				// "8" into 8, raises OverflowException for text outside 0 to 4294967295 (for
				// example "-1"), and raises FormatException for non-numeric text.
				return uint.Parse(this["MaxMpsPerPolicy"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Written with the invariant culture so the text is what the getter parses back,
				// e.g. 4096 is stored as "4096" and reads back as 4096.
				SetOrAddField("MaxMpsPerPolicy", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "MaxMpsPerPolicy" exists.</para>
		/// </summary>
		public virtual bool MaxMpsPerPolicyExist
		{
			get
			{
				// Check this before reading MaxMpsPerPolicy, since that getter indexes the first
				// value without testing whether the field is there.
				return this.ContainsField("MaxMpsPerPolicy");
			}
		}
		///<exclude/>
		public virtual void RemoveMaxTotalMpServers()
		{
			this.RemoveField("MaxTotalMpServers");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "MaxTotalMpServers".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint MaxTotalMpServers
		{
			get
			{
				// Same parsing rule as MaxMpsPerPolicy: first value only, invariant-culture
				// decimal, OverflowException above 4294967295.
				return uint.Parse(this["MaxTotalMpServers"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Stored as decimal text so the getter above can parse it back unchanged.
				SetOrAddField("MaxTotalMpServers", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "MaxTotalMpServers" exists.</para>
		/// </summary>
		public virtual bool MaxTotalMpServersExist
		{
			get
			{
				// Presence test for the field read by MaxTotalMpServers; the getter itself does
				// not test.
				return this.ContainsField("MaxTotalMpServers");
			}
		}
		///<exclude/>
		public virtual void RemoveMaxTotalPolicies()
		{
			this.RemoveField("MaxTotalPolicies");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "MaxTotalPolicies".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint MaxTotalPolicies
		{
			get
			{
				// First stored value, parsed as an unsigned 32-bit decimal; non-numeric text
				// raises FormatException.
				return uint.Parse(this["MaxTotalPolicies"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("MaxTotalPolicies", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "MaxTotalPolicies" exists.</para>
		/// </summary>
		public virtual bool MaxTotalPoliciesExist
		{
			get
			{
				// Presence test to use before reading MaxTotalPolicies.
				return this.ContainsField("MaxTotalPolicies");
			}
		}
		///<exclude/>
		public virtual void RemoveMaxTotalProxyEntryPoints()
		{
			this.RemoveField("MaxTotalProxyEntryPoints");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "MaxTotalProxyEntryPoints".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual uint MaxTotalProxyEntryPoints
		{
			get
			{
				// Same first-value, invariant-culture parse as the other counters in this class.
				return uint.Parse(this["MaxTotalProxyEntryPoints"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Replaces or creates the field with the decimal text of the value.
				SetOrAddField("MaxTotalProxyEntryPoints", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "MaxTotalProxyEntryPoints" exists.</para>
		/// </summary>
		public virtual bool MaxTotalProxyEntryPointsExist
		{
			get
			{
				// Presence test to use before reading MaxTotalProxyEntryPoints.
				return this.ContainsField("MaxTotalProxyEntryPoints");
			}
		}
		#endregion
		#region enumerators
///<exclude/>
		public static Collection<AMT_RemoteAccessCapabilities> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// Hands the key filter to the base enumeration and wraps the returned instances in a
			// Collection of this type.
			return new Collection<AMT_RemoteAccessCapabilities>(CimBase.Enumerate<AMT_RemoteAccessCapabilities>(client, cimKeys));
		}
		///<exclude/>
		public static Collection<AMT_RemoteAccessCapabilities> Enumerate(IWSManClient client)
		{
			// Same as the overload above, but with no key filter.
			return new Collection<AMT_RemoteAccessCapabilities>(CimBase.Enumerate<AMT_RemoteAccessCapabilities>(client));
		}

		#endregion
		#region delete mehod
		///<exclude/>
		public static void Delete(IWSManClient client)
		{
			// Static: works through the client for this type rather than on a loaded instance, and
			// takes no keys.
			CimBase.Delete<AMT_RemoteAccessCapabilities>(client);
		}
		#endregion
		#region Keys class
		///<exclude/>
		public new class CimKeys : CIM_Capabilities.CimKeys
		{
			///<exclude/>
			public CimKeys() { }
		}
		#endregion
	}
}
