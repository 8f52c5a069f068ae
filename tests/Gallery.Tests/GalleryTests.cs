using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using ServiceContracts.Sccm;
using SoftwareGalleryServer;
using AdminToolkit;
using SccmServices;
using Torritix.CommonFramework.Logging;
using Torritix.ConfigMgr.SoftwareGalleryApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gallery.Tests
{
    /// <summary>
    /// The software gallery API as the wizard calls it. The catalog comes from the sample download
    /// site (stubs/SoftwareGalleryServer/sample), read from disk or served by the site stand-in on
    /// this run's port; ConfigMgr is the stand-in SMS provider with one site (TST) on this machine,
    /// and the console's registry values point at it.
    /// </summary>
    public class GalleryTests : IDisposable
    {
        /// <summary>
        /// Package ids of the sample catalog's three applications, in catalog order. They are
        /// internal so that the other test classes can address the same applications.
        /// </summary>
        internal const string Agent10 = "6f1d3c2a-0b4e-4c59-9a51-3d2f0e7b1a10";
        internal const string Agent20 = "9c4e7a51-2d3b-4f6a-8e1c-5b7d9f0a2c20";
        internal const string Tools = "3b5d7f91-4a6c-4e8f-a0b2-c4d6e8f0a230";
        /// <summary>
        /// Both keys are deleted in Dispose, so each test starts without the previous test's
        /// values.
        /// </summary>
        private const string ConsoleKey = @"SOFTWARE\Microsoft\ConfigMgr10";
        private const string SuiteKey = @"SOFTWARE\Torritix\CommandIntegrationSuite\ConfigManagerExtensions";

        /// <summary>
        /// Every test instance gets its own temp folder, which holds the site copy, repository and
        /// log; Dispose deletes it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "gallery-" + Guid.NewGuid().ToString("N"));
        private readonly string _site;
        private readonly int _port;
        private readonly DownloadSite _server;
        /// <summary>
        /// The site writes each request here. Tests look for lines of the form "GET /path 200".
        /// </summary>
        private readonly StringWriter _requests = new StringWriter();

        static GalleryTests()
        {
            // The machine registry of this test process is its own, so that other test runs that
            // write the console's keys at the same time do not meet these.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "gallery-registry-" + Process.GetCurrentProcess().Id));
        }

        /// <summary>
        /// Setup order: current directory, site copy, port, catalog rewrite, repository, registry
        /// and log, and only then the site. This means the served catalog already carries this
        /// run's port.
        /// </summary>
        public GalleryTests()
        {
            // The cabinet expander stand-in is run as expand.exe from the current folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            _site = Path.Combine(_dir, "site");
            CopyDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample"), _site);
            // FreePort returns a loopback port that the system had free at that moment.
            _port = FreePort();
            string catalog = Path.Combine(_site, "TorritixAppCatalogPC.xml");
            // The sample catalog's download addresses name port 8790. Rewriting them in the copy
            // sends installer downloads to this run's site.
            File.WriteAllText(catalog, File.ReadAllText(catalog).Replace("127.0.0.1:8790", "127.0.0.1:" + _port));

            // The repository holds one provider location and one primary site, TST, both on this
            // machine's host name.
            string repository = Path.Combine(_dir, "repository.json");
            File.WriteAllText(repository, @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Dns.GetHostName() + @""", ""SiteCode"": ""TST"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_TST"": { ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""TST"", ""SiteName"": ""Test Site"", ""ServerName"": """ + Dns.GetHostName() + @""", ""Type"": 2 } ] } } } }");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", repository);
            // The console's connection server value points ConfigMgr calls at this machine.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + ConsoleKey + @"\AdminUI\Connection", "Server", Dns.GetHostName());
            // The plain XML catalog is the default; tests that need a cabinet or an address set
            // their own path.
            UseCatalog(catalog);
            Log.LogLocation = _dir;
            Log.LogFileName = "gallery.log";

            _server = new DownloadSite(_port, _site) { RequestLog = _requests };
            _server.Start();
        }

        /// <summary>
        /// The site is stopped first, before the folder it serves is deleted. Passing false to
        /// DeleteSubKeyTree leaves a missing key without an error.
        /// </summary>
        public void Dispose()
        {
            _server.Dispose();
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            Registry.LocalMachine.DeleteSubKeyTree(ConsoleKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(SuiteKey, false);
            Directory.Delete(_dir, true);
        }

        /// <summary>The catalog path override (a file or an address) that the catalog load reads.</summary>
        private void UseCatalog(string path)
        {
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + SuiteKey, "SoftwareCatalogPath", path);
        }

        private string SiteAddress(string file) => "http://127.0.0.1:" + _port + "/" + file;

        /// <summary>
        /// Passing null for all three arguments makes PopulateCatalog read the catalog path from
        /// the registry override.
        /// </summary>
        private static SoftwareGalleryApi LoadedGallery()
        {
            var gallery = new SoftwareGalleryApi();
            Assert.Equal(SccmReturnCodes.Success, gallery.PopulateCatalog(null, null, null));
            return gallery;
        }

        /// <summary>Puts catalog applications into ConfigMgr as an earlier publish left them.</summary>
        private void Publish(SoftwareGalleryApi gallery, params string[] packageIds)
        {
            // The loaded catalog is filtered to the given package ids, and each application is
            // created directly through SccmService. DirectoryPath is pointed at the site copy
            // before each creation.
            gallery.GetCatalogApplications(out List<SystemsManagementCatalogApplication> applications);
            var service = new SccmService(new TorritixCommonFrameworkLogger());
            foreach (var application in applications.Where(a => packageIds.Contains(a.Properties.PackageId)))
            {
                application.InstallableItem.OriginFile.DirectoryPath = _site;
                Assert.Equal(SccmReturnCodes.Success, service.CreateApplication(new SccmServerData { ServerName = Dns.GetHostName() }, application));
            }
        }

        /// <summary>
        /// The status call's return code is ignored; only the status it writes out is returned.
        /// </summary>
        private static SccmAppStatus Status(string packageId)
        {
            new SccmService(new TorritixCommonFrameworkLogger()).GetSccmApplicationStatus(new SccmServerData { ServerName = Dns.GetHostName() }, packageId, out SccmAppStatus status);
            return status;
        }

        [Fact]
        public void PopulateCatalog_ExpandsTheCabinetCatalogNamedInTheRegistry()
        {
            UseCatalog(Path.Combine(_site, "TorritixAppCatalogPC.cab"));
            var gallery = new SoftwareGalleryApi();

            Assert.Equal(SccmReturnCodes.Success, gallery.PopulateCatalog(null, null, null));

            Assert.Equal(SccmReturnCodes.Success, gallery.GetCatalogApplications(out List<SystemsManagementCatalogApplication> applications));
            // The cabinet expands to all three applications, in catalog order.
            Assert.Equal(new[] { Agent10, Agent20, Tools }, applications.Select(a => a.Properties.PackageId));
            // Agent20 lists Agent10 as its one superseded package.
            Assert.Equal(Agent10, applications[1].SupersededPackages.PackageId.Single());
        }

        [Fact]
        public void PopulateCatalog_DownloadedCatalogWithoutTheTorritixSignature_IsRefused()
        {
            // This is the same cabinet as in the disk test, fetched from the site instead.
            UseCatalog(SiteAddress("TorritixAppCatalogPC.cab"));
            var gallery = new SoftwareGalleryApi();

            Assert.Throws<DownloadCatalogFailedException>(() => gallery.PopulateCatalog(null, null, null));

            // The request succeeded with 200, so the refusal comes after the download.
            Assert.Contains("GET /TorritixAppCatalogPC.cab 200", _requests.ToString());
            // A refused load leaves no catalog to read, so the listing fails.
            Assert.Equal(SccmReturnCodes.Failure, gallery.GetCatalogApplications(out _));
        }

        [Fact]
        public void CreateApplications_InstallerThatFailsItsDownload_IsReportedAndNothingIsCreated()
        {
            var gallery = LoadedGallery();
            var statuses = new List<ApplicationImportData>();
            gallery.StatusCallback = import => statuses.Add(import.Data);

            // CreateApplications still returns Success overall; the failure of the one application
            // shows only through the status callback.
            Assert.Equal(SccmReturnCodes.Success, gallery.CreateApplications(new List<Guid> { new Guid(Agent20) }, null, Path.Combine(_dir, "share")));

            Assert.Contains("GET /agent/TorritixAgent20.exe 200", _requests.ToString());
            ApplicationImportData last = statuses.Last();
            // The last report is a failure in the downloading phase, for application 1 of 1.
            Assert.Equal((AppImportStatus.Failure, AppImportPhases.Downloading, 1, 1), (last.Status, last.Phase, last.CurrentAppIndex, last.AppCount));
            Assert.False(Status(Agent20).AppExists);
            // Neither the application nor its folder is left behind.
            Assert.False(gallery.DoesApplicationFolderExist());
        }

        [Fact]
        public void SyncApplications_RetiresTheSupersededApplicationAndSupersedesIt()
        {
            var gallery = LoadedGallery();
            // Both agents are present before the sync, but only Agent20 is synced.
            Publish(gallery, Agent10, Agent20);
            var statuses = new List<ApplicationSyncData>();
            gallery.SyncStatusCallback = sync => statuses.Add(sync.Data);

            Assert.Equal(SccmReturnCodes.Success, gallery.SyncApplications(new List<Guid> { new Guid(Agent20) }));

            // Syncing Agent20 expires the application it supersedes.
            Assert.True(Status(Agent10).IsExpired);
            Assert.False(Status(Agent20).IsExpired);
            // The query is limited to the latest revision, whose IsSuperseding flag the sync sets.
            IResultObject agent20 = Query("SELECT * FROM SMS_Application WHERE CI_UniqueID LIKE '%" + Agent20 + "%' AND IsLatest = 1").Single();
            Assert.True(agent20["IsSuperseding"].BooleanValue);
            Assert.True(Status(Agent20).IsSuperseding);
            Assert.Equal(AppSyncStatus.Success, statuses.Last().Status);
        }

        [Fact]
        public void GetApplicationsToSync_FindsThePresentApplicationsWhoseCatalogStateDiffers()
        {
            var gallery = LoadedGallery();
            // Only Tools is present in ConfigMgr, so it is the only candidate for a differing
            // catalog state.
            Publish(gallery, Tools);

            Assert.Equal(SccmReturnCodes.Success, gallery.GetApplicationsToSync(out List<SoftwareGalleryApplication> toSync));
            Assert.Equal(new[] { new Guid(Tools) }, toSync.Select(a => a.Id));

            Assert.Equal(SccmReturnCodes.Success, gallery.SyncApplications(toSync.Select(a => a.Id).ToList()));
            Assert.True(Status(Tools).IsExpired);
            // After the sync there is still only one latest-revision application.
            Assert.Equal(1, Query("SELECT * FROM SMS_Application WHERE IsLatest = 1").Count);
            Assert.Equal(SccmReturnCodes.Success, gallery.GetApplicationsToSync(out toSync));
            // Once synced, Tools no longer differs, so the list comes back empty.
            Assert.Empty(toSync);
        }

        private static List<IResultObject> Query(string wql)
        {
            var connection = new WqlConnectionManager(new SmsNamedValuesDictionary());
            connection.Connect(Dns.GetHostName());
            using (connection)
            {
                // ToList reads every result before the using block disposes the connection.
                return connection.QueryProcessor.ExecuteQuery(wql).Cast<IResultObject>().ToList();
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped so that the site
            // can bind the port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // The path relative to the source is found by cutting the source length plus one
                // separator. For example, "/bin/sample/agent/a.exe" under "/bin/sample" gives
                // "agent/a.exe".
                string copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }
    }
}
