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
    /// Must stay equal to the namespace literal in the nested CimKeys class, which repeats the same
    /// URI.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Realizes")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_Realizes", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Realizes" , IsNullable=false)]    
    [Serializable]
	public class CIM_Realizes: CIM_Dependency
	{
		/// <summary>
		/// Required by XmlSerializer, which creates objects through a public parameterless
		/// constructor.
		/// </summary>
		public CIM_Realizes() {}

		// Constructor that receives xml string.
		public CIM_Realizes(string xml): base((IWSManClient)null) 
		{
			// Built without a client: the base gets null and all fields come from the XML.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_Realizes(IWSManClient client): base(client) {}

		#region Properties

		[CimField(true, false)]
		public override CimReference Antecedent 
		{
			get  
			{
				string [] v = GetField("Antecedent");
				// Only index 0 of the stored values is used, and a new CimReference is made on
				// each read.
				return new CimReference("Antecedent" , XmlNamespace , v[0]);
			}
			set 
			{
				// Stores the serialized text, not the object, so later edits to the assigned
				// reference are not seen here; null throws NullReferenceException.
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

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_Realizes class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_Realizes"/></returns>
        public static Collection<CIM_Realizes> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_Realizes>(Enumerate<CIM_Realizes>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_Realizes class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_Realizes"/></returns>
        public static Collection<CIM_Realizes> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_Realizes>(Enumerate<CIM_Realizes>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_Realizes class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_Realizes>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_Realizes instances.
		/// </summary>
		public class CimKeys : CIM_Dependency.CimKeys
		{
			public virtual CimReference Antecedent 
			{
				get  
				{ 
					string v = GetKey("Antecedent"); 
					// Uses the class namespace literal rather than XmlNamespace; keep it matching
					// the attributes above.
					return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Realizes", v);
				}
				set { SetOrAddKey("Antecedent" , value); } 
			}

			public virtual CimReference Dependent 
			{
				get  
				{ 
					string v = GetKey("Dependent"); 
					return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Realizes", v);
				}
				set { SetOrAddKey("Dependent" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
