/*
 * One enrollment CA, named by its DNS host name and cn.
 */
namespace ServiceContracts.Cert {
    public struct CertificationAuthority {
        public string dNSHostName { get; set; }
        public string cn { get; set; }
    }
}
