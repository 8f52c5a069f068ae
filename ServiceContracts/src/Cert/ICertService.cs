/*
 * Contract for creating certificate templates, listing enrollment CAs, generating CSRs and
 * checking or deleting private key containers; results come back as CertReturnCodes, with data in
 * out parameters.
 */
using System.Collections.Generic;

namespace ServiceContracts.Cert {
    public interface ICertService {
        CertReturnCodes CreateWebServerCertificateTemplate(WebServerCertificateData certWebServerData);

        CertReturnCodes GetEnrollmentCertificationAuthorities(out List<CertificationAuthority> certificationAuthoritiesList);

        CertReturnCodes DoesPrivateKeyExist(string containerName, out bool privateKeyExists);

        CertReturnCodes CreateCSR(CertificateSigningRequestData csrData, out string requestString);

        CertReturnCodes DeletePrivateKey(string containerName);
    }
}
