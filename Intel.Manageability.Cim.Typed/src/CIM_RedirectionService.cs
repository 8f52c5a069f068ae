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
    /// The nested CimKeys class declares no keys here, so enumeration filters use only those of
    /// CIM_Service.CimKeys.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RedirectionService")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_RedirectionService", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RedirectionService" , IsNullable=false)]    
    [Serializable]
	public class CIM_RedirectionService: CIM_Service
	{
		/// <summary>
		/// Kept for XmlSerializer, which needs a public parameterless constructor.
		/// </summary>
		public CIM_RedirectionService() {}

		// Constructor that receives xml string.
		public CIM_RedirectionService(string xml): base((IWSManClient)null) 
		{
			// Built without a client: the base gets null and all fields come from the XML.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_RedirectionService(IWSManClient client): base(client) {}

		#region Properties

		
		/// <summary>
		/// This method removes the MaxCurrentEnabledSAPs field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveMaxCurrentEnabledSAPs() { RemoveField("MaxCurrentEnabledSAPs");} 

		/// <summary>	
		/// Returns true if the MaxCurrentEnabledSAPs field exists.
		/// </summary>
		public virtual bool MaxCurrentEnabledSAPsExist {
			// Test this before reading MaxCurrentEnabledSAPs, because the getter indexes the first
			// value without checking that the field is present.
			get {
				return ContainsField("MaxCurrentEnabledSAPs");
			}
		}
		[CimField(false, false)]
		public virtual ushort MaxCurrentEnabledSAPs 
		{
			get  
			{
				// Invariant-culture parse: "4" gives 4, while "-1" or "65536" throws
				// OverflowException and text with letters throws FormatException.
				return ushort.Parse(this["MaxCurrentEnabledSAPs"][0] , System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				// Written as plain invariant digits so the getter can parse it back unchanged.
				SetOrAddField("MaxCurrentEnabledSAPs" , value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		
		/// <summary>
		/// This method removes the OtherRedirectionServiceType field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveOtherRedirectionServiceType() { RemoveField("OtherRedirectionServiceType");} 

		/// <summary>	
		/// Returns true if the OtherRedirectionServiceType field exists.
		/// </summary>
		public virtual bool OtherRedirectionServiceTypeExist {
			get {
				return ContainsField("OtherRedirectionServiceType");
			}
		}
		[CimField(false, false)]
		public virtual string OtherRedirectionServiceType 
		{
			get  
			{
				string [] v = GetField("OtherRedirectionServiceType");
				// Only the first stored value is returned.
				return v[0];
			}
			set 
			{
				SetOrAddField("OtherRedirectionServiceType" , value);
			}
		}

		
		/// <summary>
		/// This method removes the RedirectionServiceType field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveRedirectionServiceType() { RemoveField("RedirectionServiceType");} 

		/// <summary>	
		/// Returns true if the RedirectionServiceType field exists.
		/// </summary>
		public virtual bool RedirectionServiceTypeExist {
			get {
				return ContainsField("RedirectionServiceType");
			}
		}
		[CimField(false, false)]
		public virtual ushort[] RedirectionServiceType 
		{
			get  
			{
				// Unlike the scalar fields, the whole value array is converted, one ushort per
				// stored string.
				return CimTypesUtils.StringArrayToArray<ushort>(this["RedirectionServiceType"]);
			}
			set 
			{
				// The array is turned back into strings so the field keeps one stored value per
				// element.
				string[] v = CimTypesUtils.ArrayToStringArray<ushort>(value);
				SetOrAddField("RedirectionServiceType" , v);
			}
		}

		
		/// <summary>
		/// This method removes the SharingMode field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveSharingMode() { RemoveField("SharingMode");} 

		/// <summary>	
		/// Returns true if the SharingMode field exists.
		/// </summary>
		public virtual bool SharingModeExist {
			get {
				return ContainsField("SharingMode");
			}
		}
		[CimField(false, false)]
		public virtual ushort SharingMode 
		{
			get  
			{
				// Same parse rules as MaxCurrentEnabledSAPs: only 0 to 65535 succeeds.
				return ushort.Parse(this["SharingMode"][0] , System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				// Plain invariant digits, for example 2 becomes "2".
				SetOrAddField("SharingMode" , value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_RedirectionService class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_RedirectionService"/></returns>
        public static Collection<CIM_RedirectionService> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_RedirectionService>(Enumerate<CIM_RedirectionService>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_RedirectionService class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_RedirectionService"/></returns>
        public static Collection<CIM_RedirectionService> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_RedirectionService>(Enumerate<CIM_RedirectionService>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_RedirectionService class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_RedirectionService>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_RedirectionService instances.
		/// </summary>
		public class CimKeys : CIM_Service.CimKeys
		{
		}
	}

	#pragma warning restore 1591

}
