/*
 * A smaller set than the installer data: RCS account, password, installer path, and optional
 * installer logging for an upgrade.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public struct IntelSCSUpgradeData {
        public string RcsDomainAndUserName { get; set; }
        public SecureString RcsPassword { get; set; }
        public string IntelSCSInstallerFilePath { get; set; }
        public string IntelSCSInstallerLogFilePath { get; set; }
        public bool ShouldLogInstaller { get; set; }
    }
}
