/*
 * Starts one indications service for the whole test class, runs it in the test process, and gives
 * tests helpers to drive and poll it. The constructor order matters. First it points the registry
 * and the device list at files under a per-run temp folder and writes five device entries. Then it
 * creates the product database with the AMT account and writes the service's registry settings.
 * Only after that does it open the API, save the listener settings and a Core policy, and start
 * the service, which reads everything set up before it. Tests change settings with ChangeSettings,
 * queue work with Subscribe, and poll with WaitFor or WaitForStatus. Test parallelization is off
 * for the assembly because every test shares this one service and the process environment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Intel.Manageability;
using Intel.Manageability.Events;
using Microsoft.Win32;
using Torritix.Command.vProOutOfBand.Indications.API;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Indications.Tests
{
    /// <summary>
    /// The indications service started once, as the service control manager starts it: its settings in
    /// the (file-backed) registry, new indications databases, the AMT account in the product database,
    /// and stand-in AMT devices amt-pc1..5.lab.test. Tests reach it as the GUI does, through the API.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        public const string Password = "P@ssw0rd";
        /// <summary>
        /// A new GUID per fixture keeps each run's databases, registry file, device list and logs
        /// in their own folder, which Dispose deletes recursively.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "indications-" + Guid.NewGuid().ToString("N"));
        public readonly IndicationsAPI Api;
        public readonly RunningService Service;

        /// <summary>
        /// Calls the base service's OnStart and OnStop directly, so the service runs inside the
        /// test process with empty arguments instead of under the service control manager.
        /// </summary>
        public sealed class RunningService : BriteBex.BriteBex
        {
            public RunningService() : base(new string[0]) { }
            public void Start() { OnStart(new string[0]); }
            public void Stop() { OnStop(); }
        }

        public ServiceFixture()
        {
            // These must be set before the registry key and device file below are written, because
            // the registry writes go to the file the first variable names and the device list to
            // the path the second names.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("AMT_DEVICES_FILE", Path.Combine(Root, "devices.json"));
            Directory.CreateDirectory(Root);
            // Builds a JSON list of five hosts, amt-pc1.lab.test through amt-pc5.lab.test, each
            // with user admin and the shared Password; hosts outside this range are not listed.
            File.WriteAllText(Path.Combine(Root, "devices.json"), "{\"devices\":[" + string.Join(",", Enumerable.Range(1, 5).Select(i =>
                "{\"host\":\"amt-pc" + i + ".lab.test\",\"user\":\"admin\",\"password\":\"" + Password + "\"}")) + "]}");

            // The product database holds the table the service reads the AMT account from; the
            // password is stored in the form Cryptor.ProtectPassword returns and is passed as a
            // parameter.
            string product = "Data Source=" + Path.Combine(Root, "product.sdf");
            new SqlCeEngine(product).CreateDatabase();
            using (var connection = new SqlCeConnection(product))
            {
                connection.Open();
                new SqlCeCommand("CREATE TABLE Torritix_OOBConnections (Username nvarchar(256), Password nvarchar(2048))", connection).ExecuteNonQuery();
                var insert = new SqlCeCommand("INSERT INTO Torritix_OOBConnections (Username, Password) VALUES ('admin', @Password)", connection);
                insert.Parameters.AddWithValue("@Password", Cryptor.ProtectPassword(Password));
                insert.ExecuteNonQuery();
            }
            // Registry values the service reads when it starts: where to keep the indications
            // databases and logs, the log level, file and size (LogSize as a DWORD), and the
            // product connection string.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Torritix\CommandIntelvProOutOfBand"))
            {
                key.SetValue("IndicationsDatabaseLocation", Path.Combine(Root, "db"));
                key.SetValue("LogLocation", Path.Combine(Root, "logs"));
                key.SetValue("LogLevel", "Error");
                key.SetValue("LogFile", "BriteBex.log");
                key.SetValue("LogSize", 8, RegistryValueKind.DWord);
                key.SetValue("DBConnString", product);
            }

            // The API opens the same db folder the registry names, so settings and policies saved
            // through it are what the service finds. The listener is put on loopback at a port
            // that is free at this moment.
            Api = new IndicationsAPI(Path.Combine(Root, "db"));
            ChangeSettings(s => { s.ListenerIP = "127.0.0.1"; s.ListenerPort = FreePort(); });
            // Every subscription made through Subscribe refers to this Core policy by name.
            Api.SavePolicy(new PolicyObject { Name = "Core", Filters = new List<string> { "Intel(r) AMT:CorePlatform" } });
            Service = new RunningService();
            Service.Start();
        }

        /// <summary>
        /// Reads, changes and saves the global settings in one step; a refused save fails the
        /// calling test at once.
        /// </summary>
        public void ChangeSettings(Action<GlobalSettingsObject> change)
        {
            GlobalSettingsObject settings = Api.GetGlobalSettings();
            change(settings);
            Assert.True(Api.SaveGlobalSettings(settings));
        }

        /// <summary>Saves a subscription of one client to the Core policy and queues its subscribe.</summary>
        public void Subscribe(string name, string client)
        {
            Api.SaveSubscription(new SubscriptionObject { Name = name, Policy = "Core", Clients = new List<string> { client } });
            Assert.True(Api.PerformSubscriptionOperation(name, OperationTypes.Subscribe));
        }

        /// <summary>
        /// Polls until every status row of the subscription has the wanted status and returns those
        /// rows. A null list keeps the polling going, but an empty list passes at once, since All
        /// is true when there are no rows.
        /// </summary>
        public List<StatusObject> WaitForStatus(string subscription, StatusTypes status)
        {
            return WaitFor(() =>
            {
                List<StatusObject> statuses = Api.GetAllStatusesBySubscription(subscription);
                return statuses != null && statuses.All(s => s.Status == status) ? statuses : null;
            });
        }

        /// <summary>
        /// Calls result up to 150 times, 200 ms apart (about 30 seconds), and stops at the first
        /// non-null value; if the value is still null after that, the test fails.
        /// </summary>
        public static T WaitFor<T>(Func<T> result) where T : class
        {
            T value = null;
            for (int i = 0; i < 150 && (value = result()) == null; i++)
            {
                Thread.Sleep(200);
            }
            Assert.NotNull(value);
            return value;
        }

        /// <summary>
        /// Asks the device itself, over its own admin connection, which event subscriptions it
        /// holds, independent of what the service's databases record.
        /// </summary>
        public static Collection<Subscription> DeviceSubscriptions(string host)
        {
            var connection = new ConnectionInfoEX { Host = host, UserName = "admin", Password = Password };
            using (IAMTInstance amt = AMTInstanceFactory.CreateEX(connection))
            {
                return amt.Events.WSEvents.EnumerateSubscriptions();
            }
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick a free port. The listener is stopped
        /// before returning so the caller can bind that port, though another process may take it in
        /// the meantime.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The service is stopped and the API disposed before Root and everything under it is
        /// deleted.
        /// </summary>
        public void Dispose()
        {
            Service.Stop();
            Api.Dispose();
            Directory.Delete(Root, true);
        }
    }
}
