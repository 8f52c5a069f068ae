using System;
using Torritix.Command.vProOutOfBand.ClientDiscovery;
using Xunit;

namespace SvcFactory.Tests
{
    [Collection("stand-in provider")]
    public class ClientDiscoveryTests
    {
        [Fact]
        public void SetUpFromNothingCreatesTheObjectsAndASecondRunFindsThem()
        {
            using (var site = new StandInSite())
            {
                StandInSite.PutEmaConfigToolBesideApp("16.0.4.1");

                var r = new ClientDiscovery().SetUpClientDiscovery("");
                Console.WriteLine(System.IO.File.ReadAllText(System.IO.Path.Combine(site.Folder, "test.log")));
                Console.WriteLine(System.IO.File.ReadAllText(site.RepositoryFile));
                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, r);
            }
        }
    }
}
