/*
 * Checks how OSDImport loads the driver pack catalog: once from a local XML file, and once over
 * HTTP from a local download server. Download hooks OSDImport's status and fatal-error events up
 * to collectors, runs DownloadCabCatalog, and hands each test the status sequence and any fatal
 * error. The HTTP test switches the catalog URL setting to the local server and restores it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SoftwareGalleryServer;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Xunit;

namespace Osd.Tests
{
    /// <summary>The driver library catalog as the import wizard loads it through OSDImport.</summary>
    public class CatalogTests
    {
        private static List<DLMDownloadStatus> Download(OSDImport import, out Exception fatal)
        {
            var statuses = new List<DLMDownloadStatus>();
            Exception error = null;
            import.DLMDownloadStatusChanged += status => statuses.Add(status.Status);
            import._catalogDownloadFatalError += e => error = e;
            import.DownloadCabCatalog(CancellationToken.None, import);
            fatal = error;
            return statuses;
        }

        [Fact]
        public void ALocalCatalogListsItsDriverLibraries()
        {
            using (new StandInSite())
            {
                // Pointing LocalCabCatalogFile at the XML makes the import read the catalog from
                // disk; the sample file lists a single driver library.
                ProgramConfigData.LocalCabCatalogFile = StandInSite.Data("DriverPackCatalog.xml");
                var import = new OSDImport();

                List<DLMDownloadStatus> statuses = Download(import, out Exception fatal);

                Assert.Null(fatal);
                // The sequence must be exactly Download followed by Success, with no fatal error.
                Assert.Equal(new[] { DLMDownloadStatus.Download, DLMDownloadStatus.Success }, statuses.ToArray());
                DriverPackageInformation library = Assert.Single(import.GetCatalogDriverPackforDriverPackInformation());
                Assert.Equal(new[] { "Latitude 7400", "x64", "A05", "Latitude7400-win10-A05" },
                    new[] { library.Model, library.Architecture, library.Version, library.CABFileName });
            }
        }

        [Fact]
        public void TheOnlineCatalogIsDownloadedFromItsSettingAndRefusedUnsigned()
        {
            // Gets a free loopback port for the download server, the same way
            // ServiceFixture.FreePort does.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var requests = new StringWriter();
            using (new StandInSite())
            using (var server = new DownloadSite(port, Path.GetDirectoryName(StandInSite.Data("DriverPackCatalog.cab"))) { RequestLog = requests })
            {
                server.Start();
                string setting = InternalSettings.Default.TorritixDriverPackCatalog;
                InternalSettings.Default["TorritixDriverPackCatalog"] = "http://127.0.0.1:" + port + "/DriverPackCatalog.cab";
                try
                {
                    var import = new OSDImport();

                    List<DLMDownloadStatus> statuses = Download(import, out Exception fatal);

                    // The server must have served the cab with status 200, yet the import raises a
                    // fatal error and never reports Success, because the catalog is unsigned.
                    Assert.Contains("GET /DriverPackCatalog.cab 200", requests.ToString());
                    Assert.NotNull(fatal);
                    Assert.DoesNotContain(DLMDownloadStatus.Success, statuses);
                }
                finally
                {
                    // Restores the catalog URL saved before the test.
                    InternalSettings.Default["TorritixDriverPackCatalog"] = setting;
                }
            }
        }
    }
}
