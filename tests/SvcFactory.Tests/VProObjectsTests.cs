/*
 * Builds the versioned package and task sequences for remote provisioning and for EMA against a
 * StandInSite, then reads back what the provider holds by class name. Names come from the
 * Construct methods rather than being written out, except where a test pins the exact form:
 * EMA-Site1-Win-Package for version 1, and a " v2" suffix for version 2. Each test first puts the
 * configuration tool in place, and the EMA tests also add an agent folder under the site folder,
 * before any create call. The xUnit collection attribute keeps these tests from running in
 * parallel with others in the same collection.
 */
using System;
using System.IO;
using System.Security;
using Newtonsoft.Json.Linq;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;
using Xunit;

namespace SvcFactory.Tests
{
    /// <summary>
    /// The versioned vPro-AMT and EMA objects as remote provisioning (037) makes them, on the
    /// stand-in SMS provider.
    /// </summary>
    [Collection("stand-in provider")]
    public class VProObjectsTests
    {
        /// <summary>
        /// The version passed to every create call; the configuration tool placed for it is
        /// 16.0.4.1.
        /// </summary>
        private static readonly Version ScsVersion = new Version(16, 0, 4);

        [Fact]
        public void PackageAndEachTaskSequenceTypeAreCreatedUnderTheNamesRemoteProvisioningReports()
        {
            using (var site = new StandInSite())
            {
                string scsTools = Directory.CreateDirectory(Path.Combine(site.Folder, "scs")).FullName;
                StandInSite.PutEmaConfigTool("16.0.4.1", scsTools);
                var package = new VProAmtConfigMgrPackage();
                var taskSequences = new VProAmtConfigMgrTaskSequences();
                SecureString password = "secret".ToSecureString();

                package.CreateVProAmtPackage(1, ScsVersion, false, scsTools);
                // All three task sequences are created for version 1, matching the package;
                // configure also takes a profile name, and configure and unconfigure take the
                // rcsadmin credentials.
                taskSequences.CreateVProAmtDiscoverTaskSequence(1, ScsVersion);
                taskSequences.CreateVProAmtConfigureTaskSequence(1, ScsVersion, "rcsadmin", password, "AMT profile");
                taskSequences.CreateVProAmtUnconfigureTaskSequence(1, ScsVersion, "rcsadmin", password);

                // Exactly one package and three task sequences exist afterward, under the names
                // the Construct methods give for version 1.
                Assert.Equal(new[] { package.ConstructVProAmtPackageName(1) }, site.Names("SMS_Package"));
                Assert.Equal(new[]
                {
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Configure, 1),
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Discover, 1),
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Unconfigure, 1)
                }, site.Names("SMS_TaskSequencePackage"));
                // Only Unconfigure was created, yet the UnconfigureAmtClient type is reported as
                // existing for version 1.
                Assert.True(taskSequences.DoesVProAmtTaskSequenceExist(VProAmtConfigMgrTaskSequenceTypes.UnconfigureAmtClient, 1));
                // The highest version found across the objects is 1.
                Assert.True(new VProAmtConfigMgrObjects().GetHighestVersionOfVProAmtObjects(out int version));
                Assert.Equal(1, version);

                // A second package of a version that exists is refused, and the existing one stays.
                Assert.Throws<CreatePackageException>(() => package.CreateVProAmtPackage(1, ScsVersion, false, scsTools));
                // The refused call leaves version 1's package in place.
                Assert.True(package.DoesVProAmtPackageExist(1));
            }
        }

        [Fact]
        public void AnEmaPackageMadeAgainReplacesTheOldOneAndItsTaskSequenceFindsIt()
        {
            using (var site = new StandInSite())
            {
                string agent = EmaAgentFolder(site);
                var package = new VProAmtConfigMgrEMAPackage();
                var taskSequences = new VProAmtConfigMgrEMATaskSequences();
                // Both names use version 1, site Site1 and Win; the 42 appears in neither expected
                // name.
                string packageName = package.ConstructVProAmtPackageName(1, "Site1", "Win", "42");
                string configure = taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrEMATaskSequencesTypes.Configure, 1, "Site1", "Win", "42");

                package.CreateVProAmtPackage(1, ScsVersion, false, packageName, "42", agent);
                package.CreateVProAmtPackage(1, ScsVersion, false, packageName, "42", agent);
                // The configure sequence is created after the package was made twice, so it must
                // find the package that replaced the first.
                taskSequences.CreateVProAmtConfigureTaskSequence(1, ScsVersion, configure);

                // Making the same package twice leaves only one, and version 1 adds no suffix to
                // either name.
                Assert.Equal(new[] { "EMA-Site1-Win-Package" }, site.Names("SMS_Package"));
                Assert.Equal(new[] { "EMA-Site1-Win-Configure" }, site.Names("SMS_TaskSequencePackage"));
            }
        }

        [Fact]
        public void AnEmaPackageMadeAgainFromAMissingFolderIsRefusedAndTheOldOneStays()
        {
            using (var site = new StandInSite())
            {
                string agent = EmaAgentFolder(site);
                var package = new VProAmtConfigMgrEMAPackage();
                string packageName = package.ConstructVProAmtPackageName(1, "Site1", "Win", "42");
                package.CreateVProAmtPackage(1, ScsVersion, false, packageName, "42", agent);

                // A source folder that does not exist throws ArgumentException, and the earlier
                // package keeps its name.
                Assert.Throws<ArgumentException>(() => package.CreateVProAmtPackage(1, ScsVersion, false, packageName, "42", Path.Combine(site.Folder, "missing")));
                Assert.Equal(new[] { packageName }, site.Names("SMS_Package"));
                // Reads the first SMS_Package instance straight from the repository file under
                // root\sms\site_ABC and checks that its source folder still holds EmaAgent.exe.
                string source = (string)JObject.Parse(File.ReadAllText(site.RepositoryFile))["namespaces"]["root\\sms\\site_ABC"]["SMS_Package"]["instances"][0]["PkgSourcePath"];
                Assert.True(File.Exists(Path.Combine(source, "EmaAgent.exe")));
            }
        }

        [Fact]
        public void AnEmaTaskSequenceFindsThePackageOfAnEndpointGroupWithADashInItsName()
        {
            using (var site = new StandInSite())
            {
                string agent = EmaAgentFolder(site);
                var package = new VProAmtConfigMgrEMAPackage();
                var taskSequences = new VProAmtConfigMgrEMATaskSequences();

                package.CreateVProAmtPackage(2, ScsVersion, false, package.ConstructVProAmtPackageName(2, "Lab-East", "Win", "42"), "42", agent);
                taskSequences.CreateVProAmtConfigureTaskSequence(2, ScsVersion, taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrEMATaskSequencesTypes.Configure, 2, "Lab-East", "Win", "42"));

                // The dash inside Lab-East does not break the lookup, and version 2 shows up as a
                // " v2" suffix.
                Assert.Equal(new[] { "EMA-Lab-East-Win-Configure v2" }, site.Names("SMS_TaskSequencePackage"));
            }
        }

        private static string EmaAgentFolder(StandInSite site)
        {
            string agent = Directory.CreateDirectory(Path.Combine(site.Folder, "agent")).FullName;
            File.WriteAllText(Path.Combine(agent, "EmaAgent.exe"), "agent");
            File.WriteAllText(Path.Combine(agent, "EmaAgent.msh"), "mesh");
            StandInSite.PutEmaConfigTool("16.0.4.1");
            return agent;
        }
    }
}
