/*
 * Exercises SystemDiscovery and FilterStrings with no WPF involved. The static constructor points
 * the registry at a folder for the run, and each test constructor gives ProgramData a new folder
 * and builds the SQL CE connection string from ProgramConfigData.SqlCeFilePath. The tests add,
 * update and remove available systems and read them back through SccmSystemFacade. They also
 * search an address range for an answer on port 16992, check that an address that is not IPv4
 * reports an error, and check how a policy's filter list becomes text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gui.Tests
{
    /// <summary>
    /// The non-WPF work behind the GUI's system discovery screen (Core.SystemDiscovery, as
    /// SystemDiscoveryViewModel calls it) and its indications lists, each test on a SQL CE product
    /// database of its own.
    /// </summary>
    public class SystemDiscoveryTests
    {
        /// <summary>
        /// Shared by every test in the run; each test gets its own subfolder.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "gui-" + Guid.NewGuid().ToString("N"));

        static SystemDiscoveryTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        }

        public SystemDiscoveryTests()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, Guid.NewGuid().ToString("N")));
            // Built after ProgramData is set, so the connection string uses the file path read at
            // that point.
            ProgramConfigData.DBConnString = new SqlConnectionStringBuilder { ["Data Source"] = ProgramConfigData.SqlCeFilePath, ["PersistSecurityInfo"] = false }.ConnectionString;
        }

        // The systems the GUI hands over on Finish: name, address and domain as its list holds them.
        private static DiscoveredSystem System(string host, string domain, string model = "")
        {
            return new DiscoveredSystem(host, string.Empty, host, model, string.Empty, string.Empty, "true", domain);
        }

        private static string ModelOf(string host)
        {
            // Single throws unless exactly one stored system has that host name.
            return SccmSystemFacade.GetSccmSystems().Single(s => s.HostName == host).Model;
        }

        [Fact]
        public void FoundSystemsBecomeAvailableAndAreUpdatedOnlyWhenAskedTo()
        {
            var discovery = new SystemDiscovery();

            // The first add, without updating, stores pc1 with model A.
            Assert.Equal(SystemDiscoveryAddResultType.Success, discovery.AddToAvailableSystems(false, new[] { System("pc1", "lab.test", "A") }, out bool added));
            Assert.True(added);
            Assert.Equal("A", ModelOf("pc1"));

            // Adding without updating keeps pc1's model A but still stores the new pc2.
            discovery.AddToAvailableSystems(false, new[] { System("pc1", "lab.test", "B"), System("pc2", "lab.test") }, out added);
            Assert.Equal("A", ModelOf("pc1"));
            Assert.Equal(new[] { "pc1", "pc2" }, SccmSystemFacade.GetSccmSystems().Select(s => s.HostName));

            // With updating asked for, pc1's model becomes B.
            discovery.AddToAvailableSystems(true, new[] { System("pc1", "lab.test", "B") }, out added);
            Assert.True(added);
            Assert.Equal("B", ModelOf("pc1"));
        }

        [Fact]
        public void ClearedSystemsLeaveTheAvailableSystems()
        {
            var discovery = new SystemDiscovery();
            // pc1 is added twice, in two different domains.
            discovery.AddToAvailableSystems(false, new[] { System("pc1", "lab.test"), System("pc2", "lab.test"), System("pc1", "other.test") }, out bool added);

            discovery.RemoveFromAvailableSystems(new[] { System("pc1", "lab.test") });

            // Only pc1 in lab.test is removed, so systems are matched by host and domain together.
            Assert.Equal(new[] { "pc1.other.test", "pc2.lab.test" },
                SccmSystemFacade.GetSccmSystems().Select(s => s.HostName + "." + s.DomainName).OrderBy(n => n));
        }

        [Fact]
        public void ASearchReportsTheAddressesOfTheRangeThatAnswerOnAnIntelAmtPortThenCompletes()
        {
            var listener = new TcpListener(IPAddress.Loopback, 16992);
            listener.Start();
            try
            {
                var found = new List<string>();
                var errors = new List<Exception>();
                var done = new ManualResetEventSlim();

                // The found callback locks its list because reports may come from more than one
                // thread.
                new SystemDiscovery().StartSearch(s => { lock (found) found.Add(s.HostName); }, errors.Add, complete => done.Set(), false, "127.0.0.1", "127.0.0.3");

                // Waits up to 30 seconds for the completion callback.
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(new[] { "127.0.0.1" }, found);
                Assert.Empty(errors);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ASearchOfAnAddressThatIsNotIPv4ReportsTheErrorAndStillCompletes()
        {
            var errors = new List<Exception>();
            var done = new ManualResetEventSlim();

            // An IPv6 range, which the search cannot scan.
            new SystemDiscovery().StartSearch(s => { }, errors.Add, complete => done.Set(), false, "fe80::1", "fe80::2");

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            // Exactly one error is reported, and completion is still signalled.
            Assert.Single(errors);
        }

        [Fact]
        public void APolicysFiltersAreShownAsTheCorePlatformFilterAndOneOther()
        {
            // Platform, core platform and user filters go in; the core platform filter comes out
            // first and the user filter is not shown.
            Assert.Equal("Intel(r) AMT:CorePlatform, Intel(r) AMT:Platform",
                FilterStrings.ConvertFiltersListToString(new List<string> { FilterStrings.INTEL_AMT_PLATFORM_FILTER, FilterStrings.INTEL_AMT_CORE_PLATFORM_FILTER, FilterStrings.INTEL_AMT_USER_FILTER }));
            // An empty filter list reads as "None".
            Assert.Equal("None", FilterStrings.ConvertFiltersListToString(new List<string>()));
        }
    }
}
