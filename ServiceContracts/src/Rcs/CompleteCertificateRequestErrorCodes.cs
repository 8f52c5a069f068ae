/*
 * Both chain names alias CertificateChainError; NoError is 2, so a default-initialized value reads
 * as GeneralError.
 */
namespace ServiceContracts.Rcs {
    public enum CompleteCertificateRequestErrorCodes {
        GeneralError,
        CertificateChainError,
        BrokenCertificateChain = CertificateChainError,
        NoValidCertificateChain = CertificateChainError,
        NoError
    }
}
