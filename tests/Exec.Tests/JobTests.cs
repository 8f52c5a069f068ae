/*
 * Each test sets up a Site with one or two devices, creates tasks through its Storage and runs
 * Execution.exe once. It then checks what the device file now holds and the results, status or
 * report stored in the database. Test parallelization is off for the assembly, so tests run one at
 * a time; this matters because each Site sets process-wide environment variables.
 */
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Exec.Tests
{
    /// <summary>
    /// One task of each kind through Execution.exe, on stand-in devices and a fresh database.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Hosts as they appear both in the device file and in each task's client list.
        /// </summary>
        const string Pc1 = "amt-pc1.lab.test", Pc2 = "amt-pc2.lab.test";

        /// <summary>
        /// Reads the stored report of the given type for Pc1. Single fails unless exactly one
        /// exists, and the cast must match the type asked for.
        /// </summary>
        static T Report<T>(Site site, Report.ReportType type) where T : Report =>
            (T)site.Storage.GetReportContent(type, new List<string> { Pc1 }).Single();

        [Fact]
        public void APowerTaskTurnsBothDevicesOffAndRecordsSuccess()
        {
            Site site = new Site(Pc1, Pc2);
            // The one task names both clients, and Assert.All below checks the result stored for
            // each.
            int id = site.Create(new ManagePower { PowerCommand = PowerCommand.OFF_HARD }, Pc1, Pc2);

            string output = site.Run();

            Assert.Equal("8", site.PowerState(Pc1));
            Assert.Equal("8", site.PowerState(Pc2));
            Assert.All(site.Storage.GetTaskResults(id), r => Assert.Equal(TaskResultCode.Successful, r.ResultCode));
            // The output is the failure message, so a wrong status shows what Execution.exe
            // printed.
            Assert.True(TaskStatus.Completed == site.Storage.GetTaskStatus(id), output);
        }

        [Fact]
        public void ABootTaskPutsTheRequestedSourcesFirstForTheNextBoot()
        {
            Site site = new Site(Pc1);
            var boot = new ConfigureBoot { Persistence = Persistence.PERSIST_NEXT_BOOT, Reboot = false };
            // The requested sources take positions 1 and 2; the CD/DVD source, which was not
            // requested, is expected to end at 0.
            boot.BootOrder.Add(BootDevice.Nic, 1);
            boot.BootOrder.Add(BootDevice.HardDrive, 2);
            int id = site.Create(boot, Pc1);

            site.Run();

            // Maps each boot source's InstanceID to its AssignedSequence, as the device file holds
            // them.
            var sequence = site.Instances(Pc1, "CIM_OrderedComponent").ToDictionary(o => (string)o["PartComponent"]["InstanceID"], o => (string)o["AssignedSequence"]);
            Assert.Equal("1", sequence["Intel(r) AMT: Boot Source Network 1"]);
            Assert.Equal("2", sequence["Intel(r) AMT: Boot Source Hard-Disk 1"]);
            Assert.Equal("0", sequence["Intel(r) AMT: Boot Source CD/DVD 1"]);
            // IsNext is expected to be 1 on the setting data that points at IPS_BootConfigSetting,
            // following from PERSIST_NEXT_BOOT.
            Assert.Equal("1", (string)site.Instances(Pc1, "CIM_ElementSettingData").Single(e => (string)e["SettingData"]["$ref"] == "IPS_BootConfigSetting")["IsNext"]);
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void ABiosTaskSetsTheAttributeWhichTheRebootApplies()
        {
            Site site = new Site(Pc1);
            // Reboot is true, so the change is expected in CurrentValue and the device is expected
            // back at PowerState 2. The password test below runs without a reboot and checks
            // PendingValue instead.
            var bios = new ConfigureBIOS { Reboot = true };
            bios.SelectedBIOSAttributes.Add("WakeOnLan", "Enabled");
            int id = site.Create(bios, Pc1);

            site.Run();

            Assert.Equal("Enabled", (string)site.Instances(Pc1, "CIM_BIOSAttribute").Single(a => (string)a["AttributeName"] == "WakeOnLan")["CurrentValue"]);
            Assert.Equal("2", site.PowerState(Pc1));
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void ABiosPasswordTaskTurnsOnStrongPasswords()
        {
            Site site = new Site(Pc1);
            int id = site.Create(new ConfigureBIOSPassword { StrongPasswordSet = true, StrongPassword = true, Reboot = false }, Pc1);

            site.Run();

            // Without a reboot the value is expected to stay pending rather than current.
            Assert.Equal("Enabled", (string)site.Instances(Pc1, "CIM_BIOSAttribute").Single(a => (string)a["AttributeName"] == "StrongPassword")["PendingValue"]);
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void AManageabilityTaskChangesThePowerPackageAndTheReportReadsIt()
        {
            Site site = new Site(Pc1);
            // Created before the query, whose report is expected to hold the package set here.
            site.Create(new ConfigureIntelManageability { DesktopPowerPackage = 5 }, Pc1);
            int id = site.Create(new QueryIntelManageability(), Pc1);

            site.Run();

            // ReportType is named in full because inside this class the simple name Report, in an
            // expression, means the helper method.
            IntelManageabilityInfo info = Report<IntelManageability>(site, Torritix.Command.vProOutOfBand.Data.Reports.Report.ReportType.IntelManageability).IntelManageabilityInfo;
            // The report holds the table entry at the index that was set, 5.
            Assert.Equal(ConfigureIntelManageability.DesktopPowerPackages[5], info.PowerPackage);
            Assert.Equal(ManagementType.AMT, info.ManagementType);
            Assert.True(info.KVMEnabled && info.SolEnabled && info.IderEnabled);
            Assert.Equal(UserConsent.NOTIFICATION_REQUIRED, info.UserConsent);
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void AnInventoryTaskStoresTheDevicesOfTheSystem()
        {
            Site site = new Site(Pc1);
            int id = site.Create(new QueryHardwareInventory(), Pc1);

            site.Run();

            HardwareInventory inventory = Report<HardwareInventory>(site, Torritix.Command.vProOutOfBand.Data.Reports.Report.ReportType.HardwareInventory);
            HddInfo hdd = inventory.ColHddInfo.Single();
            // Model and size are compared as one tuple, so a failure shows both values.
            Assert.Equal(("ST500DM002", 465), (hdd.HddModel, hdd.HddSize));
            Assert.Equal("DVD-RW DRIVE", inventory.ColCdDvdInfo.Single().CdDvdModel);
            Assert.Equal(8192, inventory.ColMemoryInfo.Single().MemorySize);
            Assert.Equal((3600, 198), (inventory.ColProcessorInfo.Single().ProcessorSpeed, inventory.ColProcessorInfo.Single().ProcessorType));
            Assert.Equal("00-11-22-33-44-55", inventory.ColNetworkDeviceInfo.Single().MacAddress);
            Assert.Equal("Desktop 1000", inventory.SystemInfo.MachineModel);
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void ABatteryTaskStoresTheBatteriesOfANotebook()
        {
            Site site = new Site(Pc1);
            // Every CIM_Chassis instance (the predicate always returns true) gets
            // ChassisPackageType "10" in the device file before the run reads it.
            site.Change(Pc1, "CIM_Chassis", c => true, "ChassisPackageType", "10");
            int id = site.Create(new QueryBatteryHealth(), Pc1);

            site.Run();

            // Single fails unless the report holds exactly one battery.
            BatteryInfo battery = Report<BatteryHealth>(site, Torritix.Command.vProOutOfBand.Data.Reports.Report.ReportType.BatteryHealth).ColBatteryInfo.Single();
            Assert.Equal(("Battery 0", 50000, 45000, 80), (battery.DeviceID, battery.DesignCapacity, battery.FullChargeCapacity, battery.ChargeRemaining));
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
        }

        [Fact]
        public void AProvisioningTaskStoresTheProvisioningRecordAndSucceeds()
        {
            Site site = new Site(Pc1);
            int id = site.Create(new QueryProvisioning(), Pc1);

            site.Run();

            ProvisioningInfo info = Report<Provisioning>(site, Torritix.Command.vProOutOfBand.Data.Reports.Report.ReportType.Provisioning).ProvisioningInfo;
            // Checks the mode, FQDN and hash data of the stored provisioning record together.
            Assert.Equal((ProvisioningMode.TLS, "rcs.lab.test", "0102-0304"), (info.Mode, info.Fqdn, info.HashData));
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(id, Pc1).ResultCode);
            Assert.Equal(TaskStatus.Completed, site.Storage.GetTaskStatus(id));
        }

        [Fact]
        public void AWipeArmsTheDrivesWipeAndTheStatusTaskReportsIt()
        {
            Site site = new Site(Pc1);
            int wipe = site.Create(new WipeHdd(), Pc1);
            // Created after the wipe; its result code is expected to be BIOSWipeArmed rather than
            // Successful once the wipe is armed.
            int status = site.Create(new RetrieveHdd(), Pc1);

            site.Run();

            Assert.Equal("Armed", (string)site.Instances(Pc1, "CIM_BIOSAttribute").Single(a => (string)a["AttributeName"] == "RemoteWipeInternalDrives")["CurrentValue"]);
            Assert.Equal(TaskResultCode.Successful, site.Storage.GetTaskResults(wipe, Pc1).ResultCode);
            Assert.Equal(TaskResultCode.BIOSWipeArmed, site.Storage.GetTaskResults(status, Pc1).ResultCode);
        }

        [Fact]
        public void AnUnreachableHostAndAWrongPasswordLeaveTheClientsUnavailable()
        {
            // The "/another" suffix gives Pc2's device a password other than the one stored, and
            // amt-gone.lab.test below has no device in the file at all.
            Site site = new Site(Pc1, Pc2 + "/another");
            int id = site.Create(new ManagePower { PowerCommand = PowerCommand.OFF_HARD }, "amt-gone.lab.test", Pc2);

            site.Run();

            Assert.All(site.Storage.GetTaskResults(id), r => Assert.Equal((TaskResultCode.Unavailable, "The client is unavailable"), (r.ResultCode, r.ResultDescription)));
            // Every client failed, so the task is expected to end CompletedWithErrors rather than
            // Completed.
            Assert.Equal(TaskStatus.CompletedWithErrors, site.Storage.GetTaskStatus(id));
            // Pc2's PowerState stays at 2 because the power command never reached it.
            Assert.Equal("2", site.PowerState(Pc2));
        }
    }
}
