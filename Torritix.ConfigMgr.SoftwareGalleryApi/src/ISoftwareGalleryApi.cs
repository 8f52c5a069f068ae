using System;
using System.Collections.Generic;
using ServiceContracts.Sccm;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    /// <summary>
    /// Operations of the software gallery on the management server. Every call reports its outcome
    /// through an SccmReturnCodes value, and data comes back through out parameters.
    /// </summary>
    public interface ISoftwareGalleryApi
    {
        /// <summary>
        /// The function is used to subscribe to status changes of
        /// Application Imports.
        /// Use this function to get progress, current status and
        /// to download errors.
        /// </summary>
        ApplicationImportCallback StatusCallback { get; set; }

        /// <summary>
        /// The function is used to subscribe to status changes of
        /// Application Synchronization.
        /// Use this function to get progress, current status and
        /// to download errors.
        /// </summary>
        ApplicationSyncCallback SyncStatusCallback { get; set; }

        /// <summary>
        /// This function checks if the application folder exists
        /// </summary>
        /// <returns>yes=true | no=false</returns>
        bool DoesApplicationFolderExist();

        /// <summary>
        /// This routine downloads the application and
        /// calls the appropriate tool for the import.
        /// </summary>
        /// <param name="applicationIds">list of application ids of the applications you want to create</param>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes CreateApplications(List<Guid> applicationIds, List<string> distributionPoints, string destinationPath, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null);

        /// <summary>
        /// This function returns a list of all applications
        /// that the software gallery has.  You will need this
        /// list for import/superceding.
        /// <example>
        /// Use function "PopulateCatalog" to ensure the catalog has
        /// loaded before calling this function.
        /// </example>
        /// </summary>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes GetCatalogApplications(out List<SystemsManagementCatalogApplication> applications);

        /// <summary>
        /// This function marks an ConfigMgr application as superceded
        /// </summary>
        /// <param name="applicationId">The application that is marked as old</param>
        /// <param name="supercedingApplicationId">The new Application that is to superced the old application.</param>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes SupercededApplication(string applicationId, string supercedingApplicationId);

        /// <summary>
        /// This routine marks an application as retired
        /// </summary>
        /// <param name="applicationId">The application to retire</param>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes RetireApplication(string applicationId);

        /// <summary>
        /// This routine reinstates an retired application
        /// </summary>
        /// <param name="applicationId">The application to retire</param>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes ReInstateApplication(string applicationId);

        /// <summary>
        /// This routine checks to see if the catalog has been loaded
        /// and loads local and remote catalogs.
        ///
        /// If you call this function without a catalog path it will use
        /// the production url.
        ///
        /// If you specify a catalog, it will check that catalog location and load
        /// the catalog contents.  The catalog can be an xml file or a url location to
        /// a cab file (which will be downloaded and extracted)
        /// </summary>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes PopulateCatalog(Uri catalogPath = null, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null);

        /// <summary>
        /// This function returns the last successfully used
        /// ConfigMgr distribution point and if after provides a list
        /// of all available distribution points.
        /// </summary>
        /// <param name="distributionPointNames">A comma seperated list of available Distribution Points</param>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes GetDistributionPoints(out List<string> distributionPointNames);

        /// <summary>
        /// The routine is used to clear any stale download directories
        /// </summary>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes CleanupDownloadDirectory();

        /// <summary>
        /// This routine sets the last successful UNC Path needed for
        /// Application Distribution.
        /// </summary>
        /// <param name="directory">The full UNC share to use.  This directory must be shared.</param>
        /// <returns>SccmReturnCodes</returns>
        /// <example>\\<ipaddress>\c$\Torritix\Application Package or \\<servername>\SoftwareGallery</examples>
        SccmReturnCodes SetLastDistributionPointDirectory(string directory);

        /// <summary>
        /// This routine allows the user to retrieve the last successful Path for
        /// Application Distribution.
        ///
        /// The string that's returned will be the actual share used by ConfigMgr and
        /// not an admin path.
        /// </summary>
        /// <returns>SccmReturnCodes</returns>
        SccmReturnCodes GetLastDistributionPointDirectory(out string directory);

        /// <summary>
        /// This function returns the path to the SoftwareGallery directory in the thread
        /// where the Software Gallery API was initialized.
        /// </summary>
        /// <param name="torritixSoftwareGalleryUncShare">The UNC Path to the Software Gallery Directory on the current thread</param>
        /// <returns>SCCM Return Codes</returns>
        SccmReturnCodes GetSoftwareGalleryTorritixUncShare(out string torritixSoftwareGalleryUncShare);
        /// <summary>
        /// This routine returns a list of applications from ConfigMgr that are versions
        /// of the same ESU.  
        /// </summary>
        SccmReturnCodes GetApplicationsToSync(out List<SoftwareGalleryApplication> applications);

        /// <summary>
        /// This routine syncs applications to the latest remote
        /// version if they're out of date.
        /// </summary>
        /// <param name="applicationIds">List of ConfigMgr Application PackageIds to sync</param>
        SccmReturnCodes SyncApplications(List<Guid> applicationIds);
    }
}
