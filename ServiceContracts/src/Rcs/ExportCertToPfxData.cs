/*
 * Source certificate path, target PFX path, and the password protecting the PFX.
 */
using System.Security;

namespace ServiceContracts.Rcs {
    public class ExportCertToPfxData {
        public string CertFilePath { get; set; }
        public string PfxFilePath { get; set; }
        public SecureString PfxPassword { get; set; }
    }
}
