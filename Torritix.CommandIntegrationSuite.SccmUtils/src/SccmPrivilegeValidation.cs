/*
 * Decides whether a given Windows identity holds a Configuration Manager security role or category
 * by reading every SMS_Admin record over a lazily opened WQL connection. Each public check passes
 * a property name and wanted value into HasAccess, which runs the query and hands the results to
 * DoesAccountHaveSecurityRole. That method first tests individual records against the identity's
 * name, setting group records aside, and only then tests each group whose Active Directory
 * membership, nested groups included, contains the identity's SID. The connection and server name
 * are cached on the instance after first use, and Dispose disposes the identity passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;

using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.ManagementProvider.Server;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;


namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    public class SccmPrivilegeValidation : IDisposable
    {
        #region Fields
        private const string WQL_QUERY_SMS_ADMIN = @"SELECT * FROM SMS_Admin";
        private const string PROPERTY_ROLE_NAMES = "RoleNames";
        private const string PROPERTY_CATEGORY_NAMES = "CategoryNames";
        private const string PROPERTY_LOGON_NAME = "LogonName";
        private const string CATEGORY_NAME_ALL = "All";
        private const string ROLE_NAME_FULL_ADMINISTRATOR = "Full Administrator";

        private string _serverName = string.Empty;
        private WqlConnectionManager _connectionManager;
        private WindowsIdentity _identity;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// The identity is kept for the object's lifetime and later disposed by Dispose, so the
        /// caller should not use it after disposing this object.
        /// </summary>
        public SccmPrivilegeValidation(WindowsIdentity identity)
        {
            if (identity == null)
                throw new ArgumentException("identity may not be null");
            _identity = identity;
        }
        #endregion Constructors

        #region Properties
        private string ServerName
        {
            get
            {
                // An empty or null result is not cached as a value, so the server lookup repeats
                // on the next access until it yields a name.
                if (string.IsNullOrEmpty(_serverName))
                    _serverName = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetConnectionServer();
                return _serverName;
            }
        }

        private WqlConnectionManager ConnectionManager
        {
            get
            {
                // Created once on first use and reused by every later query on this instance; it
                // reads ServerName, which triggers the server lookup if needed.
                if (_connectionManager == null)
                    _connectionManager = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.Connect(ServerName, null, null);
                return _connectionManager;
            }
        }
        #endregion Properties

        #region Methods
        private bool PropertyStringArrayContainsValue(IResultObject queryResult, string propertyName, string value)
        {
            if (queryResult == null)
                throw new ArgumentNullException("resultObject");
            if (string.IsNullOrWhiteSpace(propertyName))
                throw new ArgumentException("propertyName may not be null, empty, nor contain only white space");
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("value may not be null, empty, nor contain only white space");

            // Get loads the full record so that lazily fetched array properties are populated; a
            // failure here is ignored and the checks below run on whatever properties are present.
            try
            {
                queryResult.Get();
            }
            catch
            {
                // In some cases .Get() is not required (e.g. WMI query).
            }

            if (queryResult.PropertyList == null
                || queryResult.PropertyList.Count <= 0
                || !queryResult.PropertyList.ContainsKey(propertyName))
                return false;

            // HasFlag with the two flags combined requires both bits to be set in DataType, so the
            // property must be a string array of that subtype to be searched.
            if (queryResult.Properties[propertyName].IsArray
                && queryResult.Properties[propertyName].DataType.HasFlag(ManagementClassPropertyDescription.TypeOfData.VALUE_STRING
                                | ManagementClassPropertyDescription.TypeOfData.VALUE_STRING_SUBTYPE))
            {
                var data = queryResult.Properties[propertyName].StringArrayValue;

                // Matches any element equal to value ignoring case, so "full administrator"
                // matches "Full Administrator".
                return queryResult.Properties[propertyName].StringArrayValue
                        .Where(arrayValue => arrayValue.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                        .Count() > 0;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the query yields null or when any exception is thrown during the
        /// query or the role checks, so failures read as no access.
        /// </summary>
        private bool HasAccess(string propertyArrayName = PROPERTY_ROLE_NAMES, string roleRequested = ROLE_NAME_FULL_ADMINISTRATOR)
        {
            bool hasAccessToQuery = false;
            try
            {
                var smsAdmins = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.ExecuteNullableQuery(ConnectionManager, WQL_QUERY_SMS_ADMIN);
                if (smsAdmins == null)
                    return hasAccessToQuery;

                hasAccessToQuery = DoesAccountHaveSecurityRole(smsAdmins, propertyArrayName, roleRequested);
            }
            catch (Exception)
            {
            }
            return hasAccessToQuery;
        }

        private bool DoesAccountHaveSecurityRole(IResultObject smsAdministrators, string propertyArrayName, string roleRequested)
        {
            bool hasRoleRequested = false;
            List<IResultObject> listOfGroups = new List<IResultObject>();

            // Groups are collected rather than checked here because checking them needs directory
            // lookups; the loop stops at the first individual record that matches both name and
            // role.
            foreach (IResultObject account in smsAdministrators)
            {
                if (account == null)
                    continue;

                if (IsSmsAdminAGroup(listOfGroups, account))
                {
                    listOfGroups.Add(account);
                    continue;
                }
                hasRoleRequested = DoesIndividualAccountHaveRoleRequested(account, propertyArrayName, roleRequested);
                if (hasRoleRequested)
                    break;
            }
            // Checking consuming account groups after all accounts have been checked that there is no account
            // permission that is higher than the group the individual may be belong to that may have the role requested
            // (e.g. if individual is in two group one of which that has the role requested, then it's not important which
            // group we evaluate first to determine if they have the role requested; as only one group with the role requested
            // is required)
            if (!hasRoleRequested)
                hasRoleRequested = IsAccountInGroupWithExpectedRole(listOfGroups, propertyArrayName, roleRequested);

            return hasRoleRequested;
        }

        private bool DoesIndividualAccountHaveRoleRequested(IResultObject smsAdmin, string propertyArrayName, string roleRequested)
        {
            string wmiLogonName = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetROStringProperty(smsAdmin, PROPERTY_LOGON_NAME);

            return DoesWmiNameMatchIdentity(wmiLogonName) &&
                PropertyStringArrayContainsValue(smsAdmin, propertyArrayName, roleRequested);
        }

        private bool DoesWmiNameMatchIdentity(string wmiName)
        {
            // Blank or null names never match, so records without a LogonName are skipped.
            return !string.IsNullOrWhiteSpace(wmiName)
                            && wmiName.Equals(_identity.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        private bool IsAccountInGroupWithExpectedRole(List<IResultObject> groups, string propertyArrayName, string roleRequested)
        {
            bool hasSecurityRole = false;
            foreach (IResultObject group in groups)
            {
                var logonName = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetROStringProperty(group, PROPERTY_LOGON_NAME);
                // Even if we are not comparing names directly we should at least check if the group name exists for
                // this account so we don't spend unnecessary processing time
                if (AccountIsInGroup(logonName))
                {
                    // Only groups that contain the identity are searched for the role; the first
                    // group holding it ends the loop.
                    hasSecurityRole = PropertyStringArrayContainsValue(group, propertyArrayName, roleRequested);
                    if (hasSecurityRole)
                        break;
                }
            }
            return hasSecurityRole;
        }

        private bool AccountIsInGroup(string groupLogonName)
        {
            // Guards the splitting helpers below, which would throw on a null name.
            if (string.IsNullOrWhiteSpace(groupLogonName))
                return false;

            string groupName = GetGroupName(groupLogonName);
            string domainName = GetDomainName(groupLogonName);

            // A name without a backslash gives empty domain and group strings, and the lookup is
            // made with those values.
            using (PrincipalContext domainContext = new PrincipalContext(ContextType.Domain, domainName))
            {
                using (GroupPrincipal groupPrincipal = GroupPrincipal.FindByIdentity(domainContext, IdentityType.SamAccountName, groupName))
                {
                    if (groupPrincipal != null)
                    {
                        // GetMembers(true) expands nested groups recursively, so a user reached
                        // through a group inside the listed group still counts.
                        foreach (Principal member in groupPrincipal.GetMembers(true))
                        {
                            if (DoesPrincipalMatchIdentity(member))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool DoesPrincipalMatchIdentity(Principal principal)
        {
            // Compares the member's SID with the identity's user SID rather than names, so renamed
            // accounts still match.
            if (principal.Sid == _identity.User)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the text before the first backslash, so "DOM\Grp" gives "DOM"; a name with no
        /// backslash gives an empty string.
        /// </summary>
        public static string GetDomainName(string logonName)
        {
            var idxDelimiter = logonName.IndexOf(@"\");
            if (idxDelimiter <= -1)
                return string.Empty;
            return logonName.Substring(0, idxDelimiter);
        }

        /// <summary>
        /// Returns the text after the first backslash, so "DOM\Grp" gives "Grp"; a name with no
        /// backslash gives an empty string.
        /// </summary>
        public static string GetGroupName(string logonName)
        {
            var idxDelimiter = logonName.IndexOf(@"\");
            if (idxDelimiter <= -1)
                return string.Empty;
            return logonName.Substring(idxDelimiter + 1);
        }

        private bool IsSmsAdminAGroup(List<IResultObject> groups, IResultObject smsAdmin)
        {
            // True only when the record's IsGroup property is present and true; a missing property
            // counts as an individual account.
            return smsAdmin["IsGroup"] != null && smsAdmin["IsGroup"].BooleanValue;
        }

        #endregion Methods

        #region Public Methods

        /// <summary>
        /// True when the identity, directly or through a group, has a record whose CategoryNames
        /// array contains "All".
        /// </summary>
        public bool CanAccessAllCategories()
        {
            return HasAccess(PROPERTY_CATEGORY_NAMES, CATEGORY_NAME_ALL);
        }

        /// <summary>
        /// True when the identity, directly or through a group, has a record whose RoleNames array
        /// contains "Full Administrator".
        /// </summary>
        public bool IsFullAdministrator()
        {
            return HasAccess(PROPERTY_ROLE_NAMES, ROLE_NAME_FULL_ADMINISTRATOR);
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this call only matters for derived types that add
            // one.
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The identity reference is cleared after disposal, so a second Dispose call does
                // nothing.
                if (_identity != null)
                {
                    _identity.Dispose();
                    _identity = null;
                }
            }
        }
        #endregion Public Methods
    }
}
