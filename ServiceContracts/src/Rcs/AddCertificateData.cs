/*
 * Inputs for adding a certificate file with its password using RCS credentials, plus log paths for
 * the add and validate steps.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public struct AddCertificateData {
        public string CertFilePath { get; set; }
        public SecureString CertPassword { get; set; }
        public string RcsUserName { get; set; }
        public SecureString RcsPassword { get; set; }
        public string CertAddLogFilePath { get; set; }
        public string CertValidateLogFilePath { get; set; }
    }
}
