using System.Security;

namespace ServiceContracts.Sccm {
    /// <summary>
    /// A hardware-inventory MOF file and the site server it is imported into or removed from.
    /// </summary>
    public struct MofFileData {
        public string MofFile { get; set; }
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }
        public string SiteCode { get; set; }
    }
}
