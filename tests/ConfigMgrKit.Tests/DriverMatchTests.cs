/*
 * Tests the integration-kit utilities that find a driver already on the site that matches an OEM
 * driver, and that enable a driver by its ID. Each match test builds two folders under the test
 * folder. One holds an OEM driver described by its txtsetup.oem file. The other is the content
 * folder of one site driver with the same INF name, whose catalog text the test chooses. The two
 * match tests differ only in that catalog text, so a match is expected only when it equals the OEM
 * catalog.
 */
using System.IO;
using System.Net;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Xunit;

namespace ConfigMgrKit.Tests
{
    public partial class IntegrationKitTests
    {
        /// <summary>
        /// An OEM driver whose "inf" and "catalog" keys name their files by full path, as vendors write
        /// them, and one driver already on the site with the same INF name whose catalog is given.
        /// </summary>
        private IResultObject MatchOemDriver(string existingCatalog)
        {
            string source = Directory.CreateDirectory(Path.Combine(_dir, "oem")).FullName;
            string existing = Directory.CreateDirectory(Path.Combine(_dir, "existing")).FullName;
            File.WriteAllText(Path.Combine(source, "ismbus.cat"), "catalog 1.5");
            File.WriteAllText(Path.Combine(existing, "ismbus.cat"), existingCatalog);
            // Each key's value is a full path followed by a second comma-separated entry, which
            // the matcher must get past to find the file.
            File.WriteAllText(Path.Combine(source, "txtsetup.oem"), "[Files.scsi.ISMBUS]\r\ninf = " + Path.Combine(source, "ISMBUS.INF")
                + ", PV.inf\r\ncatalog = " + Path.Combine(source, "ismbus.cat") + ", PV.cat\r\n");
            // Splices an SMS_Driver class with one instance into the JSON repository just before
            // the SMS_Site key. Backslashes in the folder path are doubled because the path sits
            // inside a JSON string.
            File.WriteAllText(_repository, File.ReadAllText(_repository).Replace(@"""SMS_Site""",
                @"""SMS_Driver"": { ""instances"": [ { ""CI_ID"": 7, ""DriverINFFile"": ""ISMBUS.INF"", ""ContentSourcePath"": """
                + existing.Replace("\\", "\\\\") + @""" } ] }, ""SMS_Site"""));
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);

            return IntegrationKitUtilities.GetMatchingDriver(connection, new FileInfo(Path.Combine(source, "txtsetup.oem")));
        }

        [Fact]
        public void AnOemDriverMatchesTheDriverWhoseCatalogIsTheSame()
        {
            IResultObject driver = MatchOemDriver("catalog 1.5");

            Assert.NotNull(driver);
            Assert.Equal(7, IntegrationKitUtilities.GetROIntegerProperty(driver, "CI_ID"));
        }

        [Fact]
        public void AnOemDriverDoesNotMatchADriverWithAnotherCatalog()
        {
            // The INF name still matches, but the catalog text 1.4 differs from the OEM's 1.5, so
            // no driver is expected.
            Assert.Null(MatchOemDriver("catalog 1.4"));
        }

        [Fact]
        public void EnablingADriverThatIsNotOnTheSiteDoesNotThrow()
        {
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);

            // No driver with CI_ID 8 is put in the repository, so the test only needs the call to
            // return without throwing.
            IntegrationKitUtilities.EnableDriver(connection, 8, true);
        }
    }
}
