/*
 * Loads a software catalog from a remote or local URI and answers queries about its applications.
 * LoadCatalog picks the given URI or the production one and runs a helper chain: a network check,
 * a download to a temp file for HTTP or FTP sources, extraction of the XML through
 * CatalogExtractor, and deserialization into _catalog. GetApplications and IsCatalogLoaded read
 * that field, so before a successful load they see an empty catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Common;
using ServiceContracts.Sccm;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;

namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog
{
    internal class ApplicationCatalogManager
    {
        #region Fields
        /// <summary>
        /// Name of the single entry expanded from a CAB archive; unused when the catalog path is
        /// already an XML file.
        /// </summary>
        private const string TorritixApplicationCatalogFileName = "TorritixAppCatalogPC.xml";
        /// <summary>
        /// Starts with Applications null, so reads before any load report no applications instead
        /// of throwing.
        /// </summary>
        private SystemsManagementCatalog _catalog = new SystemsManagementCatalog();
        private readonly RemoteFileManager _downloadManager = new RemoteFileManager();
        #endregion

        #region Properties
        /// <summary>
        /// Built when the manager is constructed, so a malformed setting throws UriFormatException
        /// from the constructor, not from LoadCatalog.
        /// </summary>
        internal Uri ProductionUri = new Uri(InternalSettings.Default.TorritixApplicationCatalog);
        /// <summary>
        /// True only when the array holds at least one application; null and empty both count as
        /// not loaded.
        /// </summary>
        internal bool IsCatalogLoaded => _catalog.Applications == null
                                             ? false
                                             : _catalog.Applications.Length != 0;
        /// <summary>
        /// Never returns null: a missing array becomes a new empty array.
        /// </summary>
        private SystemsManagementCatalogApplication[] Applications
        {
            get
            {
                Log.Write(LogLevelEnum.Info, "ACM-A01", "Reading catalog applications.");

                SystemsManagementCatalogApplication[] catalogApplications = new SystemsManagementCatalogApplication[0];

                if (_catalog.Applications == null)
                {
                    Log.Write(LogLevelEnum.Info, "ACM-A02", "There are no applications in the catalog.");
                    return catalogApplications;
                }

                catalogApplications = _catalog.Applications;
                Log.Write(LogLevelEnum.Info, "ACM-A03", $"Read {catalogApplications.Length} applications from the catalog.");

                return catalogApplications;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// With ids null, every application is returned; otherwise each Properties.PackageId is
        /// parsed as a Guid and kept when ids contains it, in catalog order. For example, three
        /// apps and ids with one matching Guid yield one app; an empty list yields none, and a
        /// repeated id does not repeat the app. Any failure, such as a PackageId that is not a
        /// Guid, is logged and rethrown as CatalogNotLoadedException with the original message.
        /// </summary>
        internal List<SystemsManagementCatalogApplication> GetApplications(List<Guid> ids = null)
        {
            try
            {
                var apps = Applications.ToList();
                if (ids == null)
                {
                    Log.Write(LogLevelEnum.Info, "ACM-GA01", $"Found {apps.Count} applications.");
                    return apps;
                }
                var applications = apps.Select(application => new { application, guid = new Guid(application.Properties.PackageId) })
                    .Where(r => ids.Contains(r.guid)).Select(r => r.application).ToList();

                Log.Write(LogLevelEnum.Info, "ACM-GA02", $"Found {applications.Count} matching ids: " + string.Join(", ", ids) + ".");
                return applications;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "AM-GA03", "Could not get applications from catalog.");
                Log.Write(LogLevelEnum.Error, ex, "AM-GA01");
                throw new CatalogNotLoadedException(ex.Message);
            }
        }

        /// <summary>
        /// _catalog is replaced only after the whole load chain returns, so a throw keeps the
        /// previous catalog. Only UriFormatException is caught, logged and rethrown; network,
        /// download and extraction errors reach the caller unchanged.
        /// </summary>
        internal void LoadCatalog(Uri catalogPath = null, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null)
        {
            try
            {
                Uri catalog = catalogPath ?? ProductionUri;
                _catalog = LoadTorritixApplicationCabCatalog(catalog, proxy, proxyCredentials);
                ProtocolPolicy.Setup(true);
            }
            catch (UriFormatException ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "AMC-LA01");
                Log.Write(LogLevelEnum.Error, "AMC-LA02", @"Uri contains one or more of the following issues:
                    Scheme specified is not correctly formed
                    Contains too many slashes
                    Invalid specified:
                    Password, Hostname, File name, User name, Authority name, or Port number 
                    Uri exceeds 65519 characters in length
                    Length of scheme is greater than 1023 characters
                    Invalid character sequence
                    MS-DOS paths specified must start with C:\\");
                throw;
            }
        }
        #endregion

        #region Helpers
        private SystemsManagementCatalog LoadTorritixApplicationCabCatalog(Uri catalogUri, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null)
        {
            // Only remote catalogs need the network: a local or share path loads offline, while an
            // HTTP or FTP URI with no connection throws before any download.
            bool isNetworkAccessAvailable = _downloadManager.IsNetworkConnectionOnline();
            bool isRemoteCatalog = _downloadManager.IsRemoteHttpOrFtpUri(catalogUri);

            if (!isNetworkAccessAvailable && isRemoteCatalog)
            {
                Log.Write(LogLevelEnum.Error, "AMC-LDACC01", "To load the catalog you must have network access.");
                throw new NetworkOfflineException("To load the catalog you must have network access.");
            }

            Log.Write(LogLevelEnum.Info, "AMC-LDACC02", "Load CAB catalog");
            Log.Write(LogLevelEnum.Info, "AMC-LDACC03", "Location: " + catalogUri.AbsoluteUri);

            string localCatalogPath = isRemoteCatalog
                ? DownloadCatalog(catalogUri, proxy, proxyCredentials)
                : catalogUri.LocalPath;
            // Gets back the XML path itself for an XML catalog or the extracted file for a CAB.
            var catalog = XmlSerialized.LoadFromFile<SystemsManagementCatalog>(ExtractCatalog(localCatalogPath));

            // A null deserialization result is logged as failed but still returned.
            string result = catalog == null ? "Application CAB Catalog Load Failed" : "Application CAB Catalog Load Successful";
            Log.Write(LogLevelEnum.Info, "AMC-LDACC04", "Result: " + result);
            return catalog;
        }

        /// <summary>
        /// Returns the downloaded file's temp path, or logs and returns null when the path is
        /// blank.
        /// </summary>
        private string DownloadCatalog(Uri remoteCatalogUri, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null)
        {
            string xxxCatalogPath = _downloadManager.DownloadHttpOrHttpsFileToLocalTempDirectory(remoteCatalogUri, proxy, proxyCredentials);

            if (!string.IsNullOrWhiteSpace(xxxCatalogPath))
            {
                return xxxCatalogPath;
            }

            string logMsg = "CAB Catalog file not found at: " + xxxCatalogPath;
            Log.Write(LogLevelEnum.Error, "AMC-DC01", logMsg);
            return null;
        }

        /// <summary>
        /// Accepts the extractor's result only when it is non-null and names an existing file;
        /// otherwise throws ExtractCatalogFailedException.
        /// </summary>
        private string ExtractCatalog(string localCatalogPath)
        {
            CatalogExtractor catalogExtractor = new CatalogExtractor();
            string appCatalogFilePath = catalogExtractor.ExtractCabSingleFileToTempDirectory(localCatalogPath, TorritixApplicationCatalogFileName);

            bool extractOutputIsNotNull = appCatalogFilePath != null;
            bool catalogFileExists = _downloadManager.DoesFileExist(appCatalogFilePath);

            if (extractOutputIsNotNull && catalogFileExists)
            {
                return appCatalogFilePath;
            }

            string logMsg = "Expected Torritix Application Catalog Xml File Not Found at: " + appCatalogFilePath + ".";
            Log.Write(LogLevelEnum.Error, "AMC-EC01", logMsg);
            throw new ExtractCatalogFailedException(logMsg);
        }
        #endregion
    }
}
