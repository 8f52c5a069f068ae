namespace Intel.Manageability.Cim.Typed
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;
    using System.Resources;
    using Intel.Manageability;
    using Intel.Manageability.Cim;
    using Intel.Manageability.WSManagement;

    #pragma warning disable 1591

    /// <summary>
    /// Fields marked CimField(false, true) here have no Remove or Exist member, unlike those marked
    /// CimField(false, false).
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RegisteredProfile")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_RegisteredProfile", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RegisteredProfile" , IsNullable=false)]    
    [Serializable]
	public class CIM_RegisteredProfile: CIM_ManagedElement
	{
		/// <summary>
		/// Needed by XmlSerializer to create instances.
		/// </summary>
		public CIM_RegisteredProfile() {}

		// Constructor that receives xml string.
		public CIM_RegisteredProfile(string xml): base((IWSManClient)null) 
		{
			// Built without a client: the base gets null and all fields come from the XML.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_RegisteredProfile(IWSManClient client): base(client) {}

		#region Properties

		
		/// <summary>
		/// This method removes the AdvertiseTypeDescriptions field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveAdvertiseTypeDescriptions() { RemoveField("AdvertiseTypeDescriptions");} 

		/// <summary>	
		/// Returns true if the AdvertiseTypeDescriptions field exists.
		/// </summary>
		public virtual bool AdvertiseTypeDescriptionsExist {
			get {
				return ContainsField("AdvertiseTypeDescriptions");
			}
		}
		[CimField(false, false)]
		public virtual string[] AdvertiseTypeDescriptions 
		{
			get  
			{
				// The whole value array passes through CimTypesUtils, so each stored string stays
				// one element.
				return CimTypesUtils.StringArrayToArray<string>(this["AdvertiseTypeDescriptions"]);
			}
			set 
			{
				string[] v = CimTypesUtils.ArrayToStringArray<string>(value);
				SetOrAddField("AdvertiseTypeDescriptions" , v);
			}
		}

		/// <summary>
		/// No Remove or Exist member exists for this field, so callers cannot test for it before
		/// reading.
		/// </summary>
		[CimField(false, true)]
		public virtual ushort[] AdvertiseTypes 
		{
			get  
			{
				// Converts every stored value, one ushort per string; a value outside 0 to 65535
				// cannot be represented.
				return CimTypesUtils.StringArrayToArray<ushort>(this["AdvertiseTypes"]);
			}
			set 
			{
				// Written back as strings, one stored value per array element.
				string[] v = CimTypesUtils.ArrayToStringArray<ushort>(value);
				SetOrAddField("AdvertiseTypes" , v);
			}
		}

		
		/// <summary>
		/// This method removes the ImplementedFeatures field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveImplementedFeatures() { RemoveField("ImplementedFeatures");} 

		/// <summary>	
		/// Returns true if the ImplementedFeatures field exists.
		/// </summary>
		public virtual bool ImplementedFeaturesExist {
			get {
				return ContainsField("ImplementedFeatures");
			}
		}
		[CimField(false, false)]
		public virtual string[] ImplementedFeatures 
		{
			get  
			{
				return CimTypesUtils.StringArrayToArray<string>(this["ImplementedFeatures"]);
			}
			set 
			{
				string[] v = CimTypesUtils.ArrayToStringArray<string>(value);
				SetOrAddField("ImplementedFeatures" , v);
			}
		}

		/// <summary>
		/// InstanceID is also the only key the nested CimKeys class exposes, and it has no Remove
		/// or Exist member.
		/// </summary>
		[CimField(true, true)]
		public override string InstanceID 
		{
			get  
			{
				string [] v = GetField("InstanceID");
				// Returns the first stored value only.
				return v[0];
			}
			set 
			{
				SetOrAddField("InstanceID" , value);
			}
		}

		
		/// <summary>
		/// This method removes the OtherRegisteredOrganization field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveOtherRegisteredOrganization() { RemoveField("OtherRegisteredOrganization");} 

		/// <summary>	
		/// Returns true if the OtherRegisteredOrganization field exists.
		/// </summary>
		public virtual bool OtherRegisteredOrganizationExist {
			get {
				return ContainsField("OtherRegisteredOrganization");
			}
		}
		[CimField(false, false)]
		public virtual string OtherRegisteredOrganization 
		{
			get  
			{
				string [] v = GetField("OtherRegisteredOrganization");
				// Only the first stored value is returned.
				return v[0];
			}
			set 
			{
				SetOrAddField("OtherRegisteredOrganization" , value);
			}
		}

		[CimField(false, true)]
		public virtual string RegisteredName 
		{
			get  
			{
				string [] v = GetField("RegisteredName");
				// Read without a presence check, as for every field marked CimField(false, true).
				return v[0];
			}
			set 
			{
				SetOrAddField("RegisteredName" , value);
			}
		}

		[CimField(false, true)]
		public virtual ushort RegisteredOrganization 
		{
			get  
			{
				// Invariant-culture parse: "2" gives 2, "70000" or a negative number throws
				// OverflowException, and non-numeric text throws FormatException.
				return ushort.Parse(this["RegisteredOrganization"][0] , System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				// Written as plain invariant digits, the form the getter parses back.
				SetOrAddField("RegisteredOrganization" , value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		[CimField(false, true)]
		public virtual string RegisteredVersion 
		{
			get  
			{
				string [] v = GetField("RegisteredVersion");
				// Kept as text; the value is never parsed, so any string is stored as given.
				return v[0];
			}
			set 
			{
				SetOrAddField("RegisteredVersion" , value);
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_RegisteredProfile class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_RegisteredProfile"/></returns>
        public static Collection<CIM_RegisteredProfile> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_RegisteredProfile>(Enumerate<CIM_RegisteredProfile>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_RegisteredProfile class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_RegisteredProfile"/></returns>
        public static Collection<CIM_RegisteredProfile> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_RegisteredProfile>(Enumerate<CIM_RegisteredProfile>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_RegisteredProfile class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_RegisteredProfile>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_RegisteredProfile instances.
		/// </summary>
		public class CimKeys : CIM_ManagedElement.CimKeys
		{
			public virtual string InstanceID 
			{
				get  
				{ 
					string v = GetKey("InstanceID"); 
					// Returned as the stored text, with no conversion.
					return v;
				}
				set { SetOrAddKey("InstanceID" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
