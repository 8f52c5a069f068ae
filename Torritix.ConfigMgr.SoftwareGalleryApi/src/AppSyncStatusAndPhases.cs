using ServiceContracts.Sccm;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    /// <summary>
    /// The status of an application sync
    /// </summary>
    public enum AppSyncStatus
    {
        /// <summary>
        /// Same member order as AppImportStatus. Running is the default value.
        /// </summary>
        Running,
        Success,
        Failure,
        Unknown,
        /// <summary>
        /// The whole sync failed, reported once when it ends; Failure is one application's step.
        /// </summary>
        Error,
        OK = Success
    };

    /// <summary>
    /// The phases of an application sync
    /// </summary>
    public enum AppSyncPhases
    {
        /// <summary>
        /// Unknown is the default value until a sync reports progress.
        /// </summary>
        Unknown,
        Updating,
        Complete,
        Processing = Updating,
        Completing = Complete,
        Completed = Complete
    };
}
