/*
 * Runs application import and sync through SoftwareGalleryService and keeps a list of timestamped
 * progress messages in a BindingSource for a grid. CreateApplications and SyncApplications check
 * their input and cancellation first. They then attach the page's status handler to the service's
 * callback, call the service, and report a Completed phase with Success or Error to that handler.
 * Import also picks a proxy and credentials from the action page's proxy settings.
 * AddToStatusPageDataSource moves to Owner's thread when needed and places each new entry first.
 * StatusPageData doubles as a comparer that treats entries with the same Message as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torritix.CommonFramework.Application;
using Torritix.CommonFramework.FileSystem;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Properties;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using ServiceContracts.Sccm;
using System.Windows.Forms;
using System.Net;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    internal class StatusPage
    {
        /// <summary>
        /// Bound controls are notified of list changes; AddToStatusPageDataSource replaces
        /// DataSource with a rebuilt list on each call.
        /// </summary>
        internal BindingSource StatusPageDataSource { get; } = new BindingSource
        {
            RaiseListChangedEvents = true,
            AllowNew = true
        };

        internal StatusPageData Data { get; } = new StatusPageData();

        /// <summary>
        /// The form whose grid shows StatusPageDataSource. Entries that the worker thread adds are
        /// added on the form's thread, as the grid's updates must be.
        /// </summary>
        internal Control Owner { get; set; }

        /// <summary>
        /// Callback delegate for receiving realtime updates from Software Gallery.
        /// </summary>
        internal ApplicationImportCallback ApplicationImportStatusChanged;
        internal ApplicationImportErrorCallback ApplicationImportError;
        /// <summary>
        /// Invoked without a null check by UpdateApplicationSyncStatus, so it must be set before
        /// SyncApplications reaches its completion report.
        /// </summary>
        internal ApplicationSyncCallback ApplicationSyncStatusChanged;
        internal ApplicationSyncErrorCallback ApplicationSyncError;

        /// <summary>
        /// This class only ever sets it to true, through SetIsProcessing.
        /// </summary>
        internal bool IsProcessing { get; private set; }

        internal void SetIsProcessing()
        {
            IsProcessing = true;
        }

        /// <summary>
        /// Proxy method that exposes a public import method to the UI.
        /// </summary>
        internal void CreateApplications(CancellationToken cancellationToken,
                                         List<Guid> applicationIds,
                                         List<string> distributionPoints,
                                         string destinationPath,
                                         ActionPageData actionPageData)
        {
            // A null or empty list returns before any service call, so no status is reported and
            // no message is added.
            if (applicationIds == null || !applicationIds.Any())
            {
                Log.Write(LogLevelEnum.WARNING, "SP-CAA01", "There are no applications to create.");
                return;
            }

            // A blank destination is only logged; the import still goes ahead with that path.
            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                Log.Write(LogLevelEnum.WARNING, "SP-CAA02", "The distribution destination has not been set.");
            }

            // Checked once before the service call; the OperationCanceledException propagates to
            // the caller.
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Worked case: on the first call StatusCallback is null, Remove returns null and
            // Combine yields just the handler; on a later call Remove strips it and Combine
            // re-adds it, so it still fires once per status.
            if (ApplicationImportStatusChanged != null)
            {
                // The handler is removed from the service's existing callback before being
                // appended, so it is registered only once across calls.
                SoftwareGalleryService.Instance.StatusCallback = (ApplicationImportCallback)Delegate.Combine(Delegate.Remove(SoftwareGalleryService.Instance.StatusCallback, ApplicationImportStatusChanged), ApplicationImportStatusChanged);
            }

            SccmReturnCodes sccmReturnCodes;

            // Unlike catalog loading, this case also needs an empty user name; with an address and
            // user set, authentication off and no password, neither proxy branch matches and the
            // import runs with no proxy.
            if (!string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyAddress) &&
                string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyUser) &&
                !actionPageData.ProxySettings.UseAuthentication)
            {
                //create imports with default credentials to proxy
                sccmReturnCodes = SoftwareGalleryService.Instance.CreateApplications(applicationIds, 
                                                                                     distributionPoints, 
                                                                                     destinationPath, 
                                                                                     new WebProxy(actionPageData.ProxySettings.ProxyAddress, 
                                                                                                  true, 
                                                                                                  null, 
                                                                                                  actionPageData.ProxySettings.ProxyUserCredentials), 
                                                                                     CredentialCache.DefaultCredentials);
            }
            else if (!string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyAddress) && 
                     !string.IsNullOrEmpty(actionPageData.ProxySettings.ProxyUser) &&
                     actionPageData.ProxySettings.ProxyUserPassword != null && actionPageData.ProxySettings.ProxyUserPassword.Length > 0)
            {
                // Does not test UseAuthentication: any address with a user and non-empty password
                // uses the proxy for local addresses too and passes a NetworkCredential.
                sccmReturnCodes = SoftwareGalleryService.Instance.CreateApplications(applicationIds, 
                                                                                     distributionPoints, 
                                                                                     destinationPath, 
                                                                                     new WebProxy(actionPageData.ProxySettings.ProxyAddress, 
                                                                                                  false, 
                                                                                                  null, 
                                                                                                  actionPageData.ProxySettings.ProxyUserCredentials), 
                                                                                     new NetworkCredential(actionPageData.ProxySettings.ProxyUser, 
                                                                                                           actionPageData.ProxySettings.ProxyUserPassword));
            }
            else
            {
                //No credentials to proxy
                sccmReturnCodes = SoftwareGalleryService.Instance.CreateApplications(applicationIds, 
                                                                                     distributionPoints, 
                                                                                     destinationPath, 
                                                                                     null, 
                                                                                     null);
            }

            // Any code other than OK maps to Error.
            AppImportStatus status = sccmReturnCodes != SccmReturnCodes.OK 
                                         ? AppImportStatus.Error 
                                         : AppImportStatus.Success;

            ApplicationImportData info = new ApplicationImportData
            {
                Phase = AppImportPhases.Completed,
                Status = status
            };

            // Both messages are added around the status report; because each new entry goes first,
            // "End time of Software Gallery." ends up listed above "Software Gallery has
            // completed."
            AddToStatusPageDataSource(new StatusPageData
            {
                DateTime = DateTime.Now,
                Message = "Software Gallery has completed."
            });
            
            // Invokes ApplicationImportStatusChanged if a handler was assigned.
            UpdateApplicationImportStatus(info);
            AddToStatusPageDataSource(new StatusPageData
            {
                DateTime = DateTime.Now,
                Message = "End time of Software Gallery."
            });
        }

        internal void AddToStatusPageDataSource(StatusPageData statusPageData)
        {
            // From a worker thread the method re-runs itself on Owner's thread through a blocking
            // Invoke and returns; with Owner null it updates on the calling thread.
            if (Owner != null && Owner.InvokeRequired)
            {
                Owner.Invoke(new Action<StatusPageData>(AddToStatusPageDataSource), new object[] { statusPageData });
                return;
            }

            // The new entry leads and existing entries follow, so the list is newest first:
            // existing [B, A] plus C becomes [C, B, A].
            List<StatusPageData> statusPageDataList = new List<StatusPageData> { statusPageData };

            if (StatusPageDataSource != null)
            {
                // Existing entries are carried over only when the current list holds
                // StatusPageData items and is not empty.
                if (StatusPageDataSource.List is IList<StatusPageData> list && list.Count > 0)
                {
                    statusPageDataList = statusPageDataList.Concat(list as List<StatusPageData>).ToList();
                }

                StatusPageDataSource.DataSource = statusPageDataList;
            }
        }

        /// <summary>
        /// Wraps the data in an ApplicationImport before handing it to the handler.
        /// </summary>
        internal void UpdateApplicationImportStatus(ApplicationImportData importData)
        {
            ApplicationImport info = new ApplicationImport(importData);
            // Does nothing if ApplicationImportStatusChanged is null.
            ApplicationImportStatusChanged?.Invoke(info);
        }

        /// <summary>
        /// Calls the handler directly, so a null ApplicationSyncStatusChanged throws
        /// NullReferenceException.
        /// </summary>
        internal void UpdateApplicationSyncStatus(ApplicationSyncData importData)
        {
            ApplicationSync info = new ApplicationSync(importData);
            ApplicationSyncStatusChanged(info);
        }

        /// <summary>
        /// Proxy method that exposes a public sync method to the UI.
        /// </summary>
        internal void SyncApplications(CancellationToken cancellationToken, List<Guid> applicationIds)
        {
            // Same early return as import: no service call and no status report for a null or
            // empty list.
            if (applicationIds == null || !applicationIds.Any())
            {
                Log.Write(LogLevelEnum.WARNING, "SP-SAA01", "There are no applications to sync.");
                return;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            if (ApplicationSyncStatusChanged != null)
            {
                // Same as the import path: the handler is removed before being appended, so it is
                // registered in SyncStatusCallback only once.
                SoftwareGalleryService.Instance.SyncStatusCallback = (ApplicationSyncCallback)Delegate.Combine(Delegate.Remove(SoftwareGalleryService.Instance.SyncStatusCallback, ApplicationSyncStatusChanged), ApplicationSyncStatusChanged);
            }

            SccmReturnCodes sccmReturnCodes;

            // Sync takes no proxy settings, and unlike import it adds no messages to the status
            // list.
            sccmReturnCodes = SoftwareGalleryService.Instance.SyncApplications(applicationIds);

            AppSyncStatus status = (sccmReturnCodes != SccmReturnCodes.OK)
                                       ? AppSyncStatus.Error
                                       : AppSyncStatus.Success;

            ApplicationSyncData syncData = new ApplicationSyncData
            {
                Phase = AppSyncPhases.Completed,
                Status = status
            };

            UpdateApplicationSyncStatus(syncData);

        }
    }

    /// <summary>
    /// Equality and hashing look only at Message, so two entries with the same text but different
    /// times count as the same.
    /// </summary>
    public class StatusPageData : IEqualityComparer<StatusPageData>
    {
        #region Constructors

        /// <summary>
        /// Defaults to the creation time and an empty message, so a fresh entry can be hashed
        /// without a null Message.
        /// </summary>
        public StatusPageData()
        {
            DateTime = DateTime.Now;
            Message = string.Empty;
        }

        #endregion

        #region Properties

        public DateTime DateTime { get; set; }

        public string Message { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both arguments must be non-null, so two nulls compare unequal; Messages are compared
        /// ordinally, and DateTime is ignored.
        /// </summary>
        public bool Equals(StatusPageData statusPageDataX, StatusPageData statusPageDataY)
        {
            return statusPageDataY != null && statusPageDataX != null && (statusPageDataX.Message == statusPageDataY.Message);
        }

        /// <summary>
        /// A null argument is logged and raises ArgumentNullException; otherwise the hash comes
        /// from Message alone, matching Equals.
        /// </summary>
        public int GetHashCode(StatusPageData statusPageData)
        {
            if (statusPageData == null)
            {
                string exceptionMessage = "Warning: Failed to GetHashCode for StatusPageData due to null reference: statusPageData.";
                Log.Write(LogLevelEnum.WARNING, "SP-GHC01", exceptionMessage);
                throw new ArgumentNullException(exceptionMessage);
            }
            return statusPageData.Message.GetHashCode();
        }
        #endregion
    }
}
