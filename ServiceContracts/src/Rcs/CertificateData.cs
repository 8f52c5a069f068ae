using System.Security;

namespace ServiceContracts.Rcs {
    // the purpose of this certificate data struct is to reduce member
    // functions having all of these arguments when add, view and validate cert are used
    public struct CertificateData {
        public string CertFilePath { get; set; }
        public string TempCertFolderPath { get; set; }
        public string RcsUserName { get; set; }
        public string RcsDomainName { get; set; }
        public SecureString SecureRcsPassword { get; set; }
    }
}
