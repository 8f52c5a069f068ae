using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI;
using Torritix.Command.vProOutOfBand.Utils.Properties;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using System.Linq;
using Microsoft.Win32;

namespace Torritix.Command.vProOutOfBand.Utils.Settings
{
    /// <summary>
    /// Central static store for program settings. Most values live under the HKLM product key, the
    /// remote provisioning wizard state lives under HKCU, and the BIOS attribute definitions are
    /// loaded from XML. Every getter reads the registry again on each call, so values are never
    /// cached here. The BIOS attribute configs are the exception.
    /// </summary>
    public static class ProgramConfigData
    {
        public enum DataSourceTypeEnum
        {
            None = 0,
            SqlServer = 1,
            SqlCE = 2,
        }

        public enum DataStorageEnum
        {
            Database = 1,
            File = 2,
        }

        public enum PluginModeSelectionTypeEnum
        {
            None = 0,
            Basic = 1,
            Advanced = 2
        }

        /// <summary>
        /// Maps the names stored as text to the enum. Lookups are case-sensitive because the
        /// default dictionary comparer is used.
        /// </summary>
        public static Dictionary<string, DataSourceTypeEnum> DataSourceMapping = new Dictionary<string, DataSourceTypeEnum>() 
        {
            {"None", DataSourceTypeEnum.None},
            {"SqlServer", DataSourceTypeEnum.SqlServer},
            {"SqlCE", DataSourceTypeEnum.SqlCE}
        };

        //Used to get absolute path of sql ce db file.
        private const string PROGRAM_DATA_PATH = @"%ProgramData%\Torritix\CommandIntegrationSuite";

        // registry values
        public static readonly string RootKey = @"HKLM\Software\Torritix\CommandIntelvProOutOfBand";
        public static readonly string ValueFromRootFormat = RootKey + @"\{0}";
        private const string REGISTRY_VALUE_PRODUCT_VERSION = "ProductVersion";
        private const string REGISTRY_VALUE_DATABASE_CONNECTION = "DBConnString";
        private const string REGISTRY_VALUE_EXECUTION_PATH = "ExecutionPath";
        private const string REGISTRY_VALUE_DATA_STORAGE_TYPE = "DataStorageType";
        private const string REGISTRY_VALUE_DATA_STORAGE_FILE_LOCATION = "DataStorageFileLocation";
        private const string REGISTRY_VALUE_LOG_LEVEL = "LogLevel";
        private const string REGISTRY_VALUE_LOG_LOCATION = "LogLocation";
        private const string REGISTRY_VALUE_LOG_FILE_NAME = "LogFileName";
        private const string REGISTRY_VALUE_LOG_FILE_SIZE = "LogFileSize";
        private const string REGISTRY_VALUE_TASK_HISTORY_LIMIT = "TaskHistoryLimit";
        private const string REGISTRY_VALUE_DEFAULT_SCHEDULE_TIME = "DefaultScheduleTime";
        private const string REGISTRY_VALUE_TASK_SCHEDULING_ENABLED = "TaskSchedulingEnabled";
        private const string REGISTRY_VALUE_KERBEROS = "Kerberos";
        private const string REGISTRY_VALUE_TLS = "TLS";
        private const string REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH = "TaskQueueRefresh";
        private const string REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH_PERIOD = "TaskQueueRefreshPeriod";
        private const string REGISTRY_VALUE_EXECUTION_INTERVAL = "ExecutionInterval";
        private const string REGISTRY_VALUE_DATASOURCE_TYPE = "DataSourceType";
        private const string REGISTRY_VALUE_PLUGIN_SELECTION_MODE = "PluginSelectionMode";
        private const string REGISTRY_VALUE_IS_CLIENT_DISCOVERY_SET_UP = "IsClientDiscoverySetUp";
        private const string REGISTRY_VALUE_IS_EMA_CLIENT_DISCOVERY_SET_UP = "IsEMAClientDiscoverySetUp";
        private const string REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_ENABLED = "BelreLiaConfigDemoModeEnabled";
        private const string REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_SECTION_SLEEP_SECONDS = "BelreLiaConfigDemoModeSectionSleepSeconds";
        private const string REGISTRY_VALUE_BELRELIA_SHOULD_LOG_INTEL_SCS_INSTALLER = "BelreLiaShouldLogIntelScsInstaller";
        private const string REGISTRY_VALUE_BELRELIA_SHOULD_CLEAN_TEMP_DIRECTORY = "BelreLiaShouldCleanTempDirectory";
        private const string REGISTRY_VALUE_BELRELIA_SHOULD_CAPTURE_RCS_PROFILE_XML = "BelreLiaShouldCaptureRcsProfileXml";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_AD_INTEGRATION_SECTION = "BelreLiaSkipAdIntegrationSection";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_CA_INTEGRATION_SECTION = "BelreLiaSkipCaIntegrationSection";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_RCS_INSTALLATION_SECTION = "BelreLiaSkipRcsInstallationSection";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROV_CERT_IMPORT_SECTION = "BelreLiaSkipAmtProvCertImportSection";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROFILE_INTEGRATION_SECTION = "BelreLiaSkipAmtProfileCreationSection";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_CONFIG_MGR_INTEGRATION_SECTION = "BelreLiaSkipConfigMgrIntegrationSection";
        // BelreLia automation
        private const string REGISTRY_VALUE_BELRELIA_UPGRADE_SCS_DEMO_MODE = "BelreLiaUpgradeScsDemoMode";
        private const string REGISTRY_VALUE_BELRELIA_SKIP_SCS_ZIP_FILE_VALIDATION_SUBSTEP = "BelreLiaSkipScsZipFileValidationSubstep";
        private const string REGISTRY_VALUE_BELRELIA_OVERRIDE_SCS_MIN_VERSION = "BelreLiaOverrideScsMinVersion";
        public static string INTEL_SCS_VERSION_REGISTRY_KEY_PATH = "";

        private const string COMPANY_NAME = "Torritix";
        /// <summary>
        /// Evaluates to "Torritix Torritix Command | Intel® vPro Out of Band". COMPANY_NAME is
        /// prefixed to a marketing name that already begins with it. C# constants may refer to
        /// PRODUCT_MARKETING_NAME even though it is declared below.
        /// </summary>
        public const string ProductName = COMPANY_NAME + " " + PRODUCT_MARKETING_NAME;
        private const string PRODUCT_MARKETING_NAME = "Torritix Command | Intel® vPro Out of Band";
        /// <summary>
        /// Same text as RootKey. The getters and setters without a key path use this constant, not
        /// RootKey.
        /// </summary>
        private const string REGISTRY_KEY_PATH = @"HKLM\Software\" + COMPANY_NAME + @"\CommandIntelvProOutOfBand";
        private const string REGISTY_KEY_PATH_REMOTEPROVISIONING = @"HKLM\Software\" + COMPANY_NAME + @"\CommandIntelvProOutOfBand\RemoteProvisioning";
        private const string SQL_CE_DATABASE_FILE_NAME = "IntelvProOutOfBand.sdf";
        private const string DEFAULT_LOG_LOCATION = @"%ProgramData%\Torritix\CommandIntegrationSuite\Logs";
        private const string DEFAULT_KVM_LOG_LOCATION = @"%ProgramData%\Torritix\CommandIntegrationSuite\Logs1";
        private const string DEFAULT_LOG_FILE_NAME = "IntelvProOutOfBand.log";
        private const string DEFAULT_PRODUCT_VERSION = "";
        private const int DEFAULT_TASK_HISTORY_LIMIT = 100;
        private const bool DEFAULT_TASK_SCHEDULING_ENABLED = true;
        private const string DEFAULT_DATABASE_CONNECTION = "";
        private const string DEFAULT_SERVER_NAME = "";
        private const string _conKey = "Password=";
        private const LogLevelEnum DEFAULT_LOG_LEVEL = LogLevelEnum.Normal;
        private const string DEFAULT_LOG_LEVEL_STRING = "Normal";
        /// <summary>
        /// 8 * 1024 * 1024 = 8388608 bytes. The value is stored and read back as a decimal string,
        /// not as a DWORD.
        /// </summary>
        private const long DEFAULT_LOG_FILE_SIZE = 8 * 1024 * 1024; // 8 MB

        private const bool DEFAULT_KERBEROS = false;
        private const bool DEFAULT_TLS = true;

        private const bool DEFAULT_TASK_QUEUE_AUTO_REFRESH = false;
        private const int DEFAULT_TASK_QUEUE_AUTO_REFRESH_PERIOD = 15;

        private const DataSourceTypeEnum DEFAULT_SBS_DATASOURCE_TYPE = DataSourceTypeEnum.SqlCE;
        private const DataSourceTypeEnum DEFAULT_SCCM_DATASOURCE_TYPE = DataSourceTypeEnum.SqlServer;

        private const string DEFAULT_PLUGIN_SELECTION_MODE = "Basic";
        private const string CURRENT_DIRECTORY = ".";
        /// <summary>
        /// Every SystemRegistry created by this class uses __registryView. Changing RegistryView at
        /// run time affects all later reads and writes, including the choice of SCS version key.
        /// </summary>
        private const RegistryView DEFAULT_REGISTRY_VIEW = RegistryView.Registry64;
        private const bool DEFAULT_IS_CLIENT_DISCOVERY_SET_UP = false;
        private const bool DEFAULT_IS_EMA_CLIENT_DISCOVERY_SET_UP = false;
        private const bool DEFAULT_BELRELIA_CONFIG_DEMO_MODE_ENABLED = false; // enabled from registry, default of false
        private const int DEFAULT_BELRELIA_CONFIG_DEMO_MODE_SECTION_SLEEP_SECONDS = 8; // depends on registry value
        private const bool DEFAULT_BELRELIA_SHOULD_LOG_INTEL_SCS_INSTALLER = true;
        private const bool DEFAULT_BELRELIA_SHOULD_CLEAN_TEMP_DIRECTORY = true;
        private const bool DEFAULT_BELRELIA_SHOULD_CAPTURE_RCS_PROFILE_XML = true;

        private const string SDK_VERSION_PATH = @"C:\Program Files (x86)\Torritix\CommandIntegrationSuite\HLAPI.dll";
        private const string REGISTRY_32_INTEL_SCS_VERSION_REGISTRY_KEY_PATH = @"HKLM\SOFTWARE\Intel\Intel(R) Setup and Configuration Software";
        private const string REGISTRY_64_INTEL_SCS_VERSION_REGISTRY_KEY_PATH = @"HKLM\SOFTWARE\Wow6432Node\Intel\Intel(R) Setup and Configuration Software";

        /// <summary>
        /// The wizard state lives under HKCU, so each Windows user sees their own provisioning
        /// progress and settings.
        /// </summary>
        private const string REGISTRY_KEY_PATH_BELRELIA = @"HKCU\Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning";
        private const string REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP = @"HKCU\Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning\CertificateSetup";
        private const string REGISTRY_KEY_PATH_BELRELIA_SECTIONS = @"HKCU\Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning\Sections";
        private const string REGISTRY_KEY_PATH_BELRELIA_SETTINGS = @"HKCU\Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning\Settings";
        private const string REGISTRY_KEY_PATH_BELRELIA_STEPS = @"HKCU\Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning\Steps";
        private const string REGISTRY_VALUE_BELRELIA_APPLY_STATUS = "BelreLiaApplyStatus";
        private const string REGISTRY_VALUE_BELRELIA_FAILED_STEP = "BelreLiaFailedStep";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_LICENSE_FILE = "BelreLiaPathToLicenseFile";
        private const string REGISTRY_VALUE_BELRELIA_RCS_PASSKEY = "BelreLiaRcsPasskey";
        private const string REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_PERIOD = "BelreLiaTempScsToolFilesTimeoutPeriod";
        private const string REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_TIME = "BelreLiaTempScsToolFilesTimeoutTime";
        private const string REGISTRY_VALUE_BELRELIA_AD_INTEGRATION_SECTION_STATUS = "BelreLiaAdIntegrationSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_CA_INTEGRATION_SECTION_STATUS = "BelreLiaCaIntegrationSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_RCS_INSTALLATION_SECTION_STATUS = "BelreLiaRcsInstallationSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROV_CERT_IMPORT_SECTION_STATUS = "BelreLiaAmtProvCertImportSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROFILE_CREATION_SECTION_STATUS = "BelreLiaAmtProfileCreationSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_CONFIG_MGR_INTEGRATION_SECTION_STATUS = "BelreLiaConfigMgrIntegrationSectionStatus";
        private const string REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_NAME = "BelreLiaRcsAdminUserName";
        private const string REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_PASSWORD = "BelreLiaRcsAdminUserPwd";
        private const string REGISTRY_VALUE_BELRELIA_AMT_ADMINS_SECURITY_GROUP_NAME = "BelreLiaAmtAdminsSecurityGroupName";
        private const string REGISTRY_VALUE_BELRELIA_AMT_COMPUTERS_OU_NAME = "BelreLiaAmtComputersOuName";
        private const string REGISTRY_VALUE_BELRELIA_CERTIFICATION_AUTHORITY_NAME = "BelreLiaCertificationAuthorityName";
        private const string REGISTRY_VALUE_BELRELIA_AMT_WEB_SERVER_CERT_TEMPLATE_NAME = "BelreLiaAmtWebServerCertTemplateName";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_SCS_INSTALLER_FILE = "BelreLiaPathToScsInstallerFile";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_OPTION = "BelreLiaAmtProvTrustedCertOption";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_ROOT_CERTIFICATE_FILE = "BelreLiaPathToRootCertificateFile";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_CHAIN_CERTIFICATE_FILE = "BelreLiaPathToChainCertificateFile";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_TRUSTED_CERT_PFX_FILE = "BelreLiaPathToAmtProvTrustedCertPfxFile";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_PFX_FILE_PASSWORD = "BelreLiaAmtProvTrustedCertPfxFilePwd";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_OPTION = "BelreLiaAmtProvSelfSignedCertOption";
        private const string REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE = "BelreLiaPathToAmtProvSelfSignedCertPfxFile";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE_PASSWORD = "BelreLiaAmtProvSelfSignedCertPfxFilePwd";
        private const string REGISTRY_VALUE_BELRELIA_AMT_PROFILE_NAME = "BelreLiaAmtProfileName";
        private const string REGISTRY_VALUE_BELRELIA_AMT_ADMIN_USER_PASSWORD = "BelreLiaAmtAdminUserPwd";
        private const string REGISTRY_VALUE_BELRELIA_MEBX_PASSWORD = "BelreLiaMebxPwd";
        private const string REGISTRY_VALUE_BELRELIA_CONFIGURE_CLIENT_TS_NAME = "BelreLiaConfigureClientTaskSequenceName";
        private const string REGISTRY_VALUE_BELRELIA_UNCONFIGURE_CLIENT_TS_NAME = "BelreLiaUnconfigureClientTaskSequenceName";
        private const string REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_CSR_FILE = "BelreLiaFileNameOfLastCreatedCsrFile";
        private const string REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_CSR_FILE = "BelreLiaDateTimeOfLastCreatedCsrFile";
        private const string REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_PFX_FILE = "BelreLiaFileNameOfLastCreatedPfxFile";
        private const string REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_PFX_FILE = "BelreLiaDateTimeOfLastCreatedPfxFile";
        private const int DEFAULT_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_PERIOD = 10;


        /// <summary>
        /// Static and shared across threads. It is changed only through the RegistryView property.
        /// </summary>
        private static Microsoft.Win32.RegistryView __registryView = DEFAULT_REGISTRY_VIEW;

        /// <summary>
        /// Returns defaultValue when the name is blank, when the value is missing or not a string,
        /// when it is only whitespace, or when the registry read throws. A stored empty or
        /// whitespace string therefore reads back as the default.
        /// </summary>
        private static string GetStringFromRegistryOrDefault(string keyPath, string valueName, string defaultValue)
        {
            string result = defaultValue; 
            try
            {
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    string registryValue = new SystemRegistry(__registryView).GetRegValue(keyPath, valueName, null) as string;
                    if (!string.IsNullOrWhiteSpace(registryValue))
                    {
                        result = registryValue;
                    }
                }
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Copies every value under the HKLM RemoteProvisioning key, and one level of its subkeys,
        /// to HKCU. Then it deletes the HKLM key. Passwords are unprotected at machine level and
        /// protected again at user level. Because the HKLM key is deleted at the end, a later call
        /// finds nothing and does nothing.
        /// </summary>
        private static void MoveBelreLiaFromHKLMToHKCU()
        {
            SystemRegistry _Registry = new SystemRegistry(__registryView);
            if (_Registry.RegKeyExists(REGISTY_KEY_PATH_REMOTEPROVISIONING))
            {
                // Only these subkey values are re-protected. Any other value is copied with its
                // original kind and data.
                List<string> passwordList = new List<string>() { REGISTRY_VALUE_BELRELIA_AMT_ADMIN_USER_PASSWORD, REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_PFX_FILE_PASSWORD, REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE_PASSWORD, REGISTRY_VALUE_BELRELIA_MEBX_PASSWORD, REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_PASSWORD };
                RegistryKey _HKLMRegistryKey = Registry.LocalMachine.OpenSubKey(@"Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning");
                RegistryKey _HKCURegistryKey = Registry.CurrentUser.CreateSubKey(@"Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning");
                string[] ValueNames = _HKLMRegistryKey.GetValueNames();
                foreach (string ValueName in ValueNames)
                {
                    _Registry.SetRegValue(_HKCURegistryKey + @"\" + ValueName.ToString(), _HKLMRegistryKey.GetValue(ValueName), _HKLMRegistryKey.GetValueKind(ValueName));
                    if ((_HKCURegistryKey + @"\" + ValueName.ToString()).Contains(REGISTRY_VALUE_BELRELIA_RCS_PASSKEY))
                    {
                        // The passkey sits directly under the RemoteProvisioning key rather than
                        // in a subkey, so it is handled in the first loop.
                        BelreLiaRcsPasskey = Cryptor.ProtectPassword(Cryptor.UnprotectPasswordMachineLevel(_HKLMRegistryKey.GetValue(ValueName).ToString()));
                    }
                }
                string[] keyNames = _HKLMRegistryKey.GetSubKeyNames();
                foreach (string keyName in keyNames)
                {
                    RegistryKey _regKey = _HKLMRegistryKey.OpenSubKey(keyName);
                    if (_regKey != null)
                    {
                        string[] _valueNames = _regKey.GetValueNames();
                        foreach (string valueName in _valueNames)
                        {
                            _Registry.SetRegValue(_HKCURegistryKey + @"\" + keyName + @"\" + valueName, _regKey.GetValue(valueName), _regKey.GetValueKind(valueName));
                            if (passwordList.Contains(valueName))
                            {
                                // Written through the typed properties, so the user-protected text
                                // overwrites the raw copy made just above.
                                string password = Cryptor.ProtectPassword(Cryptor.UnprotectPasswordMachineLevel(_regKey.GetValue(valueName).ToString()));
                                switch (valueName)
                                {
                                    case REGISTRY_VALUE_BELRELIA_AMT_ADMIN_USER_PASSWORD:
                                        BelreLiaAmtAdminUserPassword = password; break;
                                    case REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_PFX_FILE_PASSWORD:
                                        BelreLiaAmtProvTrustedCertPfxFilePwd = password; break;
                                    case REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE_PASSWORD:
                                        BelreLiaAmtProvSelfSignedCertPfxFilePwd = password; break;
                                    case REGISTRY_VALUE_BELRELIA_MEBX_PASSWORD:
                                        BelreLiaMebxPassword = password; break;
                                    case REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_PASSWORD:
                                        BelreLiaRcsAdminUserPassword = password; break;
                                    default: break;
                                }
                            }
                        }
                    }
                }
                // Runs only after both copy loops finish. If a copy or Cryptor call throws before
                // this point, the HKLM key stays and the method can run again.
                _Registry.DeleteRegKey(REGISTY_KEY_PATH_REMOTEPROVISIONING);
            }
        }
        private static string GetStringFromRegistryOrDefault(string valueName, string defaultValue)
        {
            string result = defaultValue;
            return result = GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH, valueName, defaultValue);
        }

        /// <summary>
        /// A DWORD converts as non-zero = true. A string converts only if it is "True" or "False",
        /// ignoring case. Any other string makes Convert throw, and the catch returns defaultValue.
        /// </summary>
        private static bool GetBoolFromRegistryOrDefault(string keyPath, string valueName, bool defaultValue)
        {
            bool result = defaultValue;
            try
            {
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    object registryValue = new SystemRegistry( __registryView).GetRegValue(keyPath, valueName, null);
                    if (registryValue != null)
                    {
                        result = Convert.ToBoolean(registryValue);
                    }                
                }
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        private static bool GetBoolFromRegistryOrDefault(string valueName, bool defaultValue)
        {
            bool result = defaultValue;
            return result = GetBoolFromRegistryOrDefault(REGISTRY_KEY_PATH, valueName, defaultValue);
        }

        /// <summary>
        /// Returns the raw registry object, so callers that cast with (int) need a DWORD value. A
        /// string value makes the cast throw in the caller, outside this try block.
        /// </summary>
        private static object GetObjectFromRegistryOrDefault(string keyPath, string valueName, object defaultValue)
        {
            object result = defaultValue;
            try
            {
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    var registry = new SystemRegistry(__registryView);
                    var registryValue = registry.GetRegValue(keyPath, valueName, null);
                    if (registryValue != null)
                    {
                        result = registryValue;
                    }
                }
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        private static object GetObjectFromRegistryOrDefault(string valueName, object defaultValue)
        {
            object result = defaultValue;
            return result = GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH, valueName, defaultValue);
        }

        private static void SetStringValueInRegistry(string keyPath, string valueName, string stringValue)
        {
            new SystemRegistry( __registryView ).SetRegValue(keyPath, valueName, stringValue, Microsoft.Win32.RegistryValueKind.String);
        }
        private static void SetStringValueInRegistry(string valueName, string stringValue)
        { 
            SetStringValueInRegistry(REGISTRY_KEY_PATH, valueName, stringValue);
        }
        private static void SetDwordValueInRegistry(string keyPath, string valueName, int intValue)
        {
            new SystemRegistry(__registryView).SetRegValue(keyPath, valueName, intValue, Microsoft.Win32.RegistryValueKind.DWord);
        }
        private static void SetDwordValueInRegistry(string valueName, int intValue)
        {
            SetDwordValueInRegistry(REGISTRY_KEY_PATH, valueName, intValue);
        }

        /// <summary>
        /// Returns an empty list, never null from this method's own code, when the path is blank or
        /// the read throws.
        /// </summary>
        private static List<string> GetRegistrySubKey(string versionKeyPath)
        {
            List<string> keyPath = new List<string>();

            try
            {
                if (!string.IsNullOrWhiteSpace(versionKeyPath))
                {
                    keyPath = new SystemRegistry(__registryView).GetRegSubKeys(versionKeyPath);
                }
            }
            catch
            {
                keyPath = new List<string>();
            }

            return keyPath;
        }

        /// <summary>
        /// Falls back to the file next to the running executable only when the ProgramData copy is
        /// missing and a debugger is attached. Otherwise the ProgramData path is returned even if
        /// the file does not exist.
        /// </summary>
        public static string SqlCeFilePath
        {
            get
            {
                string path =  Environment.ExpandEnvironmentVariables(Path.Combine(PROGRAM_DATA_PATH, SQL_CE_DATABASE_FILE_NAME));

                if (!System.IO.File.Exists(path) && System.Diagnostics.Debugger.IsAttached)
                {
                   path = Path.Combine(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), SQL_CE_DATABASE_FILE_NAME);
                }

                return path;
            }
        }

        /// <summary>
        /// The registry holds the connection string with its password protected. The getter returns
        /// it with the password unprotected, and the setter protects it before writing. A null
        /// value is stored as an empty string.
        /// </summary>
        public static string DBConnString
        {
            get
            {
                return DecryptDatabasePassword(GetStringFromRegistryOrDefault(REGISTRY_VALUE_DATABASE_CONNECTION, DEFAULT_DATABASE_CONNECTION));
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                EncryptDatabasePassword(ref value);
                SetStringValueInRegistry(REGISTRY_VALUE_DATABASE_CONNECTION, value);
            }
        }

        /// <summary>
        /// A stored name that is not a key of Log.LogLevelDict falls back to Normal.
        /// </summary>
        public static LogLevelEnum LogLevel
        {
            get
            {
                var loglevel = DEFAULT_LOG_LEVEL;
                string iloglevel = GetStringFromRegistryOrDefault(REGISTRY_VALUE_LOG_LEVEL, DEFAULT_LOG_LEVEL_STRING);
                if (Log.LogLevelDict.Keys.Contains(iloglevel))
                    loglevel = Log.LogLevelDict[iloglevel];
                return loglevel;
            }
            // Writes the first name that maps to the value. If no name matches, nothing is written
            // and the old setting stays.
            set
            {
                foreach (string key in Log.LogLevelDict.Keys)
                {
                    if (Log.LogLevelDict[key] == value)
                    {
                        SetStringValueInRegistry(REGISTRY_VALUE_LOG_LEVEL, key);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Environment variables are expanded on read only. The setter stores the text as given, so
        /// %ProgramData% style paths survive round trips.
        /// </summary>
        public static string LogLocation
        {
            get
            {
               return  Environment.ExpandEnvironmentVariables(GetStringFromRegistryOrDefault(REGISTRY_VALUE_LOG_LOCATION, DEFAULT_LOG_LOCATION));
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_VALUE_LOG_LOCATION, value);
            }
        }
        /// <summary>
        /// Creates the directory as a side effect of reading. It always uses the fixed default and
        /// never a registry value.
        /// </summary>
        public static string KVMLogLocation
        {
            get
            {
                string kvmloglocation = DEFAULT_KVM_LOG_LOCATION;
               // Check if the directory already exist, if not create new directory and retuen the path
               if(!Directory.Exists(Environment.ExpandEnvironmentVariables(kvmloglocation)))
                {
                    Directory.CreateDirectory(Environment.ExpandEnvironmentVariables(kvmloglocation));
                }
                return Environment.ExpandEnvironmentVariables(kvmloglocation);
            }
        }

        public static string LogFileName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_VALUE_LOG_FILE_NAME, DEFAULT_LOG_FILE_NAME);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_VALUE_LOG_FILE_NAME, value);
            }
        }

        /// <summary>
        /// Convert.ToInt64 throws on a non-numeric stored string. This is not caught here.
        /// </summary>
        public static long LogFileSize
        {
            get
            {
                return Convert.ToInt64(GetStringFromRegistryOrDefault(REGISTRY_VALUE_LOG_FILE_SIZE, DEFAULT_LOG_FILE_SIZE.ToString()));
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_VALUE_LOG_FILE_SIZE, value.ToString());
            }
        }

        public static string ProductVersion
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_VALUE_PRODUCT_VERSION, DEFAULT_PRODUCT_VERSION);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_VALUE_PRODUCT_VERSION, value);
            }
        }

        /// <summary>
        /// The value must be stored as a DWORD. The setter guarantees that, but a hand-edited
        /// string value fails the cast.
        /// </summary>
        public static int TaskHistoryLimit
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_VALUE_TASK_HISTORY_LIMIT, DEFAULT_TASK_HISTORY_LIMIT);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_TASK_HISTORY_LIMIT, value);
            }
        }

        public static bool TaskQueueRefresh
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH, DEFAULT_TASK_QUEUE_AUTO_REFRESH);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH, Convert.ToInt32(value));
            }
        }

        public static int TaskQueueRefreshPeriod
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH_PERIOD, DEFAULT_TASK_QUEUE_AUTO_REFRESH_PERIOD);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_TASK_QUEUE_AUTO_REFRESH_PERIOD, Convert.ToInt32(value));
            }
        }

        public static bool TaskSchedulingEnabled
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_TASK_SCHEDULING_ENABLED, DEFAULT_TASK_SCHEDULING_ENABLED);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_TASK_SCHEDULING_ENABLED, Convert.ToInt32(value));
            }
        }

        public static bool IsClientDiscoverySetUp
        {
            get
            {
               return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_IS_CLIENT_DISCOVERY_SET_UP, DEFAULT_IS_CLIENT_DISCOVERY_SET_UP);
           }
           set
           {
               SetDwordValueInRegistry(REGISTRY_VALUE_IS_CLIENT_DISCOVERY_SET_UP, Convert.ToInt32(value));
           }
        }

        public static bool IsEMAClientDiscoverySetUp
        {
            get
            {
               return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_IS_EMA_CLIENT_DISCOVERY_SET_UP, DEFAULT_IS_EMA_CLIENT_DISCOVERY_SET_UP);
            }
           set
           {
               SetDwordValueInRegistry(REGISTRY_VALUE_IS_EMA_CLIENT_DISCOVERY_SET_UP, Convert.ToInt32(value));
           }
        }

        /// <summary>
        /// Reports the first SCS version subkey found, or an empty version when there is none.
        /// </summary>
        public static StringBuilder ApplicationSpecificVersionString()
        {
            StringBuilder sbVersion = new StringBuilder();

            string readVersion = string.Empty;

            // If version found then append it.
            if (RCSServerVersion.Count > 0)
            {
                readVersion = RCSServerVersion[0].ToString();
            }

            sbVersion.AppendLine("RCS Server Version: " + readVersion);

            return sbVersion;
        }

        /// <summary>
        /// The argument is replaced inside GetRCSServerVersionFromRegistry. The path actually read
        /// depends only on RegistryView: the 64-bit view reads the Wow6432Node path.
        /// </summary>
        public static List<string> RCSServerVersion
        {
            get
            {
                return GetRCSServerVersionFromRegistry(REGISTRY_32_INTEL_SCS_VERSION_REGISTRY_KEY_PATH);
            }
        }

        /// <summary>
        /// The list holds subkey names in registry enumeration order. An error yields an empty
        /// list.
        /// </summary>
        private static List<string> GetRCSServerVersionFromRegistry(string rcsServerVersionKeyPath)
        {
            List<string> rcsServerVersion = new List<string>();

            try
            {
                if (!string.IsNullOrWhiteSpace(rcsServerVersionKeyPath))
                {
                    var registry = new SystemRegistry(__registryView);
                    if (__registryView == RegistryView.Registry64)
                    {
                        rcsServerVersionKeyPath = REGISTRY_64_INTEL_SCS_VERSION_REGISTRY_KEY_PATH;
                    }
                    else
                    {
                        rcsServerVersionKeyPath = REGISTRY_32_INTEL_SCS_VERSION_REGISTRY_KEY_PATH;
                    }
                    rcsServerVersion = registry.GetRegSubKeys(rcsServerVersionKeyPath);
                    
                }
            }
            catch
            {
                rcsServerVersion = new List<string>();
            }

            return rcsServerVersion;
        }

        public static bool BelreLiaConfigDemoModeEnabled
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_ENABLED, DEFAULT_BELRELIA_CONFIG_DEMO_MODE_ENABLED);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_ENABLED, Convert.ToInt32(value));
            }
        }

        public static int BelreLiaConfigDemoModeSectionSleepSeconds
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_SECTION_SLEEP_SECONDS, DEFAULT_BELRELIA_CONFIG_DEMO_MODE_SECTION_SLEEP_SECONDS);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_CONFIG_DEMO_MODE_SECTION_SLEEP_SECONDS, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaShouldLogIntelScsInstaller
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SHOULD_LOG_INTEL_SCS_INSTALLER, DEFAULT_BELRELIA_SHOULD_LOG_INTEL_SCS_INSTALLER);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SHOULD_LOG_INTEL_SCS_INSTALLER, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaShouldCleanTempDirectory
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SHOULD_CLEAN_TEMP_DIRECTORY, DEFAULT_BELRELIA_SHOULD_CLEAN_TEMP_DIRECTORY);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SHOULD_CLEAN_TEMP_DIRECTORY, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaShouldCaptureRcsProfileXml
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SHOULD_CAPTURE_RCS_PROFILE_XML, DEFAULT_BELRELIA_SHOULD_CAPTURE_RCS_PROFILE_XML);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SHOULD_CAPTURE_RCS_PROFILE_XML, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipAdIntegrationSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_AD_INTEGRATION_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_AD_INTEGRATION_SECTION, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipCaIntegrationSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_CA_INTEGRATION_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_CA_INTEGRATION_SECTION, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipRcsInstallationSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_RCS_INSTALLATION_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_RCS_INSTALLATION_SECTION, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipAmtProvCertImportSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROV_CERT_IMPORT_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROV_CERT_IMPORT_SECTION, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipAmtProfileCreationSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROFILE_INTEGRATION_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_AMT_PROFILE_INTEGRATION_SECTION, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipConfigMgrIntegrationSection
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_CONFIG_MGR_INTEGRATION_SECTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_CONFIG_MGR_INTEGRATION_SECTION, Convert.ToInt32(value));
            }
        }

        /// <summary>
        /// Stored as a DWORD. The default is 0.
        /// </summary>
        public static int BelreLiaUpgradeScsDemoMode
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_UPGRADE_SCS_DEMO_MODE, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_UPGRADE_SCS_DEMO_MODE, Convert.ToInt32(value));
            }
        }

        public static bool BelreLiaSkipScsZipFileValidationSubstep
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_SKIP_SCS_ZIP_FILE_VALIDATION_SUBSTEP, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_BELRELIA_SKIP_SCS_ZIP_FILE_VALIDATION_SUBSTEP, Convert.ToInt32(value));
            }
        }

        public static string BelreLiaOverrideScsMinVersion
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_VALUE_BELRELIA_OVERRIDE_SCS_MIN_VERSION, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_VALUE_BELRELIA_OVERRIDE_SCS_MIN_VERSION, value);
            }
        }

        /// <summary>
        /// Changing this view switches every later registry read and write in this class between
        /// the 32-bit and 64-bit hives.
        /// </summary>
        public static Microsoft.Win32.RegistryView RegistryView
        {
            get
            {
                return __registryView;
            }
            set
            {
                __registryView = value;
            }
        }

        public static bool IsIntegrationSuite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Expanded once, when the type is initialised. Later changes to the environment do not
        /// move these folders.
        /// </summary>
        public static readonly string BelreLiaProgramDataPath = Environment.ExpandEnvironmentVariables(Path.Combine(PROGRAM_DATA_PATH, "RemoteProvisioning"));
        public static readonly string BelreLiaStoreFilesPath = Path.Combine(BelreLiaProgramDataPath, "Store");
        public static readonly string BelreLiaTempFilesPath = Path.Combine(BelreLiaProgramDataPath, "Temp");
        public static readonly string BelreLiaTempScsExtractFilesPath = Path.Combine(BelreLiaProgramDataPath, "TempScsExtractFiles");
        public static readonly string BelreLiaTempScsToolFilesPath = Path.Combine(BelreLiaProgramDataPath, "TempScsToolFiles");
        public static readonly string BelreLiaScsToolFilesPath = Path.Combine(BelreLiaProgramDataPath, "ScsToolFiles");

        public static bool Kerberos
        {
            get
            {
                bool kerberos = GetBoolFromRegistryOrDefault(REGISTRY_VALUE_KERBEROS, DEFAULT_KERBEROS);
                return kerberos;
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_KERBEROS, Convert.ToInt32(value));
            }
        }

        public static bool TLS
        {
            get
            {
                bool TLSValue = GetBoolFromRegistryOrDefault(REGISTRY_VALUE_TLS, DEFAULT_TLS);
                return TLSValue;
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_VALUE_TLS, Convert.ToInt32(value));
            }
        }

        /// <summary>
        /// Uses the assembly holding this class, not the process entry assembly. The result is the
        /// folder of this DLL.
        /// </summary>
        public static string ExecutionPath
        {
            get
            {
                string executionPath = string.Empty;
                Assembly entryAssembly = Assembly.GetExecutingAssembly();
                if (entryAssembly != null)
                {
                    executionPath = System.IO.Path.GetDirectoryName(entryAssembly.Location);
                }

                return executionPath;
            }
        }

        /// <summary>
        /// Read from application settings, not the registry. If conversion throws, 60 is returned.
        /// </summary>
        public static int ExecutionInterval
        {
            get
            {
                int defaultValue = 60;
                int _executionInterval = 0;

                try
                {
                    _executionInterval = Convert.ToInt32(Properties.Settings.Default.ExecutionInterval);
                    return _executionInterval;
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        public static readonly string IndicationsDatabaseLocation = "IndicationsDatabaseLocation";
        /// <summary>
        /// Returns an empty string when the value is missing or only whitespace.
        /// </summary>
        public static string IndicationsDBPath
        {
            get
            {
                return GetStringFromRegistryOrDefault(IndicationsDatabaseLocation, string.Empty);
            }
        }

        public static readonly string AppMode = "AppMode";
        /// <summary>
        /// A missing or blank value means Own. Any other text must exactly match an AppModeType
        /// name, because Enum.Parse here is case-sensitive and throws otherwise.
        /// </summary>
        public static AppModeType AppModeConfig
        {
            get
            {
                string appModeStr = GetStringFromRegistryOrDefault(AppMode, "");
                if (string.IsNullOrEmpty(appModeStr))
                    return AppModeType.Own;
                else
                    return (AppModeType)Enum.Parse(typeof(AppModeType), appModeStr);
            }
        }


        private const string DEFAULT_APP_MODE = "";

        public static readonly string ExternalBiosAttributesConfig = "ExternalBiosAttributesConfig";
        public static readonly string ResourcesMasterFile = "Torritix.Command.vProOutOfBand.Utils.Resources.MasterList.xml";
        public static readonly string ResourcesChildFile = "Torritix.Command.vProOutOfBand.Utils.Resources.ChildList.xml";
        public static readonly string PrimaryFileName = "MasterList.xml";
        public static readonly string ChildFileName = "ChildList.xml";

        private static Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml _biosAttributeConfigPrimary = null;
        /// <summary>
        /// Loaded once and cached, but only when loading produced an object. If every source fails,
        /// the field stays null, null is returned, and the next access tries again.
        /// </summary>
        public static Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml BiosAttributeConfig
        {
            get
            {
                if (_biosAttributeConfigPrimary == null)
                {
                    try
                    {
                        string biosAttributesPath = GetStringFromRegistryOrDefault(ExternalBiosAttributesConfig, string.Empty);
                        // An external MasterList.xml is used only when the registry names a folder
                        // and the file exists there. Otherwise the copy embedded in this assembly
                        // is used.
                        if (!string.IsNullOrEmpty(biosAttributesPath) && File.Exists(Path.Combine(biosAttributesPath, PrimaryFileName)))
                        {
                            try
                            {
                                //Load external file
                                XmlTextReader reader = new XmlTextReader(new StreamReader(Path.Combine(biosAttributesPath, PrimaryFileName)));
                                reader.Namespaces = false;
                                // With no resolver, external DTDs and entities referenced by the
                                // file are not fetched.
                                reader.XmlResolver = null;
                                XmlSerializer deserializer = new XmlSerializer(typeof(BiosAttributeRegistryXml));
                                _biosAttributeConfigPrimary = (BiosAttributeRegistryXml)deserializer.Deserialize(reader);
                                reader.Close();
                                return _biosAttributeConfigPrimary;
                            }
                            catch (Exception ex)
                            {
                                //log and load internal resources file
                                Log.Write(LogLevelEnum.Normal, ex, "PCD-BAC02");
                                // A malformed external file falls back to the embedded resource
                                // after logging, so callers still get definitions.
                                _biosAttributeConfigPrimary = readInternalResourcesFile(ResourcesMasterFile);

                            }
                        }
                        else
                        {
                            _biosAttributeConfigPrimary = readInternalResourcesFile(ResourcesMasterFile);

                        }
                    }
                    catch (Exception e)
                    {
                        Log.Write(LogLevelEnum.Normal, e, "PCD-BAC01");
                    }
                }
                return _biosAttributeConfigPrimary;
            }
        }

        private static Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml _biosAttributeConfigChild = null;
        /// <summary>
        /// Same load order and caching as BiosAttributeConfig, but for ChildList.xml with its own
        /// log codes.
        /// </summary>
        public static Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml BiosAttributeConfigChild
        {
            get
            {
                if (_biosAttributeConfigChild == null)
                {
                    try
                    {
                        string biosAttributesPath = GetStringFromRegistryOrDefault(ExternalBiosAttributesConfig, string.Empty);
                        if (!string.IsNullOrEmpty(biosAttributesPath) && File.Exists(Path.Combine(biosAttributesPath, ChildFileName)))
                        {
                            try
                            {
                                //Load external file
                                XmlTextReader reader = new XmlTextReader(new StreamReader(Path.Combine(biosAttributesPath, ChildFileName)));
                                reader.Namespaces = false;
                                reader.XmlResolver = null;
                                XmlSerializer deserializer = new XmlSerializer(typeof(BiosAttributeRegistryXml));
                                _biosAttributeConfigChild = (BiosAttributeRegistryXml)deserializer.Deserialize(reader);
                                reader.Close();
                                return _biosAttributeConfigChild;
                            }
                            catch (Exception ex)
                            {
                                //log and load internal resources file
                                Log.Write(LogLevelEnum.Normal, ex, "PCD-BACC02");
                                _biosAttributeConfigChild = readInternalResourcesFile(ResourcesChildFile);
                            }
                        }
                        else
                        {
                            _biosAttributeConfigChild = readInternalResourcesFile(ResourcesChildFile);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Write(LogLevelEnum.Normal, e, "PCD-BACC01");
                    }
                }
                return _biosAttributeConfigChild;
            }
        }


        /// <summary>
        /// The resource name must match the embedded resource exactly, namespace prefix included.
        /// </summary>
        private static Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml readInternalResourcesFile(string ResourcesFile)
        {
            Torritix.Command.vProOutOfBand.GUI.BiosAttributeRegistryXml _localbiosAttributeConfig = null;
            using (Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcesFile))
            {
                XmlTextReader reader = new XmlTextReader(xmlStream);
                reader.Namespaces = false;
                XmlSerializer deserializer = new XmlSerializer(typeof(BiosAttributeRegistryXml));
                _localbiosAttributeConfig = (BiosAttributeRegistryXml)deserializer.Deserialize(reader);
            }
            return _localbiosAttributeConfig;
        }

        /// <summary>
        /// Rewrites the string in place. It runs only when the text contains "Password=" with that
        /// exact casing. An empty password is left as it is. Rebuilding through
        /// SqlConnectionStringBuilder may reorder or normalise keywords.
        /// </summary>
        private static void EncryptDatabasePassword(ref string connectionString)
        {
            //if the connection string doesn't contain a password, leave it unchanged
            if (connectionString.IndexOf(_conKey) == -1)
                return;
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionString);
            if (sb.Password.Length > 0)
                sb.Password = Cryptor.ProtectPassword(sb.Password);
            connectionString = sb.ConnectionString;
        }

        /// <summary>
        /// An empty or null string returns an empty string. If unprotecting fails, the stored
        /// string is logged and returned unchanged, so the caller gets the protected text.
        /// </summary>
        private static string DecryptDatabasePassword(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                return string.Empty;
            //if the connection string doesn't contain a password, leave it unchanged
            if (connectionString.IndexOf(_conKey) == -1)
                return connectionString;
            try
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionString);
                sb.Password = Cryptor.UnprotectPassword(sb.Password);
                connectionString = sb.ConnectionString;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Normal, "PCD-DDP01", "Following exception was encountered while trying to decrypt the database password: {0}", ex.Message);
            }
            return connectionString;
        }

        /// <summary>
        /// Replaces the password with a fixed mask for display or logging. A string that cannot be
        /// parsed is replaced wholesale, so the original password text is never returned.
        /// </summary>
        public static string MaskDatabaseConnectionString(string connectionString)
        {
            //if the connection string doesn't contain a password, leave it unchanged
            if (connectionString.IndexOf(_conKey) == -1)
                return connectionString;
            try
            {
                SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(connectionString);
                sb.Password = "xxxxxx";
                return sb.ConnectionString;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Normal, "PCD-MDCS01", "Following exception was encountered while trying to mask the database password: {0}", ex.Message);
                return "invalid database connection string";
            }
        }

        /// <summary>
        /// Wizard progress values are DWORDs and default to 0 when missing.
        /// </summary>
        public static int BelreLiaApplyStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_APPLY_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_APPLY_STATUS, value);
            }
        }

        public static int BelreLiaFailedStep
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_FAILED_STEP, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_FAILED_STEP, value);
            }
        }

        public static string BelreLiaPathToLicenseFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_PATH_TO_LICENSE_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_PATH_TO_LICENSE_FILE, value);
            }
        }

        /// <summary>
        /// Stored as given. MoveBelreLiaFromHKLMToHKCU writes it already protected at user level.
        /// </summary>
        public static string BelreLiaRcsPasskey
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_RCS_PASSKEY, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_RCS_PASSKEY, value);
            }
        }

        /// <summary>
        /// Defaults to 10 when missing.
        /// </summary>
        public static int BelreLiaTempScsToolFilesTimeoutPeriod
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_PERIOD, DEFAULT_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_PERIOD);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_PERIOD, value);
            }
        }

        public static string BelreLiaTempScsToolFilesTimeoutTime
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_TIME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA, REGISTRY_VALUE_BELRELIA_TEMP_SCS_TOOL_FILES_TIMEOUT_TIME, value);
            }
        }

        /// <summary>
        /// Each wizard section has its own status DWORD under the Sections key. The default is 0.
        /// </summary>
        public static int BelreLiaAdIntegrationSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AD_INTEGRATION_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AD_INTEGRATION_SECTION_STATUS, value);
            }
        }

        public static int BelreLiaCaIntegrationSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_CA_INTEGRATION_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_CA_INTEGRATION_SECTION_STATUS, value);
            }
        }

        public static int BelreLiaRcsInstallationSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_RCS_INSTALLATION_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_RCS_INSTALLATION_SECTION_STATUS, value);
            }
        }

        public static int BelreLiaAmtProvCertImportSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AMT_PROV_CERT_IMPORT_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AMT_PROV_CERT_IMPORT_SECTION_STATUS, value);
            }
        }

        public static int BelreLiaAmtProfileCreationSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AMT_PROFILE_CREATION_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_AMT_PROFILE_CREATION_SECTION_STATUS, value);
            }
        }

        public static int BelreLiaConfigMgrIntegrationSectionStatus
        {
            get
            {
                return (int)GetObjectFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_CONFIG_MGR_INTEGRATION_SECTION_STATUS, 0);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SECTIONS, REGISTRY_VALUE_BELRELIA_CONFIG_MGR_INTEGRATION_SECTION_STATUS, value);
            }
        }

        public static string BelreLiaRcsAdminUserName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_NAME, value);
            }
        }

        /// <summary>
        /// Holds protected text, as written by MoveBelreLiaFromHKLMToHKCU. This property does not
        /// protect or unprotect the value itself.
        /// </summary>
        public static string BelreLiaRcsAdminUserPassword
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_PASSWORD, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_RCS_ADMIN_USER_PASSWORD, value);
            }
        }

        public static string BelreLiaAmtAdminsSecurityGroupName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_ADMINS_SECURITY_GROUP_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_ADMINS_SECURITY_GROUP_NAME, value);
            }
        }

        public static string BelreLiaAmtComputersOuName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_COMPUTERS_OU_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_COMPUTERS_OU_NAME, value);
            }
        }

        public static string BelreLiaCertificationAuthorityName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_CERTIFICATION_AUTHORITY_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_CERTIFICATION_AUTHORITY_NAME, value);
            }
        }

        public static string BelreLiaAmtWebServerCertTemplateName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_WEB_SERVER_CERT_TEMPLATE_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_WEB_SERVER_CERT_TEMPLATE_NAME, value);
            }
        }

        public static string BelreLiaPathToScsInstallerFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_SCS_INSTALLER_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_SCS_INSTALLER_FILE, value);
            }
        }

        /// <summary>
        /// Stored as a DWORD 0 or 1 by the setter. The default is false.
        /// </summary>
        public static bool BelreLiaAmtProvTrustedCertOption
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_OPTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_OPTION, Convert.ToInt32(value));
            }
        }

        public static string BelreLiaPathToRootCertificateFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_ROOT_CERTIFICATE_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_ROOT_CERTIFICATE_FILE, value);
            }
        }

        public static string BelreLiaPathToChainCertificateFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_CHAIN_CERTIFICATE_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_CHAIN_CERTIFICATE_FILE, value);
            }
        }

        public static string BelreLiaPathToAmtProvTrustedCertPfxFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_TRUSTED_CERT_PFX_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_TRUSTED_CERT_PFX_FILE, value);
            }
        }

        public static string BelreLiaAmtProvTrustedCertPfxFilePwd
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_PFX_FILE_PASSWORD, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_TRUSTED_CERT_PFX_FILE_PASSWORD, value);
            }
        }

        public static bool BelreLiaAmtProvSelfSignedCertOption
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_OPTION, false);
            }
            set
            {
                SetDwordValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_OPTION, Convert.ToInt32(value));
            }
        }

        public static string BelreLiaPathToAmtProvSelfSignedCertPfxFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_PATH_TO_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE, value);
            }
        }

        public static string BelreLiaAmtProvSelfSignedCertPfxFilePwd
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE_PASSWORD, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROV_SELF_SIGNED_CERT_PFX_FILE_PASSWORD, value);
            }
        }

        public static string BelreLiaAmtProfileName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROFILE_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_PROFILE_NAME, value);
            }
        }

        public static string BelreLiaAmtAdminUserPassword
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_ADMIN_USER_PASSWORD, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_AMT_ADMIN_USER_PASSWORD, value);
            }
        }

        public static string BelreLiaMebxPassword
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_MEBX_PASSWORD, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_MEBX_PASSWORD, value);
            }
        }

        public static string BelreLiaConfigureClientTaskSequenceName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_CONFIGURE_CLIENT_TS_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_CONFIGURE_CLIENT_TS_NAME, value);
            }
        }

        public static string BelreLiaUnconfigureClientTaskSequenceName
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_UNCONFIGURE_CLIENT_TS_NAME, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_SETTINGS, REGISTRY_VALUE_BELRELIA_UNCONFIGURE_CLIENT_TS_NAME, value);
            }
        }

        /// <summary>
        /// The CSR and PFX records are plain strings under the CertificateSetup key. Nothing here
        /// parses the date text.
        /// </summary>
        public static string BelreLiaFileNameOfLastCreatedCsrFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_CSR_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_CSR_FILE, value);
            }
        }

        public static string BelreLiaDateTimeOfLastCreatedCsrFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_CSR_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_CSR_FILE, value);
            }
        }

        public static string BelreLiaFileNameOfLastCreatedPfxFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_PFX_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_FILE_NAME_OF_LAST_CREATED_PFX_FILE, value);
            }
        }

        public static string BelreLiaDateTimeOfLastCreatedPfxFile
        {
            get
            {
                return GetStringFromRegistryOrDefault(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_PFX_FILE, string.Empty);
            }
            set
            {
                SetStringValueInRegistry(REGISTRY_KEY_PATH_BELRELIA_CERTIFICATE_SETUP, REGISTRY_VALUE_BELRELIA_DATE_TIME_OF_LAST_CREATED_PFX_FILE, value);
            }
        }

    }
}
