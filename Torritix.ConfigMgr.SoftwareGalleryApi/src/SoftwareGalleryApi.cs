/*
 * Implements ISoftwareGalleryApi as a facade over a catalog manager, an application manager, a
 * ConfigMgr repository, a temp directory manager and a registry helper, turning their results and
 * selected exceptions into SccmReturnCodes with log entries. The catalog loaded by PopulateCatalog
 * is the state shared by the other operations: CreateApplications refuses to run without it, and
 * SyncApplications and the Get methods read from it. CreateApplications takes each selected app
 * through download, copy, creation, folder placement and optional distribution, reporting each
 * phase to StatusCallback as ApplicationImport objects. SyncApplications retires superseded
 * packages, links them to their superseder and sets each app's retired state, reporting to
 * SyncStatusCallback. The remaining public methods are thin wrappers that add null checks and
 * logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Torritix.CommonFramework.Logging;
using Torritix.ConfigMgr.SoftwareGalleryApi.Domains;
using Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog;
using ServiceContracts.Sccm;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class SoftwareGalleryApi: ISoftwareGalleryApi
    {
        /// <summary>
        /// Holds the catalog for this instance, so PopulateCatalog must succeed on the same object
        /// before the catalog-dependent methods are used.
        /// </summary>
        private readonly ApplicationCatalogManager _catalogManager = new ApplicationCatalogManager();
        /// <summary>
        /// Each instance creates its own helpers; none are injected or shared with other
        /// SoftwareGalleryApi objects.
        /// </summary>
        private readonly ApplicationManager _applicationManager = new ApplicationManager();
        private readonly ConfigMgrRepository _configMgrRepository = new ConfigMgrRepository();
        private readonly TempDirectoryManager _tempDirectoryManager = new TempDirectoryManager();
        private readonly SoftwareGalleryRegistry _registry = new SoftwareGalleryRegistry();

        /// <summary>
        /// Receives progress updates while applications are
        /// created in CreateApplications.
        /// </summary>
        public ApplicationImportCallback StatusCallback { get; set; }

        /// <summary>
        /// Receives progress updates while applications are
        /// synced in SyncApplications.
        /// </summary>
        public ApplicationSyncCallback SyncStatusCallback { get; set; }

        /// <summary>
        /// The name of the parent folder we use in ConfigMgr
        /// for anything we create.
        /// </summary>
        private const string ApplicationsSubfolder = "Torritix Software Gallery Applications";

        /// <summary>
        /// The name of the subfolder under the UNC share
        /// where application content is stored.
        /// </summary>
        private const string ApplicationsLocationSubfolder = "SoftwareGallery";

        /// <summary>
        /// Tells whether the folder 'Torritix Software Gallery Applications'
        /// exists in ConfigMgr under
        /// \Applications
        /// </summary>
        /// <returns>
        /// True         if the Torritix Software Gallery Applications folder exists.
        /// False        if it does not exist.
        /// </returns>
        public bool DoesApplicationFolderExist()
        {
            // Checks only the root folder with the fixed subfolder name, which is the same name
            // CreateApplications files new apps under.
            return _configMgrRepository.DoesTypeRootFolderExists(ApplicationsSubfolder);
        }

        /// <summary>
        /// Imports the selected catalog apps one at a time. A failure at download, copy or create
        /// skips only that app. The method still returns SUCCESS once the loop ends, so the outcome
        /// for each app is visible only through StatusCallback and the log.
        /// </summary>
        public SccmReturnCodes CreateApplications(
            List<Guid> applicationIds,
            List<string> distributionPoints,
            string destinationPath,
            WebProxy proxy = null,
            ICredentials proxyCredentials = null)
        {
            // Requires a prior successful PopulateCatalog; without a loaded catalog, nothing is
            // attempted and no status is reported.
            if (!_catalogManager.IsCatalogLoaded)
            {
                Log.Write(LogLevelEnum.Error, "SGA-CA01", "Catalog is not initialized.");
                return SccmReturnCodes.FAILED;
            }

            // An empty list is rejected here; a null list makes Any throw ArgumentNullException
            // instead of returning FAILED.
            if (!applicationIds.Any())
            {
                Log.Write(LogLevelEnum.Error, "SGA-CA02", "No applications were selected.");
                return SccmReturnCodes.FAILED;
            }

            List<SystemsManagementCatalogApplication> applications = _catalogManager.GetApplications(applicationIds);

            // A null or empty lookup result fails the whole call before any status update is sent.
            if (applications == null || !applications.Any())
            {
                Log.Write(LogLevelEnum.Error, "SGA-CA03", "No selected applications are in the catalog.");
                return SccmReturnCodes.FAILED;
            }

            int appTotal = applications.Count;
            // appIndex is the 1-based position reported to callbacks. It advances with i in the
            // for header, so a continue still keeps the two aligned; with three apps, the
            // callbacks see 1, 2 and 3.
            int appIndex = 1;

            for (int i = 0; i < appTotal; i++, appIndex++)
            {
                // Reset from destinationPath on each pass, so the per-app suffix added below does
                // not pile up across iterations.
                string appDestinationPath = destinationPath;

                SystemsManagementCatalogApplication catalogApp = applications[i];

                string appName = catalogApp.LocalizedProperties.DisplayTitle;

                SoftwareGalleryApplication sgApp = new SoftwareGalleryApplication(catalogApp);
                // Copies the architecture worked out by SoftwareGalleryApplication onto the
                // catalog object, which is the object later handed to CreateApplication.
                catalogApp.LocalizedProperties.Architecture = sgApp.Architecture;
                StartApplicationRunningStatus(appIndex, appTotal, appName);

                DownloadApplicationRunningStatus(appIndex, appTotal, appName);

                string appLocalPath = null;

                // Only DownloadCatalogFailedException is handled; any other exception from the
                // download leaves CreateApplications and stops the remaining apps.
                try
                {
                    appLocalPath = _applicationManager.DownloadApplication(
                        catalogApp.InstallableItem.OriginFile.OriginUri,
                        proxy,
                        proxyCredentials);
                }
                catch (DownloadCatalogFailedException e)
                {
                    Log.Write(LogLevelEnum.Error, e, "SGA-CA04");
                    Log.Write(
                        LogLevelEnum.Error,
                        "SGA-CA04",
                        "Unable to download catalog for " + catalogApp.InstallableItem.OriginFile.OriginUri);
                    DownloadApplicationFailedStatus(appIndex, appTotal, appName);
                    // continue runs the for iterator, so both i and appIndex still move on to the
                    // next app.
                    continue;
                }

                // Content goes into a folder named after CommandLineInstallerData.Program without
                // its extension. For example, destinationPath \\host\share\SoftwareGallery and
                // Program setup.exe give \\host\share\SoftwareGallery\setup.
                appDestinationPath = appDestinationPath + @"\" +
                    Path.GetFileNameWithoutExtension(catalogApp.InstallableItem.CommandLineInstallerData.Program);

                CopyingApplicationRunningStatus(
                    appIndex,
                    appTotal,
                    appLocalPath,
                    appDestinationPath);

                // A null result from the copy counts as failure; it is reported with the
                // Downloading phase, and the app is skipped.
                if (_applicationManager.CopyApplicationFilesToDestinationPath(appDestinationPath, appLocalPath) == null)
                {
                    Log.Write(LogLevelEnum.Error, "SGA-CA05", "Unable to copy application files from : "
                        + appLocalPath + " to " + destinationPath);
                    DownloadApplicationFailedStatus(appIndex, appTotal, appName);
                    continue;
                }

                // Points the catalog entry at the copied folder, so CreateApplication receives the
                // destination as the origin directory; the log below records it as the content
                // location.
                catalogApp.InstallableItem.OriginFile.DirectoryPath = appDestinationPath;

                Log.Write(
                    LogLevelEnum.Error,
                    "SGA-CA06",
                    "Creating application with: Id " + catalogApp.InstallableItem.Id +
                    " , Title " + catalogApp.LocalizedProperties.Title + " , Content Location " +
                    catalogApp.InstallableItem.OriginFile.DirectoryPath);

                CreatingApplicationRunningStatus(
                    appIndex,
                    appTotal,
                    appName);

                // Only an explicit FAILED skips the app; any other return code goes on to folder
                // placement and distribution.
                if (_configMgrRepository.CreateApplication(catalogApp) == SccmReturnCodes.FAILED)
                {
                    CreateApplicationFailedStatus(appIndex, appTotal, appName);
                    Log.Write(
                        LogLevelEnum.Error,
                        "SGA-CA07",
                            "Failed creating application with: Id " + catalogApp.InstallableItem.Id +
                            " , Title " + catalogApp.LocalizedProperties.Title + ".");
                    continue;
                }

                // PackageId must be a GUID string; the Guid constructor throws on null or on a
                // malformed value, and nothing in this method catches that.
                Guid appId = new Guid(catalogApp.Properties.PackageId);

                // A failure to move the application into the folder is only
                // logged; the application itself was created, so we move on.
                if (_configMgrRepository.CreateApplicationFolderAndPutInApplication(
                        ApplicationsSubfolder,
                        appId) == SccmReturnCodes.FAILED)
                {
                    Log.Write(
                        LogLevelEnum.Error,
                        "SGA-CA08",
                            "Warning: Failed to move the application with an appId of \"" +
                            appId.ToString() +
                            "\" to a subfolder named \"Torritix Software Gallery " +
                            "Applications.\" The application will be left under the main \"Applications\" " +
                            "folder in ConfigMgr.");
                }

                // Distribution is optional, and a null or empty list skips it without any status
                // update. A distribution failure is reported and logged, but the loop continues.
                if (distributionPoints != null && distributionPoints.Count > 0)
                {
                    Log.Write(
                        LogLevelEnum.Error,
                        "SGA-CA09",
                        $"Distributing app with appId {appId}.");
                    DistributeApplicationStatus(appIndex, appTotal, appName);

                    if (_configMgrRepository.DistributeApplication(appId, distributionPoints) == SccmReturnCodes.FAILED)
                    {
                        DistributeApplicationFailedStatus(appIndex, appTotal, appName);
                        Log.Write(
                            LogLevelEnum.Error,
                            "SGA-CA10",
                            $"Failed while trying to distribute app with appId {appId}.");
                    }
                }
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// For each selected app, retires every superseded package and links it to this app, then
        /// retires or reinstates the app itself to match its catalog publication state. Failures
        /// are logged and reported per app without stopping the loop.
        /// </summary>
        public SccmReturnCodes SyncApplications(List<Guid> applicationIds)
        {
            // An empty list returns FAILED; a null list makes Any throw ArgumentNullException.
            if (!applicationIds.Any())
            {
                Log.Write(LogLevelEnum.Error, "SGA-SA01", "No applications were selected.");
                return SccmReturnCodes.FAILED;
            }

            List<SystemsManagementCatalogApplication> applications = _catalogManager.GetApplications(applicationIds);

            if (applications == null || !applications.Any())
            {
                Log.Write(LogLevelEnum.Error, "SGA-SA02", "No selected applications are in the catalog.");
                return SccmReturnCodes.FAILED;
            }

            int appTotal = applications.Count;
            // appCount tallies successful repository operations, not apps; it is used only to
            // choose between SUCCESS and FAILED at the end.
            int appCount = 0;

            for (int i = 0; i < appTotal; i++)
            {
                SystemsManagementCatalogApplication catalogApp = applications[i];

                SyncApplicationRunningStatus(i + 1, appTotal, catalogApp.LocalizedProperties.DisplayTitle);

                // Only the exact, case-sensitive string Retired maps to Retired; any other
                // publication state, including null, reinstates the app as Unretired.
                ApplicationPublicationState status = catalogApp.Properties.PublicationState ==
                                                     ApplicationPublicationState.Retired.ToString()
                    ? ApplicationPublicationState.Retired
                    : ApplicationPublicationState.Unretired;

                // Skipped when there is no superseded list or when its id array is empty.
                if (catalogApp.SupersededPackages != null && catalogApp.SupersededPackages.PackageId.Length != 0)
                {
                    int supersededPackageIdCount = catalogApp.SupersededPackages.PackageId.Length;

                    // Each superseded package is retired first; thanks to the else-if chain, the
                    // supersedence link is attempted only after that retire succeeds.
                    for (int j = 0; j < supersededPackageIdCount; j++)
                    {
                        // Retire Superseded App
                        if (_configMgrRepository.RetireReInstateApplication(
                                catalogApp.SupersededPackages.PackageId[j],
                                ApplicationPublicationState.Retired) == SccmReturnCodes.FAILED)
                        {
                            Log.Write(LogLevelEnum.Error, "SGA-SA03", "Retire superseded application failed for application id: " + catalogApp.SupersededPackages.PackageId[j]);
                            // A failure on one superseded package sends a Failure update for the
                            // current app. The loop still goes on to the next package and to the
                            // app's own state change, so one app can receive both Failure and
                            // Success updates.
                            SyncApplicationFailedStatus(i + 1, appTotal, catalogApp.LocalizedProperties.DisplayTitle);
                        }
                        // Supercede Superseded App
                        else if (_configMgrRepository.SupercededApplication(catalogApp.SupersededPackages.PackageId[j], catalogApp.Properties.PackageId) == SccmReturnCodes.FAILED)
                        {
                            Log.Write(LogLevelEnum.Error, "SGA-SA04", "Supercede application failed. Superseding application: " + catalogApp.LocalizedProperties.DisplayTitle + ".  Superseded application id: " + catalogApp.SupersededPackages.PackageId[j]);
                            SyncApplicationFailedStatus(i + 1, appTotal, catalogApp.LocalizedProperties.DisplayTitle);
                        }
                        else
                        {
                            // Each fully handled superseded package adds one. For example, an app
                            // with two superseded packages plus its own state change, all
                            // succeeding, adds 3.
                            appCount++;
                        }
                    }
                }

                // Retire or Unretire App
                if (_configMgrRepository.RetireReInstateApplication(
                        catalogApp.Properties.PackageId,
                        status) == SccmReturnCodes.FAILED)
                {
                    Log.Write(LogLevelEnum.Error, "SGA-SA05", "Retire or Re-Instate application failed for application: " + catalogApp.LocalizedProperties.DisplayTitle);
                    SyncApplicationFailedStatus(i + 1, appTotal, catalogApp.LocalizedProperties.DisplayTitle);
                }
                else
                {
                    // Completed is reported only when the app's own state change succeeds,
                    // whatever happened to its superseded packages.
                    appCount++;
                    SyncApplicationCompletedStatus(i + 1, appTotal, catalogApp.LocalizedProperties.DisplayTitle);
                }
            }

            // FAILED only when no operation succeeded at all. For example, two apps where only one
            // state change works give appCount 1 and SUCCESS.
            if (appCount == 0)
            {
                Log.Write(LogLevelEnum.Error, "SGA-SA06", "All applications failed to sync.");
                return SccmReturnCodes.FAILED;
            }

            Log.Write(LogLevelEnum.Error, "SGA-SA07", "Some or all applications synced successfully.");
            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Returns every app in the loaded catalog through the out parameter; an empty list is
        /// reported as FAILED, though the caller still receives it.
        /// </summary>
        public SccmReturnCodes GetCatalogApplications(out List<SystemsManagementCatalogApplication> applications)
        {
            applications = _catalogManager.GetApplications();

            if (!applications.Any())
            {
                Log.Write(LogLevelEnum.Error, "SGA-GCA01", "Failed to get catalog applications: " + nameof(applications) + ".");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Hands the full catalog to the repository, which picks the apps to sync; only a null
        /// answer counts as failure, so an empty list is SUCCESS.
        /// </summary>
        public SccmReturnCodes GetApplicationsToSync(out List<SoftwareGalleryApplication> applications)
        {
            applications = _configMgrRepository.GetApplicationsToSync(_catalogManager.GetApplications());

            if (applications == null)
            {
                Log.Write(LogLevelEnum.Error, "SGA-GATS01", "Failed to get applications to sync due to null reference: " + nameof(applications) + ".");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Marks applicationId as superseded by supercedingApplicationId, so the argument order
        /// matters; the repository's code is returned unchanged.
        /// </summary>
        public SccmReturnCodes SupercededApplication(string applicationId, string supercedingApplicationId)
        {
            return _configMgrRepository.SupercededApplication(applicationId, supercedingApplicationId);
        }

        /// <summary>
        /// Retire and reinstate share one repository call and differ only in the publication state
        /// passed.
        /// </summary>
        public SccmReturnCodes RetireApplication(string applicationId)
        {
            return _configMgrRepository.RetireReInstateApplication(applicationId, ApplicationPublicationState.Retired);
        }

        public SccmReturnCodes ReInstateApplication(string applicationId)
        {
            return _configMgrRepository.RetireReInstateApplication(applicationId, ApplicationPublicationState.Unretired);
        }

        /// <summary>
        /// Loads the catalog into _catalogManager. A non-empty path from the registry overrides the
        /// catalogPath argument; otherwise the argument, which may be null, is passed on as given.
        /// </summary>
        public SccmReturnCodes PopulateCatalog(Uri catalogPath = null, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            try
            {
                string catalogPathOverride = GetCatalogPath();

                if (!string.IsNullOrEmpty(catalogPathOverride))
                {
                    // A malformed override makes new Uri throw UriFormatException, which the catch
                    // below does not handle, so it leaves the method.
                    catalogPath = new Uri(catalogPathOverride);
                    Log.Write(LogLevelEnum.Error, "SGA-PC01", "Using override catalog path.");
                }
            }
            catch (NotImplementedException e)
            {
                Log.Write(LogLevelEnum.Error, "SGA-PC02", "Using default catalog path.");
                Log.Write(LogLevelEnum.Error, e, "SGA-PC02");
            }

            try
            {
                // Only extraction failures are mapped to FAILED here; other exceptions from
                // LoadCatalog reach the caller.
                _catalogManager.LoadCatalog(catalogPath, proxy, proxyCredentials);
            }
            catch (ExtractCatalogFailedException e)
            {
                Log.Write(LogLevelEnum.Error, "SGA-PC03", $"Error: ExtractCatalogFailedException encountered while trying to populate catalog: for catalog path: {catalogPath}.");
                Log.Write(LogLevelEnum.Error, e, "SGA-PC03");
                return SccmReturnCodes.FAILED;
            }

            // Returning from LoadCatalog without an exception is not enough. IsCatalogLoaded
            // decides success, and it is the same flag CreateApplications checks.
            if (!_catalogManager.IsCatalogLoaded)
            {
                Log.Write(
                    LogLevelEnum.Error,
                    "SGA-PC04",
                    $"Failed to populate catalog: for catalog path: {catalogPath}.");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        public SccmReturnCodes GetDistributionPoints(out List<string> distributionPointNames)
        {
            distributionPointNames = _configMgrRepository.GetDistributionPointNames();

            // Null is the only failure; an empty list of names is returned as SUCCESS.
            if (distributionPointNames == null )
            {
                Log.Write(LogLevelEnum.Error, "SGA-GDP01", "Failed to get distribution points due to null reference: " + nameof(distributionPointNames) + ".");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Cleans up the download directory
        /// </summary>
        /// <returns>SccmReturnCodes</returns>
        public SccmReturnCodes CleanupDownloadDirectory()
        {
            try
            {
                // Only TempDirectoryCleanupFailedException becomes FAILED; other exception types
                // from cleanup reach the caller.
                _tempDirectoryManager.CleanupTempDirectories();
                return SccmReturnCodes.SUCCESS;
            }
            catch (TempDirectoryCleanupFailedException e)
            {
                Log.Write(LogLevelEnum.Error, "SGA-CDD01", "Error: TempDirectoryCleanupFailedException encountered while trying to cleanup download directory.");
                Log.Write(LogLevelEnum.Error, e, "SGA-CDD01");
                return SccmReturnCodes.FAILED;
            }
        }

        /// <summary>
        /// Sets the last used distribution point
        /// </summary>
        /// <param name="directory"></param>
        /// <returns> SccmReturnCodes </returns>
        public SccmReturnCodes SetLastDistributionPointDirectory(string directory)
        {
            // Only null is rejected; an empty string is written to the registry like any other
            // path.
            if (directory == null)
            {
                Log.Write(LogLevelEnum.Error, "SGA-SLDPD01", "Failed to set last distribution point directory due to null reference: " + nameof(directory) + ".");
                return SccmReturnCodes.FAILED;
            }

            _registry.SetLastDistributionPointPath(directory);
            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Gets the last used distribution point
        /// </summary>
        /// <param name="directory"></param>
        /// <returns>SccmReturnCodes</returns>
        public SccmReturnCodes GetLastDistributionPointDirectory(out string directory)
        {
            directory = _registry.GetLastDistributionPointPath();
            // Only a null read counts as failure; an empty string is returned as SUCCESS.
            if (directory == null)
            {
                Log.Write(LogLevelEnum.Error, "SGA-GLDPD01", "Failed to get last distribution point path due to null reference: " + nameof(directory) + ".");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Grabs the UNC share to the Torritix subsite.
        /// </summary>
        /// <param name="torritixSoftwareGalleryUncShare"></param>
        /// <returns>SccmReturnCodes</returns>
        public SccmReturnCodes GetSoftwareGalleryTorritixUncShare(out string torritixSoftwareGalleryUncShare)
        {
            torritixSoftwareGalleryUncShare = _configMgrRepository.GetTorritixDefaultSmsUncShare();

            // A null, empty or whitespace-only share fails before any directory is touched.
            if (string.IsNullOrWhiteSpace(torritixSoftwareGalleryUncShare))
            {
                Log.Write(LogLevelEnum.Error, "SGA-GSGDUS01", "Failed to get Torritix UNC share due to null reference: " + nameof(torritixSoftwareGalleryUncShare) + ".");
                return SccmReturnCodes.FAILED;
            }

            // Appends the gallery subfolder, so \\host\share becomes \\host\share\SoftwareGallery.
            // The out parameter holds this joined path even if the creation below fails.
            torritixSoftwareGalleryUncShare = torritixSoftwareGalleryUncShare + @"\" + ApplicationsLocationSubfolder;

            // Just try to create it. Let any error from this cause the whole process to fail.
            if (!_applicationManager.CreateDirectoryIfDoesNotExist(torritixSoftwareGalleryUncShare))
            {
                Log.Write(LogLevelEnum.Error, "SGA-GSGDUS02", "Failed to create Software Gallery Torritix UNC share: " + torritixSoftwareGalleryUncShare + ".");
                return SccmReturnCodes.FAILED;
            }

            return SccmReturnCodes.SUCCESS;
        }

        /// <summary>
        /// Gets the catalog file path from the registry
        /// </summary>
        public string GetCatalogPath()
        {
            // There is no fallback here: whatever the registry helper returns or throws reaches
            // the caller, and PopulateCatalog decides how to treat it.
            return _registry.GetCatalogPath();
        }

        /// <summary>
        /// Each import status helper builds a new data object for every update and uses ?.Invoke,
        /// so nothing is sent when StatusCallback is unset.
        /// </summary>
        private void StartApplicationRunningStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Running,
                    Phase = AppImportPhases.Starting,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Sent just before the download starts: Running, with the Downloading phase.
        /// </summary>
        private void DownloadApplicationRunningStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Running,
                    Phase = AppImportPhases.Downloading,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Used for both download and copy failures, so a Failure in the Downloading phase can mean
        /// either step.
        /// </summary>
        private void DownloadApplicationFailedStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Failure,
                    Phase = AppImportPhases.Downloading,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Sent when ConfigMgr creation returns FAILED, after which the import loop skips the app.
        /// </summary>
        private void CreateApplicationFailedStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Failure,
                    Phase = AppImportPhases.Creating,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Sent only when distribution points were given.
        /// </summary>
        private void DistributeApplicationStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Running,
                    Phase = AppImportPhases.Distributing,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// The app stays created when distribution fails; this update only reports the failure, and
        /// the loop moves on.
        /// </summary>
        private void DistributeApplicationFailedStatus(int currentAppIndex, int appTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Failure,
                    Phase = AppImportPhases.Distributing,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = appTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Takes paths instead of a name, so CurrentAppName is left unset in the copying update.
        /// </summary>
        private void CopyingApplicationRunningStatus(int currentAppIndex, int ofTotal, string appLocalPath, string destinationPath)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Running,
                    Phase = AppImportPhases.Copying,
                    CurrentAppIndex = currentAppIndex,
                    SourcePath = appLocalPath,
                    DestinationPath = destinationPath,
                    AppCount = ofTotal
                });
            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Handles status for creating an application
        /// </summary>
        /// <param name="currentAppIndex"></param>
        /// <param name="ofTotal"></param>
        /// <param name="currentAppName"></param>
        private void CreatingApplicationRunningStatus(int currentAppIndex, int ofTotal, string currentAppName)
        {
            ApplicationImport importStatus = new ApplicationImport(
                new ApplicationImportData
                {
                    Status = AppImportStatus.Running,
                    Phase = AppImportPhases.Creating,
                    CurrentAppIndex = currentAppIndex,
                    CurrentAppName = currentAppName,
                    AppCount = ofTotal
                });

            StatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Sync helpers send ApplicationSync payloads to SyncStatusCallback. Running with the
        /// Updating phase is sent before any repository call for the app.
        /// </summary>
        private void SyncApplicationRunningStatus(int index, int ofTotal, string name)
        {
            ApplicationSync importStatus = new ApplicationSync(
                new ApplicationSyncData
                {
                    Status = AppSyncStatus.Running,
                    Phase = AppSyncPhases.Updating,
                    CurrentAppIndex = index,
                    CurrentAppName = name,
                    AppCount = ofTotal
                });

            SyncStatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// Success and Failure both use the Complete phase; only Status tells them apart.
        /// </summary>
        private void SyncApplicationCompletedStatus(int index, int ofTotal, string name)
        {
            ApplicationSync importStatus = new ApplicationSync(
                new ApplicationSyncData
                {
                    Status = AppSyncStatus.Success,
                    Phase = AppSyncPhases.Complete,
                    CurrentAppIndex = index,
                    CurrentAppName = name,
                    AppCount = ofTotal
                });

            SyncStatusCallback?.Invoke(importStatus);
        }

        /// <summary>
        /// May be sent several times for one app: once per failed superseded package and once more
        /// for a failed state change of its own.
        /// </summary>
        private void SyncApplicationFailedStatus(int index, int ofTotal, string name)
        {
            ApplicationSync importStatus = new ApplicationSync(
                new ApplicationSyncData
                {
                    Status = AppSyncStatus.Failure,
                    Phase = AppSyncPhases.Complete,
                    CurrentAppIndex = index,
                    CurrentAppName = name,
                    AppCount = ofTotal
                });

            SyncStatusCallback?.Invoke(importStatus);
        }
    }
}
