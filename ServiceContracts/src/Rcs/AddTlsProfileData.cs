/*
 * Extends the base TLS profile settings with what adding a profile needs: CA and template names,
 * passwords, an AD OU, file paths, and whether to capture the profile XML.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public class AddTlsProfileData : BaseTlsProfileData {
        public string UsernameForKerberosSid { get; set; }

        public string XmlTlsFilePath { get; set; }
        public string CertificationAuthorityName { get; set; }
        public string CertificateTemplateName { get; set; }
        public SecureString MEbxPassword { get; set; }
        public SecureString AdminPassword { get; set; }
        public string ADOU { get; set; }
        public string UpdatedRcsTlsProfileFilePath { get; set; }
        public bool ShouldCaptureRcsProfileXml { get; set; }
    }
}
