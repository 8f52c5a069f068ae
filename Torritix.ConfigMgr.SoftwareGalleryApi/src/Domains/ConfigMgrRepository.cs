/*
 * Forwards application operations to an ISccmService, passing one SccmServerData that the
 * constructor builds from the Connection's server name. Most methods hand back the service's
 * SccmReturnCodes unchanged. The out-parameter queries ignore the return code and return whatever
 * the service wrote. GetApplicationsToSync compares each catalog application's retired,
 * superseding and installable state with the ConfigMgr status and wraps the ones that differ.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains
{
    using System;
    using System.Collections.Generic;
    using CommandIntegrationSuite.SccmUtils;
    using ServiceContracts.Logging;
    using ServiceContracts.Sccm;
    using SccmServices;
    using AdminToolkit;

    internal class ConfigMgrRepository
    {
        /// <summary>
        /// This logger instance is the one handed to the WMI service in the constructor.
        /// </summary>
        private readonly IProvisioningLogger _logger = new TorritixCommonFrameworkLogger();

        private readonly ISccmService _configMgrWmiService;

        /// <summary>
        /// Field initializers run before the constructor body, so this connection already exists
        /// when ToSccmServerData reads it.
        /// </summary>
        private readonly Connection _configMgrSdkConnection = new Connection();
        private readonly SccmServerData _serverData;

        internal ConfigMgrRepository()
        {
            this._configMgrWmiService = new SccmService(this._logger);
            // The server name is copied once here; later changes on the connection are not seen by
            // any call.
            this._serverData = ToSccmServerData(this._configMgrSdkConnection);
        }

        internal List<string> GetDistributionPointNames()
        {
            // The service's return code is discarded, so a failed query returns whatever the
            // service left in dpNames.
            this._configMgrWmiService.GetDistributionPoints(this._serverData, out List<string> dpNames);

            return dpNames;
        }

        internal SccmReturnCodes DistributeApplication(Guid applicationId, List<string> distributionPoints)
        {
            return this._configMgrWmiService.DistributeApplication(this._serverData, applicationId, distributionPoints);
        }

        internal SccmReturnCodes CreateApplication(SystemsManagementCatalogApplication application)
        {
            return this._configMgrWmiService.CreateApplication(this._serverData, application);
        }

        internal SccmReturnCodes SupercededApplication(string applicationId, string supercedingApplicationId)
        {
            return this._configMgrWmiService.SupersedeApplication(this._serverData, applicationId, supercedingApplicationId);
        }

        internal SccmReturnCodes RetireReInstateApplication(string applicationId, ApplicationPublicationState state)
        {
            return this._configMgrWmiService.RetireReInstateApplication(this._serverData, applicationId, state);
        }

        internal SccmReturnCodes CreateApplicationFolderAndPutInApplication(string folderName, Guid applicationId)
        {
            // The folder is created first; if that fails, its code is returned and the application
            // is not moved.
            var objTypeRootFldrRetVal = this._configMgrWmiService.CreateObjectTypeRootFolder(folderName, ObjectContainerType.APPLICATION_OBJECTS, this._serverData);
            if (objTypeRootFldrRetVal != SccmReturnCodes.SUCCESS)
            {
                return objTypeRootFldrRetVal;
            }

            return this._configMgrWmiService.PutApplicationInApplicationFolder(this._serverData, folderName, applicationId);
        }

        internal bool DoesTypeRootFolderExists(string folderName)
        {
            return this._configMgrWmiService.DoesTypeRootFolderExists(folderName, ObjectContainerType.APPLICATION_OBJECTS, this._serverData);
        }

        internal string GetTorritixDefaultSmsUncShare()
        {
            // As with distribution points, the return code is ignored and the out value is
            // returned as is.
            this._configMgrWmiService.GetTorritixSmsUncShare(this._serverData, out string torritixSmsUnc);
            return torritixSmsUnc;
        }

        private static SccmServerData ToSccmServerData(Connection connection)
        {
            return new SccmServerData { ServerName = connection.ServerName };
        }

        internal List<SoftwareGalleryApplication> GetApplicationsToSync(List<SystemsManagementCatalogApplication> catalogApplications)
        {
            var applicationsToSync = new List<SoftwareGalleryApplication>();

            foreach (var catalogApplication in catalogApplications)
            {
                // An application whose status cannot be read, or that does not exist in ConfigMgr,
                // is skipped rather than synced.
                if (this._configMgrWmiService.GetSccmApplicationStatus(this._serverData, catalogApplication.Properties.ConfigMgrAppId, out SccmAppStatus sccmAppStatus) != SccmReturnCodes.SUCCESS || !sccmAppStatus.AppExists)
                {
                    continue;
                }

                // Handle Retired.
                var catalogApplicationRetired = catalogApplication.Properties.PublicationState == ApplicationPublicationState.EXPIRED.ToString();
                // Only a non-null superseded list with at least one id counts as superseding.
                var hasSupersedingPackages = catalogApplication.SupersededPackages != null && catalogApplication.SupersededPackages.PackageId.Length > 0;
                var hasSuperseedingPackageToRequest = false;
                if (hasSupersedingPackages)
                {
                    // The search stops at the first superseded id that exists in ConfigMgr and is
                    // not expired; missing or expired ones are passed over.
                    foreach (var superseding in catalogApplication.SupersededPackages.PackageId)
                    {
                        if (this._configMgrWmiService.GetSccmApplicationStatus(this._serverData, superseding, out SccmAppStatus supersedingAppStatus) != SccmReturnCodes.SUCCESS || !supersedingAppStatus.AppExists || supersedingAppStatus.IsExpired)
                        {
                            continue;
                        }

                        hasSuperseedingPackageToRequest = true;
                        break;
                    }
                }

                // We also want to check that the InstallableItem is still set since that will be set within SCCM if there are install errors
                // and that information should be resync'ed.
                var catalogApplicationRevised = catalogApplication.InstallableItem != null;

                // If the retired, superseding and installable states are the same as SCCM, check next item
                if (catalogApplicationRetired == sccmAppStatus.IsExpired)
                {
                    // This is true only when the loop above found an active superseded package.
                    var shouldBeRetired = hasSupersedingPackages && hasSuperseedingPackageToRequest;

                    // Example: the catalog and ConfigMgr both say not expired and one superseded
                    // id is active, so shouldBeRetired is true; if ConfigMgr reports IsSuperseding
                    // false, the application is not skipped.
                    if (shouldBeRetired == sccmAppStatus.IsSuperseding && catalogApplicationRevised == sccmAppStatus.IsInstallable)
                    {
                        continue;
                    }
                }

                // This line is reached when the retired state differs, or when the superseding or
                // installable state differs from ConfigMgr.
                var sgaApp = new SoftwareGalleryApplication(catalogApplication);
                applicationsToSync.Add(sgaApp);
            }

            return applicationsToSync;
        }
    }
}
