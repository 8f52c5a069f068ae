using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using KaceApiServer;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.KaceUtils;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// KACE discovery as the discovery screen runs it: the server and account come from the KACE
    /// settings kept in the product database, the machines from the appliance stand-in.
    /// </summary>
    public class KaceDiscoveryTests : IDisposable
    {
        /// <summary>
        /// The sample machine list next to the test assembly. Tests only read it.
        /// </summary>
        private static readonly string Machines = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-machines.json");
        /// <summary>
        /// GetTempFileName already creates the file, which is why the copy below passes overwrite.
        /// </summary>
        private readonly string _machines = Path.GetTempFileName();
        private readonly InventoryServer _server;
        private readonly int _port;

        public KaceDiscoveryTests()
        {
            CoreTests.NewDatabase();
            // Listening on port 0 lets the system pick a free port. The listener is then stopped
            // so the inventory server can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.Copy(Machines, _machines, true);
            _server = new InventoryServer(_port, _machines);
            _server.Start();
        }

        public void Dispose()
        {
            // Stops the server before deleting the file it serves.
            _server.Dispose();
            File.Delete(_machines);
        }

        /// <summary>
        /// The discovery screen's StartKaceRetrieval, with the callbacks recorded. Names come from
        /// the inventory, not reverse DNS (which here answers with the address itself).
        /// </summary>
        private (List<DiscoveredSystem> systems, List<Exception> errors, int completions) Retrieve(bool filterByIp = false, string start = "", string end = "")
        {
            // Reads back what the test saved, so the settings take the same path through the
            // database as on the discovery screen.
            KACESettings kaceSA = new KACESetUp().GetKaceSettings();
            var connect = new KaceConnect { Server = kaceSA.KACEServerName, UserName = kaceSA.UserName, SecurePassword = kaceSA.SecurePassword, UseProxy = false, UseDns = false };
            var systems = new List<DiscoveredSystem>();
            var errors = new List<Exception>();
            int completions = 0;
            // Found machines go to systems, errors to errors, and each completion adds one to the
            // count. The range filter applies only when filterByIp is true.
            connect.GetSystems(systems.Add, done => completions++, errors.Add, filterByIp, start, end);
            return (systems, errors, completions);
        }

        [Fact]
        public void TheAdminModeMachinesOfEveryOrganizationAreDiscoveredFromTheServerInTheSettings()
        {
            Assert.True(new KACESetUp().Save("127.0.0.1:" + _port, "admin", "kace-admin".ToSecureString()));

            var (systems, errors, completions) = Retrieve();

            Assert.Empty(errors);
            Assert.Equal(1, completions);
            // Sorting the names makes the check independent of the order in which machines are
            // reported.
            Assert.Equal(new[] { "BR-0201.branch.example", "DESK-0101.corp.example", "LAP-0103.corp.example" }, systems.Select(s => s.HostName).OrderBy(n => n));
            // Single also checks that exactly one machine has this address.
            DiscoveredSystem desk = systems.Single(s => s.IpAddress == "10.20.0.11");
            Assert.Equal("16.1.27.2176", desk.AmtVersion);
        }

        [Fact]
        public void AnAddressRangeKeepsTheMachinesInsideIt()
        {
            new KACESetUp().Save("127.0.0.1:" + _port, "admin", "kace-admin".ToSecureString());
            var (systems, errors, _) = Retrieve(true, "10.20.0.1", "10.20.0.255");
            Assert.Empty(errors);
            Assert.Equal("DESK-0101.corp.example", systems.Single().HostName);

            (systems, errors, _) = Retrieve(true, "10.20.0.1", "not an address");
            Assert.Empty(systems);
            Assert.IsType<ArgumentException>(errors.Single());
        }

        [Fact]
        public void AMachineWithAnIPv6AddressIsReportedAndTheMachinesAfterItToo()
        {
            new KACESetUp().Save("127.0.0.1:" + _port, "admin", "kace-admin".ToSecureString());
            // Only the copy the server reads changes, so the next test starts from the intact
            // sample.
            File.WriteAllText(_machines, File.ReadAllText(Machines).Replace("10.20.1.40", "fd00::1:40"));

            var (systems, errors, _) = Retrieve();
            Assert.Empty(errors);
            // All three machines are still reported, including those listed after the IPv6 one.
            Assert.Equal(new[] { "BR-0201.branch.example", "DESK-0101.corp.example", "LAP-0103.corp.example" }, systems.Select(s => s.HostName).OrderBy(n => n));

            (systems, errors, _) = Retrieve(true, "10.20.0.1", "10.20.0.255");
            Assert.Empty(errors);
            // An IPv6 address lies outside this IPv4 range, so the filter still keeps only the one
            // machine.
            Assert.Equal("DESK-0101.corp.example", systems.Single().HostName);
        }

        [Fact]
        public void AWrongPasswordIsReportedOnceAsAFatalErrorAndTheRetrievalCompletesOnce()
        {
            new KACESetUp().Save("127.0.0.1:" + _port, "admin", "wrong".ToSecureString());
            var (systems, errors, completions) = Retrieve();
            Assert.Empty(systems);
            // The error's Data holds the code's name as a string under the "KaceUtils Error Code"
            // key.
            Assert.Equal(KaceErrorCodes.AuthenticationFailed.ToString(), errors.Single().Data["KaceUtils Error Code"]);
            // The completion callback still runs once after a failed login.
            Assert.Equal(1, completions);
        }
    }
}
