/*
 * Contract for Active Directory operations: creating, deleting, checking and linking groups,
 * security groups, OUs, users and computers, plus changing OU permissions. Each method returns an
 * AdReturnCodes value, and lookups hand back their data through out parameters so the return value
 * stays free for the code. Most calls take optional AdCredentials that default to null.
 */
using System.Collections.Generic;
using System.Security;

namespace ServiceContracts.Ad {
    public interface IAdService {
        AdReturnCodes CreateGroup(AdGroup groupData, AdCredentials credentials = null);

        AdReturnCodes CreateOrganizationalUnit(AdOrganizationalUnit ouData, AdCredentials credentials = null);

        AdReturnCodes CreateSecurityGroup(AdSecurityGroup groupData, AdCredentials credentials = null);

        /// <summary>
        /// The new user's password is passed separately from the optional credentials used to make
        /// the call; userEnabled defaults to true.
        /// </summary>
        AdReturnCodes CreateUser(AdUser user, SecureString securePassword, AdCredentials credentials = null, bool userEnabled = true);

        AdReturnCodes AddGroupToGroup(AdGroup childGroup, AdGroup parentGroup, AdCredentials credentials = null);

        AdReturnCodes AddComputerToGroup(AdComputer computer, AdGroup group, AdCredentials credentials = null);

        /// <summary>
        /// Unlike most members here, this method has no credentials parameter; the target OU, user
        /// and rights all come from the data object.
        /// </summary>
        AdReturnCodes AddOuUserPermissions(AdUserPermissionsData adUserPermissionsData);
        
        AdReturnCodes AddUserToGroup(AdUser user, AdGroup group, AdCredentials credentials = null);

        AdReturnCodes DeleteOrganizationalUnit(AdOrganizationalUnit ouData, AdCredentials credentials = null);

        AdReturnCodes DeleteSecurityGroup(AdSecurityGroup groupData, AdCredentials credentials = null);

        AdReturnCodes DeleteGroup(AdGroup groupData, AdCredentials credentials = null);

        AdReturnCodes DeleteUser(AdUser user, AdCredentials credentials = null);

        /// <summary>
        /// The return code reports whether the lookup itself ran, separately from whatever the
        /// groups sequence holds.
        /// </summary>
        AdReturnCodes GetGroupsForComputer(AdComputer computer, out IEnumerable<AdGroup> groups, AdCredentials credentials = null);

        AdReturnCodes GetGroupsForOrganizationalUnit(AdOrganizationalUnit ou, out IEnumerable<AdGroup> groups, AdCredentials credentials = null);

        AdReturnCodes GetGroupsForSecurityGroup(AdSecurityGroup group, out IEnumerable<AdGroup> groups, AdCredentials credentials = null);

        AdReturnCodes GetGroupsForUser(AdUser user, out IEnumerable<AdGroup> groups, AdCredentials credentials = null);

        AdReturnCodes RemoveComputerFromGroup(AdComputer computer, AdGroup group, AdCredentials credentials = null);

        AdReturnCodes RemoveOrganizationalUnitFromGroup(AdOrganizationalUnit member, AdGroup group, AdCredentials credentials = null);

        AdReturnCodes RemoveOuUserPermissions(AdUserPermissionsData adUserPermissionsData);

        AdReturnCodes RemoveSecurityGroupFromGroup(AdSecurityGroup member, AdGroup group, AdCredentials credentials = null);

        AdReturnCodes RemoveUserFromGroup(AdUser user, AdGroup group, AdCredentials credentials = null);

        /// <summary>
        /// userExists carries the answer, while the return code only says whether the check ran, so
        /// Success with false means the user was not found.
        /// </summary>
        AdReturnCodes IsExistingUser(AdUser user, out bool userExists, AdCredentials credentials = null);

        AdReturnCodes IsExistingOrganizationalUnit(AdOrganizationalUnit ouData, out bool exists, AdCredentials credentials = null);

        AdReturnCodes IsExistingSecurityGroup(AdSecurityGroup groupData, out bool exists, AdCredentials credentials = null);

        AdReturnCodes IsExistingGroup(AdGroup groupData, out bool exists, AdCredentials credentials = null);
    }
}
