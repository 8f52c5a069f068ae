/*
 * Exercises the Core facades for tasks, reports, export and settings against a SQL CE database and
 * registry kept under a temporary root. The static constructor points Mono's registry into that
 * root and turns task scheduling off once. Each test instance then calls NewDatabase, which moves
 * ProgramData to a new folder and rebuilds the connection string, so each test starts with its own
 * database. Because these settings are static, the assembly disables parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Win32;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Defs.Battery;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Xunit;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;
using TaskStatus = Torritix.Command.vProOutOfBand.Data.Tasks.TaskStatus;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    /// <summary>
    /// The Core facades as the GUI's view-models call them, each test on a SQL CE database of its
    /// own under its own %ProgramData%.
    /// </summary>
    public class CoreTests
    {
        /// <summary>
        /// Shared by all tests in the run; the registry, each test's ProgramData folder, exported
        /// spreadsheets and the indications folder all go beneath it.
        /// </summary>
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N"));

        static CoreTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            ProgramConfigData.TaskSchedulingEnabled = false;
        }

        public CoreTests()
        {
            // xUnit makes a new instance for each test, so this gives each test a fresh database.
            NewDatabase();
        }

        /// <summary>The SQL CE connection string as the database setup writes it.</summary>
        internal static void NewDatabase()
        {
            // ProgramData is set first and SqlCeFilePath read after it, so the database path is
            // taken with the new folder already in place.
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, Guid.NewGuid().ToString("N")));
            ProgramConfigData.DBConnString = new SqlConnectionStringBuilder { ["Data Source"] = ProgramConfigData.SqlCeFilePath, ["PersistSecurityInfo"] = false }.ConnectionString;
        }

        private static List<Client> Clients(params string[] addresses)
        {
            // One Client per address, in the order given.
            return addresses.Select(a => new Client(a)).ToList();
        }

        [Fact]
        public void ATaskCreatedThroughTheFacadeIsQueuedForNowWithItsClientsAndCanBeCancelled()
        {
            // RunNow is set while ScheduledTime is three days away; the asserts expect the queued
            // task to be due within a minute of now.
            var wizardTask = new ManagePower { PowerCommand = PowerCommand.PowerOff, Description = "power off", RunNow = true, ScheduledTime = DateTime.Now.AddDays(3), Clients = Clients("pc1.test", "pc2.test") };
            int id = TaskFacade.CreateTask(wizardTask);

            // The database is new, so this task is expected to be the only one returned.
            Task queued = TaskFacade.GetTasks(10, false).Single();
            Assert.Equal(id, queued.TaskID);
            Assert.Equal("power off", queued.Description);
            Assert.True(queued.ScheduledTime < DateTime.Now.AddMinutes(1));
            // Each client gets its own result row; the addresses are sorted so the asserts do not
            // depend on the order they are stored in.
            Assert.Equal(new[] { "pc1.test", "pc2.test" }, TaskFacade.GetTaskResults(id).Select(r => r.NetworkAddress).OrderBy(a => a));

            // CancelTask reports success and returns the task with Canceled status.
            Assert.True(TaskFacade.CancelTask(id, out Task cancelled));
            Assert.Equal(TaskStatus.Canceled, cancelled.Status);
        }

        [Fact]
        public void AnEditedTaskKeepsItsIdAndARerunAfterAPowerStateFailureRequeuesEveryClient()
        {
            int id = TaskFacade.CreateTask(new QueryProvisioning { Description = "query", ScheduledTime = DateTime.Now.AddHours(1), Clients = Clients("pc1.test", "pc2.test") });
            // The task is marked as being updated before the edited copy goes back through
            // CreateTask, which returns the same ID and leaves one task with the new description.
            Assert.True(TaskFacade.BeginOrEndUpdateTask(id, true));
            Task edited = TaskFacade.GetTasks(10, false).Single();
            edited.Description = "query again";
            Assert.Equal(id, TaskFacade.CreateTask(edited));
            Assert.Equal("query again", TaskFacade.GetTasks(10, false).Single().Description);

            IStorage engine = StorageFacade.GetStorage();
            // Results and status are written directly to storage to mimic a run where one client
            // succeeded, one failed, and the task ended with PowerStateFailed.
            engine.SetTaskResults(id, new TaskResults("pc1.test", TaskResultCode.Successful));
            engine.SetTaskResults(id, new TaskResults("pc2.test", TaskResultCode.Error));
            engine.SetTaskStatus(id, TaskStatus.PowerStateFailed);

            // The rerun sets the task back to NotStarted and every client to NotRun, including the
            // one that had succeeded.
            Assert.True(TaskFacade.ReRunTask(engine.GetTask(id), out Task rerun));
            Assert.Equal(TaskStatus.NotStarted, rerun.Status);
            Assert.All(TaskFacade.GetTaskResults(id), r => Assert.Equal(TaskResultCode.NotRun, r.ResultCode));
        }

        /// <summary>
        /// Stores manageability and provisioning reports for pc1.test, both sharing one SystemInfo.
        /// </summary>
        private static void StoreManageabilityAndProvisioning()
        {
            IStorage engine = StorageFacade.GetStorage();
            var pc1 = new SystemInfo(new Client("pc1.test")) { HostName = "pc1", DomainName = "test", ServiceTag = "ST1", LastUpdated = DateTime.Now };
            engine.SetReportContent(new IntelManageability("pc1.test")
            {
                SystemInfo = pc1,
                IntelManageabilityInfo = new IntelManageabilityInfo { PowerPackage = "ON in S0", KVMEnabled = true, UserConsentTimeout = 60, LastUpdated = DateTime.Now }
            });
            engine.SetReportContent(new Provisioning("pc1.test")
            {
                SystemInfo = pc1,
                ProvisioningInfo = new ProvisioningInfo { Fqdn = "rcs.test", IpAddress = "10.0.0.5", HashData = "AB12", LastUpdated = DateTime.Now }
            });
        }

        [Fact]
        public void StoredReportContentIsRetrievedForTheClientsAndExportedToASpreadsheet()
        {
            StoreManageabilityAndProvisioning();

            // ReportRetrieval returns typed rows plus a status, while ReportFacade below returns
            // report objects whose Data the export takes.
            var items = ReportRetrieval.GetIntelManageabilityReport(Clients("pc1.test"), out ReportRetrievalStatusType status);
            Assert.Equal(ReportRetrievalStatusType.Success, status);
            Assert.Equal("pc1.test", items.Single().NetworkAddress);
            Assert.Equal("ON in S0", items.Single().PowerPackage);

            var manageability = ReportFacade.GetIntelManageabilityReport(Clients("pc1.test"));
            var provisioning = ReportFacade.GetProvisioningReport(Clients("pc1.test"));
            Assert.Equal(ReportType.IntelManageability, manageability.ReportType);
            string path = Path.Combine(CoreTests.Root, Guid.NewGuid().ToString("N") + ".xlsx");
            // Only the first section asks for headers, so the first sheet gets a header row plus
            // one data row and the second sheet gets only its data row.
            new Export().SaveSpreadsheetFile(path, new[]
            {
                new ExportSection { Name = "Manageability", Data = manageability.Data, Options = ExportOptions.IncludeHeaders },
                new ExportSection { Name = "Provisioning", Data = provisioning.Data }
            });

            using (SpreadsheetDocument xl = SpreadsheetDocument.Open(path, false))
            {
                var sheets = xl.WorkbookPart.Workbook.Sheets.Elements<Sheet>().ToList();
                Assert.Equal(new[] { "Manageability", "Provisioning" }, sheets.Select(s => s.Name.Value));
                // Each row is flattened to its cell texts joined with |, so a value is found by
                // searching for |value|.
                string[][] rows = sheets.Select(s => ((WorksheetPart)xl.WorkbookPart.GetPartById(s.Id)).Worksheet.Descendants<Row>()
                    .Select(r => string.Join("|", r.Elements<Cell>().Select(c => c.CellValue.Text))).ToArray()).ToArray();
                Assert.Equal(2, rows[0].Length);
                Assert.StartsWith("ServiceTag|AssetTag|HostName", rows[0][0]);
                Assert.Contains("|ON in S0|", rows[0][1]);
                Assert.Contains("|rcs.test|", rows[1].Single());
            }
        }

        [Fact]
        public void ClientsWithoutStoredDataGiveNoClientDataFound()
        {
            StoreManageabilityAndProvisioning();
            // pc9.test has no stored content even though pc1.test does, so the result is empty and
            // the status is NoClientDataFound.
            var items = ReportRetrieval.GetProvisioningReport(Clients("pc9.test"), out ReportRetrievalStatusType status);
            Assert.Empty(items);
            Assert.Equal(ReportRetrievalStatusType.NoClientDataFound, status);
        }

        [Fact]
        public void BatteryReportRowsTakeTheCallersLabelsAndOnlyTheFirstBatteryNamesTheSystem()
        {
            StorageFacade.GetStorage().SetReportContent(new BatteryHealth("lap1.test")
            {
                SystemInfo = new SystemInfo(new Client("lap1.test")) { HostName = "lap1", ServiceTag = "LT1" },
                ColBatteryInfo = new List<BatteryInfo>
                {
                    new BatteryInfo { DeviceID = "BAT0", chemistry = Chemistry.LithiumIon, healthState = HealthState.Ok, batteryStatus = BatteryStatus.Unknown, LastUpdated = DateTime.Now },
                    new BatteryInfo { DeviceID = "BAT1", chemistry = Chemistry.LeadAcid, healthState = HealthState.Critical, batteryStatus = BatteryStatus.Other, LastUpdated = DateTime.Now }
                }
            });
            // One label list is passed for chemistry, health and status; the second battery's row
            // shows that values without a matching Option keep their enum names.
            XDocument labels = XDocument.Parse("<Options><Option selValue='6' display='Lithium-ion'/><Option selValue='5' display='Healthy'/><Option selValue='2' display='Not known'/></Options>");

            var data = ReportFacade.GetBatteryHealthReport(Clients("lap1.test"), labels, labels, labels).Data;

            // One row per battery; only the first row carries the ServiceTag, and the second has
            // an empty string.
            Assert.Equal(2, data.Rows.Count);
            Assert.Equal(new object[] { "LT1", "Lithium-ion", "Healthy", "Not known" }, new[] { "ServiceTag", "Chemistry", "HealthState", "BatteryStatus" }.Select(c => data.Rows[0][c]));
            Assert.Equal(new object[] { "", "LeadAcid", "Critical", "Other" }, new[] { "ServiceTag", "Chemistry", "HealthState", "BatteryStatus" }.Select(c => data.Rows[1][c]));
        }

        [Fact]
        public void CredentialsKvmAndTaskQueueSettingsAreKeptAndCredentialSetupIsThenNotRequired()
        {
            // With a fresh connection string the database needs no setup, but no credentials are
            // stored yet.
            var firstLaunch = new FirstLaunch();
            Assert.False(firstLaunch.IsDatabaseSetupRequired());
            Assert.True(firstLaunch.IsClientCredentialSetupRequired());

            Assert.True(SettingsFacade.SetCredentials("", "winadmin", "win-pw".ToSecureString(), "corp", "amtadmin", "amt-pw".ToSecureString()));
            Assert.True(ProgramConfigData.Kerberos);
            Assert.False(firstLaunch.IsClientCredentialSetupRequired());
            Assert.Equal(@"corp\amtadmin", StorageFacade.GetStorage().GetConnection().Username);

            // Settings are saved by one instance and read back by a new one, so the values come
            // from storage rather than from the object.
            Assert.True(new KvmSetup().Save(new KvmSettingsCore { SessionTimeOut = 30, UserConsentTimeOut = 90, VncLicenseKey = "KEY" }));
            KvmSettingsCore kvm = new KvmSetup().Initialize();
            Assert.Equal(new object[] { 30, 90, "KEY" }, new object[] { kvm.SessionTimeOut, kvm.UserConsentTimeOut, kvm.VncLicenseKey });

            // The same round trip for the task queue: limit 30, auto-refresh on, period 60.
            new TaskQueue().Save(30, true, 60);
            var queue = new TaskQueue();
            Assert.Equal(new object[] { 30, true, 60 }, new object[] { queue.TaskQueueLimit, queue.IsAutoRefreshEnabled, queue.AutoRefreshPeriod });
        }

        [Fact]
        public void IndicationSettingsAreSavedToTheIndicationsDatabaseTheRegistryNames()
        {
            // Under Mono this key lives in the registry folder set in the static constructor, so
            // the indications location stays inside the test root.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Torritix\CommandIntelvProOutOfBand"))
            {
                key.SetValue("IndicationsDatabaseLocation", Path.Combine(Root, "indications"));
            }

            // The port is passed as 0 and reads back as 65000, and the save leaves files in the
            // folder the registry names.
            new IndicationSettings().Save(2, 3, 30, "127.0.0.1", 0, 12);

            var settings = new IndicationSettings();
            Assert.Equal(new object[] { 2, 3, 30, "127.0.0.1", 12 }, new object[] { settings.RetryDays, settings.RetryPerDay, settings.RetentionDays, settings.IPaddress, settings.PurgeHours });
            Assert.Equal(65000, settings.PortNumber);
            Assert.True(Directory.EnumerateFiles(Path.Combine(Root, "indications")).Any());
        }

        [Fact]
        public void WithoutAConnectionStringDatabaseSetupIsRequiredAndKvmTakesItsDefaults()
        {
            // With an empty connection string both setups are required, and the KVM timeouts fall
            // back to 15 and 120.
            ProgramConfigData.DBConnString = string.Empty;
            Assert.True(new FirstLaunch().IsDatabaseSetupRequired());
            Assert.True(new FirstLaunch().IsClientCredentialSetupRequired());
            KvmSettingsCore kvm = new KvmSetup().Initialize();
            Assert.Equal(new[] { 15, 120 }, new[] { kvm.SessionTimeOut, kvm.UserConsentTimeOut });
        }
    }
}
