using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Defs;
using System;
using CfsLog = Torritix.CommonFramework.Logging.Log;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    /// <summary>
    /// Facade between callers and the data accessor. Each helper object is created on first use and
    /// then reused for the life of this instance.
    /// </summary>
    public class RemoteProvisioningSettingsAccessor
    {
        /// <summary>
        /// Initializes and returns the Data Accessor if it has not been initialized
        /// </summary>
        private RemoteProvisioningDataAccessor BelreLiaDataAccessor
        {
            get
            {
                // The lazy creation is not synchronized, so two threads reaching this at once
                // could each build their own accessor.
                if (_rpDataAccessor == null)
                {
                    _rpDataAccessor = new RemoteProvisioningDataAccessor();
                }
                return _rpDataAccessor;
            }
        }
        private RemoteProvisioningDataAccessor _rpDataAccessor;

        /// <summary>
        /// Initializes and returns the VProAmtConfigMgrPackage object if it has not been initialized.
        /// </summary>
        private VProAmtConfigMgrPackage VProAmtConfigMgrPackage
        {
            get
            {
                if (_vProAmtConfigMgrPackage == null)
                {
                    _vProAmtConfigMgrPackage = new VProAmtConfigMgrPackage();
                }
                return _vProAmtConfigMgrPackage;
            }
        }
        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;

        /// <summary>
        /// Initializes and returns the VProAmtConfigMgrTaskSequences object if it has not been initialized.
        /// </summary>
        private VProAmtConfigMgrTaskSequences VProAmtConfigMgrTaskSequences
        {
            get
            {
                if (_vProAmtConfigMgrTaskSequences == null)
                {
                    _vProAmtConfigMgrTaskSequences = new VProAmtConfigMgrTaskSequences();
                }
                return _vProAmtConfigMgrTaskSequences;
            }
        }
        private VProAmtConfigMgrTaskSequences _vProAmtConfigMgrTaskSequences;

        /// <summary>
        /// Gets the settings which will be used for remote provisioning.
        /// </summary>
        /// <returns>
        /// The remote provisioning settings.
        /// </returns>
        public RemoteProvisioningSettings GetRemoteProvisioningSettings()
        {
            // A new settings object is filled on every call, so callers never share one instance
            // with this class or with each other.
            RemoteProvisioningSettings rpSettings = new RemoteProvisioningSettings();
            RemoteProvisioningSettingsData rpSettingsData = BelreLiaDataAccessor.GetRemoteProvisioningSettingsData();
            MapSettingsFromDaToApi(rpSettingsData, rpSettings);

            return rpSettings;
        }

        /// <summary>
        /// Sets the settings which will be used for remote provisioning.
        /// </summary>
        /// <param name="rpSettings">
        /// The remote provisioning settings.
        /// </param>
        public void SetRemoteProvisioningSettings(RemoteProvisioningSettings rpSettings)
        {
            // Every field of the data object is overwritten from rpSettings before saving, so a
            // null rpSettings throws before anything is stored.
            RemoteProvisioningSettingsData rpSettingsData = new RemoteProvisioningSettingsData();
            MapSettingsFromApiToDa(rpSettings, rpSettingsData);
            BelreLiaDataAccessor.SetRemoteProvisioningSettingsData(rpSettingsData);
        }

        /// <summary>
        /// Maps the RPS settings from RemoteProvisioningSettingsData to RemoteProvisioningSettings.
        /// </summary>
        /// <param name="rpSettingsData">
        /// The remote provisioning settings data.
        /// </param>
        /// <param name="rpSettings">
        /// The remote provisioning settings.
        /// </param>
        public void MapSettingsFromDaToApi(RemoteProvisioningSettingsData rpSettingsData, RemoteProvisioningSettings rpSettings)
        {
            // Populate the rpSettings object with the data
            rpSettings.RcsAdminUserName = rpSettingsData.RcsAdminUserName;
            // Secure values are assigned by reference, so both objects end up pointing at the same
            // SecureString instances.
            rpSettings.SecureRcsAdminUserPassword = rpSettingsData.SecureRcsAdminUserPassword;
            rpSettings.AmtAdminsSecurityGroupName = rpSettingsData.AmtAdminsSecurityGroupName;
            rpSettings.AmtComputersOrganizationalUnitName = rpSettingsData.AmtComputersOrganizationalUnitName;
            rpSettings.CertificationAuthorityName = rpSettingsData.CertificationAuthorityName;
            rpSettings.AmtWebServerCertificateTemplateName = rpSettingsData.AmtWebServerCertificateTemplateName;
            rpSettings.PathToScsInstallerFile = rpSettingsData.PathToScsInstallerFile;
            rpSettings.AmtProvTrustedCertOption = rpSettingsData.AmtProvTrustedCertOption;
            rpSettings.PathToRootCertificateFile = rpSettingsData.PathToRootCertificateFile;
            rpSettings.PathToChainCertificateFile = rpSettingsData.PathToChainCertificateFile;
            rpSettings.PathToAmtProvTrustedCertPfxFile = rpSettingsData.PathToAmtProvTrustedCertPfxFile;
            rpSettings.SecureAmtProvTrustedCertPfxFilePwd = rpSettingsData.SecureAmtProvTrustedCertPfxFilePwd;
            rpSettings.AmtProvSelfSignedCertOption = rpSettingsData.AmtProvSelfSignedCertOption;
            rpSettings.PathToAmtProvSelfSignedCertPfxFile = rpSettingsData.PathToAmtProvSelfSignedCertPfxFile;
            rpSettings.SecureAmtProvSelfSignedCertPfxFilePwd = rpSettingsData.SecureAmtProvSelfSignedCertPfxFilePwd;
            rpSettings.AmtProfileName = rpSettingsData.AmtProfileName;
            rpSettings.SecureAmtAdminUserPassword = rpSettingsData.SecureAmtAdminUserPassword;
            rpSettings.SecureMebxPassword = rpSettingsData.SecureMebxPassword;
            // The two task sequence names are copied like any other field here, but
            // RefreshTaskSequenceSettings can overwrite them later.
            rpSettings.ConfigureClientTaskSequenceName = rpSettingsData.ConfigureClientTaskSequenceName;
            rpSettings.UnconfigureClientTaskSequenceName = rpSettingsData.UnconfigureClientTaskSequenceName;
        }

        /// <summary>
        /// Maps the RPS settings from RemoteProvisioningSettings to RemoteProvisioningSettingsData.
        /// </summary>
        /// <param name="rpSettings">
        /// The remote provisioning settings.
        /// </param>
        /// <param name="rpSettingsData">
        /// The remote provisioning settings data.
        /// </param>
        public void MapSettingsFromApiToDa(RemoteProvisioningSettings rpSettings, RemoteProvisioningSettingsData rpSettingsData)
        {
            // Extract the data from the rpSettings object
            rpSettingsData.RcsAdminUserName = rpSettings.RcsAdminUserName;
            // This must stay field-for-field symmetrical with MapSettingsFromDaToApi; a field
            // added to only one side is silently lost on a round trip.
            rpSettingsData.SecureRcsAdminUserPassword = rpSettings.SecureRcsAdminUserPassword;
            rpSettingsData.AmtAdminsSecurityGroupName = rpSettings.AmtAdminsSecurityGroupName;
            rpSettingsData.AmtComputersOrganizationalUnitName = rpSettings.AmtComputersOrganizationalUnitName;
            rpSettingsData.CertificationAuthorityName = rpSettings.CertificationAuthorityName;
            rpSettingsData.AmtWebServerCertificateTemplateName = rpSettings.AmtWebServerCertificateTemplateName;
            rpSettingsData.PathToScsInstallerFile = rpSettings.PathToScsInstallerFile;
            rpSettingsData.AmtProvTrustedCertOption = rpSettings.AmtProvTrustedCertOption;
            rpSettingsData.PathToRootCertificateFile = rpSettings.PathToRootCertificateFile;
            rpSettingsData.PathToChainCertificateFile = rpSettings.PathToChainCertificateFile;
            rpSettingsData.PathToAmtProvTrustedCertPfxFile = rpSettings.PathToAmtProvTrustedCertPfxFile;
            rpSettingsData.SecureAmtProvTrustedCertPfxFilePwd = rpSettings.SecureAmtProvTrustedCertPfxFilePwd;
            rpSettingsData.AmtProvSelfSignedCertOption = rpSettings.AmtProvSelfSignedCertOption;
            rpSettingsData.PathToAmtProvSelfSignedCertPfxFile = rpSettings.PathToAmtProvSelfSignedCertPfxFile;
            rpSettingsData.SecureAmtProvSelfSignedCertPfxFilePwd = rpSettings.SecureAmtProvSelfSignedCertPfxFilePwd;
            rpSettingsData.AmtProfileName = rpSettings.AmtProfileName;
            rpSettingsData.SecureAmtAdminUserPassword = rpSettings.SecureAmtAdminUserPassword;
            rpSettingsData.SecureMebxPassword = rpSettings.SecureMebxPassword;
            rpSettingsData.ConfigureClientTaskSequenceName = rpSettings.ConfigureClientTaskSequenceName;
            rpSettingsData.UnconfigureClientTaskSequenceName = rpSettings.UnconfigureClientTaskSequenceName;
        }

        /// <summary>
        /// Refresh the RPS Task Sequence Settings if the RPS ConfigMgr Integration Section has not been enabled.
        /// </summary>
        public void RefreshTaskSequenceSettings()
        {
            // When ConfigMgr integration is enabled the stored names are left untouched, and this
            // method only derives them when it is not enabled.
            if (BelreLiaDataAccessor.GetConfigMgrIntegrationSectionStatusDataValue() ==
                RemoteProvisioningSectionStatus.Enabled)
            {
                return;
            }

            string cfgClientTaskSeqName;
            string unCfgClientTaskSeqName;
            try
            {
                int version;
                // If no package is found, version is replaced by 1 below, so both names are always
                // built from the same version number.
                bool foundVProPkg = VProAmtConfigMgrPackage.GetHighestVersionOfVProAmtPackage(out version);
                if (!foundVProPkg)
                {
                    // With no package present, the names are still built, using version 1 as the
                    // default.
                    version = 1;      // Default to version 1
                }
                cfgClientTaskSeqName = VProAmtConfigMgrTaskSequences.ConstructVProAmtTaskSequenceName(
                    VProAmtConfigMgrTaskSequenceTypes.ConfigureAmtClient, version);
                unCfgClientTaskSeqName = VProAmtConfigMgrTaskSequences.ConstructVProAmtTaskSequenceName(
                    VProAmtConfigMgrTaskSequenceTypes.UnconfigureAmtClient, version);
            }
            catch (Exception err)
            {
                // Any failure while looking up the package or building the names is logged, and
                // both names are stored as empty strings instead of being left stale.
                CfsLog.Write(LogLevelEnum.Req, "RPS-RTSS01",
                    "Warning: Error encountered while trying to refresh the task sequence settings. " +
                    "Setting them to empty strings.");
                CfsLog.Write(LogLevelEnum.Req, err, "RPS-RTSS01");
                cfgClientTaskSeqName = string.Empty;
                unCfgClientTaskSeqName = string.Empty;
            }
            // Both names are written on every path that gets past the status check, including the
            // failure path.
            BelreLiaDataAccessor.SetConfigureClientTaskSequenceName(cfgClientTaskSeqName);
            BelreLiaDataAccessor.SetUnconfigureClientTaskSequenceName(unCfgClientTaskSeqName);
        }

        /// <summary>
        /// Get the RemoteProvisioning SCS Administrator user name.
        /// This value is set when LANDesk Management Gateway is configured to utilize
        /// a specific SCS user account.
        /// </summary>
        /// <returns>
        /// The RemoteProvisioning SCS Administrator user name.
        /// </returns>
        public string GetRcsAdminUserName()
        {
            // Pass-through getters and setters. An empty or null value means "unset" and is stored
            // as given.
            return BelreLiaDataAccessor.GetRcsAdminUserName();
        }

        /// <summary>
        /// Set the RemoteProvisioning SCS Administrator user name.
        /// This value is set when LANDesk Management Gateway is configured to utilize
        /// a specific SCS user account. 
        /// </summary>
        /// <param name="value">
        /// The value used like an "Empty" string or null to indicate that
        /// it is an unset value.
        /// </param>
        public void SetRcsAdminUserName(string value)
        {
            BelreLiaDataAccessor.SetRcsAdminUserName(value);
        }

        /// <summary>
        /// Get the Path To SCS Installer File.
        /// </summary>
        /// <returns>
        /// The Path To SCS Installer File.
        /// </returns>
        public string GetPathToScsInstallerFile()
        {
            return BelreLiaDataAccessor.GetPathToScsInstallerFile();
        }

        /// <summary>
        /// Set the Path To SCS Installer File.
        /// </summary>
        /// <param name="value">
        /// The value used like an "Empty" string or null to indicate that
        /// it is an unset value.
        /// </param>
        public void SetPathToScsInstallerFile(string value)
        {
            BelreLiaDataAccessor.SetPathToScsInstallerFile(value);
        }

        /// <summary>
        /// Get the AMT Profile Name.
        /// </summary>
        /// <returns>
        /// The AMT Profile Name.
        /// </returns>
        public string GetAmtProfileName()
        {
            return BelreLiaDataAccessor.GetAmtProfileName();
        }

        /// <summary>
        /// Set the AMT Profile Name.
        /// </summary>
        /// <param name="value">
        /// The value used like an "Empty" string or null to indicate that
        /// it is an unset value.
        /// </param>
        public void SetAmtProfileName(string value)
        {
            BelreLiaDataAccessor.SetAmtProfileName(value);
        }

        /// <summary>
        /// Get the configure client task sequence name.
        /// </summary>
        /// <returns>
        /// Get the configure client task sequence name.
        /// </returns>
        public string GetConfigureClientTaskSequenceName()
        {
            return BelreLiaDataAccessor.GetConfigureClientTaskSequenceName();
        }

        /// <summary>
        /// Set the configure client task sequence name.
        /// </summary>
        /// <param name="value">
        /// The value used like an "Empty" string or null to indicate that
        /// it is an unset value.
        /// </param>
        public void SetConfigureClientTaskSequenceName(string value)
        {
            BelreLiaDataAccessor.SetConfigureClientTaskSequenceName(value);
        }

        /// <summary>
        /// Get the unconfigure client task sequence name.
        /// </summary>
        /// <returns>
        /// Get the unconfigure client task sequence name.
        /// </returns>
        public string GetUnconfigureClientTaskSequenceName()
        {
            return BelreLiaDataAccessor.GetUnconfigureClientTaskSequenceName();
        }

        /// <summary>
        /// Set the unconfigure client task sequence name.
        /// </summary>
        /// <param name="value">
        /// The value used like an "Empty" string or null to indicate that
        /// it is an unset value.
        /// </param>
        public void SetUnconfigureClientTaskSequenceName(string value)
        {
            BelreLiaDataAccessor.SetUnconfigureClientTaskSequenceName(value);
        }
    }
}
