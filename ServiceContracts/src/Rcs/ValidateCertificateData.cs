/*
 * Identifies a certificate by hash for validation, with RCS credentials and a log file path.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public struct ValidateCertificateData {
        public string CertificateHash { get; set; }
        public string RcsUserName { get; set; }
        public SecureString RcsPassword { get; set; }
        public string LogFilePath { get; set; }
    }
}
