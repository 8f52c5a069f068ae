/*
 * Kinds of AD path; Machine is an alias with the same value as Computer.
 */
namespace ServiceContracts.Ad {
    public enum AdPathType {
        Domain,
        Computer,
        Machine = Computer,
    }
}
