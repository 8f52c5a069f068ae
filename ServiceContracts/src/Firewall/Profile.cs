/*
 * Bit flags for firewall profiles; All is 7, the OR of Domain 1, Private 2 and Public 4.
 */
namespace ServiceContracts.Firewall {
    public enum Profile {
        Domain = 1,
        Public = 4,
        Private = 2,
        All = 1 + 4 + 2
    }
}
