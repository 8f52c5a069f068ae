/*
 * Inputs for a certificate signing request: the private key container name plus subject fields
 * such as common name and country.
 */
namespace ServiceContracts.Cert {
    public struct CertificateSigningRequestData {
        public string PrivateKeyContainerName { get; set; }
        public string CommonName { get; set; }
        public string OrganizationName { get; set; }
        public string Locality { get; set; }
        public string StateProvince { get; set; }
        public string CountryCode { get; set; }
    }
}
