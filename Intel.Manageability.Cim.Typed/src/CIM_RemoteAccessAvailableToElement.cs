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
    /// Keep this namespace identical to the literal in the nested CimKeys class, which repeats the
    /// same URI.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RemoteAccessAvailableToElement")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_RemoteAccessAvailableToElement", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RemoteAccessAvailableToElement" , IsNullable=false)]    
    [Serializable]
	public class CIM_RemoteAccessAvailableToElement: CIM_Dependency
	{
		/// <summary>
		/// Kept for XmlSerializer, which needs a public parameterless constructor.
		/// </summary>
		public CIM_RemoteAccessAvailableToElement() {}

		// Constructor that receives xml string.
		public CIM_RemoteAccessAvailableToElement(string xml): base((IWSManClient)null) 
		{
			// The base receives a null client, so this object's state comes only from the XML
			// passed in.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_RemoteAccessAvailableToElement(IWSManClient client): base(client) {}

		#region Properties

		[CimField(true, false)]
		public override CimReference Antecedent 
		{
			get  
			{
				string [] v = GetField("Antecedent");
				// Each read makes a new CimReference from the first stored value, so edits to it
				// are kept only when assigned back.
				return new CimReference("Antecedent" , XmlNamespace , v[0]);
			}
			set 
			{
				// A null value throws NullReferenceException, because Serialize is called on it.
				SetOrAddField("Antecedent" , value.Serialize(false));
			}
		}

		[CimField(true, false)]
		public override CimReference Dependent 
		{
			get  
			{
				string [] v = GetField("Dependent");
				// Same first-value rule as Antecedent.
				return new CimReference("Dependent" , XmlNamespace , v[0]);
			}
			set 
			{
				SetOrAddField("Dependent" , value.Serialize(false));
			}
		}

		
		/// <summary>
		/// This method removes the IsDefault field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveIsDefault() { RemoveField("IsDefault");} 

		/// <summary>	
		/// Returns true if the IsDefault field exists.
		/// </summary>
		public virtual bool IsDefaultExist {
			// Check this before reading IsDefault, because the getter indexes the first stored
			// value without testing that the field exists.
			get {
				return ContainsField("IsDefault");
			}
		}
		[CimField(false, false)]
		public virtual bool IsDefault 
		{
			get  
			{
				// bool.Parse accepts only "true" or "false" in any letter case, with surrounding
				// white space allowed; other text such as "1" throws FormatException.
				return bool.Parse(this["IsDefault"][0]);
			}
			set 
			{
				// ToString gives "True" or "False"; lowering turns it into "true" or "false",
				// which the getter parses back.
				SetOrAddField("IsDefault" , value.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		
		/// <summary>
		/// This method removes the OrderOfAccess field by the Client (if it exists).
		/// </summary>
		public virtual void RemoveOrderOfAccess() { RemoveField("OrderOfAccess");} 

		/// <summary>	
		/// Returns true if the OrderOfAccess field exists.
		/// </summary>
		public virtual bool OrderOfAccessExist {
			get {
				// Same presence check as IsDefaultExist, needed before reading OrderOfAccess.
				return ContainsField("OrderOfAccess");
			}
		}
		[CimField(false, false)]
		public virtual ushort OrderOfAccess 
		{
			get  
			{
				// Invariant-culture parse: "1" gives 1, while "65536" or "-1" throws
				// OverflowException and non-numeric text throws FormatException.
				return ushort.Parse(this["OrderOfAccess"][0] , System.Globalization.CultureInfo.InvariantCulture);
			}
			set 
			{
				// Written as plain invariant digits so the getter reads it back unchanged.
				SetOrAddField("OrderOfAccess" , value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_RemoteAccessAvailableToElement class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_RemoteAccessAvailableToElement"/></returns>
        public static Collection<CIM_RemoteAccessAvailableToElement> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_RemoteAccessAvailableToElement>(Enumerate<CIM_RemoteAccessAvailableToElement>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_RemoteAccessAvailableToElement class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_RemoteAccessAvailableToElement"/></returns>
        public static Collection<CIM_RemoteAccessAvailableToElement> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_RemoteAccessAvailableToElement>(Enumerate<CIM_RemoteAccessAvailableToElement>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_RemoteAccessAvailableToElement class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_RemoteAccessAvailableToElement>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_RemoteAccessAvailableToElement instances.
		/// </summary>
		public class CimKeys : CIM_Dependency.CimKeys
		{
			public virtual CimReference Antecedent 
			{
				get  
				{ 
					string v = GetKey("Antecedent"); 
					// The key text is wrapped in a new CimReference on every read, using the class
					// namespace literal.
					return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RemoteAccessAvailableToElement", v);
				}
				set { SetOrAddKey("Antecedent" , value); } 
			}

			public virtual CimReference Dependent 
			{
				get  
				{ 
					string v = GetKey("Dependent"); 
					return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RemoteAccessAvailableToElement", v);
				}
				set { SetOrAddKey("Dependent" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
