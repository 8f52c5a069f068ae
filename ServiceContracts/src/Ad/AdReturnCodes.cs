/*
 * Result codes for AD calls; two extra names alias Success and Error.
 */
namespace ServiceContracts.Ad {
    public enum AdReturnCodes {
        Success,
        Error,
        NotImplemented,
        OperationSucceeded = Success,
        AdAccessError = Error,
    }
}
