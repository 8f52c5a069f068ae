/*
 * Runs the whole wizard in a separate console host process through WizardTests.RunHost. It uses a
 * temp copy of the sample site served on a free port, and a repository with site TST plus two
 * distribution points, dp1 and dp2. The publish test picks two applications and both distribution
 * points, reads the summary, finishes, and checks the downloads and the reported failure. The sync
 * test first creates the three catalog applications and their root folder directly through
 * SccmService, then syncs two of them and checks each application's status. Dispose stops the site
 * and removes the share folder the wizard made, the environment variable and the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AdminToolkit;
using SccmServices;
using ServiceContracts.Sccm;
using SoftwareGalleryServer;
using Torritix.Common;
using Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog;
using Xunit;

namespace Gallery.Tests
{
    /// <summary>
    /// The Software Gallery wizard from its first page to its last, as the console hosts it and a
    /// user drives it: the sample catalog (its installers on the stand-in site on this run's port)
    /// and a site with two distribution points.
    /// </summary>
    public class WizardFinishTests : IDisposable
    {
        /// <summary>
        /// This root folder is created for applications in the sync test.
        /// </summary>
        private const string Folder = "Torritix Software Gallery Applications";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "wizard-finish-" + Guid.NewGuid().ToString("N"));
        private readonly string _catalog;
        private readonly int _port;
        private readonly DownloadSite _server;
        private readonly StringWriter _requests = new StringWriter();
        /// <summary>
        /// The site server is this machine, so the share under Mono's path mapping is local.
        /// </summary>
        private readonly SccmServerData _siteServer = new SccmServerData { ServerName = Dns.GetHostName() };

        public WizardFinishTests()
        {
            string site = Path.Combine(_dir, "site");
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            // Copies the sample site the same way GalleryTests.CopyDirectory does.
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(site, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // A loopback port that the system had free; the listener is stopped so the site can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _catalog = Path.Combine(site, "TorritixAppCatalogPC.xml");
            // Points the catalog's download addresses at this run's site.
            File.WriteAllText(_catalog, File.ReadAllText(_catalog).Replace("127.0.0.1:8790", "127.0.0.1:" + _port));
            _server = new DownloadSite(_port, site) { RequestLog = _requests };
            _server.Start();

            // Distribution points are listed by ServerRemoteName and distributed to by NALPath.
            File.WriteAllText(Path.Combine(_dir, "repository.json"), @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + _siteServer.ServerName + @""", ""SiteCode"": ""TST"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_TST"": {
    ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""TST"", ""SiteName"": ""Test Site"", ""ServerName"": """ + _siteServer.ServerName + @""", ""Type"": 2 } ] },
    ""SMS_SystemResourceList"": { ""instances"": [" + string.Join(",", new[] { "dp1", "dp2" }.Select(dp => @"
      { ""RoleName"": ""SMS Distribution Point"", ""SiteCode"": ""TST"", ""ServerName"": """ + dp + @""", ""ServerRemoteName"": """ + dp + @""", ""NALPath"": ""[\""Display=\\\\" + dp + @"\\\""]MSWNET:[\""SMS_SITE=TST\""]\\\\" + dp + @"\\"" }")) + @" ] } } } }");
        }

        /// <summary>
        /// The share exists only if a wizard run made it. WMI_REPOSITORY is cleared because the
        /// sync test sets it in this process.
        /// </summary>
        public void Dispose()
        {
            _server.Dispose();
            if (Directory.Exists(Share))
            {
                Directory.Delete(Share, true);
            }
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            Directory.Delete(_dir, true);
        }

        /// <summary>The default destination the wizard makes on the site share (a folder under Mono's path mapping).</summary>
        private string Share => @"\\" + _siteServer.ServerName + @"\sms_TST\OSD\lib\Packages\Deployment\Torritix\Client\SoftwareGallery";

        /// <summary>
        /// RunHost runs the host with the catalog XML. Its result is the host's output followed by
        /// the run's log.
        /// </summary>
        private string RunWizard(params string[] steps)
        {
            return WizardTests.RunHost(_dir, _catalog, steps);
        }

        [Fact]
        public void Publish_TwoApplicationsToTheDistributionPoints_DownloadsEachAndReportsItsSignatureRefused()
        {
            // A "name=value" step sets a control and a bare name clicks it. A name ending in "?"
            // is echoed as "name: value", as the assertions below show. Grid cells are addressed
            // by package id and column, and the distribution points are given comma-separated.
            string output = RunWizard("SoftwareGalleryForm.radioButtonPublish=true", "SoftwareGalleryForm.buttonNext",
                "SoftwareGalleryForm.dataGridViewApplications[" + GalleryTests.Agent20 + ",columnSelectApplication]=true",
                "SoftwareGalleryForm.dataGridViewApplications[" + GalleryTests.Tools + ",columnSelectApplication]=true",
                "SoftwareGalleryForm.buttonNext", @"SoftwareGalleryForm.checkedListBoxDistributionPoints=\\dp1\,\\dp2\", "SoftwareGalleryForm.buttonNext",
                "SoftwareGalleryForm.labelSummaryDistributionPathValue?", "SoftwareGalleryForm.buttonFinish",
                "SoftwareGalleryForm.dataGridViewStatusDetails[Failed to download Torritix Tools (2 of 2).,Message]?", "SoftwareGalleryForm.buttonClose");

            // The absence of "Steps not done" is taken to mean the host ran every scripted step.
            Assert.DoesNotContain("Steps not done", output);
            // The summary's distribution path starts on the site server's share.
            Assert.Contains(@"SoftwareGalleryForm.labelSummaryDistributionPathValue: \\" + _siteServer.ServerName, output);
            Assert.Contains("GET /agent/TorritixAgent20.exe 200", _requests.ToString());
            Assert.Contains("GET /tools/TorritixTools.exe 200", _requests.ToString());
            // Both installers were downloaded, then a verification failed.
            Assert.Contains("CSC-V04: Verify failed", output);
            // Tools, the second of the two, is reported failed in the status grid.
            Assert.Contains("SoftwareGalleryForm.dataGridViewStatusDetails[Failed to download Torritix Tools (2 of 2).,Message]: Failed to download Torritix Tools (2 of 2).", output);
            Assert.DoesNotContain("SGA-CA06", output);
        }

        [Fact]
        public void Sync_SupersedesTheOlderApplicationAndRetiresTheWithdrawnOne()
        {
            // An earlier publish left the three catalog applications, unchanged since, in their folder.
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", Path.Combine(_dir, "repository.json"));
            // This process uses the same repository the host gets, so the applications created
            // here are the ones the wizard finds.
            var service = new SccmService(new TorritixCommonFrameworkLogger());
            foreach (SystemsManagementCatalogApplication application in XmlSerialized.LoadFromFile<SystemsManagementCatalog>(_catalog).Applications)
            {
                // Origin files point at the temp folder before each application is created.
                application.InstallableItem.OriginFile.DirectoryPath = _dir;
                Assert.Equal(SccmReturnCodes.Success, service.CreateApplication(_siteServer, application));
            }
            Assert.Equal(SccmReturnCodes.Success, service.CreateObjectTypeRootFolder(Folder, ObjectContainerType.SMS_Application, _siteServer));

            string output = RunWizard("SoftwareGalleryForm.radioButtonSync=true", "SoftwareGalleryForm.buttonNext",
                "SoftwareGalleryForm.dataGridViewApplications[" + GalleryTests.Agent20 + ",columnSelectApplication]=true",
                "SoftwareGalleryForm.dataGridViewApplications[" + GalleryTests.Tools + ",columnSelectApplication]=true",
                "SoftwareGalleryForm.buttonNext", "SoftwareGalleryForm.buttonFinish", "SoftwareGalleryForm.buttonClose");

            Assert.DoesNotContain("Steps not done", output);
            // After the sync, Agent10 is expired, Agent20 supersedes it, and the withdrawn Tools
            // is expired.
            Assert.True(Status(GalleryTests.Agent10).IsExpired);
            Assert.True(Status(GalleryTests.Agent20).IsSuperseding);
            Assert.True(Status(GalleryTests.Tools).IsExpired);
        }

        private SccmAppStatus Status(string packageId)
        {
            // The return code is ignored; only the status it writes out is returned.
            new SccmService(new TorritixCommonFrameworkLogger()).GetSccmApplicationStatus(_siteServer, packageId, out SccmAppStatus status);
            return status;
        }
    }
}
