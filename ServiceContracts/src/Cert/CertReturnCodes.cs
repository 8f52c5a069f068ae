/*
 * Result codes for certificate calls; Ok and OperationSucceeded alias Success, and NotOk aliases
 * Error.
 */
namespace ServiceContracts.Cert {
    public enum CertReturnCodes {
        Success,
        Error,
        NotImplemented,
        AlreadyExists,
        DoesNotExist,
        Ok = Success,
        OperationSucceeded = Success,
        NotOk = Error
    }
}
