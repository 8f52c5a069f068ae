/*
 * Runs the integration kit's installer and utility classes against a file-backed SMS provider and
 * the local registry. Each test writes a repository with one provider location named after this
 * machine and a KIT site, and points WMI_REPOSITORY at it. It also sends the log to a temp folder
 * and sets the console's server and install-directory values under the ConfigMgr10 key; Dispose
 * removes all three. Installer tests feed an XML configuration and read back what it created, and
 * utility tests connect by host name directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using Torritix.CommonFramework.Logging;
using Xunit;

namespace ConfigMgrKit.Tests
{
    /// <summary>
    /// The integration kit on the stand-in SMS provider: a repository file with one site whose
    /// provider is this machine, and the console's registry values pointing at it.
    /// </summary>
    public partial class IntegrationKitTests : IDisposable
    {
        /// <summary>
        /// The key is under HKEY_LOCAL_MACHINE, so these tests need write access to that hive.
        /// </summary>
        private const string ConfigMgrKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "kit-" + Guid.NewGuid().ToString("N"));
        private readonly string _repository;

        public IntegrationKitTests()
        {
            Directory.CreateDirectory(_dir);
            _repository = Path.Combine(_dir, "repository.json");
            // The provider location's Machine is this host's name, the same value written as the
            // console server below, so connecting to that name finds site KIT.
            File.WriteAllText(_repository, @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Dns.GetHostName() + @""", ""SiteCode"": ""KIT"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_KIT"": { ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""KIT"", ""SiteName"": ""Kit site"", ""Version"": ""5.00.8968.1000"" } ] } } } }");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", _repository);
            Log.LogLocation = _dir;
            // The installer connects to the server named here; the failure tests point it at a
            // name that has no provider location in the repository.
            Registry.SetValue(ConfigMgrKey + @"\AdminUI\Connection", "Server", Dns.GetHostName());
            Registry.SetValue(ConfigMgrKey + @"\Setup", "UI Installation Directory", _dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            // Removes the whole ConfigMgr10 tree; false means no exception if the tree is already
            // gone.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\ConfigMgr10", false);
            Directory.Delete(_dir, true);
        }

        private string WriteConfig(string body)
        {
            // Every call overwrites the same file, so each test passes a single configuration.
            string file = Path.Combine(_dir, "install.xml");
            File.WriteAllText(file, "<InstallConfiguration>" + body + "</InstallConfiguration>");
            return file;
        }

        [Fact]
        public void InstallerCreatesAFolderAndAPackageInItThatAreFoundAgain()
        {
            string source = Directory.CreateDirectory(Path.Combine(_dir, "source")).FullName;
            string config = WriteConfig(@"
  <Folders><Folder ID=""KitFolder"" Action=""Create""><Name>Kit Tools</Name><ObjectType>Package</ObjectType></Folder></Folders>
  <Packages><SWDPackage ID=""KitPackage"" Action=""Create""><Name>Kit_Package</Name><Manufacturer>Torritix</Manufacturer>
    <Description>Kit tools</Description><Version>1.2</Version><PkgSourcePath>" + source + @"</PkgSourcePath>
    <Folder Action=""Create"" FolderName=""Kit Tools"" /></SWDPackage></Packages>");

            var installer = new SccmObjectInstaller();
            string logReturn;
            // The second argument is the folder where the installer keeps the installed-components
            // cache that is read below.
            int result = installer.InstallComponentsFromXmlFile(config, _dir, out logReturn);

            // logReturn becomes the assertion message when the result is nonzero.
            Assert.True(result == 0, logReturn);
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            IResultObject package = IntegrationKitUtilities.GetPackageByName(connection, "Kit_Package", IntegrationKitUtilities.PackageType.SoftwarePackage, "1.2");
            Assert.NotNull(package);
            string packageId = IntegrationKitUtilities.GetROStringProperty(package, "PackageID");
            Assert.StartsWith("KIT", packageId);
            Assert.Equal(source, IntegrationKitUtilities.GetROStringProperty(package, "PkgSourcePath"));
            // The lookup is filtered by version: 9.9 was never created, so it returns null.
            Assert.Null(IntegrationKitUtilities.GetPackageByName(connection, "Kit_Package", IntegrationKitUtilities.PackageType.SWDPackage, "9.9"));

            IResultObject folder = IntegrationKitUtilities.GetFolderByName(connection, "Kit Tools", IntegrationKitUtilities.ContainerItemType.Package, null);
            Assert.NotNull(folder);
            int? folderId = IntegrationKitUtilities.GetROIntegerProperty(folder, "ContainerNodeID");
            // The package's folder ID must equal the created folder's ContainerNodeID.
            Assert.Equal(folderId, IntegrationKitUtilities.GetFolderIdForPackage(connection, packageId));
            string cache = File.ReadAllText(Path.Combine(_dir, SccmObjectInstaller.INSTALLEDCOMPONENTSCACHEFILENAME));
            // The cache records the folder by its configuration ID and the package by its
            // PackageID as an InstanceKey.
            Assert.Contains("<Folder ID=\"KitFolder\">", cache);
            Assert.Contains(">" + packageId + "</InstanceKey>", cache);
        }
        [Fact]
        public void AnSmsConnectionFailureGivesTheInstallerItsFailureValue()
        {
            Registry.SetValue(ConfigMgrKey + @"\AdminUI\Connection", "Server", "cm-without-provider");
            string config = WriteConfig(@"<Folders><Folder ID=""F"" Action=""Create""><Name>Never</Name><ObjectType>Package</ObjectType></Folder></Folders>");

            string logReturn;
            int result = new SccmObjectInstaller().InstallComponentsFromXmlFile(config, _dir, out logReturn);

            // A connection failure returns SEC_REQUEST_CREATE and a log that starts with a newline
            // followed by Error!.
            Assert.Equal(SccmObjectInstaller.SEC_REQUEST_CREATE, result);
            Assert.StartsWith("\nError!", logReturn);
            // The folder name never reaches the repository file.
            Assert.DoesNotContain("Never", File.ReadAllText(_repository));
        }

        [Fact]
        public void AFailedConnectionLeavesTheInstalledComponentsCacheAsItWas()
        {
            string cacheFile = Path.Combine(_dir, SccmObjectInstaller.INSTALLEDCOMPONENTSCACHEFILENAME);
            const string cache = "<InstallationLog><Folder ID=\"Earlier\" /></InstallationLog>";
            File.WriteAllText(cacheFile, cache);
            Registry.SetValue(ConfigMgrKey + @"\AdminUI\Connection", "Server", "cm-without-provider");

            string logReturn;
            new SccmObjectInstaller().InstallComponentsFromXmlFile(WriteConfig("<Folders />"), _dir, out logReturn);

            // The cache written before the run must read back with the same text.
            Assert.Equal(cache, File.ReadAllText(cacheFile));
        }

        [Fact]
        public void DeletePackageDeletesTheVersionAskedForWhenAnotherSharesTheName()
        {
            string source = Directory.CreateDirectory(Path.Combine(_dir, "source")).FullName;
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            var utilities = new IntegrationKitUtilities();
            // Two packages have the same name and differ only in version.
            utilities.CreatePackage(connection, "Kit Tool", "", source, "Torritix", "1.0");
            utilities.CreatePackage(connection, "Kit Tool", "", source, "Torritix", "2.0");

            // Deletion matches on name, type and version, so only 2.0 is removed.
            Assert.True(utilities.DeletePackage(connection, "Kit Tool", IntegrationKitUtilities.PackageType.SWDPackage, "2.0"));

            Assert.Null(IntegrationKitUtilities.GetPackageByName(connection, "Kit Tool", IntegrationKitUtilities.PackageType.SWDPackage, "2.0"));
            Assert.NotNull(IntegrationKitUtilities.GetPackageByName(connection, "Kit Tool", IntegrationKitUtilities.PackageType.SWDPackage, "1.0"));
        }

        [Fact]
        public void TaskSequenceLoadedFromXmlIsSavedInAPackageAndItsStepsReadBack()
        {
            var xml = new XmlDocument();
            // One group holds a command-line step, and a reboot step follows it at the top level.
            xml.LoadXml(@"<SmsTaskSequencePackage><SequenceData><sequence version=""3.00"">
  <group name=""Prepare""><step type=""SMS_TaskSequence_RunCommandLineAction"" name=""Run tool""><action>tool.exe /s</action></step></group>
  <step type=""SMS_TaskSequence_RebootAction"" name=""Restart"" /></sequence></SequenceData></SmsTaskSequencePackage>");
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);

            IResultObject taskSequence = IntegrationKitUtilities.CreateTaskSequenceFromXml(connection, xml);
            IResultObject package = IntegrationKitUtilities.CreateTaskSequencePackage(connection);
            package["Name"].StringValue = "Kit deployment";
            // Returns the saved package, which now carries a PackageID.
            IResultObject saved = IntegrationKitUtilities.AddTaskSequenceToPackage(connection, package, taskSequence);

            Assert.StartsWith("KIT", IntegrationKitUtilities.GetROStringProperty(saved, "PackageID"));
            IResultObject readBack = IntegrationKitUtilities.GetTaskSequenceFromTSPackage(connection, saved);
            // The flat list is in document order and includes the group itself ahead of its nested
            // step.
            Assert.Equal(new[] { "Prepare", "Run tool", "Restart" },
                IntegrationKitUtilities.GetFlatTaskSequenceStepList(readBack).Select(step => step["Name"].StringValue));
            Assert.Contains("tool.exe /s", IntegrationKitUtilities.ExportTaskSequenceXml(connection, saved).OuterXml);
        }

        [Fact]
        public void AdkLocatorTakesTheNewestKitThatTheRegistryNames()
        {
            const string roots = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows Kits\Installed Roots";
            // With both roots set, the 10 root is taken over 8.1; once its value is deleted, the
            // locator falls back to 8.1.
            Registry.SetValue(roots, "KitsRoot81", "/kits/8.1/");
            Registry.SetValue(roots, "KitsRoot10", "/kits/10/");
            try
            {
                var adk = new TorritixIntegrationKitADKUtils();
                Assert.Equal("/kits/10/", adk.GetADKPath());
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows Kits\Installed Roots", true).DeleteValue("KitsRoot10");
                Assert.Equal("/kits/8.1/", adk.GetADKPath());
                Assert.True(adk.AdkIsInstalled());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows Kits");
            }
        }

        [Fact]
        public void RunExeKeepsItsNotesAheadOfTheProgramOutput()
        {
            string output;
            // The output notes each null argument and the command line that ran.
            RunCommandLine.RunExe("/bin/true", null, null, 0, out output);

            Assert.Contains("'argsLine' parameter was null", output);
            Assert.Contains("'workingDirectory' parameter was null", output);
            Assert.Contains("Running command line: /bin/true", output);
        }

        [Fact]
        public void RunExeStopsAProgramThatOutlivesItsTimeout()
        {
            string output = null;
            // The sleep would last 20 seconds; running it on a task lets a hang fail the Wait
            // instead of blocking the test.
            Task<int> run = Task.Run(() => RunCommandLine.RunExe("/bin/sleep", null, "20", 1, out output));

            // Finishing within 10 seconds shows that RunExe stopped the program instead of waiting
            // for it to end.
            Assert.True(run.Wait(TimeSpan.FromSeconds(10)));
            Assert.Contains("exceeded the extended timeout", output);
        }

        [Fact]
        public void AnInvalidArgumentNamesTheParameterAndSaysWhy()
        {
            // A null connection gives an ArgumentException that names the parameter and whose
            // message starts with a fixed sentence.
            var e = Assert.Throws<ArgumentException>(() => IntegrationKitUtilities.CreateConsoleFolder(null, "Kit Tools", IntegrationKitUtilities.ContainerItemType.Package, 0, null));
            Assert.Equal("connection", e.ParamName);
            Assert.StartsWith("The parameter is not valid.", e.Message);
            Assert.Equal("objectName", Assert.Throws<ArgumentException>(() => IntegrationKitUtilities.GetROStringProperty(null, "Name")).ParamName);
        }

        [Fact]
        public void EveryLocalizedOperatorConvertsBackToItsName()
        {
            foreach (IntegrationKitUtilities.ConstraintOperator op in Enum.GetValues(typeof(IntegrationKitUtilities.ConstraintOperator)))
            {
                // None is left out of the round trip.
                if (op == IntegrationKitUtilities.ConstraintOperator.None) continue;
                string localized = IntegrationKitUtilities.GetLocalizedOperator(op);
                Assert.False(string.IsNullOrEmpty(localized), op.ToString());
                // Each localized string must convert back to the exact enum name.
                Assert.Equal(op.ToString(), IntegrationKitUtilities.ConvertLocalizedOperatorToEnumString(localized));
            }
        }
    }
}
