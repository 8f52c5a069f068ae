/*
 * Carries the OU, host, domain and user that an OU permission change applies to, plus the rights,
 * allow or deny type, and inheritance to apply.
 */
using System.DirectoryServices;
using System.Security.AccessControl;

namespace ServiceContracts.Ad {
    public class AdUserPermissionsData {
        public string OUName { get; set; }
        public string HostName { get; set; }
        public string DomainName { get; set; }
        public string UserName { get; set; }
        public ActiveDirectoryRights ActiveDirectoryRights { get; set; }
        public AccessControlType AccessControlType { get; set; }
        public ActiveDirectorySecurityInheritance ActiveDirectorySecurityInheritance { get; set; }

        /// <summary>
        /// Defaults to full control inherited by all descendants; AccessControlType keeps the
        /// enum's zero value, Allow.
        /// </summary>
        public AdUserPermissionsData() {
            ActiveDirectoryRights = ActiveDirectoryRights.GenericAll;
            ActiveDirectorySecurityInheritance = ActiveDirectorySecurityInheritance.All;
        }
    }
}
