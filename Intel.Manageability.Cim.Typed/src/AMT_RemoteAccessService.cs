/*
 * Typed view of the remote-access service. Each of its three methods builds a private input
 * parameter object, sends it with Invoke under the method's name and reads results from a matching
 * output object. Optional arguments are passed as null or nullable values, and only the ones
 * supplied become request fields. AddMpServer and AddRemoteAccessPolicyRule return a reference to
 * what they create through an out parameter, set only when the call returns 0 and the reply
 * carries that field. CloseRemoteAccessConnection takes no arguments and returns only the code.
 * The parameter classes are private, so only these methods create them.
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
	/// This class exposes CIM class "AMT_RemoteAccessService".
	/// </summary>
	[SerializableAttribute]
	[XmlTypeAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService")]
	[XmlRootAttribute("AMT_RemoteAccessService", Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
	public class AMT_RemoteAccessService : CIM_Service
	{
		#region constructors
		///<exclude/>
		public AMT_RemoteAccessService()
		{
		}
		///<exclude/>
		public AMT_RemoteAccessService(string xml) : base((IWSManClient)null)
		{
			// Built from XML alone, with a null client.
			this.Deserialize(xml);
		}
		///<exclude/>
		public AMT_RemoteAccessService(IWSManClient client) : base(client)
		{
		}
		#endregion
		#region methods
		/// <summary>
		/// <para>Method AddMpServer.</para>
		/// </summary>
		/// <param name="outMpServer">OUT CimReference (MpServer)</param>
		public virtual uint AddMpServer(string inAccessInfo, System.Nullable<ushort> inInfoFormat, System.Nullable<ushort> inPort, System.Nullable<uint> inAuthMethod, CimReference inCertificate, string inUsername, string inPassword, string inCN, out CimReference outMpServer)
		{
			// The input takes this instance's XmlNamespace, so the request fields are written in
			// the service's namespace.
			AMT_RemoteAccessService.AddMpServer_INPUT input = new AMT_RemoteAccessService.AddMpServer_INPUT(this.XmlNamespace);
			// Each optional argument is copied only when given; a null string leaves the field out
			// of the request rather than sending an empty value.
			if (inAccessInfo != null)
			{
				input.AccessInfo = inAccessInfo;
			}
			// HasValue separates an omitted number from an explicit 0, so passing 0 still sends
			// "0".
			if (inInfoFormat.HasValue)
			{
				input.InfoFormat = inInfoFormat.Value;
			}
			if (inPort.HasValue)
			{
				input.Port = inPort.Value;
			}
			if (inAuthMethod.HasValue)
			{
				input.AuthMethod = inAuthMethod.Value;
			}
			// When supplied, the certificate reference is serialized to XML by the input's setter.
			if (inCertificate != null)
			{
				input.Certificate = inCertificate;
			}
			// Username, password and CN are copied as plain strings, and only when non-null.
			if (inUsername != null)
			{
				input.Username = inUsername;
			}
			if (inPassword != null)
			{
				input.Password = inPassword;
			}
			if (inCN != null)
			{
				input.CN = inCN;
			}
			AMT_RemoteAccessService.AddMpServer_OUTPUT output = new AMT_RemoteAccessService.AddMpServer_OUTPUT();
			// Invoke sends the named method with the input fields and fills output; its uint
			// result is the method's return code, with 0 treated below as success.
			uint returnCode = this.Invoke<AMT_RemoteAccessService.AddMpServer_INPUT, AMT_RemoteAccessService.AddMpServer_OUTPUT>("AddMpServer", input, out output);
			// Cleared first so the out parameter is null on any non-zero code or when the reply
			// lacks MpServer.
			outMpServer = null;
			// Both tests matter: a zero code with no MpServer field still leaves outMpServer null
			// instead of reading a missing field.
			if (returnCode == 0 && output.ContainsField("MpServer"))
			{
				outMpServer = output.MpServer;
			}
			// The raw code is returned for the caller to interpret; a non-zero value raises no
			// exception here.
			return returnCode;
		}

		/// <summary>
		/// <para>Method AddRemoteAccessPolicyRule.</para>
		/// </summary>
		/// <param name="outPolicyRule">OUT CimReference (PolicyRule)</param>
		public virtual uint AddRemoteAccessPolicyRule(System.Nullable<ushort> inTrigger, System.Nullable<uint> inTunnelLifeTime, byte[] inExtendedData, CimReference[] inMpServer, CimReference[] inInternalMpServer, out CimReference outPolicyRule)
		{
			// Input fields are written in the service instance's namespace.
			AMT_RemoteAccessService.AddRemoteAccessPolicyRule_INPUT input = new AMT_RemoteAccessService.AddRemoteAccessPolicyRule_INPUT(this.XmlNamespace);
			// Trigger and TunnelLifeTime are sent only when the nullable has a value, so 0 is sent
			// but null is not.
			if (inTrigger.HasValue)
			{
				input.Trigger = inTrigger.Value;
			}
			if (inTunnelLifeTime.HasValue)
			{
				input.TunnelLifeTime = inTunnelLifeTime.Value;
			}
			// ExtendedData is Base64-encoded by the input setter; null omits the field.
			if (inExtendedData != null)
			{
				input.ExtendedData = inExtendedData;
			}
			// Each reference array becomes a multi-valued field; a null array omits it, while an
			// empty array still reaches the setter.
			if (inMpServer != null)
			{
				input.MpServer = inMpServer;
			}
			if (inInternalMpServer != null)
			{
				input.InternalMpServer = inInternalMpServer;
			}
			AMT_RemoteAccessService.AddRemoteAccessPolicyRule_OUTPUT output = new AMT_RemoteAccessService.AddRemoteAccessPolicyRule_OUTPUT();
			// Same Invoke pattern as AddMpServer, under the method name AddRemoteAccessPolicyRule.
			uint returnCode = this.Invoke<AMT_RemoteAccessService.AddRemoteAccessPolicyRule_INPUT, AMT_RemoteAccessService.AddRemoteAccessPolicyRule_OUTPUT>("AddRemoteAccessPolicyRule", input, out output);
			// Null unless the call succeeds and the reply carries PolicyRule.
			outPolicyRule = null;
			if (returnCode == 0 && output.ContainsField("PolicyRule"))
			{
				outPolicyRule = output.PolicyRule;
			}
			// The return code is passed through unchanged.
			return returnCode;
		}

		/// <summary>
		/// <para>Method CloseRemoteAccessConnection.</para>
		/// </summary>
		public virtual uint CloseRemoteAccessConnection()
		{
			// No parameters are set; the input still carries the instance namespace for the call.
			AMT_RemoteAccessService.CloseRemoteAccessConnection_INPUT input = new AMT_RemoteAccessService.CloseRemoteAccessConnection_INPUT(this.XmlNamespace);
			AMT_RemoteAccessService.CloseRemoteAccessConnection_OUTPUT output = new AMT_RemoteAccessService.CloseRemoteAccessConnection_OUTPUT();
			// Returns Invoke's code directly; the output type has no fields to read.
			return this.Invoke<AMT_RemoteAccessService.CloseRemoteAccessConnection_INPUT, AMT_RemoteAccessService.CloseRemoteAccessConnection_OUTPUT>("CloseRemoteAccessConnection", input, out output);
		}
		#endregion
		#region enumerators
///<exclude/>
		public static Collection<AMT_RemoteAccessService> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
		{
			// Filters the enumeration by the given keys.
			return new Collection<AMT_RemoteAccessService>(CimBase.Enumerate<AMT_RemoteAccessService>(client, cimKeys));
		}
		///<exclude/>
		public static Collection<AMT_RemoteAccessService> Enumerate(IWSManClient client)
		{
			// Unfiltered enumeration of this type.
			return new Collection<AMT_RemoteAccessService>(CimBase.Enumerate<AMT_RemoteAccessService>(client));
		}

		#endregion
		#region delete mehod
		///<exclude/>
		public static void Delete(IWSManClient client)
		{
			// Static delete through the client for this type.
			CimBase.Delete<AMT_RemoteAccessService>(client);
		}
		#endregion
		#region Method Parameters class
		/// <summary>
		/// Request parameters for AddMpServer: write-only properties, each storing its value as a
		/// string field on the CimParams base.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class AddMpServer_INPUT: CimParams
		{
			/// <summary>
			/// The namespace comes from the calling service instance.
			/// </summary>
			public AddMpServer_INPUT(string ns) : base(ns)
			{
			}
			/// <summary>
			/// <para>Sets cim field "AccessInfo".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual string AccessInfo
			{
				set
				{
					this.SetOrAddField("AccessInfo", value);
				}
			}
			/// <summary>
			/// <para>Sets cim field "InfoFormat".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual ushort InfoFormat
			{
				set
				{
					// Numbers are written as invariant-culture decimal text, e.g. 1234 becomes
					// "1234".
					this.SetOrAddField("InfoFormat", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			/// <summary>
			/// <para>Sets cim field "Port".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual ushort Port
			{
				set
				{
					this.SetOrAddField("Port", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			/// <summary>
			/// <para>Sets cim field "AuthMethod".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual uint AuthMethod
			{
				set
				{
					this.SetOrAddField("AuthMethod", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			/// <summary>
			/// <para>Sets cim field "Certificate".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual CimReference Certificate
			{
				set
				{
					// The reference is stored as its serialized XML string.
					this.SetOrAddField("Certificate", value.Serialize(false));
				}
			}
			/// <summary>
			/// <para>Sets cim field "Username".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual string Username
			{
				set
				{
					this.SetOrAddField("Username", value);
				}
			}
			/// <summary>
			/// <para>Sets cim field "Password".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual string Password
			{
				set
				{
					this.SetOrAddField("Password", value);
				}
			}
			/// <summary>
			/// <para>Sets cim field "CN".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual string CN
			{
				set
				{
					this.SetOrAddField("CN", value);
				}
			}
		}
		/// <summary>
		/// Reply holder for AddMpServer; its one field is read only after Invoke returns 0 and the
		/// field is present.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class AddMpServer_OUTPUT: CimParams
		{
			public AddMpServer_OUTPUT() : base("")
			{
			}
			/// <summary>
			/// <para>Gets cim field "MpServer".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual CimReference MpServer
			{
				get
				{
					// The first stored value is the reference XML, rebuilt under the service's
					// fixed schema namespace.
					string xml = this.GetField("MpServer")[0];
					return new CimReference("MpServer", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", xml);
				}
			}
		}
		/// <summary>
		/// Request parameters for AddRemoteAccessPolicyRule, written the same way as the
		/// AddMpServer input.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class AddRemoteAccessPolicyRule_INPUT: CimParams
		{
			public AddRemoteAccessPolicyRule_INPUT(string ns) : base(ns)
			{
			}
			/// <summary>
			/// <para>Sets cim field "Trigger".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual ushort Trigger
			{
				set
				{
					this.SetOrAddField("Trigger", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			/// <summary>
			/// <para>Sets cim field "TunnelLifeTime".</para>
			/// </summary>
			[CimFieldAttribute(false, true)]
			public virtual uint TunnelLifeTime
			{
				set
				{
					this.SetOrAddField("TunnelLifeTime", value.ToString(CultureInfo.InvariantCulture));
				}
			}
			/// <summary>
			/// <para>Sets cim field "ExtendedData".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual byte[] ExtendedData
			{
				set
				{
					// The byte array is stored as Base64 text.
					this.SetOrAddField("ExtendedData", Convert.ToBase64String(value));
				}
			}
			/// <summary>
			/// <para>Sets cim field "MpServer".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual CimReference[] MpServer
			{
				set
				{
					// One string per reference, in the same order: two references give a
					// two-element array, stored as one multi-valued field.
					string[] xmlArray = new string[value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						xmlArray.SetValue(value[i].Serialize(false), i);
					}
					this.SetOrAddField("MpServer", xmlArray);
				}
			}
			/// <summary>
			/// <para>Sets cim field "InternalMpServer".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual CimReference[] InternalMpServer
			{
				set
				{
					// Same element-by-element serialization as MpServer, under the field name
					// InternalMpServer.
					string[] xmlArray = new string[value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						xmlArray.SetValue(value[i].Serialize(false), i);
					}
					this.SetOrAddField("InternalMpServer", xmlArray);
				}
			}
		}
		/// <summary>
		/// Reply holder for AddRemoteAccessPolicyRule, read only after a zero return code.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class AddRemoteAccessPolicyRule_OUTPUT: CimParams
		{
			public AddRemoteAccessPolicyRule_OUTPUT() : base("")
			{
			}
			/// <summary>
			/// <para>Gets cim field "PolicyRule".</para>
			/// </summary>
			[CimFieldAttribute(false, false)]
			public virtual CimReference PolicyRule
			{
				get
				{
					// Rebuilds the created rule's reference from the first stored XML value.
					string xml = this.GetField("PolicyRule")[0];
					return new CimReference("PolicyRule", "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", xml);
				}
			}
		}
		/// <summary>
		/// Carries no fields; it exists so Invoke has an input object of the expected type.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class CloseRemoteAccessConnection_INPUT: CimParams
		{
			public CloseRemoteAccessConnection_INPUT(string ns) : base(ns)
			{
			}
		}
		/// <summary>
		/// Empty reply holder; only the return code of CloseRemoteAccessConnection is used.
		/// </summary>
		[SerializableAttribute]
		[XmlTypeAttribute(AnonymousType = true)]
		[XmlRootAttribute(Namespace = "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_RemoteAccessService", IsNullable = false)]
		private class CloseRemoteAccessConnection_OUTPUT: CimParams
		{
			public CloseRemoteAccessConnection_OUTPUT() : base("")
			{
			}
		}
		#endregion
		#region Keys class
		///<exclude/>
		public new class CimKeys : CIM_Service.CimKeys
		{
			///<exclude/>
			public CimKeys() { }
		}
		#endregion
	}
}
