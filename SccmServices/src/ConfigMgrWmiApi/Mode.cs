/*
 * Members run from 1 to 7; 0, the enum's default, has no name.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum Mode
    {
        ReplicationMaintenance = 1,
        RecoveryInProgress,
        UpgradeInProgress,
        EvaluationHasExpired,
        SiteExpansionInProgress,
        PrimarySiteNotUpgraded,
        SecondarySiteNotUpgraded
    }
}
