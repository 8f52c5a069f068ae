/*
 * Common TLS profile settings: the profile name, the RCS address, whether it is remote, and an
 * optional username and password.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public class BaseTlsProfileData {
        public string ProfileName { get; set; }
        public bool IsRemote { get; set; }
        public bool HasCredentials { get; set; }
        public string Username { get; set; }
        public SecureString Password { get; set; }
        public string RcsAddress { get; set; }
    }
}
