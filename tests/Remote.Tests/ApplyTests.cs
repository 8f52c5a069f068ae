/*
 * Exercises the remote provisioning API through its public calls, on the environment that
 * RemoteEnvironment prepares. Settings() supplies a full set of settings, which each test stores
 * before acting. The tests cover four areas: the section-by-section apply with its progress
 * callback and per-section statuses, how a failed SCS upgrade is classified from the installer
 * log, settings round-tripping with protected passwords, and the minimum SCS installer version
 * with its override. Several switches are static ProgramConfigData values, and the tests show that
 * stored state is seen by a fresh RemoteProvisioningAPI instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Xunit;

namespace Remote.Tests
{
    /// <summary>
    /// Applying the configuration section by section, the SCS upgrade and the settings behind
    /// them.
    /// </summary>
    public class ApplyTests : RemoteEnvironment
    {
        /// <summary>
        /// A new object is built on each call. Passwords go in as SecureString, and the PFX
        /// password is left unset, which is read back as empty in the settings test.
        /// </summary>
        private static RemoteProvisioningSettings Settings()
        {
            return new RemoteProvisioningSettings
            {
                RcsAdminUserName = "rcsadmin",
                SecureRcsAdminUserPassword = "rcs-secret".ToSecureString(),
                AmtAdminsSecurityGroupName = "AMT Admins",
                AmtProfileName = "AMT profile",
                SecureAmtAdminUserPassword = "Amt-Secret1".ToSecureString(),
                SecureMebxPassword = "Mebx-Secret1".ToSecureString()
            };
        }

        [Fact]
        public void ApplyStopsAtAFailedStepAndTheNextApplyResumesAtItsSection()
        {
            // Directory and certificate authority work is left out; Intel SCS cannot be installed
            // without its tool files.
            ProgramConfigData.BelreLiaSkipAdIntegrationSection = true;
            // With both sections skipped, the CA section is still reported as Applied below.
            ProgramConfigData.BelreLiaSkipCaIntegrationSection = true;
            var api = new RemoteProvisioningAPI();
            api.BelreLiaSettingsAccessor.SetRemoteProvisioningSettings(Settings());
            // The callback records each (section, state) pair in call order.
            var progress = new List<(RemoteProvisioningSection, RemoteProvisioningSectionState)>();

            // Only RcsInstallation is reported. It gets both Starting and Finished even though its
            // step failed, and no later section starts.
            Assert.Equal(RemoteProvisioningApplyStatus.SectionError, api.ApplyRemoteProvisioning((section, state) => progress.Add((section, state))));
            Assert.Equal(new[] { (RemoteProvisioningSection.RcsInstallation, RemoteProvisioningSectionState.Starting), (RemoteProvisioningSection.RcsInstallation, RemoteProvisioningSectionState.Finished) }, progress);
            // The failing step is the SCS software install, as the comment above expects without
            // tool files.
            Assert.Equal(RemoteProvisioningStep.InstallIntelScsSoftware, api.FailedStep);
            Assert.Equal(RemoteProvisioningApplyStatus.SectionError, api.ApplyStatus);
            Assert.Equal(RemoteProvisioningSectionStatus.Applied, api.CaIntegrationSectionStatus);
            Assert.Equal(RemoteProvisioningSectionStatus.StepError, api.RcsInstallationSectionStatus);
            // The section after the failed one stays NotApplied.
            Assert.Equal(RemoteProvisioningSectionStatus.NotApplied, api.AmtProvCertImportSectionStatus);

            // In demo mode the steps are not run; the sections already applied are not run again.
            ProgramConfigData.BelreLiaConfigDemoModeEnabled = true;
            // Zero seconds keeps demo mode from pausing on each section.
            ProgramConfigData.BelreLiaConfigDemoModeSectionSleepSeconds = 0;
            progress.Clear();
            // A new instance still begins at RcsInstallation, so the point to resume from is kept
            // outside the API object.
            api = new RemoteProvisioningAPI();
            Assert.Equal(RemoteProvisioningApplyStatus.Success, api.ApplyRemoteProvisioning((section, state) => progress.Add((section, state))));
            // The first entry is RcsInstallation Starting and the last is ConfigMgrIntegration
            // Finished; at two entries per section, as seen above, eight entries are four
            // sections.
            Assert.Equal(8, progress.Count);
            Assert.Equal((RemoteProvisioningSection.RcsInstallation, RemoteProvisioningSectionState.Starting), progress[0]);
            Assert.Equal((RemoteProvisioningSection.ConfigMgrIntegration, RemoteProvisioningSectionState.Finished), progress[7]);
            Assert.Equal(RemoteProvisioningSectionStatus.Applied, api.ConfigMgrIntegrationSectionStatus);
        }

        [Fact]
        public void AFailedScsUpgradeIsABadPasswordWhenTheInstallerLogSaysSo()
        {
            var api = new RemoteProvisioningAPI();
            api.BelreLiaSettingsAccessor.SetRemoteProvisioningSettings(Settings());
            string log = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath, "IntelSCSUpgrade.log");
            // No log file exists yet, so the failure is classified as general.
            Assert.Equal(BelreLiaUpgradeIntelScsSoftwareReturnCodes.GeneralFailure, api.UpgradeIntelScsSoftware("rcs-secret".ToSecureString()));

            // The same failed upgrade becomes a bad-password failure once the log holds a line
            // with Error:1326.
            File.WriteAllText(log, "MSI (s) (A4:1C) Error:1326 while logging on\r\n");
            Assert.Equal(BelreLiaUpgradeIntelScsSoftwareReturnCodes.BadPasswordFailure, api.UpgradeIntelScsSoftware("rcs-secret".ToSecureString()));

            // WriteAllText replaces the earlier line, so only this other failure text is present,
            // and it falls back to a general failure.
            File.WriteAllText(log, "MSI (s) (A4:1C) Product: Intel(R) SCS -- Installation failed.\r\n");
            Assert.Equal(BelreLiaUpgradeIntelScsSoftwareReturnCodes.GeneralFailure, api.UpgradeIntelScsSoftware("rcs-secret".ToSecureString()));
        }

        [Fact]
        public void SettingsAreKeptWithTheirPasswordsProtected()
        {
            // Settings are written through one API instance and read through another, so they
            // persist beyond an instance.
            var accessor = new RemoteProvisioningAPI().BelreLiaSettingsAccessor;
            accessor.SetRemoteProvisioningSettings(Settings());

            RemoteProvisioningSettings read = new RemoteProvisioningAPI().BelreLiaSettingsAccessor.GetRemoteProvisioningSettings();
            Assert.Equal("rcsadmin", read.RcsAdminUserName);
            Assert.Equal("AMT profile", read.AmtProfileName);
            Assert.Equal("rcs-secret", read.SecureRcsAdminUserPassword.ToUnsecureString());
            Assert.Equal("Mebx-Secret1", read.SecureMebxPassword.ToUnsecureString());
            // This password was never set, and it reads back as an empty string.
            Assert.Equal("", read.SecureAmtProvTrustedCertPfxFilePwd.ToUnsecureString());
            // The stored ProgramConfigData value must not contain the plain password.
            Assert.DoesNotContain("rcs-secret", ProgramConfigData.BelreLiaRcsAdminUserPassword);
        }

        [Fact]
        public void TheScsInstallerMustBeAtLeastTheMinimumVersionOrItsOverride()
        {
            var api = new RemoteProvisioningAPI();
            // The built-in minimum is 12.2.0 and is reported through the out parameter; 12.1.9 is
            // below it.
            Assert.False(api.ValidateIntelScsMsiFileMinProductVersion(new Version(12, 1, 9), out Version minimum));
            Assert.Equal(new Version(12, 2, 0), minimum);
            // A revision part above the minimum still passes.
            Assert.True(api.ValidateIntelScsMsiFileMinProductVersion(new Version(12, 2, 0, 7), out _));

            ProgramConfigData.BelreLiaOverrideScsMinVersion = "11.5.1.9";
            Assert.True(api.ValidateIntelScsMsiFileMinProductVersion(new Version(12, 1, 9), out minimum));
            // The reported minimum is 11.5.1: the override's fourth part is not kept, and 12.1.9
            // now passes.
            Assert.Equal(new Version(11, 5, 1), minimum);

            ProgramConfigData.BelreLiaOverrideScsMinVersion = "latest";
            // "latest" is not a version number, so the built-in 12.2.0 applies again.
            Assert.False(api.ValidateIntelScsMsiFileMinProductVersion(new Version(12, 1, 9), out minimum));
            Assert.Equal(new Version(12, 2, 0), minimum);
        }
    }
}
