using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Security;
using System.Security.Principal;
using ServiceContracts.Ad;
using ServiceContracts.Logging;
using ServiceContracts.Security;

namespace AdServices
{
    public class AdService : IAdService
    {
        /// <summary>
        /// Scheme prefix for DirectoryEntry paths. The OU path methods prepend it to a full
        /// distinguished name.
        /// </summary>
        private const string LDAP = "LDAP://";
        /// <summary>
        /// Relative distinguished name prefix. It is joined with the object name, so "Sales"
        /// becomes "OU=Sales".
        /// </summary>
        private const string OU = "OU=";
        private const string DC = "DC=";
        /// <summary>
        /// Schema class name passed to Children.Add when the non-security branch of CreateGroup
        /// creates a new entry.
        /// </summary>
        private const string directoryEntryOuType = "OrganizationalUnit";

        /// <summary>
        /// Stored as given. All debug and error entries go through it, and the parameterless
        /// constructor supplies a no-op implementation.
        /// </summary>
        private IProvisioningLogger _logger;

        public AdService(IProvisioningLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Discards every log entry, so the methods still return their codes without a logger.
        /// </summary>
        public AdService() : this(new DiscardingLogger())
        {
        }

        /// <summary>
        /// No-op logger behind the parameterless constructor. Both overloads ignore their
        /// arguments, so log calls cost nothing and never fail.
        /// </summary>
        private sealed class DiscardingLogger : IProvisioningLogger
        {
            public void Log(LogLevelEnum level, string prefix, string message)
            {
            }

            public void Log(LogLevelEnum level, Exception exception, string prefix)
            {
            }
        }

        /// <summary>
        /// Delegates to CreateGroup, which chooses its branch from groupData.IsSecurityGroup and
        /// not from the declared parameter type.
        /// </summary>
        public AdReturnCodes CreateOrganizationalUnit(AdOrganizationalUnit ouData, AdCredentials credentials = null)
        {
            return CreateGroup(ouData, credentials);
        }

        /// <summary>
        /// Delegates to CreateGroup. The security-group branch runs only if IsSecurityGroup is true
        /// on the passed object.
        /// </summary>
        public AdReturnCodes CreateSecurityGroup(AdSecurityGroup groupData, AdCredentials credentials = null)
        {
            return CreateGroup(groupData, credentials);
        }

        public AdReturnCodes CreateGroup(AdGroup groupData, AdCredentials credentials = null)
        {
            // A true flag creates a GroupPrincipal inside the ParentPath context. Otherwise a raw
            // LDAP child entry of class OrganizationalUnit is created under the domain root.
            if (groupData.IsSecurityGroup)
            {
                AdReturnCodes rv = AdReturnCodes.Success;
                try
                {
                    // The context is scoped to ParentPath, so the new group is created in that
                    // container (or machine store) and saved under the given credentials when they
                    // are supplied.
                    using (var context = CreatePrincipalContext(groupData.ParentPath, credentials))
                    {
                        // The name passed to the constructor becomes the group's SAM account name.
                        // Nothing reaches the directory until Save, and a failing Save is caught
                        // below.
                        using (var group = new GroupPrincipal(context, groupData.Name))
                        {
                            // Always true in this branch, so the saved group is a security group.
                            group.IsSecurityGroup = groupData.IsSecurityGroup;
                            group.Save();
                            _logger.Log(LogLevelEnum.Debug, "AS_CG01", "Saved Principal Group.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether building the context or saving, is reported as
                    // AdAccessError and never rethrown.
                    rv = AdReturnCodes.AdAccessError;
                    _logger.Log(LogLevelEnum.Error, "AS-CG02", "Unable to Create Group.");
                    _logger.Log(LogLevelEnum.Error, ex, "AS-CG02");
                }
                return rv;
            }
            else
            {
                AdReturnCodes rv = AdReturnCodes.Success;
                try
                {
                    // For a name "Sales" the fragment is "OU=Sales". The name is inserted as
                    // given.
                    string nameFragment = OU + groupData.Name;
                    // Only the domain part of ParentPath is used. The new OU is therefore created
                    // directly under the domain root and not inside ParentPath's container.
                    string dn = ConvertDomainToDistinguishedNameString(groupData.ParentPath.DomainName);
                    using (var parent = new DirectoryEntry(LDAP + dn))
                    {
                        // Children.Add only builds the entry in memory. The OU does not exist in
                        // the directory until child.CommitChanges runs.
                        using (var child = parent.Children.Add(nameFragment, directoryEntryOuType))
                        {
                            parent.Properties["ProtectedFromAccidentalDeletion"].Value = false;
                            // Writes the new OU to the directory. If an entry with the same
                            // relative name already exists there, the commit fails and the catch
                            // returns AdAccessError.
                            child.CommitChanges();
                            _logger.Log(LogLevelEnum.Debug, "AS_CG03", "Saved Group Property ProtectedFromAccidentalDeletion.");
                        }
                    }
                    return rv;
                }
                catch (Exception ex)
                {
                    _logger.Log(LogLevelEnum.Error, "AS-CG04", "Unable to Create Group.");
                    _logger.Log(LogLevelEnum.Error, ex, "AS-CG04");
                    rv = AdReturnCodes.AdAccessError;
                }
                return rv;
            }
        }

        /// <summary>
        /// Routes to DeleteOUGroup, which removes the OU by LDAP path under the domain root, not
        /// through a PrincipalContext.
        /// </summary>
        public AdReturnCodes DeleteOrganizationalUnit(AdOrganizationalUnit ouData, AdCredentials credentials = null)
        {
            return DeleteOUGroup(ouData, credentials);
        }

        /// <summary>
        /// Routes to DeleteGroup, which finds the group by name in the ParentPath context and
        /// deletes it.
        /// </summary>
        public AdReturnCodes DeleteSecurityGroup(AdSecurityGroup groupData, AdCredentials credentials = null)
        {
            return DeleteGroup(groupData, credentials);
        }

        /// <summary>
        /// Deletes the entry "OU=name" that sits directly under the domain root. The path is built
        /// before the try block, so a failure resolving the domain name propagates to the caller
        /// instead of becoming AdAccessError.
        /// </summary>
        public AdReturnCodes DeleteOUGroup(AdGroup groupData, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.Success;

            string nameFragment = OU + groupData.Name;
            string dn = ConvertDomainToDistinguishedNameString(groupData.ParentPath.DomainName);
            string commonPath = LDAP + nameFragment + "," + dn;
            try
            {
                using (var parent = new DirectoryEntry(LDAP + dn))
                {
                    using (var child = new DirectoryEntry(commonPath))
                    {
                        // Removal goes through the parent's Children collection and is applied to
                        // the directory by this call. There is no separate commit. A failure, such
                        // as a missing OU, is caught and returns AdAccessError.
                        parent.Children.Remove(child);
                        _logger.Log(LogLevelEnum.Debug, "AS_DOUG01", "Deleted OU Group.");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-DOUG02", "Unable to Delete OU Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-DOUG02");
                rv = AdReturnCodes.AdAccessError;
            }

            return rv;
        }

        /// <summary>
        /// Looks the group up by its Name identity in the ParentPath context. A group that is not
        /// found is not an error: nothing is deleted and the result is still Success.
        /// </summary>
        public AdReturnCodes DeleteGroup(AdGroup groupData, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.Success;
            try
            {
                using (var context = CreatePrincipalContext(groupData.ParentPath, credentials))
                {
                    using (var group = FindGroupPrincipal(context, groupData, credentials))
                    {
                        if (group != null)
                        {
                            group.Delete();
                        }
                        _logger.Log(LogLevelEnum.Debug, "AS_DG01", "Deleted Group.");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-DG02", "Unable to Create Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-DG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Delegates to IsExistingOU, which checks the LDAP path directly instead of searching
        /// through a PrincipalContext.
        /// </summary>
        public AdReturnCodes IsExistingOrganizationalUnit(AdOrganizationalUnit ouData, out bool exists, AdCredentials credentials = null)
        {
            return IsExistingOU(ouData, out exists, credentials);
        }

        /// <summary>
        /// The return code carries the answer as well as the out value. It is Success only when the
        /// OU exists, and a missing OU gives AdAccessError with exists false. DirectoryEntry.Exists
        /// and the domain lookup are not wrapped in try, so their exceptions reach the caller.
        /// </summary>
        public AdReturnCodes IsExistingOU(AdOrganizationalUnit ouData, out bool exists, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            exists = false;

            string nameFragment = OU + ouData.Name;
            string dn = ConvertDomainToDistinguishedNameString(ouData.ParentPath.DomainName);
            string commonPath = LDAP + nameFragment + "," + dn;
            exists = DirectoryEntry.Exists(commonPath);
            if (exists)
            {
                _logger.Log(LogLevelEnum.Debug, "AS_IEOU01", "Group " + commonPath + " exists.");
                rv = AdReturnCodes.Success;
            }
            else
            {
                _logger.Log(LogLevelEnum.Debug, "AS_IEOU02", "Group " + commonPath + " does not exist.");
            }
            return rv;
        }

        /// <summary>
        /// Delegates to IsExistingGroup, which searches by name in the ParentPath context.
        /// </summary>
        public AdReturnCodes IsExistingSecurityGroup(AdSecurityGroup groupData, out bool exists, AdCredentials credentials = null)
        {
            return IsExistingGroup(groupData, out exists, credentials);
        }

        /// <summary>
        /// Unlike IsExistingOU, a missing group returns Success with groupExists false.
        /// AdAccessError means the lookup itself failed, and groupExists then stays false.
        /// </summary>
        public AdReturnCodes IsExistingGroup(AdGroup group, out bool groupExists, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.Success;
            groupExists = false;

            try
            {
                using (var context = CreatePrincipalContext(group.ParentPath, credentials))
                {
                    using (var foundGroup = FindGroupPrincipal(context, group, credentials))
                    {
                        groupExists = foundGroup != null;
                        _logger.Log(LogLevelEnum.Debug, "AS-IEG01", $"Group exists: {groupExists}");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-IEG02", "Unable to Create Context or Find Group Principal.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-IEG02");
                rv = AdReturnCodes.AdAccessError;
            }

            return rv;
        }

        /// <summary>
        /// A user that is not found is not an error: nothing is deleted and Success is returned.
        /// Lookup exceptions, which FindUserPrincipal logs and rethrows, end in the catch here.
        /// </summary>
        public AdReturnCodes DeleteUser(AdUser user, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.Success;
            try
            {
                using (var context = CreatePrincipalContext(user.ParentPath, credentials))
                {
                    using (var foundUser = FindUserPrincipal(context, user, credentials))
                    {
                        if (foundUser != null)
                        {
                            foundUser.Delete();
                            _logger.Log(LogLevelEnum.Debug, "AS_DU01", "Deleted User");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-DU02", "Unable to Delete User.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-DU02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Creates the user in the ParentPath context after first confirming that no user with this
        /// SAM account name exists. The password is converted to a plain string only for the
        /// UserPrincipal constructor.
        /// </summary>
        public AdReturnCodes CreateUser(AdUser user, SecureString securePassword, AdCredentials credentials = null, bool userEnabled = true)
        {
            string username = user.Name;
            bool exists;
            // Both a failed lookup and an existing user stop creation with AdAccessError. This
            // avoids saving a duplicate, because IsExistingUser searches by the same SAM account
            // name that is set below.
            if (IsExistingUser(user, out exists, credentials) != AdReturnCodes.Success || exists)
            {
                _logger.Log(LogLevelEnum.Error, "AS-CU01", "User " + username + " could not be found or already exists.");
                return AdReturnCodes.AdAccessError;
            }

            AdReturnCodes rv = AdReturnCodes.Success;
            try
            {
                using (var context = CreatePrincipalContext(user.ParentPath, credentials))
                {
                    // The constructor takes the name as the SAM account name, the password and the
                    // enabled flag. Nothing is written until Save.
                    using (var adUser = new UserPrincipal(context, user.Name, securePassword.ToUnsecureString(), userEnabled))
                    {
                        // Set explicitly to the same value the existence check searched on, so
                        // later lookups through FindUserPrincipal find this account.
                        adUser.SamAccountName = user.Name;
                        // Every account created here gets a non-expiring password, whatever the
                        // caller passes.
                        adUser.PasswordNeverExpires = true;
                        adUser.Save();
                        _logger.Log(LogLevelEnum.Debug, "AS-CU02", "Saved user " + username);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-CU03", "Unable to Create User.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-CU03");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Returns Success with userExists false when no match is found. AdAccessError means the
        /// context or the search failed, which covers the rethrow from FindUserPrincipal.
        /// </summary>
        public AdReturnCodes IsExistingUser(AdUser user, out bool userExists, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.Success;
            userExists = false;
            try
            {
                using (var context = CreatePrincipalContext(user.ParentPath, credentials))
                {
                    using (var foundUser = FindUserPrincipal(context, user, credentials))
                    {
                        userExists = foundUser != null;
                        _logger.Log(LogLevelEnum.Debug, "AS-IEU01", $"User Exists: {userExists}");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-IEU02", "Error Trying to Find User.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-IEU02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Looks the user up by SAM account name, not display name. Lookup failures are logged and
        /// rethrown, so null means not found. The success log runs even when
        /// nothing was found.
        /// </summary>
        private UserPrincipal FindUserPrincipal(PrincipalContext context, AdUser user, AdCredentials credentials = null)
        {
            UserPrincipal rv = null;
            try
            {
                rv = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, user.Name);
                _logger.Log(LogLevelEnum.Debug, "AS-FUP01", "Found User Principal: " + user.Name + ".");
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-FUP02", "Error Trying to Find User Principal.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-FUP02");
                // throw; keeps the original stack trace. Each public caller then logs the same
                // exception again under its own code in its own catch.
                throw;
            }
            return rv;
        }

        /// <summary>
        /// Builds the bound context used by every principal operation. A null credentials makes
        /// both user name and password null through the ?. chain, so the context binds with the
        /// calling process's identity. Unrecognized path types throw in
        /// GetPrincipalContextTypeFromPathType before either branch runs, so this method does not
        /// return null.
        /// </summary>
        private static PrincipalContext CreatePrincipalContext(AdPath path, AdCredentials credentials = null)
        {
            var contextType = GetPrincipalContextTypeFromPathType(path.PathType);
            PrincipalContext rv = null;
            if (path.PathType == AdPathType.Domain)
            {
                // An empty container distinguished name gives a context over the whole domain.
                // Otherwise searches and new principals are limited to that container.
                if (string.IsNullOrWhiteSpace(path.ContainerDistinguishedName))
                { 
                    rv = new PrincipalContext(contextType,
                        path.DomainName,
                        credentials?.UserName,
                        credentials?.SecurePassword.ToUnsecureString());
                }
                else
                {
                    rv = new PrincipalContext(contextType,
                        path.DomainName,
                        path.ContainerDistinguishedName,
                        credentials?.UserName,
                        credentials?.SecurePassword.ToUnsecureString());
                }
            }
            else if (path.PathType == AdPathType.Machine)
            {
                // Machine paths bind to the local account store of SystemName. Any domain or
                // container fields are ignored.
                rv = new PrincipalContext(contextType,
                    path.SystemName,
                    credentials?.UserName,
                    credentials?.SecurePassword.ToUnsecureString());
            }

            return rv;
        }

        /// <summary>
        /// Maps the service's path kinds to PrincipalContext kinds. Any other value throws
        /// ArgumentException, and because CreatePrincipalContext calls this first, a bad path type
        /// fails before any connection is attempted.
        /// </summary>
        private static ContextType GetPrincipalContextTypeFromPathType(AdPathType pathType)
        {
            ContextType rv;
            switch (pathType)
            {
                case AdPathType.Domain:
                    rv = ContextType.Domain;
                    break;
                case AdPathType.Machine:
                    rv = ContextType.Machine;
                    break;
                default:
                    throw new ArgumentException("unrecognized path type");
            }
            return rv;
        }

        /// <summary>
        /// Has no try block, so exceptions from building the context or from FindUserPrincipal
        /// reach the caller. A user that is not found is passed on as null, and
        /// GetGroupsForPrincipal turns that into AdAccessError with an empty list.
        /// </summary>
        public AdReturnCodes GetGroupsForUser(AdUser user, out IEnumerable<AdGroup> groups, AdCredentials credentials = null)
        {
            using (var context = CreatePrincipalContext(user.ParentPath, credentials))
            {
                using (var foundUser = FindUserPrincipal(context, user, credentials))
                {
                    return GetGroupsForPrincipal(foundUser, out groups);
                }
            }
        }

        /// <summary>
        /// Lists the groups returned by principal.GetGroups and maps each one to an AdGroup.
        /// Whatever the outcome, groups is non-null when the method returns. On failure, including
        /// a null principal, it is an empty list and the code is AdAccessError.
        /// </summary>
        private AdReturnCodes GetGroupsForPrincipal(Principal principal, out IEnumerable<AdGroup> groups)
        {
            groups = null;
            AdReturnCodes rv = AdReturnCodes.Success;
            try
            {
                // OfType keeps only GroupPrincipal results and drops any other principal kinds
                // from the search result.
                var groupPrincipals = principal.GetGroups().OfType<GroupPrincipal>();
                // ToList runs the mapping immediately, so every AdGroup holds its distinguished
                // name before the principals are disposed below.
                groups = groupPrincipals.Select(new Func<GroupPrincipal, AdGroup>(MapGroupPrincipalToAdGroup)).ToList();

                foreach (GroupPrincipal groupPrincipal in groupPrincipals)
                {
                    groupPrincipal.Dispose();
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-GGFP01", "Unable to Get Groups For Principal.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-GGFP01");
                rv = AdReturnCodes.AdAccessError;
            }

            // Guarantees callers an enumerable, never null, even after an exception left groups
            // unassigned.
            if (groups == null)
            {
                groups = new List<AdGroup>();
            }

            _logger.Log(LogLevelEnum.Debug, "AS_GGFP02", $"Groups For Principal Count: {groups.Count()}");
            return rv;
        }

        /// <summary>
        /// Has no try block, like GetGroupsForUser. A computer that is not found becomes
        /// AdAccessError with an empty list through GetGroupsForPrincipal.
        /// </summary>
        public AdReturnCodes GetGroupsForComputer(AdComputer computer, out IEnumerable<AdGroup> groups, AdCredentials credentials = null)
        {
            using (var context = CreatePrincipalContext(computer.ParentPath, credentials))
            {
                using (var foundComputer = FindComputerPrincipal(context, computer, credentials))
                {
                    return GetGroupsForPrincipal(foundComputer, out groups);
                }
            }
        }

        /// <summary>
        /// The group is found by name and its own memberships are listed, which means the groups
        /// this group belongs to, not its members.
        /// </summary>
        public AdReturnCodes GetGroupsForSecurityGroup(AdSecurityGroup group, out IEnumerable<AdGroup> groups, AdCredentials credentials = null)
        {
            using (var context = CreatePrincipalContext(group.ParentPath, credentials))
            {
                using (var foundGroup = FindGroupPrincipal(context, group, credentials))
                {
                    return GetGroupsForPrincipal(foundGroup, out groups);
                }
            }
        }

        /// <summary>
        /// The OU is looked up as a GroupPrincipal by name in the ParentPath context, the same way
        /// as a security group.
        /// </summary>
        public AdReturnCodes GetGroupsForOrganizationalUnit(AdOrganizationalUnit ou, out IEnumerable<AdGroup> groups, AdCredentials credentials = null)
        {
            using (var context = CreatePrincipalContext(ou.ParentPath, credentials))
            {
                using (var foundGroup = FindGroupPrincipal(context, ou, credentials))
                {
                    return GetGroupsForPrincipal(foundGroup, out groups);
                }
            }
        }

        /// <summary>
        /// The resulting AdGroup is named by the full distinguished name, not the short name. A
        /// group principal with IsSecurityGroup true becomes an AdSecurityGroup. A false or null
        /// flag becomes an AdOrganizationalUnit.
        /// </summary>
        private AdGroup MapGroupPrincipalToAdGroup(GroupPrincipal groupPrincipal)
        {
            string name = groupPrincipal.DistinguishedName;
            // IsSecurityGroup is nullable. A null value counts as false here, so such a group is
            // mapped to AdOrganizationalUnit.
            bool isSecurityGroup = groupPrincipal.IsSecurityGroup != null && groupPrincipal.IsSecurityGroup.Value;
            _logger.Log(LogLevelEnum.Debug, "AS-MGPTAG01", $"Security Group: {isSecurityGroup}");

            AdGroup rv = null;
            if (isSecurityGroup)
            {
                rv = new AdSecurityGroup(name);
            }
            else
            {
                rv = new AdOrganizationalUnit(name);
            }
            return rv;
        }

        /// <summary>
        /// Uses the overload without an identity type, so computer.Name may match any identity form
        /// the library accepts. Returns null when nothing matches.
        /// </summary>
        private ComputerPrincipal FindComputerPrincipal(PrincipalContext context, AdComputer computer, AdCredentials credentials)
        {
            return ComputerPrincipal.FindByIdentity(context, computer.Name);
        }

        /// <summary>
        /// Success is returned only when the user was actually added. A missing user, a missing
        /// group or an existing membership all return AdAccessError without an exception.
        /// </summary>
        public AdReturnCodes AddUserToGroup(AdUser user, AdGroup group, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                using (var context = CreatePrincipalContext(user.ParentPath, credentials))
                {
                    using (var foundUser = FindUserPrincipal(context, user, credentials))
                    {
                        // A second context is opened from the group's own ParentPath, so the user
                        // and the group may live in different containers.
                        using (var context2 = CreatePrincipalContext(group.ParentPath, credentials))
                        {
                            using (var foundGroup = FindGroupPrincipal(context2, group, credentials))
                            {
                                // The membership check avoids adding a member twice. Members.Add
                                // followed by Save writes the change to the group.
                                if (foundUser != null && foundGroup != null && !IsPrincipalInGroupPrincipal(foundUser, foundGroup))
                                {
                                    foundGroup.Members.Add(foundUser);
                                    foundGroup.Save();
                                    rv = AdReturnCodes.Success;
                                    _logger.Log(LogLevelEnum.Debug, "AS-AUTG01", "Added User to Group");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                rv = AdReturnCodes.AdAccessError;
                _logger.Log(LogLevelEnum.Error, "AS-AUTG02", "Unable to Add User To Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-AUTG02");
            }
            return rv;
        }

        /// <summary>
        /// Returns false when either principal is not found. Exceptions from building a context or
        /// from the lookups are not caught and reach the caller.
        /// </summary>
        public bool IsUserInGroup(AdUser user, AdGroup group, AdCredentials credentials = null)
        {
            using (var context = CreatePrincipalContext(user.ParentPath, credentials))
            {
                using (var foundUser = FindUserPrincipal(context, user, credentials))
                {
                    using (var context2 = CreatePrincipalContext(group.ParentPath, credentials))
                    {
                        using (var foundGroup = FindGroupPrincipal(context2, group, credentials))
                        {
                            return IsPrincipalInGroupPrincipal(foundUser, foundGroup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches by the Name identity type, whereas users are found by SAM account name. Returns
        /// null when nothing matches.
        /// </summary>
        private GroupPrincipal FindGroupPrincipal(PrincipalContext context, AdGroup group, AdCredentials credentials)
        {
            return GroupPrincipal.FindByIdentity(context, IdentityType.Name, group.Name);
        }

        /// <summary>
        /// Success means the group was found and saved after the removal. The user does not have to
        /// be a member for that to happen.
        /// </summary>
        public AdReturnCodes RemoveUserFromGroup(AdUser user, AdGroup group, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                using (var context = CreatePrincipalContext(user.ParentPath, credentials))
                {
                    using (var foundUser = FindUserPrincipal(context, user, credentials))
                    {
                        if (RemovePrincipalFromGroup(foundUser, group, credentials))
                        {
                            rv = AdReturnCodes.Success;
                            _logger.Log(LogLevelEnum.Debug, "AS-RUFG01", "Removed User to Group");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-RUFG02", "Unable to Remove User From Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-RUFG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        public AdReturnCodes AddComputerToGroup(AdComputer computer, AdGroup group, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                // The computer is resolved in its own ParentPath context. AddPrincipalToGroup then
                // opens a separate context for the target group.
                using (var context = CreatePrincipalContext(computer.ParentPath, credentials))
                {
                    using (var foundComputer = FindComputerPrincipal(context, computer, credentials))
                    {
                        // Credentials are passed on here, so the target group lookup
                        // uses the supplied identity.
                        if (AddPrincipalToGroup(foundComputer, group, credentials))
                        {
                            rv = AdReturnCodes.Success;
                            _logger.Log(LogLevelEnum.Debug, "AS-ACTG01", "Added Computer to Group");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-ACTG02", "Unable to Add Computer To Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-ACTG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Returns false only when the member or the group is missing. An existing membership still
        /// returns true. AddComputerToGroup and AddGroupToGroup therefore report Success for an
        /// existing membership, where AddUserToGroup reports AdAccessError.
        /// </summary>
        private bool AddPrincipalToGroup(Principal memberPrincipal, AdGroup group, AdCredentials credentials = null)
        {
            if (memberPrincipal == null)
            {
                return false;
            }

            using (var context = CreatePrincipalContext(group.ParentPath, credentials))
            {
                using (var foundGroup = FindGroupPrincipal(context, group, credentials))
                {
                    if (foundGroup == null)
                    {
                        return false;
                    }
                    // Writes to the group only when the member is not already present, so repeated
                    // calls do not save again.
                    if (!IsPrincipalInGroupPrincipal(memberPrincipal, foundGroup))
                    {
                        foundGroup.Members.Add(memberPrincipal);
                        foundGroup.Save();
                        _logger.Log(LogLevelEnum.Debug, "AS-APTG01", "Added Principal to Group");
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// The child group is found by name in its ParentPath context. AddPrincipalToGroup then
        /// adds it to the parent group, and an existing membership still counts as Success.
        /// </summary>
        public AdReturnCodes AddGroupToGroup(AdGroup childGroup, AdGroup parentGroup, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                using (var context = CreatePrincipalContext(childGroup.ParentPath, credentials))
                {
                    using (var foundGroup = FindGroupPrincipal(context, childGroup, credentials))
                    {
                        // Credentials are passed on here, so the parent group is resolved with
                        // the supplied identity.
                        if (AddPrincipalToGroup(foundGroup, parentGroup, credentials))
                        {
                            rv = AdReturnCodes.Success;
                            _logger.Log(LogLevelEnum.Debug, "AS-AGTG01", "Added Group to Group");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-AGTG02", "Unable to Add Group to Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-AGTG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Null-safe membership test used by both add paths and IsUserInGroup. Either side missing
        /// counts as not a member.
        /// </summary>
        private bool IsPrincipalInGroupPrincipal(Principal memberPrincipal, GroupPrincipal groupPrincipal)
        {
            if (memberPrincipal == null || groupPrincipal == null)
            {
                return false;
            }

            return groupPrincipal.Members.Contains(memberPrincipal);
        }

        /// <summary>
        /// The OU is treated as a group principal and removed from the target group through
        /// RemoveGroupFromGroup.
        /// </summary>
        public AdReturnCodes RemoveOrganizationalUnitFromGroup(AdOrganizationalUnit member, AdGroup group, AdCredentials credentials = null)
        {
            return RemoveGroupFromGroup(member, group, credentials);
        }

        public AdReturnCodes RemoveSecurityGroupFromGroup(AdSecurityGroup member, AdGroup group, AdCredentials credentials = null)
        {
            return RemoveGroupFromGroup(member, group, credentials);
        }

        /// <summary>
        /// Success needs both the member group and the target group to be found. Whether the member
        /// was actually present in the target group is not checked.
        /// </summary>
        private AdReturnCodes RemoveGroupFromGroup(AdGroup member, AdGroup group, AdCredentials credentials)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                using (var context = CreatePrincipalContext(member.ParentPath, credentials))
                {
                    using (var foundGroup = FindGroupPrincipal(context, member, credentials))
                    {
                        if (RemovePrincipalFromGroup(foundGroup, group, credentials))
                        {
                            rv = AdReturnCodes.Success;
                            _logger.Log(LogLevelEnum.Debug, "AS-RGFG01", "Removed Group from Group");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-RGFG02", "Unable to Remove Group from Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-RGFG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Success means the computer and the group were both found and the group was saved after
        /// the removal. The success entry is logged under the same code that RemoveGroupFromGroup
        /// uses.
        /// </summary>
        public AdReturnCodes RemoveComputerFromGroup(AdComputer computer, AdGroup group, AdCredentials credentials = null)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            try
            {
                using (var context = CreatePrincipalContext(computer.ParentPath, credentials))
                {
                    using (var foundComputer = FindComputerPrincipal(context, computer, credentials))
                    {
                        if (RemovePrincipalFromGroup(foundComputer, group, credentials))
                        {
                            rv = AdReturnCodes.Success;
                            _logger.Log(LogLevelEnum.Debug, "AS-RGFG01", "Removed Computer from Group");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "AS-RCFG02", "Unable to Remove Computer From Group.");
                _logger.Log(LogLevelEnum.Error, ex, "AS-RCFG02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Returns true whenever the group is found and saved, whether or not the member was in it.
        /// Returns false only when the member or the group is missing. Save exceptions propagate to
        /// the public caller's catch.
        /// </summary>
        private bool RemovePrincipalFromGroup(Principal memberPrincipal, AdGroup group, AdCredentials credentials = null)
        {
            if (memberPrincipal == null)
            {
                return false;
            }

            using (var context = CreatePrincipalContext(group.ParentPath, credentials))
            {
                using (var foundGroup = FindGroupPrincipal(context, group, credentials))
                {
                    if (foundGroup == null)
                    {
                        return false;
                    }
                    // The result of Remove is not checked, and Save runs in both cases.
                    foundGroup.Members.Remove(memberPrincipal);
                    foundGroup.Save();
                    _logger.Log(LogLevelEnum.Debug, "AS-RPFG01", "Removed Principal from Group");
                }
            }
            return true;
        }

        /// <summary>
        /// Binds to the named domain and reads its root entry's distinguished name. For example, a
        /// domain named ab.cd yields "DC=ab,DC=cd". Failures to reach the domain throw to the
        /// caller.
        /// </summary>
        private string ConvertDomainToDistinguishedNameString(string domainName)
        {
            using (DirectoryEntry domainDirectoryEntry = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, domainName)).GetDirectoryEntry())
            {
                return domainDirectoryEntry.Properties["DistinguishedName"].Value.ToString();
            }
        }

        /// <summary>
        /// Searches the domain of the current process, since no name is given to the context.
        /// Returns the computer's distinguished name, or null when no computer matches.
        /// </summary>
        private string ConvertComputerNameToDistinguishedName(string computerName)
        {
            using (var context = new PrincipalContext(ContextType.Domain))
            {
                using (var foundComputer = ComputerPrincipal.FindByIdentity(context, computerName))
                {
                    if (foundComputer == null)
                    {
                        return null;
                    }
                    return foundComputer.DistinguishedName;
                }
            }
        }

        /// <summary>
        /// Adds an access rule on the OU that sits directly under the domain root, built from the
        /// permissions data and committed in one call.
        /// </summary>
        public AdReturnCodes AddOuUserPermissions(AdUserPermissionsData adUserPermissionsData)
        {
            return ModifyOuUserPermissions(adUserPermissionsData, true);
        }

        /// <summary>
        /// Removes a matching access rule from the same OU path and commits the change.
        /// </summary>
        public AdReturnCodes RemoveOuUserPermissions(AdUserPermissionsData adUserPermissionsData)
        {
            return ModifyOuUserPermissions(adUserPermissionsData, false);
        }

        /// <summary>
        /// Commits the pending security changes before closing the entry, since closing first would
        /// drop them. A null entry or a failed commit returns AdAccessError.
        /// </summary>
        private AdReturnCodes EndModifyPermissions(DirectoryEntry directoryEntry)
        {
            AdReturnCodes rv = AdReturnCodes.AdAccessError;
            if (directoryEntry == null)
            {
                return rv;
            }
            try
            {
                directoryEntry.CommitChanges();

                directoryEntry.Close();
                directoryEntry.Dispose();
                rv = AdReturnCodes.Success;
                _logger.Log(LogLevelEnum.Debug, "OUP-EMP01", "Modified Permissions.");
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "OUP-EMP02", "Unable to Commit Ad Changes.");
                _logger.Log(LogLevelEnum.Error, ex, "OUP-EMP02");
                rv = AdReturnCodes.AdAccessError;
            }
            return rv;
        }

        /// <summary>
        /// Sequence: open the OU entry, build the rule, change the in-memory security descriptor,
        /// then commit through EndModifyPermissions. Reading ObjectSecurity is what binds to the
        /// directory, and it is not in a try block, so a missing OU or a denied bind throws from
        /// here.
        /// </summary>
        private AdReturnCodes ModifyOuUserPermissions(AdUserPermissionsData adUserPermissionsData, bool add)
        {
            var directoryEntry = SetupForModifyPermissions(adUserPermissionsData);
            if (directoryEntry == null)
            {
                return AdReturnCodes.AdAccessError;
            }

            // The user name is resolved as an NTAccount. Rights, allow or deny, and inheritance
            // all come from the permissions data unchanged.
            var accessRule = new ActiveDirectoryAccessRule(new NTAccount(adUserPermissionsData.UserName), adUserPermissionsData.ActiveDirectoryRights, adUserPermissionsData.AccessControlType, adUserPermissionsData.ActiveDirectorySecurityInheritance);
            if (add)
            {
                // AddAccessRule and RemoveAccessRule only change the cached descriptor. Nothing is
                // written until CommitChanges.
                directoryEntry.ObjectSecurity.AddAccessRule(accessRule);
                _logger.Log(LogLevelEnum.Debug, "OUP-EMP01", "Added OU Permissions.");
            }
            else
            {
                directoryEntry.ObjectSecurity.RemoveAccessRule(accessRule);
                _logger.Log(LogLevelEnum.Debug, "OUP-EMP02", "Removed OU Permissions.");
            }
            return EndModifyPermissions(directoryEntry);
        }

        private DirectoryEntry SetupForModifyPermissions(AdUserPermissionsData adUserPermissionsData)
        {
            DirectoryEntry rv;
            string nameFragment = OU + adUserPermissionsData.OUName;
            string dn = ConvertDomainToDistinguishedNameString(adUserPermissionsData.DomainName);
            string commonPath = LDAP + nameFragment + "," + dn;
            try
            {
                rv = new DirectoryEntry(commonPath);
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Error, "OUP-SFMP01", "Unabled to Get the Directory Path.");
                _logger.Log(LogLevelEnum.Error, ex, "OUP-SFMP01");
                rv = null;
            }

            return rv;
        }
    }
}
