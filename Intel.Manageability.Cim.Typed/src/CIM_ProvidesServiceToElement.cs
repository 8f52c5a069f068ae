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
    /// Keep this namespace identical to the literal used by the nested CimKeys class below, since
    /// both spell out the same schema URI by hand.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ProvidesServiceToElement")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_ProvidesServiceToElement", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ProvidesServiceToElement" , IsNullable=false)]    
    [Serializable]
	public class CIM_ProvidesServiceToElement: CIM_Dependency
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create instances, so this one
		/// stays even though it sets nothing.
		/// </summary>
		public CIM_ProvidesServiceToElement() {}

		// Constructor that receives xml string.
		public CIM_ProvidesServiceToElement(string xml): base((IWSManClient)null) 
		{
			// The base receives a null client, so the object's state comes only from the XML
			// passed in.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_ProvidesServiceToElement(IWSManClient client): base(client) {}

		#region Properties

		[CimField(true, false)]
		public override CimReference Antecedent 
		{
			get  
			{
				string [] v = GetField("Antecedent");
				// Each read builds a new CimReference from the first stored value, so changes to
				// the returned object are not kept unless it is assigned back.
				return new CimReference("Antecedent" , XmlNamespace , v[0]);
			}
			set 
			{
				// A null value throws NullReferenceException here, because Serialize is called on
				// it.
				SetOrAddField("Antecedent" , value.Serialize(false));
			}
		}

		[CimField(true, false)]
		public override CimReference Dependent 
		{
			get  
			{
				string [] v = GetField("Dependent");
				// Reads only the first stored value, like Antecedent.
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
		/// Enumerate instances of CIM_ProvidesServiceToElement class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_ProvidesServiceToElement"/></returns>
        public static Collection<CIM_ProvidesServiceToElement> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_ProvidesServiceToElement>(Enumerate<CIM_ProvidesServiceToElement>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_ProvidesServiceToElement class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_ProvidesServiceToElement"/></returns>
        public static Collection<CIM_ProvidesServiceToElement> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_ProvidesServiceToElement>(Enumerate<CIM_ProvidesServiceToElement>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_ProvidesServiceToElement class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_ProvidesServiceToElement>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_ProvidesServiceToElement instances.
		/// </summary>
		public class CimKeys : CIM_Dependency.CimKeys
		{
			public virtual CimReference Antecedent 
			{
				get  
				{ 
					string v = GetKey("Antecedent"); 
					// The key is kept as text and wrapped on every read, so the returned reference
					// is always a fresh object.
					return new CimReference("Antecedent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ProvidesServiceToElement", v);
				}
				set { SetOrAddKey("Antecedent" , value); } 
			}

			public virtual CimReference Dependent 
			{
				get  
				{ 
					string v = GetKey("Dependent"); 
					return new CimReference("Dependent", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ProvidesServiceToElement", v);
				}
				set { SetOrAddKey("Dependent" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
