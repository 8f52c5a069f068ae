/*
 * Runs the product's data storage end to end against a real SQL CE file. Tasks are created, found
 * when due, given results and status, rerun and read back, and report content, client credentials,
 * task-scheduler registration, BIOS attribute registries and database connection status each get a
 * test. The static constructor runs first: it points the Mono registry and the task-scheduler
 * store under one temporary root and turns scheduling off. The instance constructor, which xUnit
 * runs before every test, gives that test a fresh ProgramData folder and a connection string to
 * its own database file. The configuration lives in static ProgramConfigData and in environment
 * variables, so parallel runs are disabled for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torritix.Command.vProOutOfBand.Credentials.API;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using ServiceContracts.Security;
using Xunit;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VproData.Tests
{
    /// <summary>
    /// The product's storage as the GUI facades (026) and Execution.exe (019) use it, each test on
    /// a SQL CE database of its own, created from nothing under its own %ProgramData%.
    /// </summary>
    public partial class StorageTests
    {
        /// <summary>
        /// Created once per test run; the random name keeps separate runs, with their databases and
        /// registry, apart in the shared temp folder.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "vprodata-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once, before the first test instance, so later lookups of the registry, the
        /// scheduler store and the scheduling flag see the redirected values.
        /// </summary>
        static StorageTests()
        {
            // Mono keeps the machine registry where MONO_REGISTRY_PATH says; the settings go there.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            // The scheduler test reads the registered task back as an XML file from under this
            // folder.
            Environment.SetEnvironmentVariable("TASKSCHEDULER_STORE", Path.Combine(Root, "TaskScheduler"));
            // Off by default, so creating a task registers nothing; only the scheduler test turns
            // it on, and it switches it back off in a finally block.
            ProgramConfigData.TaskSchedulingEnabled = false;
        }

        public StorageTests()
        {
            // A new GUID folder per test means SqlCeFilePath, which the next line reads, names a
            // database that does not exist yet, so each test starts from an empty store. It also
            // restores any DBConnString an earlier test broke.
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, Guid.NewGuid().ToString("N")));
            // The SQL CE connection string as the database setup (026 DataValidation) writes it.
            ProgramConfigData.DBConnString = new SqlConnectionStringBuilder { ["Data Source"] = ProgramConfigData.SqlCeFilePath, ["PersistSecurityInfo"] = false }.ConnectionString;
        }

        private static string DatabaseFile
        {
            // SqlCeFilePath may hold backslashes; swapping them for the platform separator lets
            // File.Exists find the file under Mono on Unix.
            get { return ProgramConfigData.SqlCeFilePath.Replace('\\', Path.DirectorySeparatorChar); }
        }

        private static List<Client> Clients(params string[] addresses)
        {
            // Creates one new Client per address, in the order given; the duplicate-task test
            // passes the same addresses in reverse order.
            return addresses.Select(a => new Client(a)).ToList();
        }

        [Fact]
        public void ATaskWithTwoClientsIsFoundWhenDueAndKeepsItsResultsAndStatus()
        {
            // Two Storage objects on one database file, named gui and engine here; by the time the
            // tasks are stored, the file exists on disk.
            IStorage gui = new Storage(true, true);
            // Scheduled a minute ago, so it is due; the second task is an hour away and not run
            // now, so the due query must skip it.
            int id = gui.CreateTask(new ManagePower { PowerCommand = PowerCommand.PowerOff, Description = "power off", ScheduledTime = DateTime.Now.AddMinutes(-1), Clients = Clients("pc1.test", "pc2.test") });
            gui.CreateTask(new QueryProvisioning { Description = "later", RunNow = false, ScheduledTime = DateTime.Now.AddHours(1), Clients = Clients("pc3.test") });
            Assert.True(File.Exists(DatabaseFile));

            IStorage engine = new Storage(true, false);
            TaskFilter due = new TaskFilter();
            due.AddFilter(FilterType.DisplayStatus, TaskStatus.NotStarted);
            due.AddFilter(FilterType.DueDateTime, DateTime.Now);
            // Single() fails if the later task also matches the not-started-and-due filter.
            ManagePower found = (ManagePower)engine.GetTasks(due, 1).Single();
            Assert.Equal(id, found.TaskID);
            // The command is stored as PowerOff and is expected to read back as OFF_HARD.
            Assert.Equal(PowerCommand.OFF_HARD, found.PowerCommand);
            Assert.Equal(new[] { "pc1.test", "pc2.test" }, found.Clients.Select(c => c.NetworkAddress));
            // Creating the task is expected to store a system record for each client and a NotRun
            // result per client before any run.
            Assert.NotNull(engine.GetSystemInfo("pc2.test"));
            Assert.Equal(TaskResultCode.NotRun, engine.GetTaskResults(id, "pc1.test").ResultCode);

            engine.SetTaskStatus(id, TaskStatus.Executing);
            engine.SetTaskResults(id, new TaskResults("pc1.test", TaskResultCode.Successful, "done"));
            engine.SetTaskResults(id, new TaskResults("pc2.test", TaskResultCode.Unavailable, "no answer"));
            engine.SetTaskStatus(id, TaskStatus.CompletedWithErrors);
            engine.SetTaskExecutionTime(id, 7);

            // Once the status is no longer NotStarted, the same due filter finds nothing.
            Assert.Empty(engine.GetTasks(due, 1));
            Task stored = gui.GetTask(id);
            // The engine sets CompletedWithErrors and the GUI reads Completed_WithErrors; the two
            // names are expected to mean the same stored state.
            Assert.Equal(TaskStatus.Completed_WithErrors, stored.Status);
            Assert.Equal(7, stored.ExecutionTime);
            Dictionary<string, TaskResults> results = gui.GetTaskResults(id).ToDictionary(r => r.NetworkAddress);
            Assert.Equal(TaskResultCode.Successful, results["pc1.test"].ResultCode);
            Assert.Equal("no answer", results["pc2.test"].ResultDescription);
        }

        [Fact]
        public void ARerunRequeuesTheClientsThatDidNotSucceedOrAllAndAnIdenticalTaskIsNotStoredTwice()
        {
            IStorage storage = new Storage(true, true);
            // One timestamp is shared by all three CreateTask calls because identical tasks must
            // match on scheduled time too.
            DateTime time = DateTime.Now;
            int id = storage.CreateTask(new ConfigureBoot(true) { Description = "boot", ScheduledTime = time, Clients = Clients("pc1.test", "pc2.test") });
            // Same type, description, time and client set in another order returns the existing id
            // instead of a new task; dropping pc2 makes it a different task with a new id.
            Assert.Equal(id, storage.CreateTask(new ConfigureBoot(true) { Description = "boot", ScheduledTime = time, Clients = Clients("pc2.test", "pc1.test") }));
            Assert.NotEqual(id, storage.CreateTask(new ConfigureBoot(true) { Description = "boot", ScheduledTime = time, Clients = Clients("pc1.test") }));
            // A ConfigureBoot built with true is expected to give the diskette drive position 5.
            Assert.Equal(5, ((ConfigureBoot)storage.GetTask(id)).BootOrder[BootDevice.DisketteDrive]);

            storage.SetTaskResults(id, new TaskResults("pc1.test", TaskResultCode.Successful));
            storage.SetTaskResults(id, new TaskResults("pc2.test", TaskResultCode.Error));
            storage.SetTaskStatus(id, TaskStatus.CompletedWithErrors);

            // Rerun with false keeps pc1's Successful result, resets only pc2, which failed, to
            // NotRun, and puts the task back to NotStarted.
            Assert.True(storage.RerunTask(id, DateTime.Now, false));
            Assert.Equal(TaskStatus.NotStarted, storage.GetTaskStatus(id));
            Assert.Equal(TaskResultCode.Successful, storage.GetTaskResults(id, "pc1.test").ResultCode);
            Assert.Equal(TaskResultCode.NotRun, storage.GetTaskResults(id, "pc2.test").ResultCode);

            // With true every client is reset, including the one that had succeeded.
            Assert.True(storage.RerunTask(id, DateTime.Now, true));
            Assert.Equal(TaskResultCode.NotRun, storage.GetTaskResults(id, "pc1.test").ResultCode);
            // An id that was never created makes RerunTask return false, even with a null time.
            Assert.False(storage.RerunTask(id + 100, null, true));
        }

        [Fact]
        public void ReportContentIsStoredAndReadBackPerSystem()
        {
            IStorage storage = new Storage(true, false);
            // Only pc1 gets a hardware inventory; pc2 gets only a manageability report, and the
            // reads below tell them apart by report type.
            SystemInfo pc1 = new SystemInfo(new Client("pc1.test")) { HostName = "pc1", ServiceTag = "ST1", MachineType = MachineType.Desktop, LastUpdated = DateTime.Now };
            HardwareInventory inventory = new HardwareInventory("pc1.test")
            {
                SystemInfo = pc1,
                ColMemoryInfo = new List<MemoryInfo> { new MemoryInfo { MemorySize = 8192 }, new MemoryInfo { MemorySize = 4096 } },
                ColProcessorInfo = new List<ProcessorInfo> { new ProcessorInfo { ProcessorType = 198, ProcessorSpeed = 2400 } }
            };
            Assert.True(storage.SetReportContent(inventory));
            inventory.ColMemoryInfo = new List<MemoryInfo> { new MemoryInfo { MemorySize = 16384 } };
            // The second write replaces the memory list: a single 16384 module is read back, not
            // three.
            Assert.True(storage.SetReportContent(inventory));
            storage.SetReportContent(new IntelManageability("pc2.test")
            {
                SystemInfo = new SystemInfo(new Client("pc2.test")),
                IntelManageabilityInfo = new IntelManageabilityInfo { PowerPackage = "ON in S0", KVMEnabled = true, UserConsentTimeout = 60 }
            });

            HardwareInventory read = (HardwareInventory)storage.GetReportContent(Report.ReportType.HardwareInventory, new[] { "pc1.test" }).Single();
            Assert.Equal("ST1", read.SystemInfo.ServiceTag);
            Assert.Equal(16384, read.ColMemoryInfo.Single().MemorySize);
            Assert.Equal(2400, read.ColProcessorInfo.Single().ProcessorSpeed);
            // A collection that was never set reads back empty, not null.
            Assert.Empty(read.ColHddInfo);
            // pc2 has no hardware inventory, so asking for one by its address returns nothing.
            Assert.Empty(storage.GetReportContent(Report.ReportType.HardwareInventory, new[] { "pc2.test" }));

            // A null address list still returns the manageability report, and pc2's is the only
            // one stored.
            IntelManageability manageability = (IntelManageability)storage.GetReportContent(Report.ReportType.IntelManageability, null).Single();
            Assert.Equal("pc2.test", manageability.NetworkAddress);
            Assert.Equal("ON in S0", manageability.IntelManageabilityInfo.PowerPackage);
            Assert.True(manageability.IntelManageabilityInfo.KVMEnabled);
            Assert.Equal(60, manageability.IntelManageabilityInfo.UserConsentTimeout);
        }

        [Fact]
        public void ClientCredentialsAreStoredProtectedAndReadBackByStorageAndTheCredentialsApi()
        {
            IStorage storage = new Storage(true, true);
            Assert.True(storage.SetCredentials("admin", "Amt!Pass1".ToSecureString(), @"dom\user", "Win!Pass2".ToSecureString()));

            using (SqlCeConnection connection = new SqlCeConnection(ProgramConfigData.DBConnString))
            {
                connection.Open();
                // Reads the raw table directly, outside Storage, to see what was written to disk.
                using (SqlCeDataReader reader = new SqlCeCommand("SELECT Password, WinPassword FROM Torritix_OOBConnections", connection).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // The stored text must not contain the password, yet Cryptor must unprotect it
                    // back to the original, for both password columns.
                    Assert.DoesNotContain("Amt!Pass1", reader.GetString(0));
                    Assert.Equal("Amt!Pass1", Cryptor.UnprotectPassword(reader.GetString(0)));
                    Assert.Equal("Win!Pass2", Cryptor.UnprotectPassword(reader.GetString(1)));
                }
            }

            var connectionSettings = storage.GetConnection();
            Assert.Equal("admin", connectionSettings.Username);
            Assert.Equal("Amt!Pass1", connectionSettings.Password);
            Assert.Equal(@"dom\user", connectionSettings.WinUsername);
            Assert.Equal("Win!Pass2", connectionSettings.SecureWinPassword.ToUnsecureString());

            // A separate credentials API reads the same row and hands the password back still
            // protected.
            Credentials credentials = new CredentialsInformation().GetCredentialInformation();
            Assert.Equal("admin", credentials.MEUserName);
            Assert.Equal("Amt!Pass1", Cryptor.UnprotectPassword(credentials.MEEncryptedPassword));
        }

        [Fact]
        public void ATaskForLaterIsRegisteredWithTheTaskSchedulerToRunTheExecutionModule()
        {
            DateTime start = DateTime.Now.AddHours(2);
            // The flag is static, so it is set only around the one CreateTask call and restored in
            // finally; a failing call cannot leave scheduling on for the next test.
            ProgramConfigData.TaskSchedulingEnabled = true;
            try
            {
                new Storage(true, true).CreateTask(new QueryHardwareInventory { Description = "inventory", RunNow = false, ScheduledTime = start, Clients = Clients("pc1.test", "pc2.test") });
            }
            finally
            {
                ProgramConfigData.TaskSchedulingEnabled = false;
            }

            XNamespace ns = "http://schemas.microsoft.com/windows/2004/02/mit/task";
            // The file name carries start.Ticks, so the exact start value picks out this
            // registration.
            XDocument task = XDocument.Load(Path.Combine(Root, "TaskScheduler", "Torritix", "Command Intel vPro Out of Band", "Task " + start.Ticks + ".xml"));
            // Start is written to the second with no fraction, and the end boundary falls 180
            // seconds after it.
            Assert.Equal(start.ToString("yyyy-MM-ddTHH:mm:ss"), (string)task.Descendants(ns + "StartBoundary").Single());
            Assert.Equal(start.AddSeconds(180).ToString("yyyy-MM-ddTHH:mm:ss"), (string)task.Descendants(ns + "EndBoundary").Single());
            Assert.Equal("Execution.exe", (string)task.Descendants(ns + "Command").Single());
            Assert.Equal(ProgramConfigData.ExecutionPath, (string)task.Descendants(ns + "WorkingDirectory").Single());
        }

        [Fact]
        public void BothBiosAttributeRegistriesNameEveryAttributeTheExecutorLooksUpById()
        {
            // The same checks run on both the main and the child attribute registry.
            foreach (BiosAttributeRegistryXml registry in new[] { ProgramConfigData.BiosAttributeConfig, ProgramConfigData.BiosAttributeConfigChild })
            {
                foreach (AttributeIDMap id in Enum.GetValues(typeof(AttributeIDMap)).Cast<AttributeIDMap>().Where(id => id != AttributeIDMap.Unknown))
                {
                    // Every AttributeIDMap value except Unknown must match an entry by numeric ID
                    // and have a non-empty name. The ?. turns a missing entry into null so it
                    // fails the same way, and the id's name becomes the failure message.
                    Assert.False(string.IsNullOrEmpty(registry.RegistryEntries.Attribute.Find(a => Convert.ToInt32(a.AttributeID) == (int)id)?.AttributeName), id.ToString());
                }
                // Found here without ?. because the loop above already required this entry; it
                // must also list a Disabled value.
                var wipe = registry.RegistryEntries.Attribute.Find(a => Convert.ToInt32(a.AttributeID) == (int)AttributeIDMap.WipeHddReadWrite);
                Assert.Contains(wipe.AttributeValues, v => v.ValueName == ValueIDMapRemoteWipe.Disabled.ToString());
            }
        }

        [Fact]
        public void AMissingOrBrokenDatabaseGivesItsConnectionStatus()
        {
            // Each check builds a new Storage after changing the static connection string; the
            // instance constructor resets the string before the next test.
            Assert.Equal(DatabaseConnectionStatus.NoIssues, new Storage(false, false).CheckDatabaseConnectionStatus());

            ProgramConfigData.DBConnString = string.Empty;
            Assert.Equal(DatabaseConnectionStatus.DatabaseConnectionStringIsNullOrEmpty, new Storage(false, false).CheckDatabaseConnectionStatus());

            // A keyword with no '=' cannot be parsed as a connection string.
            ProgramConfigData.DBConnString = "Data Source";
            Assert.Equal(DatabaseConnectionStatus.DatabaseConnectionStringBuilderInvalidFormatException, new Storage(false, false).CheckDatabaseConnectionStatus());

            string broken = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".sdf");
            // 4096 'x' characters give a file with an .sdf name but no database format. Opening it
            // fails: InitSuccessful is false and the status reports a failed connection, not a bad
            // string.
            File.WriteAllText(broken, new string('x', 4096));
            ProgramConfigData.DBConnString = "Data Source=" + broken;
            Storage storage = new Storage(false, false);
            Assert.False(storage.InitSuccessful);
            Assert.Equal(DatabaseConnectionStatus.SqlConnectionCannotConnectToDbError, storage.CheckDatabaseConnectionStatus());
        }
    }
}
