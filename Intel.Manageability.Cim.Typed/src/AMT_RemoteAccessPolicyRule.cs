/*
 * Typed view of a remote-access policy rule built on CIM_PolicyRule, adding a trigger code, a
 * tunnel lifetime and an optional binary ExtendedData field. ExtendedData is stored as a Base64
 * string and converted to and from a byte array on each access. The two numbers are stored as
 * invariant-culture decimal text. Only ExtendedData has Exist and Remove members; Trigger and
 * TunnelLifeTime offer just get and set.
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
	/// This class exposes CIM class "AMT_RemoteAccessPolicyRule".
	/// </summary>
	[SerializableAttribute]
	[XmlTypeAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyRule")]
	[XmlRootAttribute("AMT_RemoteAccessPolicyRule", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessPolicyRule", IsNullable = false)]
	public class AMT_RemoteAccessPolicyRule : CIM_PolicyRule
	{
		#region constructors
		///<exclude/>
		public AMT_RemoteAccessPolicyRule()
		{
		}
		///<exclude/>
		public AMT_RemoteAccessPolicyRule(string xml) : base((IWSManClient)null)
		{
			// No client is attached; fields come from the XML text.
			this.Deserialize(xml);
		}
		///<exclude/>
		public AMT_RemoteAccessPolicyRule(IWSManClient client) : base(client)
		{
		}
		#endregion
		#region methods
		///<exclude/>
		public virtual void RemoveExtendedData()
		{
			// Removes the Base64 field; ExtendedDataExist then reports whether it is present.
			this.RemoveField("ExtendedData");
		}
		#endregion
		#region properties
		/// <summary>
		/// <para>Gets or sets cim field "ExtendedData".</para>
		/// </summary>
		[CimFieldAttribute(false, false)]
		public virtual byte[] ExtendedData
		{
			get
			{
				// Decodes the first stored value from Base64, so "AQID" comes back as the bytes
				// {1, 2, 3}; text that is not valid Base64 raises FormatException.
				return Convert.FromBase64String(this.GetField("ExtendedData")[0]);
			}
			set
			{
				// Encodes with Convert.ToBase64String, which throws ArgumentNullException for a
				// null array.
				this.SetOrAddField("ExtendedData", Convert.ToBase64String(value));
			}
		}
		/// <summary>
		/// <para>Gets whether cim field "ExtendedData" exists.</para>
		/// </summary>
		public virtual bool ExtendedDataExist
		{
			get
			{
				// The ExtendedData getter decodes without this test, so check here before reading.
				return this.ContainsField("ExtendedData");
			}
		}
		/// <summary>
		/// <para>Gets or sets cim field "Trigger".</para>
		/// </summary>
		[CimFieldAttribute(false, true)]
		public virtual ushort Trigger
		{
			get
			{
				// Parsed as an unsigned 16-bit value; text above 65535 raises OverflowException.
				return ushort.Parse(this["Trigger"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				SetOrAddField("Trigger", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		/// <summary>
		/// <para>Gets or sets cim field "TunnelLifeTime".</para>
		/// </summary>
		[CimFieldAttribute(false, true)]
		public virtual uint TunnelLifeTime
		{
			get
			{
				// Parsed as an unsigned 32-bit value from the first stored string.
				return uint.Parse(this["TunnelLifeTime"][0], CultureInfo.InvariantCulture);
			}
			set
			{
				// Written as decimal text, e.g. 300 becomes "300".
				SetOrAddField("TunnelLifeTime", value.ToString(CultureInfo.InvariantCulture));
			}
		}
		#endregion
		#region enumerators
///<exclude/>
		public static Collection<AMT_RemoteAccessPolicyRule> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// Filters the enumeration by the given keys.
			return new Collection<AMT_RemoteAccessPolicyRule>(CimBase.Enumerate<AMT_RemoteAccessPolicyRule>(client, cimKeys));
		}
		///<exclude/>
		public static Collection<AMT_RemoteAccessPolicyRule> Enumerate(IWSManClient client)
		{
			// Unfiltered enumeration of this type.
			return new Collection<AMT_RemoteAccessPolicyRule>(CimBase.Enumerate<AMT_RemoteAccessPolicyRule>(client));
		}

		#endregion
		#region delete mehod
		///<exclude/>
		public static void Delete(IWSManClient client)
		{
			// Static delete through the client for this type.
			CimBase.Delete<AMT_RemoteAccessPolicyRule>(client);
		}
		#endregion
		#region Keys class
		///<exclude/>
		public new class CimKeys : CIM_PolicyRule.CimKeys
		{
			///<exclude/>
			public CimKeys() { }
		}
		#endregion
	}
}
