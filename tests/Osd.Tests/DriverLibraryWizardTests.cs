/*
 * Drives the driver library import wizard in a separate console host process, then checks what it
 * left in the site's WMI repository. RunWizard creates the wizard's default destination folder and
 * calls RunHost. RunHost starts AdminConsole.exe under mono with the assembly, the dialog, a
 * 60-second timeout, a log-location registry value and the test's own steps, each argument quoted,
 * and returns the exit code with stdout and stderr joined. Rows and PackageDrivers read the
 * repository back. FullAdministrator is a JSON fragment appended to a site's data that gives the
 * current Windows user an admin row; tests edit its role to check permissions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Xunit;

namespace Osd.Tests
{
    /// <summary>
    /// The driver library import wizard as the console opens it (in the console host, as its own
    /// process), driven page by page as a user does, in System and in WinPE mode.
    /// </summary>
    public class DriverLibraryWizardTests
    {
        private const string Wizard = "Torritix.CommandIntegrationSuite.DriverLibraryImport.DriverLibraryImportForm";

        /// <summary>
        /// Backslashes in the account name are doubled so the name stays a valid JSON string.
        /// </summary>
        private static readonly string FullAdministrator = @",
    ""SMS_Admin"": { ""instances"": [ { ""AdminID"": 1, ""LogonName"": """ + WindowsIdentity.GetCurrent().Name.Replace(@"\", @"\\") + @""", ""RoleNames"": [ ""Full Administrator"" ], ""IsGroup"": false } ] }";

        private static int RunWizard(StandInSite site, out string output, params string[] steps)
        {
            // The wizard's default destination on the site share.
            Directory.CreateDirectory(StandInSite.SiteShare + @"\OSD\lib\Drivers\Torritix");
            return RunHost(site, "Torritix.CommandIntegrationSuite.DriverLibraryImport.dll", Wizard, out output, steps);
        }

        /// <summary>Runs a dialog of the assembly in the console host, in the site's folder and on its repository.</summary>
        internal static int RunHost(StandInSite site, string assembly, string dialog, out string output, params string[] args)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono")
            {
                Arguments = string.Join(" ", new[] { Path.Combine(bin, "AdminConsole.exe"), Path.Combine(bin, assembly), dialog,
                    "--timeout", "60", "--reg", @"HKEY_CURRENT_USER\Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions\LogLocation=" + Path.Combine(site.Directory, "logs") }
                    .Concat(args).Select(arg => "\"" + arg + "\"")),
                WorkingDirectory = site.Directory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                // stderr is read asynchronously while stdout is read to its end, so neither pipe
                // can fill up and stall the host; the two are joined afterwards.
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private static List<string[]> Rows(string query, params string[] properties)
        {
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            // Each row becomes an array of the requested properties as strings, in the order they
            // were requested.
            return connection.QueryProcessor.ExecuteQuery(query).Cast<IResultObject>().Select(row => properties.Select(p => row[p].StringValue).ToArray()).ToList();
        }

        /// <summary>"package: driver INF" for each driver whose content a driver package holds.</summary>
        private static IEnumerable<string> PackageDrivers()
        {
            // Joins each package to its content by PackageID, the content to a driver's content by
            // ContentID, and that to the driver by CI_ID. A driver whose content is in no package
            // is not listed, and one whose content is in two packages is listed twice. The result
            // is sorted so tests can compare it in order.
            var contents = Rows("SELECT * FROM SMS_PackageToContent", "PackageID", "ContentID");
            var drivers = Rows("SELECT * FROM SMS_Driver", "CI_ID", "DriverINFFile");
            var driverContents = Rows("SELECT * FROM SMS_CIToContent", "CI_ID", "ContentID");
            return (from package in Rows("SELECT * FROM SMS_DriverPackage", "PackageID", "Name")
                    join content in contents on package[0] equals content[0]
                    join driverContent in driverContents on content[1] equals driverContent[1]
                    join driver in drivers on driverContent[0] equals driver[0]
                    select package[1] + ": " + driver[1]).OrderBy(p => p);
        }

        [Fact]
        public void TwoModelsOfALocalLibraryBecomeDriverPackagesWithTheirDriversAndContentInTheTorritixFolder()
        {
            using (var site = new StandInSite(FullAdministrator))
            {
                // Chooses a local cab, ticks two models in the system grid, moves through the
                // pages, imports, and closes the wizard.
                int exit = RunWizard(site, out string output,
                    "--do", "DriverLibraryImportForm.driverCabRadioBtn=true",
                    "--do", "DriverLibraryImportForm.driverLibPathTxtBox=" + StandInSite.Data("Latitude-win10-A06.cab"),
                    "--do", "DriverLibraryImportForm.nextBtn",
                    "--do", "DriverLibraryImportForm.systemLibrariesDataGridView[Latitude7400,0]=true",
                    "--do", "DriverLibraryImportForm.systemLibrariesDataGridView[Latitude5400,0]=true",
                    "--do", "DriverLibraryImportForm.nextBtn",
                    "--do", "DriverLibraryImportForm.nextBtn",
                    "--do", "DriverLibraryImportForm.importBtn",
                    "--do", "DriverLibraryImportForm.closeBtn");

                // Passes only if the host exits with 0 and no message box appears in the output;
                // the output is shown as the failure message.
                Assert.True(exit == 0 && !output.Contains("MessageBox"), output);
                var packages = Rows("SELECT * FROM SMS_DriverPackage", "PackageID", "Name");
                // Each model gets its own package, holding only its own driver.
                Assert.Equal(new[] { "Latitude5400 win10 x64 A06: audio.inf", "Latitude7400 win10 x64 A06: net.inf" }, PackageDrivers());
                // Every package must sit in the "Torritix Driver Packages" console folder; package
                // IDs and folder item keys are compared after sorting.
                string folder = Rows("SELECT * FROM SMS_ObjectContainerNode WHERE Name = 'Torritix Driver Packages'", "ContainerNodeID").Single()[0];
                Assert.Equal(packages.Select(p => p[0]).OrderBy(id => id),
                    Rows("SELECT * FROM SMS_ObjectContainerItem WHERE ContainerNodeID = " + folder, "InstanceKey").Select(i => i[0]).OrderBy(id => id));
            }
        }

        [Fact]
        public void OnlyWinPEModeAsksForTheFullAdministratorRole()
        {
            using (var site = new StandInSite(FullAdministrator.Replace("Full Administrator", "Read-only Analyst")))
            {
                // In WinPE mode with a read-only role, the permissions form appears and is
                // cancelled, so the wizard's next button is never reached.
                RunWizard(site, out string winPE, "--dialog-id", "WinPEDriverLibraryImport", "--do", "RuntimePermissionsForm.cancelButton");
                Assert.True(winPE.Contains("DialogResult: None") && !winPE.Contains("nextBtn"), winPE);

                // In System mode with the same role, a short timeout and a query of nextBtn (the
                // trailing ?) must show the wizard page with no permissions form.
                RunWizard(site, out string system, "--timeout", "5", "--do", "DriverLibraryImportForm.nextBtn?");
                Assert.True(system.Contains("nextBtn: ") && !system.Contains("RuntimePermissionsForm"), system);
            }
        }

        [Fact]
        public void WinPEModeListsTheBootImagesAndTakesTheOneChosen()
        {
            // Two boot images with different architectures and different versions in their
            // descriptions; choosing the x64 one must carry its A05 description into the process
            // log.
            const string bootImages = @",
    ""SMS_BootImagePackage"": { ""instances"": [
      { ""PackageID"": ""TST00001"", ""Name"": ""Boot image (x64)"", ""Architecture"": ""x64"", ""Version"": ""10.0.19041.1"", ""ImageOSVersion"": ""10.0.19041.1"", ""Description"": ""Torritix Version:A05"" },
      { ""PackageID"": ""TST00002"", ""Name"": ""Boot image (x86)"", ""Architecture"": ""x86"", ""Version"": ""10.0.19041.1"", ""ImageOSVersion"": ""10.0.19041.1"", ""Description"": ""Torritix Version:A09"" } ] }";
            using (var site = new StandInSite(FullAdministrator + bootImages))
            {
                int exit = RunWizard(site, out string output, "--dialog-id", "WinPEDriverLibraryImport",
                    "--do", "DriverLibraryImportForm.driverCabRadioBtn=true",
                    "--do", "DriverLibraryImportForm.driverLibPathTxtBox=" + StandInSite.Data("WinPE10-x64-A07.cab"),
                    "--do", "DriverLibraryImportForm.nextBtn",
                    "--do", "DriverLibraryImportForm.checkedListBoxBootImage=Boot image (x64)",
                    "--do", "DriverLibraryImportForm.checkedListBoxBootImage?",
                    "--do", "DriverLibraryImportForm.nextBtn",
                    "--do", "DriverLibraryImportForm.importBtn",
                    "--do", "DriverLibraryImportForm.closeBtn");

                Assert.True(exit == 0, output);
                // The earlier query step on the list echoes its checked item to the output, and
                // that item must be the x64 image.
                Assert.Contains("checkedListBoxBootImage: Boot image (x64)", output);
                // The boot image is made from the one chosen (its description), with the library's
                // WinPE drivers; making the WIM itself needs the ADK, which is not here.
                string activity = File.ReadAllText(Path.Combine(site.Directory, "logs", "OSDProcessDetails.xml"));
                Assert.Contains("Boot image description: Torritix Version:A05", activity);
                Assert.Contains("Boot image architecture: x64", activity);
                // The WinPE driver package holds the library's WinPE driver and its content.
                Assert.Equal(new[] { "WinPE winpe x64 A07: stor.inf" }, PackageDrivers());
            }
        }
    }
}
