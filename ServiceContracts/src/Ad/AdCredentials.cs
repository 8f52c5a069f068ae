/*
 * Holds a user name and a SecureString password that the AD service methods take as optional
 * credentials.
 */
using System.Security;

namespace ServiceContracts.Ad {
    public sealed class AdCredentials {
        public AdCredentials(string username, SecureString securePassword) {
            UserName = username;
            SecurePassword = securePassword;
        }

        public string UserName { get; set; }
        public SecureString SecurePassword { get; set; }
    }
}
