/*
 * RCS credentials and a log file path for viewing certificates.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public struct ViewCertificateData {
        public string RcsUserName { get; set; }
        public SecureString RcsPassword { get; set; }
        public string LogFilePath { get; set; }
    }
}
