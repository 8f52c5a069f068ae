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
    /// The nested CimKeys class adds no keys of its own, so filtering uses only those of
    /// CIM_ManagedElement.CimKeys.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RecordForLog")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_RecordForLog", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RecordForLog" , IsNullable=false)]    
    [Serializable]
	public class CIM_RecordForLog: CIM_ManagedElement
	{
		/// <summary>
		/// Kept for XmlSerializer, which needs a public parameterless constructor.
		/// </summary>
		public CIM_RecordForLog() {}

		// Constructor that receives xml string.
		public CIM_RecordForLog(string xml): base((IWSManClient)null) 
		{
			// The base gets a null client, so this object is filled only from the XML.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_RecordForLog(IWSManClient client): base(client) {}

		#region Properties

		
		/// <summary>
		/// This method removes the Locale field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveLocale() { RemoveField("Locale");} 

		/// <summary>	
		/// Returns true if the Locale field exists.
		/// </summary>
		public virtual bool LocaleExist {
			// Check this before reading Locale, since the getter indexes the first stored value
			// without testing for presence.
			get {
				return ContainsField("Locale");
			}
		}
		[CimField(false, false)]
		public virtual string Locale 
		{
			get  
			{
				string [] v = GetField("Locale");
				// Returns the first stored value only.
				return v[0];
			}
			set 
			{
				SetOrAddField("Locale" , value);
			}
		}

		
		/// <summary>
		/// This method removes the PerceivedSeverity field by the Client (if it exists).
		/// </summary>
		public virtual void RemovePerceivedSeverity() { RemoveField("PerceivedSeverity");} 

		/// <summary>	
		/// Returns true if the PerceivedSeverity field exists.
		/// </summary>
		public virtual bool PerceivedSeverityExist {
			get {
				return ContainsField("PerceivedSeverity");
			}
		}
		[CimField(false, false)]
		public virtual ushort PerceivedSeverity 
		{
			get  
			{
				// Parsed with the invariant culture: "3" gives 3, a value above 65535 such as
				// "70000" or any negative number throws OverflowException, and non-numeric text
				// throws FormatException.
				return ushort.Parse(this["PerceivedSeverity"][0] , System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				// The invariant culture writes plain digits, the same form the getter parses back,
				// for example 3 becomes "3".
				SetOrAddField("PerceivedSeverity" , value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		
		/// <summary>
		/// This method removes the RecordData field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveRecordData() { RemoveField("RecordData");} 

		/// <summary>	
		/// Returns true if the RecordData field exists.
		/// </summary>
		public virtual bool RecordDataExist {
			get {
				return ContainsField("RecordData");
			}
		}
		[CimField(false, false)]
		public virtual string RecordData 
		{
			get  
			{
				string [] v = GetField("RecordData");
				// Stored and returned as text with no conversion; only the first value is read.
				return v[0];
			}
			set 
			{
				SetOrAddField("RecordData" , value);
			}
		}

		
		/// <summary>
		/// This method removes the RecordFormat field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveRecordFormat() { RemoveField("RecordFormat");} 

		/// <summary>	
		/// Returns true if the RecordFormat field exists.
		/// </summary>
		public virtual bool RecordFormatExist {
			get {
				return ContainsField("RecordFormat");
			}
		}
		[CimField(false, false)]
		public virtual string RecordFormat 
		{
			get  
			{
				string [] v = GetField("RecordFormat");
				// Same first-value rule as RecordData.
				return v[0];
			}
			set 
			{
				SetOrAddField("RecordFormat" , value);
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_RecordForLog class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_RecordForLog"/></returns>
        public static Collection<CIM_RecordForLog> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_RecordForLog>(Enumerate<CIM_RecordForLog>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_RecordForLog class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_RecordForLog"/></returns>
        public static Collection<CIM_RecordForLog> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_RecordForLog>(Enumerate<CIM_RecordForLog>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_RecordForLog class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_RecordForLog>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_RecordForLog instances.
		/// </summary>
		public class CimKeys : CIM_ManagedElement.CimKeys
		{
		}
	}

	#pragma warning restore 1591

}
