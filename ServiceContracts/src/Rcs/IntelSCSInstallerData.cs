/*
 * Inputs for installing Intel SCS: the RCS account and password, installer and database tool
 * paths, the storage key file and passkey, and optional installer logging.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public struct IntelSCSInstallerData {
        public string RcsDomainAndUserName { get; set; }
        public SecureString RcsPassword { get; set; }
        public string IntelSCSInstallerFilePath { get; set; }
        public string IntelDatabaseToolFilePath { get; set; }
        public string RcsStorageKeyFilePath { get; set; }
        public SecureString SecurePasskey { get; set; }
        public string IntelSCSInstallerLogFilePath { get; set; }
        public bool ShouldLogInstaller { get; set; }
    }
}
