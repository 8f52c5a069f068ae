using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Security;
using System;
using System.Security.Principal;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Permission checks run before features that need elevation; each check logs the running user
    /// so failures can be traced in the log.
    /// </summary>
    public class PrivilegeValidator
    {
        /// <summary>
        /// This method logs the user Configuration Manager is running as and reports no permission errors
        /// </summary>
        /// <returns>Always PermissionsError.None</returns>
        public PermissionsError DoesUserHavePermissions()
        {
            Log.Write(LogLevelEnum.Normal, "SUPV-DUHP01", string.Format("Configuration Manager is running as user: {0}\\{1}", Environment.UserDomainName, Environment.UserName));
            return PermissionsError.None;
        }

        /// <summary>
        /// This method is used to get whether the current user is an operating system administrator and whether they have the Full Administrator role in Configuration Manager
        /// </summary>
        /// <returns>The combined permission check failures, or PermissionsError.None</returns>
        public PermissionsError DoesUserHaveWPEPermissions()
        {
            Log.Write(LogLevelEnum.Normal, "SUPV-DUHWPP01", string.Format("Configuration Manager is running as user: {0}\\{1}", Environment.UserDomainName, Environment.UserName));
            // Failures are combined as flags, so both the operating system and Configuration
            // Manager checks always run and a caller can see every reason at once.
            PermissionsError error = PermissionsError.None;

            if (!UserPrivileges.IsLocalAdministrator())
            {
                Log.Write(LogLevelEnum.Normal, "SUPV-DUHWPP02", string.Format("The feature cannot be executed because the user ('{0}\\{1}') does not have elevated operating system Administrator privileges. Run the Configuration Manager as administrator before trying this feature again.", Environment.UserDomainName, Environment.UserName));
                error |= PermissionsError.OSAdminCheckFailed;
            }

            // The validator is disposed after the role check because it holds the current Windows
            // identity.
            using (SccmPrivilegeValidation privilegeValidator = new SccmPrivilegeValidation(WindowsIdentity.GetCurrent()))
            {
                if (!privilegeValidator.IsFullAdministrator())
                {
                    Log.Write(LogLevelEnum.Normal, "SUPV-DUHWPP03", string.Format("The feature cannot be executed because the user ('{0}\\{1}') does not have the Configuration Manager 'Full Administrator' security role. Update the Configuration Manager security roles of the user, and add that role, before trying this feature again.", Environment.UserDomainName, Environment.UserName));
                    error |= PermissionsError.SCCMAdminCheckFailed;
                }
            }

            return error;
        }
    }
}
