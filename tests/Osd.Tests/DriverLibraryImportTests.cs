/*
 * Runs a System-mode driver library import through OSDImport in the same order the wizard uses,
 * then reads the resulting Configuration Manager objects over WMI. The order is: detect the
 * package type, list the libraries in the cab, then create the packages at the last used system
 * destination. Names connects to the local host and collects each row's Name, or its DriverINFFile
 * when the row has no Name property, so one helper can list both packages and drivers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Xunit;

namespace Osd.Tests
{
    /// <summary>The driver library import (System mode) as the import wizard drives OSDImport.</summary>
    public class DriverLibraryImportTests
    {
        internal static List<string> Names(string query)
        {
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            var names = new List<string>();
            foreach (IResultObject row in connection.QueryProcessor.ExecuteQuery(query))
            {
                names.Add(row[row.PropertyNames.Contains("Name") ? "Name" : "DriverINFFile"].StringValue);
            }
            return names;
        }

        [Fact]
        public void ALocalSystemLibraryBecomesADriverPackageWithItsDriver()
        {
            using (new StandInSite())
            {
                var import = new OSDImport();
                var statuses = new List<DLMImportStatusCallbackObject>();
                Exception fatal = null;
                import.DLMImportStatusChanged += status => statuses.Add(status);
                import._importDriversFatalError += error => fatal = error;
                string library = StandInSite.Data("Latitude7400-win10-A05.cab");

                // The cab must be recognized as a System library before its libraries are listed
                // and imported.
                Assert.Equal(OSDPackageType.System, import.GetPackageType(library));
                List<DriverPackageInformation> packages = import.GetAvailableSysDriverLibsInfoList(library);
                import.CreateDriverPackages(CancellationToken.None, packages, library, import.GetLastUsedDestinationPathSysLib(), new List<string>());

                Assert.Null(fatal);
                // Only the last status is checked. The single package is named from model, OS,
                // architecture and version (Latitude7400-win10-A05.cab gives "Latitude7400 win10
                // x64 A05"), and it holds net.inf.
                Assert.Equal(DLMImportStatus.Success, statuses.Last().Status);
                Assert.Equal(new[] { "Latitude7400 win10 x64 A05" }, Names("SELECT * FROM SMS_DriverPackage"));
                Assert.Equal(new[] { "net.inf" }, Names("SELECT DriverINFFile FROM SMS_Driver"));
            }
        }
    }
}
