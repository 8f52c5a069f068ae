/*
 * TCP and UDP carry their IP protocol numbers, 6 and 17.
 */
namespace ServiceContracts.Firewall {
    public enum Protocol {
        TCP = 6,
        UDP = 17,
        UNKNOWN = 255
    }
}
