using System.Linq;

namespace Torritix.Command.vProOutOfBand.KaceUtils
{
    /// <summary>
    /// Encapsulates account information retrieved from the KACE server
    /// </summary>
    public class KaceAccountInfo
    {
        /// <summary>
        /// Gets or sets basic information for the account retrieved using the supplied credentials
        /// </summary>
        public Account account { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of organizations the account has access to
        /// </summary>
        public Organization[] organizations { get; set; }
        
        /// <summary>
        /// Gets or sets the organization data associated with the organization that the account last used
        /// </summary>
        public Currentorganization currentOrganization { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the organizations collection is specified for each appliance selected
        /// </summary>
        public bool fastSwitching { get; set; }
        
        /// <summary>
        /// Gets or sets the locale the browser is using
        /// </summary>
        public string locale { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of linked external organization URLs
        /// </summary>
        public object[] linkedOrganizationLinks { get; set; }
    }

    /// <summary>
    /// Encapsulates account basic information retrieved from the KACE server
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Gets or sets the ID of the account
        /// </summary>
        public int id { get; set; }
        
        /// <summary>
        /// Gets or sets the version of the account that the was last valid for this account collection
        /// </summary>
        public int version { get; set; }
        
        /// <summary>
        /// Gets or sets the selected creation mode of this account
        /// </summary>
        public int creationMode { get; set; }
        
        /// <summary>
        /// Gets or sets the login information used to retrieve the account information
        /// </summary>
        public string login { get; set; }
        
        /// <summary>
        /// Gets or sets the email address associated with the account
        /// </summary>
        public string email { get; set; }
        
        /// <summary>
        /// Gets or sets the type of user account
        /// </summary>
        public int userType { get; set; }
        
        /// <summary>
        /// Gets or sets full name associated with the account
        /// </summary>
        public string fullName { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether locale information is to be overriden
        /// </summary>
        public bool overrideLocationSettings { get; set; }
        
        /// <summary>
        /// Gets or sets the time zone of this account (value can be null)
        /// </summary>
        public string timeZone { get; set; }
        
        /// <summary>
        /// Gets or sets the language of this account (value can be null)
        /// </summary>
        public string language { get; set; }
        
        /// <summary>
        /// Gets or sets the date/time format of this account (value can be null)
        /// </summary>
        public string dateTimeFormat { get; set; }
        
        /// <summary>
        /// Gets or sets the number format of this account (value can be null)
        /// </summary>
        public string numberFormat { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of registry settings that pertain to this account
        /// </summary>
        public object[] registryOptions { get; set; }
        
        /// <summary>
        /// Gets or sets when this account's password was last changed
        /// </summary>
        public long passwordChangedAt { get; set; }
    }

    /// <summary>
    /// Encapsulates organization information retrieved from the KACE server
    /// </summary>
    public class Organization
    {
        /// <summary>
        /// Gets or sets the Organization ID
        /// </summary>
        public int id { get; set; }
        
        /// <summary>
        /// Gets or sets the Organization name
        /// </summary>
        public string name { get; set; }
        
        /// <summary>
        /// Gets or sets the version of the organization that determines its state
        /// </summary>
        public int version { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether location data is synchronized between the appliance and other orgs 
        /// on the appliance that have this setting enabled
        /// In an embedded appliance, this property must be set to true.
        /// </summary>
        public bool syncLocations { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether department data is synchronized between the appliance and other orgs 
        /// on the appliance that have this setting enabled
        /// In an embedded appliance, this property must be set to true.
        /// </summary>
        public bool syncDepartments { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this organization is a default system organization
        /// </summary>
        public bool isSystem { get; set; }
        
        /// <summary>
        /// Gets or sets the custom attribute used for filtering departments - will be populated only if syncDepartment is true
        /// </summary>
        public string departmentAttrName { get; set; }
        
        /// <summary>
        /// Gets or sets the custom attribute used for filtering locations - will be populated only if syncLocations is true
        /// </summary>
        public string locationAttrName { get; set; }
        
        /// <summary>
        /// Gets or sets time zone preference of the organization that overrides the time zone preference of a host appliance 
        /// - In an embedded appliance, the value will be retrieved from the Common Services.
        /// </summary>
        public string timeZone { get; set; }
        
        /// <summary>
        /// Gets or sets the language preference of the organization that overrides the language preference of an appliance. 
        /// This option will be set for an organization in a hosted or an embedded appliance(the latter is populated when 
        /// an embedded organization is brought into SaaS management)
        /// </summary>
        public string language { get; set; }
        
        /// <summary>
        /// Gets or sets the date formatting of the organization that overrides that of the host appliance
        /// </summary>
        public string dateTimeFormat { get; set; }
        
        /// <summary>
        /// Gets or sets the number formatting of the organization that overrides that of host appliance
        /// </summary>
        public string numberFormat { get; set; }
        
        /// <summary>
        /// Gets or sets the collection of account roles that are associated with the organization
        /// </summary>
        public Organizationaccountrole[] organizationAccountRoles { get; set; }
        
        /// <summary>
        /// Gets or sets the assignment an organization has to the account with the specified credentials
        /// </summary>
        public int organizationAccountId { get; set; }
    }

    /// <summary>
    /// Encapsulates role information for an organization retrieved from the KACE server
    /// </summary>
    public class Organizationaccountrole
    {
        /// <summary>
        /// Gets or sets the id of the account role
        /// </summary>
        public int id { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the account role
        /// </summary>
        public string name { get; set; }
        
        /// <summary>
        /// Gets or sets the version that represents the current state of the account role
        /// </summary>
        public int version { get; set; }
        
        /// <summary>
        /// Gets or sets the productId of the account role
        /// </summary>
        public string productId { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating if this is the default admin role for an appliance
        /// </summary>
        public bool isDefaultApplianceAdminRole { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating if this is the default admin role of an organization
        /// </summary>
        public bool isDefaultAdminRole { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating if this is the default user role for an organization
        /// </summary>
        public bool isDefaultUserRole { get; set; }
    }

    /// <summary>
    /// Adds no members, so every field added to Organization also appears here. It stays a distinct
    /// type because Authenticate deserializes the login response into KaceAccountInfo with
    /// JavaScriptSerializer, which fills the currentOrganization property by type and member name.
    /// The lowercase member names throughout these models are matched against the keys of that
    /// response, so renaming one stops it from being filled. When a key is absent, the member keeps
    /// its default: null for strings and arrays, 0 for ints, false for bools.
    /// </summary>
    public class Currentorganization : Organization
    {
    }

}
