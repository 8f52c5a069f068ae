namespace RcsServices
{
    using ServiceContracts.Rcs;
    using System.Collections.Generic;

    /// <summary>
    /// Provides methods for managing access control on RCS namespaces.
    /// </summary>
    public interface ISecurityService
    {
        /// <summary>
        /// Adds a given user to specified RCS namespaces
        /// </summary>
        /// <param name="user">Domain or local windows user account.</param>
        /// <param name="rcsNamespaces">A list containing RCS namespaces.</param>
        /// <param name="addUser">Whether to add or remove namespaces for the user</param>
        /// <returns>Success or necessary error codes</returns>
        RcsReturnCodes AddToOrRemoveFromRcsNamespaces(string user, List<string> rcsNamespaces, bool addUser);

        /// <summary>
        /// Validates the RCS permissions added or removed.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="rcsNamespaces">The RCS namespaces.</param>
        /// <param name="added">if set to <c>true</c> [added].</param>
        /// <returns>Validation result code</returns>
        RcsReturnCodes ValidateRcsPermissionsAddedOrRemoved(string user, List<string> rcsNamespaces, bool added);
    }
}
