using System.Security.Principal;

namespace Torritix.CommonFramework.Security
{
    /// <summary>
    /// This class provides application rights validation functions
    /// </summary>
    public static class UserPrivileges
    {
        /// <summary>
        /// Checks if the logged on user on the system has local administrator privileges
        /// </summary>
        /// <returns>true if user privilege of "Administrator" is detected</returns>
        /// <returns>false if user privilege "Administrator" is not detected. </returns>
        public static bool IsLocalAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
