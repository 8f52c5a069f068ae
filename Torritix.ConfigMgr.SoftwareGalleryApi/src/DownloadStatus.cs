namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    /// <summary>
    /// The status of a download
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Running is the default value. There is no Unknown member.
        /// </summary>
        Running,
        Success,
        Failure,
        Pending = Running,
        Completed = Success,
        Failed = Failure,
        Error = Failure
    };
}
