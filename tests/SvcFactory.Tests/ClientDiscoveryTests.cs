/*
 * Runs client discovery setup against a StandInSite and reads its JSON repository back through
 * Names to see which site objects exist. A first setup creates three collections, a package, a
 * task sequence and an inventory class. A second run with the same tool version adds nothing,
 * while a newer EMAConfigTool.exe adds "v2" objects. Without configuration.mof, the inventory step
 * fails and no collections are made. Without an SMS provider, every caller shown fails. The
 * primary-site check compares the reported site server with this machine's name, ignoring case.
 * The shared collection keeps these classes from running alongside each other, since StandInSite
 * changes process-wide state.
 */
using System;
using System.IO;
using Torritix.Command.vProOutOfBand.ClientDiscovery;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;
using Torritix.Common.ConfigMgrEnvironment;
using Xunit;

namespace SvcFactory.Tests
{
    /// <summary>
    /// Client discovery as the GUI sets it up (ClientDiscovery.SetUpClientDiscovery) and the
    /// primary-site check it makes first, on the stand-in SMS provider.
    /// </summary>
    [Collection("stand-in provider")]
    public class ClientDiscoveryTests
    {
        /// <summary>
        /// Names sorts ordinally, so this list must already be in ordinal order for the equality
        /// checks to pass.
        /// </summary>
        private static readonly string[] Collections = { "vPro-AMT Capable", "vPro-AMT Provisioned - Compliant", "vPro-AMT Provisioned - not Compliant" };

        [Fact]
        public void SetUpFromNothingCreatesTheObjectsItNamesAndASecondRunFindsThem()
        {
            using (var site = new StandInSite())
            {
                StandInSite.PutEmaConfigTool("16.0.4.1");

                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, new ClientDiscovery().SetUpClientDiscovery(""));
                Assert.Equal(Collections, site.Names("SMS_Collection"));
                Assert.Equal(new[] { "vPro-AMT EMAConfig Package" }, site.Names("SMS_Package"));
                Assert.Equal(new[] { "vPro-AMT EMA Discover Client" }, site.Names("SMS_TaskSequencePackage"));
                Assert.Equal(new[] { "TORRITIX|DCIS_DISCOVERY_INFO|1.0" }, site.Names("SMS_InventoryClass"));
                // The text is kept so the second run can be shown to leave configuration.mof
                // exactly as it was.
                string mof = File.ReadAllText(site.ConfigurationMof);

                // This run passes "EMA" instead of an empty string. It still finds the objects the
                // first run made and adds none.
                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, new ClientDiscovery().SetUpClientDiscovery("EMA"));
                Assert.Equal(Collections, site.Names("SMS_Collection"));
                Assert.Single(site.Names("SMS_Package"));
                Assert.Single(site.Names("SMS_TaskSequencePackage"));
                Assert.Equal(mof, File.ReadAllText(site.ConfigurationMof));
            }
        }

        [Fact]
        public void ANewerToolCarriedByTheAppGivesTheNextVersionOfPackageAndTaskSequence()
        {
            using (var site = new StandInSite())
            {
                StandInSite.PutEmaConfigTool("16.0.4.1");
                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, new ClientDiscovery().SetUpClientDiscovery(""));
                // A newer tool written into the app folder after the first setup is what makes the
                // next run add versioned objects. The first objects stay beside them.
                StandInSite.PutEmaConfigTool("16.1.0.0");

                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, new ClientDiscovery().SetUpClientDiscovery(""));
                Assert.Equal(new[] { "vPro-AMT EMAConfig Package", "vPro-AMT EMAConfig Package v2" }, site.Names("SMS_Package"));
                Assert.Equal(new[] { "vPro-AMT EMA Discover Client", "vPro-AMT EMA Discover Client v2" }, site.Names("SMS_TaskSequencePackage"));
                // The version read back is the one PutEmaConfigTool gave the file: 16.1.0.0.
                Assert.True(new VProAmtConfigMgrPackage().GetVersionOfMostRecentEMAConfigExeFile(out Version version));
                Assert.Equal(new Version(16, 1, 0, 0), version);
                Assert.Equal(Collections, site.Names("SMS_Collection"));
            }
        }

        [Fact]
        public void WithoutTheSiteServersConfigurationMofOnlyTheInventoryStepFailsAndCollectionsWait()
        {
            using (var site = new StandInSite(withConfigurationMof: false))
            {
                StandInSite.PutEmaConfigTool("16.0.4.1");

                // withConfigurationMof false removes the Installation Directory value, so the mof
                // cannot be located and only this code comes back.
                Assert.Equal(ClientDiscoveryReturnCodes.ConfigMgrExtendHardwareInventoryFailed, new ClientDiscovery().SetUpClientDiscovery(""));
                // Collections stay empty even though the package and task sequence were created.
                Assert.Empty(site.Names("SMS_Collection"));
                Assert.Single(site.Names("SMS_Package"));
                Assert.Single(site.Names("SMS_TaskSequencePackage"));
            }
        }

        [Fact]
        public void WithoutAnSmsProviderForTheLocalSiteEachCallerReportsItsFailure()
        {
            using (new StandInSite(withProvider: false))
            {
                Assert.Equal(IsLocalPrimarySiteReturnCodes.UnknownError, EnvironmentConfig.IsLocalPrimarySite(out bool isPrimary));
                Assert.False(isPrimary);
                Assert.Equal(ClientDiscoveryReturnCodes.MultipleErrors, new ClientDiscovery().SetUpClientDiscovery(""));
                // Unlike the two calls above, which return codes, this caller throws.
                Assert.ThrowsAny<Exception>(() => new VProAmtConfigMgrObjects().GetHighestVersionOfVProAmtObjects(out int _));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PrimarySiteCheckAnswersFromTheSiteServerTheProviderReports(bool thisMachine)
        {
            // "cm01.example.com" can never equal the local name, so isPrimary must be false.
            // LocalFqdn builds the name the way the check does, so it gives true.
            using (new StandInSite(primarySiteServer: thisMachine ? StandInSite.LocalFqdn : "cm01.example.com"))
            {
                Assert.Equal(IsLocalPrimarySiteReturnCodes.Success, EnvironmentConfig.IsLocalPrimarySite(out bool isPrimary));
                Assert.Equal(thisMachine, isPrimary);
            }
        }

        [Fact]
        public void PrimarySiteCheckIgnoresTheLetterCaseOfTheSiteServerName()
        {
            using (new StandInSite(primarySiteServer: StandInSite.LocalFqdn.ToUpperInvariant()))
            {
                Assert.Equal(IsLocalPrimarySiteReturnCodes.Success, EnvironmentConfig.IsLocalPrimarySite(out bool isPrimary));
                Assert.True(isPrimary);
            }
        }
    }
}
