/*
 * Loads the Software Gallery catalog through the shared SoftwareGalleryService instance and
 * reports progress through the DownloadStatusChanged and DownloadError delegates. LoadCatalog
 * reports Running first. It then builds a proxy and credentials from the action page's proxy
 * settings and reports Completed or Error from the service's return code. The SetDownload methods
 * set three flags that callers read, and SetDownloadCanceled also reports Error. Neither delegate
 * is checked for null, so both must be assigned before LoadCatalog or SetDownloadCanceled runs.
 */
using System.Threading;
using Torritix.CommonFramework.FileSystem;
using Torritix.CommonFramework.Logging;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using ServiceContracts.Sccm;
using System.Net;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages.Components
{
    internal class DownloadPanel
    {
        internal bool IsDownloading { get; private set; }

        internal bool IsDownloadCanceled { get; private set; }

        internal bool IsCatalogPopulated { get; private set; }

        /// <summary>
        /// Receives Running and then Completed or Error from LoadCatalog, and Error from
        /// SetDownloadCanceled.
        /// </summary>
        internal DownloadCallback DownloadStatusChanged;
        
        internal DownloadErrorCallback DownloadError;

        internal void LoadCatalog(CancellationToken cancellationToken, ActionPageData actionPageData)
        {
            Log.Write(LogLevelEnum.DEBUG, "DP-LCA01", "Starting to load the catalog.");

            try
            {
                Log.Write(LogLevelEnum.DEBUG, "DP-LCA02", "Setting download status to running.");
                DownloadStatusChanged(new Download(DownloadStatus.Running));

                // Cancellation is checked only once, after Running has been reported; the
                // OperationCanceledException is not caught here, so it reaches the caller and the
                // last status the handler saw stays Running.
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }

                SccmReturnCodes sccmReturnCodes;

                // Proxy without authentication: the proxy bypasses local addresses (second
                // argument true) and the service receives the current user's default credentials.
                if (!string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyAddress) && !actionPageData.ProxySettings.UseAuthentication)
                {
                    sccmReturnCodes = SoftwareGalleryService.Instance.PopulateCatalog(null, 
                                                                                      new WebProxy(actionPageData.ProxySettings.ProxyAddress, 
                                                                                                   true, 
                                                                                                   null, 
                                                                                                   actionPageData.ProxySettings.ProxyUserCredentials), 
                                                                                      CredentialCache.DefaultCredentials);
                }
                else if(!string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyAddress) && !string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyUser) && actionPageData.ProxySettings.ProxyUserPassword != null && actionPageData.ProxySettings.ProxyUserPassword.Length > 0)
                {
                    // Reached when a proxy address, a user name and a non-empty password are all
                    // present; local addresses go through the proxy too (bypass false), and a
                    // NetworkCredential is built from that user and password.
                    sccmReturnCodes = SoftwareGalleryService.Instance.PopulateCatalog(null, 
                                                                                      new WebProxy(actionPageData.ProxySettings.ProxyAddress, 
                                                                                                   false, 
                                                                                                   null, 
                                                                                                   actionPageData.ProxySettings.ProxyUserCredentials), 
                                                                                      new NetworkCredential(actionPageData.ProxySettings.ProxyUser, 
                                                                                                            actionPageData.ProxySettings.ProxyUserPassword));
                }
                else
                {
                    // Covers no proxy address, and authentication turned on without a user or
                    // password; the catalog is then populated with no proxy and no credentials.
                    sccmReturnCodes = SoftwareGalleryService.Instance.PopulateCatalog(null, null, null);
                }

                // Any return code other than OK becomes Error; only OK gives Completed.
                DownloadStatus status = sccmReturnCodes != SccmReturnCodes.OK 
                                            ? DownloadStatus.Error
                                            : DownloadStatus.Completed;

                DownloadStatusChanged(new Download(status));
            }
            catch (DownloadCatalogFailedException e)
            {
                // Only DownloadCatalogFailedException is handled; this path reports through
                // DownloadError and sends no further status, while other exceptions propagate.
                Log.Write(LogLevelEnum.WARNING, e, "DP-LCA03");
                DownloadError(e);
            }
        }
        
        /// <summary>
        /// Clears the downloading and populated flags, then tells the status handler Error, so a
        /// cancel looks like a failed download to it.
        /// </summary>
        internal void SetDownloadCanceled()
        {
            Log.Write(LogLevelEnum.DEBUG, "DP-SDE01", "Setting state for canceled download.");
            IsDownloading = false;
            IsCatalogPopulated = false;
            IsDownloadCanceled = true;
            
            Download resultArgs = new Download(DownloadStatus.Error);
            DownloadStatusChanged(resultArgs);
        }

        /// <summary>
        /// Resets the populated and canceled flags so a new attempt starts without the previous
        /// result.
        /// </summary>
        public void SetDownloadStarted()
        {
            Log.Write(LogLevelEnum.DEBUG, "DP-SDSt01", "Initializing state to start downloading.");
            IsDownloading = true;
            IsCatalogPopulated = false;
            IsDownloadCanceled = false;
        }

        public void SetDownloadSuccess()
        {
            Log.Write(LogLevelEnum.DEBUG, "DP-SDSu01", "Setting state for successful download.");
            IsDownloading = false;
            IsCatalogPopulated = true;
            IsDownloadCanceled = false;
        }

        /// <summary>
        /// True only when the service's directory cleanup returns OK; any other code gives false.
        /// </summary>
        internal bool IsSandboxDirectoryCleaned()
        {
            var result = SoftwareGalleryService.Instance.CleanupDownloadDirectory();
            return result == SccmReturnCodes.OK;
        }
    }
}
