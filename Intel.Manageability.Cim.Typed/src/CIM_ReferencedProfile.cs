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
    /// Keep this namespace equal to the literal in the nested CimKeys class; both are written out
    /// separately.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ReferencedProfile")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_ReferencedProfile", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ReferencedProfile" , IsNullable=false)]    
    [Serializable]
	public class CIM_ReferencedProfile: CIM_Dependency
	{
		/// <summary>
		/// Required by XmlSerializer, which creates objects through a public parameterless
		/// constructor.
		/// </summary>
		public CIM_ReferencedProfile() {}

		// Constructor that receives xml string.
		public CIM_ReferencedProfile(string xml): base((IWSManClient)null) 
		{
			// The base receives a null client, so this object holds only what the XML supplies.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_ReferencedProfile(IWSManClient client): base(client) {}

		#region Properties

		[CimField(true, false)]
		public override CimReference Antecedent 
		{
			get  
			{
				string [] v = GetField("Antecedent");
				// A fresh CimReference is built from the first stored value on each read; edits to
				// it are kept only when assigned back.
				return new CimReference("Antecedent" , XmlNamespace , v[0]);
			}
			set 
			{
				// The reference is stored as serialized text; a null value throws
				// NullReferenceException at the Serialize call.
				SetOrAddField("Antecedent" , value.Serialize(false));
			}
		}

		[CimField(true, false)]
		public override CimReference Dependent 
		{
			get  
			{
				string [] v = GetField("Dependent");
				// Reads only the first stored value, as Antecedent does.
				return new CimReference("Dependent" , XmlNamespace , v[0]);
			}
			set 
			{
				SetOrAddField("Dependent" , value.Serialize(false));
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_ReferencedProfile class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_ReferencedProfile"/></returns>
        public static Collection<CIM_ReferencedProfile> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_ReferencedProfile>(Enumerate<CIM_ReferencedProfile>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_ReferencedProfile class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_ReferencedProfile"/></returns>
        public static Collection<CIM_ReferencedProfile> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_ReferencedProfile>(Enumerate<CIM_ReferencedProfile>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_ReferencedProfile class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_ReferencedProfile>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_ReferencedProfile instances.
		/// </summary>
		public class CimKeys : CIM_Dependency.CimKeys
		{
			public virtual CimReference Antecedent 
			{
				get  
				{ 
					string v = GetKey("Antecedent"); 
					// The key text is wrapped in a new CimReference on every read, using the
					// namespace literal that must match the class attributes.
					return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ReferencedProfile", v);
				}
				set { SetOrAddKey("Antecedent" , value); } 
			}

			public virtual CimReference Dependent 
			{
				get  
				{ 
					string v = GetKey("Dependent"); 
					return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ReferencedProfile", v);
				}
				set { SetOrAddKey("Dependent" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
