namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    #region Delegates
    /// <summary>
    /// Provides status change notification for application import tasks
    /// </summary>
    /// <param name="importObject">The importObject that has changed</param>
    public delegate void ApplicationImportCallback(ApplicationImport importObject);

    /// <summary>
    /// Receives the exception for a failed import, separately from the status callback.
    /// </summary>
    public delegate void ApplicationImportErrorCallback(ApplicationImportException exception);

    /// <summary>
    /// Provides status change notification for application sync task
    /// </summary>
    /// <param name="syncObject">The syncObject that has changed</param>
    public delegate void ApplicationSyncCallback(ApplicationSync syncObject);

    /// <summary>
    /// Receives the exception for a failed sync, separately from the sync status callback.
    /// </summary>
    public delegate void ApplicationSyncErrorCallback(ApplicationSyncException exception);

    /// <summary>
    /// Provides status change for downloading
    /// </summary>
    public delegate void DownloadCallback(Download download);

    /// <summary>
    /// Receives the error when a catalog download fails.
    /// </summary>
    public delegate void DownloadErrorCallback(DownloadCatalogFailedException error);
    #endregion
}
