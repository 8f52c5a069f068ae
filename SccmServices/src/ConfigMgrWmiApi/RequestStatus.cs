namespace SccmServices.ConfigMgrWmiApi
{
    /// <summary>
    ///     SystemRoleDefinition status
    /// </summary>
    internal enum RequestStatus
    {
        /// <summary>
        /// Values start at 1001 and must match the server's codes exactly, so they cannot be
        /// renumbered.
        /// </summary>
        SecRequestCreate    = 1001, // SECREQ_CREATE
        SecRequestCreateCd  = 1002, // SECREQ_CREATE_CD
        SecCreationStarted  = 1003, // SECREQ_CREATION_STARTED
        SecRequestUpgrade   = 1004, // SECREQ_UPGRADE
        SecRequestUpgradeCd = 1005, // SECREQ_UPGRADE_CD
        SecUpgradeStarted   = 1006, // SECREQ_UPGRADE_STARTED
        SecRequestDeinstall = 1007, // SECREQ_DEINSTALL
        SecDeinstallStarted = 1008 // SECREQ_DEINSTALL_STARTED
    }
}
