namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    /// <summary>
    /// The status of an application import
    /// </summary>
    public enum AppImportStatus
    {
        /// <summary>
        /// Running is listed first, so as the default value a new import reads as running.
        /// </summary>
        Running,
        Success,
        Failure,
        Unknown,
        /// <summary>
        /// The whole import failed, reported once when it ends; Failure is one application's step.
        /// </summary>
        Error,
        OK = Success,
        FAILURE = Failure
    };

    /// <summary>
    /// The phases of an application import
    /// </summary>
    public enum AppImportPhases
    {
        /// <summary>
        /// Unknown is the default value. Starting is last, so the numeric order does not follow the
        /// order in which phases run.
        /// </summary>
        Unknown,
        Downloading,
        ExtractingFiles,
        Copying,
        Creating,
        Importing,
        Distributing,
        Complete,
        Starting,
        Completed = Complete
    };
}
