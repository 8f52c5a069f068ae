/*
 * Result codes for firewall calls; SUCCESS and ERROR alias Success and Error.
 */
namespace ServiceContracts.Firewall {
    public enum FirewallReturnCodes {
        Success,
        Error,
        NotImplemented,
        Ruledoesnotexist,
        SUCCESS = Success,
        ERROR = Error
    }
}
