/*
 * Reads and writes the remote provisioning state, settings and credentials held as static values
 * on ProgramConfigData, converting each between the type callers use and the type it is stored as.
 * Enum values are stored as their int values, string setters turn null into an empty string, and
 * every password is kept only in the form produced by Cryptor.ProtectPassword, with
 * Cryptor.UnprotectPassword and a SecureString wrapper on the way back. The two aggregate methods
 * at the end move the credential and settings group in one call by running the individual getters
 * or setters in a fixed order. Status, failed step, timeouts, license path, RCS passkey and the
 * last CSR and PFX file details are reached only through their own methods.
 */
namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess
{
    using Torritix.Command.vProOutOfBand.Defs;
    using Torritix.Command.vProOutOfBand.Utils.Encryption;
    using Torritix.Command.vProOutOfBand.Utils.Settings;
    using Torritix.CommonFramework.Logging;
    using ServiceContracts.Security;
    using System.Security;

    /// <summary>
    /// Holds no fields of its own, so every instance reads and writes the same static
    /// ProgramConfigData values, and a value set through one instance is seen through any other.
    /// </summary>
    public class RemoteProvisioningDataAccessor
    {
        public RemoteProvisioningDataAccessor()
        {
        }

        /// <summary>
        /// The stored int is cast straight to the enum with no range check, so a stored 7 with no
        /// matching member comes back as (RemoteProvisioningApplyStatus)7 rather than raising an
        /// error.
        /// </summary>
        public RemoteProvisioningApplyStatus GetApplyStatusDataValue()
        {
            return (RemoteProvisioningApplyStatus)ProgramConfigData.BelreLiaApplyStatus;
        }

        /// <summary>
        /// Stores the enum's underlying int, so the getter above can cast it back.
        /// </summary>
        public void SetApplyStatusDataValue(RemoteProvisioningApplyStatus value)
        {
            ProgramConfigData.BelreLiaApplyStatus = (int)value;
        }

        /// <summary>
        /// Same unchecked int-to-enum cast as the apply status getter, so an unknown stored number
        /// comes back as that number.
        /// </summary>
        public RemoteProvisioningStep GetFailedStepDataValue()
        {
            return (RemoteProvisioningStep)ProgramConfigData.BelreLiaFailedStep;
        }

        public void SetFailedStepDataValue(RemoteProvisioningStep value)
        {
            ProgramConfigData.BelreLiaFailedStep = (int)value;
        }

        public string GetPathToLicenseFileDataValue()
        {
            return ProgramConfigData.BelreLiaPathToLicenseFile;
        }

        /// <summary>
        /// The null-coalescing operator stores an empty string in place of null, while an empty
        /// string is stored as it is, so null and empty end up the same.
        /// </summary>
        public void SetPathToLicenseFileDataValue(string value)
        {
            ProgramConfigData.BelreLiaPathToLicenseFile = value ?? string.Empty;
        }

        /// <summary>
        /// Returns an empty SecureString without calling Cryptor when nothing is stored, so an
        /// unset passkey reads back as length zero rather than null. Otherwise the stored text is
        /// decrypted and wrapped in a new SecureString.
        /// </summary>
        public SecureString GetRcsPasskeyDataValue()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaRcsPasskey))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaRcsPasskey).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPDA-GRRPDA01", "An exception occurred while trying to decrypt the RCS passkey value from the registry");
                throw;
            }
        }

        /// <summary>
        /// A null or zero-length passkey is stored as an empty string, which the getter treats as
        /// unset. Any other value is turned into plain text and handed to Cryptor.ProtectPassword,
        /// so only the protected form is stored.
        /// </summary>
        public void SetRcsPasskeyDataValue(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaRcsPasskey = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaRcsPasskey = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        /// <summary>
        /// The period is stored exactly as given, with no range check here, so zero or a negative
        /// number is kept unchanged.
        /// </summary>
        public int GetTempScsToolFilesTimeoutPeriodDataValue()
        {
            return ProgramConfigData.BelreLiaTempScsToolFilesTimeoutPeriod;
        }

        public void SetTempScsToolFilesTimeoutPeriodDataValue(int value)
        {
            ProgramConfigData.BelreLiaTempScsToolFilesTimeoutPeriod = value;
        }

        /// <summary>
        /// The timeout time is kept as a string and is not parsed here, so its format is whatever
        /// the caller writes.
        /// </summary>
        public string GetTempScsToolFilesTimeoutTimeDataValue()
        {
            return ProgramConfigData.BelreLiaTempScsToolFilesTimeoutTime;
        }

        public void SetTempScsToolFilesTimeoutTimeDataValue(string value)
        {
            ProgramConfigData.BelreLiaTempScsToolFilesTimeoutTime = value ?? string.Empty;
        }

        /// <summary>
        /// The section status getters and setters that follow each store their enum as an int, and
        /// like the apply status they read it back with an unchecked cast.
        /// </summary>
        public RemoteProvisioningSectionStatus GetAdIntegrationSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaAdIntegrationSectionStatus;
        }

        public void SetAdIntegrationSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaAdIntegrationSectionStatus = (int)value;
        }

        public RemoteProvisioningSectionStatus GetCaIntegrationSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaCaIntegrationSectionStatus;
        }

        public void SetCaIntegrationSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaCaIntegrationSectionStatus = (int)value;
        }

        public RemoteProvisioningSectionStatus GetRcsInstallationSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaRcsInstallationSectionStatus;
        }

        public void SetRcsInstallationSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaRcsInstallationSectionStatus = (int)value;
        }

        public RemoteProvisioningSectionStatus GetAmtProvCertImportSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaAmtProvCertImportSectionStatus;
        }

        public void SetAmtProvCertImportSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaAmtProvCertImportSectionStatus = (int)value;
        }

        public RemoteProvisioningSectionStatus GetAmtProfileCreationSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaAmtProfileCreationSectionStatus;
        }

        public void SetAmtProfileCreationSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaAmtProfileCreationSectionStatus = (int)value;
        }

        public RemoteProvisioningSectionStatus GetConfigMgrIntegrationSectionStatusDataValue()
        {
            return (RemoteProvisioningSectionStatus)ProgramConfigData.BelreLiaConfigMgrIntegrationSectionStatus;
        }

        public void SetConfigMgrIntegrationSectionStatusDataValue(RemoteProvisioningSectionStatus value)
        {
            ProgramConfigData.BelreLiaConfigMgrIntegrationSectionStatus = (int)value;
        }

        public string GetFileNameOfLastCreatedCsrFileValue()
        {
            return ProgramConfigData.BelreLiaFileNameOfLastCreatedCsrFile;
        }

        /// <summary>
        /// Null and empty both end up as an empty string, the same result the shorter ?? form gives
        /// in the earlier string setters.
        /// </summary>
        public void SetFileNameOfLastCreatedCsrFileValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaFileNameOfLastCreatedCsrFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaFileNameOfLastCreatedCsrFile = value;
        }

        /// <summary>
        /// The date and time is stored and returned as a plain string, so parsing and formatting
        /// are up to the caller.
        /// </summary>
        public string GetDateTimeOfLastCreatedCsrFileValue()
        {
            return ProgramConfigData.BelreLiaDateTimeOfLastCreatedCsrFile;
        }

        public void SetDateTimeOfLastCreatedCsrFileValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaDateTimeOfLastCreatedCsrFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaDateTimeOfLastCreatedCsrFile = value;
        }

        public string GetFileNameOfLastCreatedPfxFileValue()
        {
            return ProgramConfigData.BelreLiaFileNameOfLastCreatedPfxFile;
        }

        /// <summary>
        /// Same null-or-empty rule as the CSR file name setter.
        /// </summary>
        public void SetFileNameOfLastCreatedPfxFileValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaFileNameOfLastCreatedPfxFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaFileNameOfLastCreatedPfxFile = value;
        }

        public string GetDateTimeOfLastCreatedPfxFileValue()
        {
            return ProgramConfigData.BelreLiaDateTimeOfLastCreatedPfxFile;
        }

        /// <summary>
        /// Stored as text with no parsing, like the CSR date and time above.
        /// </summary>
        public void SetDateTimeOfLastCreatedPfxFileValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaDateTimeOfLastCreatedPfxFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaDateTimeOfLastCreatedPfxFile = value;
        }

        public string GetRcsAdminUserName()
        {
            return ProgramConfigData.BelreLiaRcsAdminUserName;
        }

        public void SetRcsAdminUserName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaRcsAdminUserName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaRcsAdminUserName = value;
        }

        /// <summary>
        /// Same pattern as the RCS passkey getter: empty storage gives an empty SecureString,
        /// otherwise the value is decrypted. A failure is logged under its own code and rethrown.
        /// </summary>
        public SecureString GetRcsAdminUserPassword()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaRcsAdminUserPassword))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaRcsAdminUserPassword).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPSD-GRAUP01", "An exception occurred while trying to decrypt the RCS admin user password value from the registry");
                throw;
            }
        }

        /// <summary>
        /// Null or empty is stored as an empty string. Any other value is protected with Cryptor
        /// before it is stored.
        /// </summary>
        public void SetRcsAdminUserPassword(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaRcsAdminUserPassword = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaRcsAdminUserPassword = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        public string GetAmtAdminsSecurityGroupName()
        {
            return ProgramConfigData.BelreLiaAmtAdminsSecurityGroupName;
        }

        /// <summary>
        /// Like the other string setters from here on, null or empty is stored as an empty string
        /// and any other value is stored unchanged.
        /// </summary>
        public void SetAmtAdminsSecurityGroupName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaAmtAdminsSecurityGroupName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtAdminsSecurityGroupName = value;
        }

        public string GetAmtComputersOrganizationalUnitName()
        {
            return ProgramConfigData.BelreLiaAmtComputersOuName;
        }

        public void SetAmtComputersOrganizationalUnitName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaAmtComputersOuName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtComputersOuName = value;
        }

        public string GetCertificationAuthorityName()
        {
            return ProgramConfigData.BelreLiaCertificationAuthorityName;
        }

        public void SetCertificationAuthorityName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaCertificationAuthorityName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaCertificationAuthorityName = value;
        }

        public string GetAmtWebServerCertificateTemplateName()
        {
            return ProgramConfigData.BelreLiaAmtWebServerCertTemplateName;
        }

        public void SetAmtWebServerCertificateTemplateName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaAmtWebServerCertTemplateName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtWebServerCertTemplateName = value;
        }

        public string GetPathToScsInstallerFile()
        {
            return ProgramConfigData.BelreLiaPathToScsInstallerFile;
        }

        public void SetPathToScsInstallerFile(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaPathToScsInstallerFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaPathToScsInstallerFile = value;
        }

        /// <summary>
        /// The trusted and self-signed certificate options are independent bools, and nothing in
        /// this class stops both being true or both false.
        /// </summary>
        public bool GetAmtProvTrustedCertOption()
        {
            return ProgramConfigData.BelreLiaAmtProvTrustedCertOption;
        }

        public void SetAmtProvTrustedCertOption(bool value)
        {
            ProgramConfigData.BelreLiaAmtProvTrustedCertOption = value;
        }

        public string GetPathToRootCertificateFile()
        {
            return ProgramConfigData.BelreLiaPathToRootCertificateFile;
        }

        public void SetPathToRootCertificateFile(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaPathToRootCertificateFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaPathToRootCertificateFile = value;
        }

        public string GetPathToChainCertificateFile()
        {
            return ProgramConfigData.BelreLiaPathToChainCertificateFile;
        }

        public void SetPathToChainCertificateFile(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaPathToChainCertificateFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaPathToChainCertificateFile = value;
        }

        public string GetPathToAmtProvTrustedCertPfxFile()
        {
            return ProgramConfigData.BelreLiaPathToAmtProvTrustedCertPfxFile;
        }

        public void SetPathToAmtProvTrustedCertPfxFile(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaPathToAmtProvTrustedCertPfxFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaPathToAmtProvTrustedCertPfxFile = value;
        }

        /// <summary>
        /// Its log message text matches the self-signed PFX password getter, so only the codes
        /// RPSD-GAPCPFP1-01 and RPSD-GAPCPFP2-01 tell the two failures apart in a log.
        /// </summary>
        public SecureString GetAmtProvTrustedCertPfxFilePwd()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaAmtProvTrustedCertPfxFilePwd))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaAmtProvTrustedCertPfxFilePwd).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPSD-GAPCPFP1-01", "An exception occurred while trying to decrypt the PFX file password value from the registry");
                throw;
            }
        }

        /// <summary>
        /// Null or empty clears the stored password to an empty string. Otherwise the value is
        /// protected through Cryptor before it is stored.
        /// </summary>
        public void SetAmtProvTrustedCertPfxFilePwd(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaAmtProvTrustedCertPfxFilePwd = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtProvTrustedCertPfxFilePwd = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        public bool GetAmtProvSelfSignedCertOption()
        {
            return ProgramConfigData.BelreLiaAmtProvSelfSignedCertOption;
        }

        public void SetAmtProvSelfSignedCertOption(bool value)
        {
            ProgramConfigData.BelreLiaAmtProvSelfSignedCertOption = value;
        }

        public string GetPathToAmtProvSelfSignedCertPfxFile()
        {
            return ProgramConfigData.BelreLiaPathToAmtProvSelfSignedCertPfxFile;
        }

        public void SetPathToAmtProvSelfSignedCertPfxFile(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaPathToAmtProvSelfSignedCertPfxFile = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaPathToAmtProvSelfSignedCertPfxFile = value;
        }

        /// <summary>
        /// Decrypts the self-signed PFX password the same way as the trusted one, logging under the
        /// second code if it fails.
        /// </summary>
        public SecureString GetAmtProvSelfSignedCertPfxFilePwd()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaAmtProvSelfSignedCertPfxFilePwd))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaAmtProvSelfSignedCertPfxFilePwd).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPSD-GAPCPFP2-01", "An exception occurred while trying to decrypt the PFX file password value from the registry");
                throw;
            }        
        }
        
        public void SetAmtProvSelfSignedCertPfxFilePwd(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaAmtProvSelfSignedCertPfxFilePwd = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtProvSelfSignedCertPfxFilePwd = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        public string GetAmtProfileName()
        {
            return ProgramConfigData.BelreLiaAmtProfileName;
        }

        public void SetAmtProfileName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaAmtProfileName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtProfileName = value;
        }

        /// <summary>
        /// An empty stored value skips decryption and gives an empty SecureString. A decryption
        /// error is logged as RPSD-GAAUP01 and rethrown.
        /// </summary>
        public SecureString GetAmtAdminUserPassword()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaAmtAdminUserPassword))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaAmtAdminUserPassword).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPSD-GAAUP01", "An exception occurred while trying to decrypt the AMT admin user password value from the registry");
                throw;
            }
        }

        public void SetAmtAdminUserPassword(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaAmtAdminUserPassword = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaAmtAdminUserPassword = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        /// <summary>
        /// Same read pattern as the other password getters, with its own log code, RPSD-GMP01.
        /// </summary>
        public SecureString GetMebxPassword()
        {
            if (string.IsNullOrEmpty(ProgramConfigData.BelreLiaMebxPassword))
            {
                return string.Empty.ToSecureString();
            }

            try
            {
                return Cryptor.UnprotectPassword(ProgramConfigData.BelreLiaMebxPassword).ToSecureString();
            }
            catch
            {
                Log.Write(LogLevelEnum.Common_Terse, "RPSD-GMP01", "An exception occurred while trying to decrypt the MEBX password value from the registry");
                throw;
            }
        }

        /// <summary>
        /// A null or zero-length MEBX password is stored as an empty string, and any other value is
        /// stored in protected form.
        /// </summary>
        public void SetMebxPassword(SecureString value)
        {
            if ((value == null) || (value.Length == 0))
            {
                ProgramConfigData.BelreLiaMebxPassword = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaMebxPassword = Cryptor.ProtectPassword(value.ToUnsecureString());
        }

        /// <summary>
        /// The configure and unconfigure task sequence names are stored separately and follow the
        /// usual null-or-empty string rule.
        /// </summary>
        public string GetConfigureClientTaskSequenceName()
        {
            return ProgramConfigData.BelreLiaConfigureClientTaskSequenceName;
        }

        public void SetConfigureClientTaskSequenceName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaConfigureClientTaskSequenceName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaConfigureClientTaskSequenceName = value;
        }

        public string GetUnconfigureClientTaskSequenceName()
        {
            return ProgramConfigData.BelreLiaUnconfigureClientTaskSequenceName;
        }

        public void SetUnconfigureClientTaskSequenceName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                ProgramConfigData.BelreLiaUnconfigureClientTaskSequenceName = string.Empty;
                return;
            }

            ProgramConfigData.BelreLiaUnconfigureClientTaskSequenceName = value;
        }

        /// <summary>
        /// Calls the individual getters in the order of the initializer, so each value is read and,
        /// for the five SecureString members, decrypted at this point. If any decryption throws,
        /// the exception leaves this method and no object is returned. The passkey, statuses,
        /// failed step, timeouts, license path and CSR and PFX details are not part of this object.
        /// </summary>
        public RemoteProvisioningSettingsData GetRemoteProvisioningSettingsData()
        {
            // Get the remote provisioning settings/credentials data from the configuration data store
            RemoteProvisioningSettingsData rpSettingsData = new RemoteProvisioningSettingsData
            {
                RcsAdminUserName = GetRcsAdminUserName(),
                SecureRcsAdminUserPassword = GetRcsAdminUserPassword(),
                AmtAdminsSecurityGroupName = GetAmtAdminsSecurityGroupName(),
                AmtComputersOrganizationalUnitName = GetAmtComputersOrganizationalUnitName(),
                CertificationAuthorityName = GetCertificationAuthorityName(),
                AmtWebServerCertificateTemplateName = GetAmtWebServerCertificateTemplateName(),
                PathToScsInstallerFile = GetPathToScsInstallerFile(),
                AmtProvTrustedCertOption = GetAmtProvTrustedCertOption(),
                PathToRootCertificateFile = GetPathToRootCertificateFile(),
                PathToChainCertificateFile = GetPathToChainCertificateFile(),
                PathToAmtProvTrustedCertPfxFile = GetPathToAmtProvTrustedCertPfxFile(),
                SecureAmtProvTrustedCertPfxFilePwd = GetAmtProvTrustedCertPfxFilePwd(),
                AmtProvSelfSignedCertOption = GetAmtProvSelfSignedCertOption(),
                PathToAmtProvSelfSignedCertPfxFile = GetPathToAmtProvSelfSignedCertPfxFile(),
                SecureAmtProvSelfSignedCertPfxFilePwd = GetAmtProvSelfSignedCertPfxFilePwd(),
                AmtProfileName = GetAmtProfileName(),
                SecureAmtAdminUserPassword = GetAmtAdminUserPassword(),                               
                SecureMebxPassword = GetMebxPassword(),
                ConfigureClientTaskSequenceName = GetConfigureClientTaskSequenceName(),
                UnconfigureClientTaskSequenceName = GetUnconfigureClientTaskSequenceName()
            };

            return rpSettingsData;
        }

        /// <summary>
        /// A null argument throws a NullReferenceException on the first property read, before
        /// anything is written. Each setter stores its value at once, so if a later call throws,
        /// for example inside Cryptor.ProtectPassword, the fields written before it stay changed.
        /// </summary>
        public void SetRemoteProvisioningSettingsData(RemoteProvisioningSettingsData rpSettingsData)
        {
            // Save the remote provisioning settings/credentials data to the configuration data store
            SetRcsAdminUserName(rpSettingsData.RcsAdminUserName);
            // A null SecureString here is stored as an empty string, so reading the settings back
            // gives an empty SecureString of length zero in that member rather than null.
            SetRcsAdminUserPassword(rpSettingsData.SecureRcsAdminUserPassword);
            SetAmtAdminsSecurityGroupName(rpSettingsData.AmtAdminsSecurityGroupName);
            SetAmtComputersOrganizationalUnitName(rpSettingsData.AmtComputersOrganizationalUnitName);
            SetCertificationAuthorityName(rpSettingsData.CertificationAuthorityName);
            SetAmtWebServerCertificateTemplateName(rpSettingsData.AmtWebServerCertificateTemplateName);
            SetPathToScsInstallerFile(rpSettingsData.PathToScsInstallerFile);
            // The bool options are copied as given, with no check that they agree with the
            // certificate paths or passwords set next.
            SetAmtProvTrustedCertOption(rpSettingsData.AmtProvTrustedCertOption);
            SetPathToRootCertificateFile(rpSettingsData.PathToRootCertificateFile);
            SetPathToChainCertificateFile(rpSettingsData.PathToChainCertificateFile);
            SetPathToAmtProvTrustedCertPfxFile(rpSettingsData.PathToAmtProvTrustedCertPfxFile);
            SetAmtProvTrustedCertPfxFilePwd(rpSettingsData.SecureAmtProvTrustedCertPfxFilePwd);
            SetAmtProvSelfSignedCertOption(rpSettingsData.AmtProvSelfSignedCertOption);
            SetPathToAmtProvSelfSignedCertPfxFile(rpSettingsData.PathToAmtProvSelfSignedCertPfxFile);
            SetAmtProvSelfSignedCertPfxFilePwd(rpSettingsData.SecureAmtProvSelfSignedCertPfxFilePwd);
            SetAmtProfileName(rpSettingsData.AmtProfileName);
            // As with the other passwords, an unset value stored now reads back later as an empty
            // SecureString, not as null.
            SetAmtAdminUserPassword(rpSettingsData.SecureAmtAdminUserPassword);            
            SetMebxPassword(rpSettingsData.SecureMebxPassword);
            SetConfigureClientTaskSequenceName(rpSettingsData.ConfigureClientTaskSequenceName);
            SetUnconfigureClientTaskSequenceName(rpSettingsData.UnconfigureClientTaskSequenceName);
        }
    }
}
