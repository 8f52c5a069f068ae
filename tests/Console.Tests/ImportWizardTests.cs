/*
 * Runs the Monitor and Configure import wizards in the console host against a new ConsoleSite for
 * each test, then reads the site's repository to check the packages, programs, distribution points
 * and inventory classes they leave. MonitorDup and ImportMonitorPackage build and import a Monitor
 * update package; they are internal so that other test classes can reuse them. Each run is a
 * sequence of --do steps that set fields or press buttons in order, and --answer replies to a
 * question the wizard asks.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// The package import wizards as the console hosts them, driven by the console host's scripted
    /// user against the stand-in site.
    /// </summary>
    public class ImportWizardTests
    {
        /// <summary>
        /// Both wizards share a class name, so each is named with its full namespace and run from
        /// its own assembly.
        /// </summary>
        private const string MonitorWizard = "Torritix.CommandIntegrationSuite.BelneVo.Dialogs.ImportPackageForm";
        private const string ConfigureWizard = "Torritix.CommandIntegrationSuite.FenveDex.Dialogs.ImportPackageForm";

        /// <summary>
        /// Builds a Monitor update package as a zip under an .exe name, holding package.xml and,
        /// unless withMof is false, the inventory MOF; Take(1) keeps only package.xml.
        /// </summary>
        internal static string MonitorDup(ConsoleSite site, bool withMof = true)
        {
            // The torritixVersion, vendorVersion and x64 operating system entries are what the
            // package's name and version are checked against, giving DCM-Package_x64_10.2.1 and
            // 10.2.1.0.
            var files = new[] {
                ("package.xml", @"<SoftwareComponent torritixVersion=""10.2.1"" vendorVersion=""10.2.1.0""><Name><Display>Torritix Command | Monitor</Display></Name>
  <OperatingSystem osArch=""x64"" /><OperatingSystem osArch=""x64"" /></SoftwareComponent>"),
                ("OMCI_SMS_DEF.mof", @"[SMS_Report(TRUE), SMS_Group_Name(""Command Monitor""), SMS_Class_ID(""TORRITIX|CMONITOR|1.0"")]
class CM_Monitor : SMS_Class_Template { [SMS_Report(TRUE), key] string Name; };") };
            return site.Exe("CommandMonitor.exe", withMof ? files : files.Take(1).ToArray());
        }

        /// <summary>
        /// The extra options go ahead of the standard steps, so a setting such as MOFImport=false
        /// comes before the file is chosen and OK is pressed; the run selects distribution point
        /// dp1 and closes the results form.
        /// </summary>
        internal static int ImportMonitorPackage(ConsoleSite site, string dup, params string[] more)
        {
            return site.RunConsole("Torritix.CommandIntegrationSuite.BelneVo.dll", MonitorWizard, more.Concat(new[] {
                "--do", "ImportPackageForm.textBoxOMCIFile=" + dup, "--do", "ImportPackageForm.checkedListBoxDPNames=dp1",
                "--do", "ImportPackageForm.buttonOK", "--do", "ResultsForm.buttonClose" }).ToArray());
        }

        [Fact]
        public void MonitorUpdatePackageBecomesAPackageWithItsProgramInventoryClassAndDistributionPoint()
        {
            using (var site = new ConsoleSite())
            {
                // The host's output serves as the assert message, so a failed import shows what
                // the wizard printed.
                Assert.True(ImportMonitorPackage(site, MonitorDup(site)) == 0, site.Output);

                var package = site.Instances("SMS_Package").Single();
                Assert.Equal("DCM-Package_x64_10.2.1", (string)package["Name"]);
                Assert.Equal("10.2.1.0", (string)package["Version"]);
                // The update package itself is copied into a folder named after the package on the
                // site share.
                Assert.True(File.Exists(Path.Combine(site.Share, "DCM-Package_x64_10.2.1", "CommandMonitor.exe")));
                var program = site.Instances("SMS_Program").Single();
                Assert.Equal("CommandMonitor.exe /s", (string)program["CommandLine"]);
                Assert.Equal(package["PackageID"], program["PackageID"]);
                Assert.Equal(package["PackageID"], site.Instances("SMS_DistributionPoint").Single()["PackageID"]);
                // The class ID from the MOF appearing among inventory classes shows that the MOF
                // was imported.
                Assert.Contains("TORRITIX|CMONITOR|1.0", site.Instances("SMS_InventoryClass").ToString());
            }
        }

        [Fact]
        public void AnExistingMonitorPackageIsReplacedOnlyWhenTheUserAgrees()
        {
            using (var site = new ConsoleSite())
            {
                // The MOF is left out of the package and MOF import is turned off, so no inventory
                // class should exist at any point.
                string dup = MonitorDup(site, withMof: false);
                string noMofImport = "ImportPackageForm.MOFImport=false";
                Assert.True(ImportMonitorPackage(site, dup, "--do", noMofImport) == 0, site.Output);
                string firstId = (string)site.Instances("SMS_Package").Single()["PackageID"];

                // Declining keeps the wizard open; the user then cancels it.
                site.RunConsole("Torritix.CommandIntegrationSuite.BelneVo.dll", MonitorWizard, "--do", noMofImport, "--do", "ImportPackageForm.textBoxOMCIFile=" + dup,
                    "--do", "ImportPackageForm.buttonOK", "--answer", "No", "--do", "ImportPackageForm.buttonCancel");
                Assert.Contains("already present", site.Output);
                // After declining, the single package still has the first ID.
                Assert.Equal(firstId, (string)site.Instances("SMS_Package").Single()["PackageID"]);

                // Answering Yes replaces the package: there is still one package, but under a new
                // ID.
                Assert.True(ImportMonitorPackage(site, dup, "--do", noMofImport, "--answer", "Yes") == 0, site.Output);
                var package = site.Instances("SMS_Package").Single();
                Assert.NotEqual(firstId, (string)package["PackageID"]);
                Assert.Empty(site.Instances("SMS_InventoryClass"));
            }
        }

        [Fact]
        public void AnInstallerThatIsNoMonitorUpdatePackageIsRefused()
        {
            using (var site = new ConsoleSite())
            {
                // A package.xml with a different display name, which the wizard is expected to
                // reject.
                string other = site.Exe("Other.exe", ("package.xml", "<SoftwareComponent><Name><Display>BIOS update</Display></Name></SoftwareComponent>"));
                site.RunConsole("Torritix.CommandIntegrationSuite.BelneVo.dll", MonitorWizard, "--do", "ImportPackageForm.textBoxOMCIFile=" + other,
                    "--do", "ImportPackageForm.buttonOK", "--do", "ImportPackageForm.buttonCancel");

                Assert.Contains("Invalid Torritix Command | Monitor DUP", site.Output);
                // The refusal is checked both by its message and by no package having been
                // written.
                Assert.Empty(site.Instances("SMS_Package"));
            }
        }

        [Fact]
        public void ConfigurePackageFromASelfContainedExecutableRunsThroughItsWrapper()
        {
            using (var site = new ConsoleSite())
            {
                // The self-contained executable carries applyconfig.bat, so the wizard writes
                // ConfigurationWrapper.bat calling it with a log file and makes that the program's
                // command line.
                string sce = site.Exe("Bios.exe", ("package.xml", @"<SoftwareComponent vendorVersion=""4.1.0"" />"), ("cctk.exe", "tool"), ("applyconfig.bat", "cctk.exe --setuppwd"));

                int exit = site.RunConsole("Torritix.CommandIntegrationSuite.FenveDex.dll", ConfigureWizard,
                    "--do", "ImportPackageForm.textBoxCCTKFile=" + sce, "--do", "ImportPackageForm.checkedListDistributionPoints=dp1",
                    "--do", "ImportPackageForm.buttonOK", "--do", "ResultsForm.buttonClose");

                Assert.True(exit == 0, site.Output);
                var package = site.Instances("SMS_Package").Single();
                // The name comes from the executable's file name without its extension, and the
                // version from vendorVersion.
                Assert.Equal("ConfigurationPackage_Bios", (string)package["Name"]);
                Assert.Equal("4.1.0", (string)package["Version"]);
                string source = Path.Combine(site.Share, "ConfigurationPackage_Bios");
                Assert.True(File.Exists(Path.Combine(source, "Bios.exe")));
                Assert.Contains("applyconfig.bat /log=sce.log", File.ReadAllText(Path.Combine(source, "ConfigurationWrapper.bat")));
                Assert.Equal("ConfigurationWrapper.bat", (string)site.Instances("SMS_Program").Single()["CommandLine"]);
                Assert.Equal(package["PackageID"], site.Instances("SMS_DistributionPoint").Single()["PackageID"]);
            }
        }

        [Fact]
        public void ConfigurePackageWithoutApplyConfigLaunchesItsExecutable()
        {
            using (var site = new ConsoleSite())
            {
                // Without applyconfig.bat no wrapper is made, and the program runs the quoted
                // executable with /s.
                string sce = site.Exe("Bios.exe", ("package.xml", @"<SoftwareComponent vendorVersion=""4.1.0"" />"), ("cctk.exe", "tool"));

                int exit = site.RunConsole("Torritix.CommandIntegrationSuite.FenveDex.dll", ConfigureWizard,
                    "--do", "ImportPackageForm.textBoxCCTKFile=" + sce, "--do", "ImportPackageForm.buttonOK", "--do", "ResultsForm.buttonClose");

                Assert.True(exit == 0, site.Output);
                Assert.Equal("\"Bios.exe\" /s", (string)site.Instances("SMS_Program").Single()["CommandLine"]);
            }
        }
    }
}
