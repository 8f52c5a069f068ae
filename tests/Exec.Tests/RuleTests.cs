/*
 * Drives tasks end to end against a Site built for one or more hosts. Each test edits the CIM
 * instances a host reports with Change, queues a task with Create (which returns the task id),
 * calls Run, and then reads the outcome back from Site.Storage and from the instances. Changes
 * made before Run shape what the task meets. The rerun test changes state between two runs. Gone
 * is given only to Create, never to a Site constructor, and its results come back Unavailable. One
 * test points the program at edited BIOS attribute tables through a registry value and removes
 * that value afterward.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Xunit;

namespace Exec.Tests
{
    /// <summary>
    /// The rules and branches the tasks rest on, through Execution.exe.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Gone is never passed to a Site constructor, only to Create, so a task aimed at it finds
        /// no host; its result in the last-but-one test is Unavailable.
        /// </summary>
        const string Pc1 = "amt-pc1.lab.test", Gone = "amt-gone.lab.test";

        /// <summary>
        /// Finds the one BIOS attribute on Pc1 whose AttributeName equals name and returns the
        /// named property as a string; Single throws when no instance or more than one matches, so
        /// it cannot find an attribute after that attribute is renamed.
        /// </summary>
        static string Attribute(Site site, string name, string property) =>
            (string)site.Instances(Pc1, "CIM_BIOSAttribute").Single(a => (string)a["AttributeName"] == name)[property];

        [Fact]
        public void ARebootThatAmtRefusesFallsBackToAHardResetAndSucceeds()
        {
            Site site = new Site(Pc1);
            // Narrows the power states the service advertises to these five, on every instance of
            // the class, so the reboot request takes the path the test name describes.
            site.Change(Pc1, "CIM_AssociatedPowerManagementService", p => true, "AvailableRequestedPowerStates", new JArray("2", "5", "8", "10", "12"));
            int id = site.Create(new ManagePower { PowerCommand = PowerCommand.REBOOT }, Pc1);

            site.Run();

            JObject power = site.Instances(Pc1, "CIM_AssociatedPowerManagementService").Single();
            // State and requested state end up equal, so the fallback request was carried out on
            // the host, and the task counts as Successful.
            Assert.Equal(("2", "2"), ((string)power["PowerState"], (string)power["RequestedPowerState"]));
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void BiosAndBootChangesNeedATrustRelationshipWithTheBios()
        {
            Site site = new Site(Pc1);
            // Marks the SharedFqdn attribute as set; in this state both the BIOS task and the boot
            // task must stop before writing anything.
            site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "SharedFqdn", "IsSet", "true");
            var bios = new ConfigureBIOS { Reboot = false };
            bios.SelectedBIOSAttributes.Add("WakeOnLan", "Enabled");
            int biosId = site.Create(bios, Pc1);
            var boot = new ConfigureBoot(true) { Reboot = false };
            int bootId = site.Create(boot, Pc1);

            site.Run();

            // A null PendingValue shows the BIOS task never staged WakeOnLan.
            Assert.Null(Attribute(site, "WakeOnLan", "PendingValue"));
            foreach (int id in new[] { biosId, bootId })
            {
                TaskResults results = site.Storage.GetTaskResults(id, Pc1);
                // Both tasks fail with the same code and the same description, checked together as
                // one tuple.
                Assert.Equal((TaskResultCode.Error, "No trust relationship with the BIOS: the BIOS password is set"), (results.ResultCode, results.ResultDescription));
            }
        }

        [Fact]
        public void AnAttributeTheBiosLacksIsAnErrorOnlyWhenUnavailableAttributesMayNotBeSkipped()
        {
            Site site = new Site(Pc1);
            // Only the strict task turns off skipping; the lenient one keeps the default, which
            // the NoChange result below shows to be skipping.
            var strict = new ConfigureBIOS { Reboot = false, ContinueOnUnavailableBiosAttribute = false };
            strict.SelectedBIOSAttributes.Add("FastBoot", "Enabled");
            int strictId = site.Create(strict, Pc1);
            var lenient = new ConfigureBIOS { Reboot = false };
            lenient.SelectedBIOSAttributes.Add("FastBoot", "Enabled");
            int lenientId = site.Create(lenient, Pc1);

            site.Run();

            TaskResults strictResults = site.Storage.GetTaskResults(strictId, Pc1), lenientResults = site.Storage.GetTaskResults(lenientId, Pc1);
            // Both tasks report FastBoot as unavailable; the flag decides only whether that is
            // Unsupported or NoChange, and the strict task also leaves the whole task
            // CompletedWithErrors.
            Assert.Equal((TaskResultCode.Unsupported, "FastBoot"), (strictResults.ResultCode, strictResults.ResultUnavailableAttributes));
            Assert.Equal((TaskResultCode.NoChange, "FastBoot"), (lenientResults.ResultCode, lenientResults.ResultUnavailableAttributes));
            Assert.Equal(TaskStatus.CompletedWithErrors, site.Storage.GetTaskStatus(strictId));
        }

        [Fact]
        public void OnFirmwareBeforeElevenSettingsWithoutALegacyNameAreListedApart()
        {
            Site site = new Site(Pc1);
            // Sets the reported firmware core version to 10.0.50, below 11, which sends the task
            // through the legacy attribute names.
            site.Change(Pc1, "CIM_SoftwareIdentity", i => (string)i["InstanceID"] == "AMT FW Core Version", "VersionString", "10.0.50");
            var bios = new ConfigureBIOS { Reboot = false };
            bios.SelectedBIOSAttributes.Add("FastBoot", "Enabled");
            bios.SelectedBIOSAttributes.Add("TurboMode", "Enabled");
            int id = site.Create(bios, Pc1);

            site.Run();

            string unavailable = site.Storage.GetTaskResults(id, Pc1).ResultUnavailableAttributes;
            // The list comes back as one string joined with ", "; splitting and sorting it makes
            // the check independent of the order in which the names were added.
            Assert.Equal(new[] { "FastBoot", "TurboMode" }, unavailable.Split(new[] { ", " }, System.StringSplitOptions.None).OrderBy(n => n));
        }

        [Fact]
        public void OnFirmwareBeforeElevenThePendingValuesAreVerifiedUnderTheLegacyNamesAndValues()
        {
            Site site = new Site(Pc1);
            // The attribute tables, WakeOnLan called WOL with the values Off/On before firmware 11.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "bios-" + Guid.NewGuid().ToString("N"))).FullName;
            // Builds a folder of attribute tables: the master file is copied unchanged from the
            // embedded resources, and only the child file is edited.
            Assembly utils = typeof(ProgramConfigData).Assembly;
            XDocument.Load(utils.GetManifestResourceStream(ProgramConfigData.ResourcesMasterFile)).Save(Path.Combine(folder, ProgramConfigData.PrimaryFileName));
            XDocument child = XDocument.Load(utils.GetManifestResourceStream(ProgramConfigData.ResourcesChildFile));
            XElement wol = child.Descendants("ATTRIBUTE").Single(a => (string)a.Attribute("NAME") == "WakeOnLan");
            wol.SetAttributeValue("NAME", "WOL");
            // Each value NAME of the attribute becomes On where it was Enabled and Off otherwise.
            wol.Elements("VALUE").Select(v => v.Attribute("NAME")).ToList().ForEach(n => n.Value = n.Value == "Enabled" ? "On" : "Off");
            child.Save(Path.Combine(folder, ProgramConfigData.ChildFileName));
            const string Key = @"HKEY_LOCAL_MACHINE\Software\Torritix\CommandIntelvProOutOfBand";
            // Points the program at the edited tables; SetValue creates the key if it is absent,
            // and the finally block removes the value again.
            Registry.SetValue(Key, ProgramConfigData.ExternalBiosAttributesConfig, folder);
            // The cleanup runs even when an assertion fails, so later runs read the embedded
            // tables rather than this temporary folder.
            try
            {
                site.Change(Pc1, "CIM_SoftwareIdentity", i => (string)i["InstanceID"] == "AMT FW Core Version", "VersionString", "10.0.50");
                site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "WakeOnLan", "PossibleValues", new JArray("Off", "On"));
                site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "WakeOnLan", "CurrentValue", "On");
                // A change still pending from before would turn Wake On LAN off again at the next boot.
                site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "WakeOnLan", "PendingValue", "Off");
                // The rename comes last because the three Change calls before it find the
                // attribute by its current name, WakeOnLan.
                site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "WakeOnLan", "AttributeName", "WOL");
                var bios = new ConfigureBIOS { Reboot = false };
                bios.SelectedBIOSAttributes.Add("WakeOnLan", "Enabled");
                // BootListView is a second setting, used to show that the write itself went
                // through.
                bios.SelectedBIOSAttributes.Add("BootListView", "UEFI");
                int id = site.Create(bios, Pc1);

                site.Run();

                // BootListView was staged, so the error below comes from the check after setting,
                // not from the write.
                Assert.Equal("UEFI", Attribute(site, "BootListView", "PendingValue"));
                TaskResults results = site.Storage.GetTaskResults(id, Pc1);
                Assert.Equal((TaskResultCode.Error, "The BIOS settings could not be verified after they were set"), (results.ResultCode, results.ResultDescription));
            }
            finally
            {
                // Opens the key writable, at the same path as Key without the hive; DeleteValue
                // removes only the value and leaves the key.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Torritix\CommandIntelvProOutOfBand", true))
                {
                    key.DeleteValue(ProgramConfigData.ExternalBiosAttributesConfig);
                }
                // Deletes the folder together with every table in it.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BiosPasswordRequestsThisBiosCannotTakeChangeNothing()
        {
            Site site = new Site(Pc1);
            // Renames AdminPassword so that this BIOS has no attribute by that name.
            site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "AdminPassword", "AttributeName", "OtherPassword");
            // The password-rule request sets both the Set flag and the value; the second request
            // asks to clear the admin password.
            int rules = site.Create(new ConfigureBIOSPassword { PasswordLowerCaseRequiredSet = true, PasswordLowerCaseRequired = true, Reboot = false }, Pc1);
            int clear = site.Create(new ConfigureBIOSPassword { AdminPasswordClear = true, Reboot = false }, Pc1);

            site.Run();

            // Neither request can be applied here, and both end as NoChange rather than as an
            // error.
            Assert.All(new[] { rules, clear }, id => Assert.Equal(TaskResultCode.NoChange, site.Storage.GetTaskResults(id, Pc1).ResultCode));
        }

        [Fact]
        public void AUefiBootListIsLeftAsItIs()
        {
            Site site = new Site(Pc1);
            // Makes the boot list already UEFI before the task runs.
            site.Change(Pc1, "CIM_BIOSAttribute", a => (string)a["AttributeName"] == "BootListView", "CurrentValue", "UEFI");
            var boot = new ConfigureBoot { Reboot = false };
            boot.BootOrder.Add(BootDevice.Usb, 1);
            int id = site.Create(boot, Pc1);

            site.Run();

            Assert.Equal(TaskResultCode.Error, site.Storage.GetTaskResults(id, Pc1).ResultCode);
            // The ordered components keep the sequence 1 to 4 in their stored order, so the USB
            // request moved nothing.
            Assert.Equal(new[] { "1", "2", "3", "4" }, site.Instances(Pc1, "CIM_OrderedComponent").Select(o => (string)o["AssignedSequence"]));
        }

        [Fact]
        public void APowerPackageOtherThanTheFirstOrFifthIsRefusedOnFirmwareFromSixOn()
        {
            Site site = new Site(Pc1);
            // Package 3 is neither 1 nor 5, the only values the test name allows.
            int id = site.Create(new ConfigureIntelManageability { DesktopPowerPackage = 3 }, Pc1);

            site.Run();

            Assert.Equal(TaskResultCode.Unsupported, site.Storage.GetTaskResults(id, Pc1).ResultCode);
            // After the refused request, the two links to AMT_SystemPowerScheme must read
            // IsCurrent 1 and 2, in that order.
            Assert.Equal(new[] { "1", "2" }, site.Instances(Pc1, "CIM_ElementSettingData").Where(e => (string)e["SettingData"]["$ref"] == "AMT_SystemPowerScheme").Select(e => (string)e["IsCurrent"]));
        }

        [Fact]
        public void WithoutContinueOnErrorTheFirstFailedClientStopsTheTask()
        {
            Site site = new Site(Pc1);
            var boot = new ConfigureBoot(true) { Reboot = false, ContinueOnError = false };
            // Gone is listed first, so it fails before Pc1 is reached.
            int id = site.Create(boot, Gone, Pc1);

            site.Run();

            Assert.Equal(TaskResultCode.Unavailable, site.Storage.GetTaskResults(id, Gone).ResultCode);
            // With ContinueOnError off, Pc1 is never tried and keeps NotRun, and the task as a
            // whole ends CompletedWithFatalErrors.
            Assert.Equal(TaskResultCode.NotRun, site.Storage.GetTaskResults(id, Pc1).ResultCode);
            Assert.Equal(TaskStatus.CompletedWithFatalErrors, site.Storage.GetTaskStatus(id));
        }

        [Fact]
        public void ARerunContactsOnlyTheClientsThatHaveNotSucceeded()
        {
            // amt-pc2 carries a /another suffix, and it only succeeds after the stored credentials
            // are changed to that password below.
            Site site = new Site(Pc1, "amt-pc2.lab.test/another");
            int id = site.Create(new ManagePower { PowerCommand = PowerCommand.OFF_HARD }, Pc1, "amt-pc2.lab.test");
            site.Run();
            // Sets Pc1 back to state 2 after the first run; the final check still expects 2, which
            // would fail if the rerun sent the command to Pc1 again.
            site.Change(Pc1, "CIM_AssociatedPowerManagementService", p => true, "PowerState", "2");
            site.Storage.SetCredentials(Site.User, "another".ToSecureString(), string.Empty, string.Empty.ToSecureString());

            // Reruns the same task id, then runs the queue once more.
            site.Storage.RerunTask(id, null, false);
            site.Run();

            Assert.Equal(("2", "8"), (site.PowerState(Pc1), site.PowerState("amt-pc2.lab.test")));
            // GetTaskResults with only the id returns one result per client, and each must be
            // Successful after the rerun.
            Assert.All(site.Storage.GetTaskResults(id), r => Assert.Equal(TaskResultCode.Successful, r.ResultCode));
            Assert.Equal(TaskStatus.Completed, site.Storage.GetTaskStatus(id));
        }
    }
}
