/*
 * Models a CIM identity, adding to CIM_ManagedElement a CurrentlyAuthenticated flag and an
 * InstanceID override that is also exposed as a key. Both values live as text in the inherited
 * field store. The flag is stored as lowercase "true" or "false", and the identifier is stored
 * unchanged. Instances are created empty, with a WS-Management client, or from XML text. The
 * static Enumerate calls can filter on InstanceID through the nested CimKeys.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Intel.Manageability.WSManagement;
using Intel.Manageability;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Intel.Manageability.Cim.Typed
{
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Identity")]
    [System.Xml.Serialization.XmlRootAttribute("CIM_Identity", Namespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Identity", IsNullable = false)]
    public class CIM_Identity :
        CIM_ManagedElement
    {
        public CIM_Identity()
            : base()
        {
        }

        /// <summary>
        /// The null client leaves the instance detached, holding only what Deserialize reads from
        /// the XML text.
        /// </summary>
        public CIM_Identity (string xml)
        	: base((IWSManClient) null)
        {
            Deserialize (xml);
        }

        public CIM_Identity(IWSManClient client)
            : base(client)
        {
        }

        public virtual void RemoveCurrentlyAuthenticated()
        {
            RemoveField("CurrentlyAuthenticated");
        }
        public virtual bool CurrentlyAuthenticatedExist
        {
            get
            {
                return ContainsField("CurrentlyAuthenticated");
            }
        }
        [CimFieldAttribute(false, false)]
        public virtual bool CurrentlyAuthenticated
        {
            get
            {
               // Boolean.Parse accepts the stored text in any case. The first stored value must be
               // present and read as true or false, or the parse throws.
               return Boolean.Parse(this["CurrentlyAuthenticated"][0]);
            }
            set
            {
                // Lowercased with the invariant culture, so true is always written as "true".
                SetOrAddField("CurrentlyAuthenticated", value.ToString().ToLower(CultureInfo.InvariantCulture));
            }
        }
        
        /// <summary>
        /// Its attribute flags are (true, true), unlike the (false, false) on the plain fields in
        /// these classes.
        /// </summary>
        [CimFieldAttribute(true, true)]
        public override string InstanceID
        {
            get
            {
                return GetField("InstanceID")[0];
            }
            set
            {
                SetOrAddField("InstanceID", value);
            }
        }
    

    
    
    
    

        /// <summary>
        /// Pass a CIM_Identity.CimKeys with InstanceID set to narrow the enumeration to matching
        /// instances.
        /// </summary>
        public static Collection<CIM_Identity> Enumerate(IWSManClient client, CimBase.CimKeys cimKeys)
        {
            return new Collection<CIM_Identity>(CimBase.Enumerate<CIM_Identity>(client, cimKeys));
        }
        public static Collection<CIM_Identity> Enumerate(IWSManClient client)
        {
            return new Collection<CIM_Identity>(CimBase.Enumerate<CIM_Identity>(client));
        }
        
        
        public static void Delete(IWSManClient client) {
            CimBase.Delete<CIM_Identity>(client);
        }

        
        /// <summary>
        /// Hides the inherited CimKeys with new and adds InstanceID as a plain string key, with no
        /// reference wrapping.
        /// </summary>
        public new class CimKeys : CIM_ManagedElement.CimKeys
        {
            public virtual string InstanceID
            {
                get
                {
                    return GetKey("InstanceID");
                }
                set
                {
                    SetOrAddKey("InstanceID", (value));
                }
            }
        
        }
    
    
    
    }
}
