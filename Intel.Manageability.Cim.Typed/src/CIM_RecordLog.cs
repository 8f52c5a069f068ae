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
    /// InstanceID is the only member this class overrides and the only key its CimKeys exposes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RecordLog")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_RecordLog", Namespace="http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_RecordLog" , IsNullable=false)]    
    [Serializable]
	public class CIM_RecordLog: CIM_Log
	{
		/// <summary>
		/// Needed by XmlSerializer to create instances.
		/// </summary>
		public CIM_RecordLog() {}

		// Constructor that receives xml string.
		public CIM_RecordLog(string xml): base((IWSManClient)null) 
		{
			// The base receives a null client, so the state comes only from the XML passed in.
			Deserialize(xml);
		}

		// Constructor that receives IWsManClient.
		public CIM_RecordLog(IWSManClient client): base(client) {}

		#region Properties

		/// <summary>
		/// Unlike optional fields, InstanceID has no Remove or Exist member, so it is always read
		/// straight through GetField.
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

		#endregion

		#region Static methods

		/// <summary>
		/// Enumerate instances of CIM_RecordLog class.
		/// </summary>
		/// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
		/// <param name="cimKeys">Keys object to filter returned enumeration.</param>
		/// <returns> A collection of <see cref="CIM_RecordLog"/></returns>
        public static Collection<CIM_RecordLog> Enumerate(IWSManClient client , CimBase.CimKeys cimKeys) 
        { 
            return new Collection<CIM_RecordLog>(Enumerate<CIM_RecordLog>(client , cimKeys));
		}

        /// <summary>
        /// Enumerate Instances of CIM_RecordLog class.
        /// </summary>
        /// <param name="client">An instance of <see cref=" Intel.Manageability.WSManagement.IWSManClient"/> class.</param>
        /// <returns> A collection of <see cref="CIM_RecordLog"/></returns>
        public static Collection<CIM_RecordLog> Enumerate(IWSManClient client) 
        { 
            return new Collection<CIM_RecordLog>(Enumerate<CIM_RecordLog>(client));
		}

        /// <summary>
        /// Deletes all instances of CIM_RecordLog class.
        /// </summary>
        /// <param name="client">An instance of <see cref="IWSManClient"/> class.</param>
		public static void Delete(IWSManClient client) { Delete<CIM_RecordLog>(client); }

		#endregion

		/// <summary>
		/// This class holds all keys associated with CIM_RecordLog instances.
		/// </summary>
		public class CimKeys : CIM_Log.CimKeys
		{
			public virtual string InstanceID 
			{
				get  
				{ 
					string v = GetKey("InstanceID"); 
					// The key is returned as stored text, with no parsing.
					return v;
				}
				set { SetOrAddKey("InstanceID" , value); } 
			}
		}
	}

	#pragma warning restore 1591

}
