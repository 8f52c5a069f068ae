/*
 * Holds one domain-qualified RCS account name for the permissions step.
 */
namespace ServiceContracts.Rcs {
    public struct AddRcsPermissionsData {
        public string RcsDomainAndUserName { get; set; }
    }
}
