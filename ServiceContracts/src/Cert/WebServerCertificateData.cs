/*
 * Settings for creating a web server certificate template, plus a wait in milliseconds and a retry
 * count for adding it.
 */
namespace ServiceContracts.Cert {
    public struct WebServerCertificateData {
        public string CertificateAuthorityName { get; set; }
        public string CertificateTemplateName { get; set; }
        public string CertificateTemplateDisplayName { get; set; }
        public string DomainName { get; set; }
        public string AMTAdminsSecurityGroupName { get; set; }
        public int AddTemplateWaitInMS { get; set; }
        public int AddTemplateRetries { get; set; }
    }
}
