using System.Collections.Generic;
using System.IO;
using ServiceContracts.Security;
using SvcFactory.Tests;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// The vPro-AMT objects in ConfigMgr as the GUI's SCS upgrade makes them
    /// (CreateConfigMgrObjects), from the SCS tool files, on the stand-in SMS provider.
    /// </summary>
    public class ConfigMgrObjectsTests : RemoteEnvironment
    {
        /// <summary>The configurator and the EMA configuration tool of one SCS version.</summary>
        private static void PutScsToolFiles(string version)
        {
            // CreateDirectory also returns an existing folder, so a second call for a newer
            // version reuses it.
            string tools = Directory.CreateDirectory(ProgramConfigData.BelreLiaScsToolFilesPath).FullName;
            StandInSite.PutEmaConfigTool(version, tools);
            // ACUConfig.exe is overwritten with a copy of the EMA tool just placed, so the
            // configurator always carries that version.
            File.Copy(Path.Combine(tools, "EMAConfigTool.exe"), Path.Combine(tools, "ACUConfig.exe"), true);
        }

        [Fact]
        public void ObjectsAreMadeForTheScsToolFilesAndANewVersionOnlyForANewerConfigurator()
        {
            using (var site = new StandInSite())
            {
                var api = new RemoteProvisioningAPI();
                // The user name and profile name are stored before the objects are made.
                api.BelreLiaSettingsAccessor.SetRcsAdminUserName("rcsadmin");
                api.BelreLiaSettingsAccessor.SetAmtProfileName("AMT profile");
                var package = new VProAmtConfigMgrPackage();
                var taskSequences = new VProAmtConfigMgrTaskSequences();
                var names = new List<string>();

                PutScsToolFiles("16.0.4.1");
                Assert.Equal(BelreLiaCreateConfigMgrObjectsReturnCodes.Success, api.CreateConfigMgrObjects("secret".ToSecureString(), ref names));
                // One package and three task sequences are made, all numbered 1 and in this order.
                Assert.Equal(new[]
                {
                    package.ConstructVProAmtPackageName(1),
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Discover, 1),
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Configure, 1),
                    taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Unconfigure, 1)
                }, names);
                // The Configure task sequence name is saved in the settings.
                Assert.Equal(names[2], api.BelreLiaSettingsAccessor.GetConfigureClientTaskSequenceName());

                // The same configurator again makes no new package, and the task sequences of its
                // version exist already.
                Assert.Equal(BelreLiaCreateConfigMgrObjectsReturnCodes.ConfigureTaskSequenceCreationFailure, api.CreateConfigMgrObjects("secret".ToSecureString(), ref names));
                // The call empties the list rather than appending to it.
                Assert.Empty(names);
                // There is still a single package.
                Assert.Equal(new[] { package.ConstructVProAmtPackageName(1) }, site.Names("SMS_Package"));

                PutScsToolFiles("16.0.5.0");
                // A newer configurator gets objects numbered 2.
                Assert.Equal(BelreLiaCreateConfigMgrObjectsReturnCodes.Success, api.CreateConfigMgrObjects("secret".ToSecureString(), ref names));
                Assert.Equal(package.ConstructVProAmtPackageName(2), names[0]);
                // Six means three of version 1 plus three of version 2, so the older ones are
                // kept.
                Assert.Equal(6, site.Names("SMS_TaskSequencePackage").Length);
                // The Unconfigure setting now points to the version 2 task sequence.
                Assert.Equal(taskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes.Unconfigure, 2),
                             api.BelreLiaSettingsAccessor.GetUnconfigureClientTaskSequenceName());
            }
        }

        [Fact]
        public void AnEndpointGroupGetsItsEmaPackageAndTaskSequences()
        {
            using (var site = new StandInSite())
            {
                // The agent folder holds two placeholder files inside the site folder.
                string agent = Directory.CreateDirectory(Path.Combine(site.Folder, "agent")).FullName;
                File.WriteAllText(Path.Combine(agent, "EmaAgent.exe"), "agent");
                File.WriteAllText(Path.Combine(agent, "EmaAgent.msh"), "mesh");
                StandInSite.PutEmaConfigTool("16.0.4.1");
                var api = new RemoteProvisioningAPI();

                // The arguments are passed as they stand; the expected names are built from the
                // second and third.
                Assert.True(api.EMAPackageCreation("42", "Site1", "Win", agent));
                Assert.True(api.EMATaskSequenceCreation("42", "Site1", "Win"));
                Assert.Equal(new[] { "EMA-Site1-Win-Package" }, site.Names("SMS_Package"));
                // One Configure and one Unconfigure task sequence are made for the group.
                Assert.Equal(new[] { "EMA-Site1-Win-Configure", "EMA-Site1-Win-Unconfigure" }, site.Names("SMS_TaskSequencePackage"));
            }
        }
    }
}
