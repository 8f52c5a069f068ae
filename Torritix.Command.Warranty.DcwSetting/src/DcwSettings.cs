/*
 * Holds proxy connection details and reads or writes the warranty tool's settings as values under
 * a per-machine registry key, falling back to built-in defaults. DcwSettings turns a proxy user
 * name, password and optional domain into credentials. ProgramConfigData exposes typed properties
 * whose getters go through GetStringFromRegistryOrDefault and whose setters go through
 * SetStringValueInRegistry. Each helper builds a new SystemRegistry from the shared RegistryView,
 * so changing that view affects every later read and write. Reads swallow exceptions and return
 * the default, while writes let exceptions reach the caller.
 */
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net;
using System.Security;

namespace Torritix.Command.Warranty.DcwSetting
{
    public class DcwSettings
    {
        public string ProxyServer { get; set; }
        public string ProxyUserName { get; set; }
        public SecureString ProxyUserPassword { get; set; }
        public string ProxyUserDomain { get; set; }

        /// <summary>
        /// Builds a new credential object on every get. A null or empty user name selects the
        /// process's default credentials and ignores password and domain. Otherwise the domain,
        /// when non-empty, picks the three-argument NetworkCredential constructor, and the
        /// two-argument form is used without it.
        /// </summary>
        public ICredentials ProxyUserCredentials
        {
            get
            {
                if (string.IsNullOrEmpty(ProxyUserName))
                {
                    return CredentialCache.DefaultCredentials;
                }

                if (!string.IsNullOrEmpty(ProxyUserDomain))
                {
                    return new NetworkCredential(ProxyUserName, ProxyUserPassword, ProxyUserDomain);
                }

                return new NetworkCredential(ProxyUserName, ProxyUserPassword);
            }
        }
    }

    public static class ProgramConfigData
    {
        public const string SYSTEM_REGISTRY_KEY_PATH = @"HKLM\Software\Torritix\Warranty";
        public const string USER_REGISTRY_KEY_PATH = @"HKCU\Software\Torritix\Warranty";

        private const string COMPANY_NAME = "Torritix";
        private const string PRODUCT_NAME = "Command | Integration Suite for System Center - Warranty";
		private const string FULL_PRODUCT_NAME = "Torritix Command | Integration Suite for System Center - Warranty";
        private const string PROGRAM_DATA_PATH = @"%ProgramData%\Torritix\CommandIntegrationSuite";
        private const string REGISTRY_VALUE_LOG_LEVEL = "LogLevel";
        private const string REGISTRY_VALUE_LOG_LOCATION = "LogLocation";
        private const string REGISTRY_VALUE_LOG_FILE_NAME = "LogFileName";
        private const string REGISTRY_VALUE_LOG_FILE_SIZE = "LogFileSize";
        private const string REGISTRY_VALUE_PRODUCT_VERSION = "ProductVersion";
        private const string REGISTRY_VALUE_REQUESTRETRYDELAY = "RequestRetryDelay";
        private const string REGISTRY_VALUE_WARRANTY_API_BASE_ADDRESS = "WarrantyApiBaseAddress";
        private const string DEFAULT_WARRANTY_API_BASE_ADDRESS = "https://apigateway.example";
        private const long DEFALUT_REQUESTRETRYDELAY = 5000;

        private const string DEFAULT_LOG_LOCATION = @"%ProgramData%\Torritix\CommandIntegrationSuite\Logs";
        private const string DEFAULT_PRODUCT_VERSION = @"";
        private const string DEFAULT_LOG_FILE_NAME = "warranty.log";
        private const string DEFAULT_LOG_LEVEL_STRING = "Normal";
        private const LogLevelEnum DEFAULT_LOG_LEVEL = LogLevelEnum.LOGLEVEL_NORMAL;
        private const long DEFAULT_LOG_FILE_SIZE = 8388608L; //8mb
        private const RegistryView DEFAULT_REGISTRY_VIEW = RegistryView.Registry64;

        public static LogLevelEnum LogLevel
        {
            get
            {
                // An unset or blank registry value yields "Normal", and any string that is not a
                // key of Log.LogLevelDict also falls back to LOGLEVEL_NORMAL, so a misspelled
                // level never throws here.
                LogLevelEnum result = DEFAULT_LOG_LEVEL;
                var logLevelString = GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_LEVEL, DEFAULT_LOG_LEVEL_STRING);
                if (Log.LogLevelDict.Keys.Contains(logLevelString))
                {
                    result = Log.LogLevelDict[logLevelString];
                }
                return result;
            }
            set
            {
                // Reverse lookup from level to name: the first key whose value matches is written.
                // If several names map to the same level, enumeration order decides, and if none
                // matches, nothing is written.
                foreach (var key in Log.LogLevelDict.Keys)
                {
                    if (Log.LogLevelDict[key] == value)
                    {
                        SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_LEVEL, key);
                        break;
                    }
                }
            }
        }

        //This location applies to every user
        public static string ProgramDataPathLocation
        {
            get
            {
                // Expanded at every call from a constant and never read from the registry.
                return Environment.ExpandEnvironmentVariables(PROGRAM_DATA_PATH);
            }
        }

        public static string LogLocation
        {
            get
            {
                // Expansion is applied to the registry value as well, so a stored path may contain
                // environment variables. The setter stores the text unexpanded.
                return Environment.ExpandEnvironmentVariables(GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_LOCATION, DEFAULT_LOG_LOCATION));
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_LOCATION, value);
            }
        }

        public static string LogFileName
        {
            get
            {
                return GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_FILE_NAME, DEFAULT_LOG_FILE_NAME);
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_FILE_NAME, value);
            }
        }

        public static long LogFileSize
        {
            get
            {
                // The size is kept as a string. The default 8388608 round-trips through ToString
                // and ToInt64 unchanged. A stored non-numeric string throws FormatException here,
                // because the conversion is outside the helper's try.
                return Convert.ToInt64(GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_FILE_SIZE, DEFAULT_LOG_FILE_SIZE.ToString()));
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_LOG_FILE_SIZE, value.ToString());
            }
        }

        public static int RequestRetryDelay
        {
            get
            {
                // The long default 5000 becomes "5000" and then the int 5000. Stored text outside
                // the int range throws OverflowException, and non-numeric text throws
                // FormatException.
                return Convert.ToInt32(GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_REQUESTRETRYDELAY, DEFALUT_REQUESTRETRYDELAY.ToString()));
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_REQUESTRETRYDELAY, value.ToString());
            }
        }

        /// <summary>
        /// Scheme and host (and port) of the warranty web API gateway, without a trailing slash.
        /// </summary>
        public static string WarrantyApiBaseAddress
        {
            get
            {
                // Returns the stored text as-is; the getter does not trim a trailing slash. A
                // whitespace-only value counts as missing and yields the default.
                return GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_WARRANTY_API_BASE_ADDRESS, DEFAULT_WARRANTY_API_BASE_ADDRESS);
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_WARRANTY_API_BASE_ADDRESS, value);
            }
        }

        public static string ProductVersion
        {
            get
            {
                return GetStringFromRegistryOrDefault(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_PRODUCT_VERSION, DEFAULT_PRODUCT_VERSION);
            }
            set
            {
                SetStringValueInRegistry(SYSTEM_REGISTRY_KEY_PATH, REGISTRY_VALUE_PRODUCT_VERSION, value);
            }
        }

        public static string ProductName
        {
            get
            {
                // Always the constant full name, independent of the registry.
                return FULL_PRODUCT_NAME;
            }
        }

        /// <summary>
        /// Static and process-wide. Every helper reads it when constructing SystemRegistry, so a
        /// change applies to all later calls.
        /// </summary>
        public static RegistryView RegistryView { get; set; } = DEFAULT_REGISTRY_VIEW;

        public static string GetStringFromRegistryOrDefault(string registryKeyPath, string valueName, string defaultValue)
        {
            // A null or blank value name skips the lookup entirely and returns the default.
            var result = defaultValue;
            try
            {
                if (string.IsNullOrWhiteSpace(valueName) == false)
                {
                    // Passing null as the fallback lets a missing value be told apart from a
                    // stored one.
                    var value = new SystemRegistry(RegistryView).GetRegValue(registryKeyPath, valueName, null);
                    // A non-string registry value makes the as-cast return null, so the default is
                    // used. For example, if LogFileSize is read back as a number 1048576 rather
                    // than text, this returns "8388608".
                    if (string.IsNullOrWhiteSpace(value as string) == false)
                    {
                        result = value as string;
                    }
                }
            }
            catch
            {
                // Any exception, such as a denied or missing key, is hidden and replaced by the
                // default.
                result = defaultValue;
            }
            return result;
        }

        public static bool GetBoolFromRegistryOrDefault(string registryKeyPath, string valueName, bool defaultValue)
        {
            var result = defaultValue;
            try
            {
                if (string.IsNullOrWhiteSpace(valueName) == false)
                {
                    // Unlike the string reader, only null counts as missing here.
                    var value = new SystemRegistry(RegistryView).GetRegValue(registryKeyPath, valueName, null);
                    if (value != null)
                    {
                        // Convert.ToBoolean accepts "True" or "false" in any case, and maps a
                        // numeric 0 to false and any other number to true. Unparseable text
                        // throws, and the catch turns that into the default.
                        result = Convert.ToBoolean(value);
                    }
                }
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        public static object GetObjectFromRegistryOrDefault(string registryKeyPath, string valueName, object defaultValue)
        {
            var result = defaultValue;
            try
            {
                if (string.IsNullOrWhiteSpace(valueName) == false)
                {
                    var value = new SystemRegistry(RegistryView).GetRegValue(registryKeyPath, valueName, null);
                    if (value != null)
                    {
                        // Returns the raw object of whatever type the registry gives. A blank
                        // string is returned as stored, not replaced by the default.
                        result = value;
                    }
                }
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        public static void SetStringValueInRegistry(string registryKeyPath, string valueName, string stringValue)
        {
            // There is no try here: a failure while writing to the machine-wide key reaches the
            // caller, unlike the read helpers.
            var reg = new SystemRegistry(RegistryView);
            reg.SetRegValue(registryKeyPath, valueName, stringValue, RegistryValueKind.String);
        }

        public static void SetDwordValueInRegistry(string registryKeyPath, string valueName, int intValue)
        {
            var reg = new SystemRegistry(RegistryView);
            // Stores an int as a DWORD. If it is read back as a non-string object,
            // GetStringFromRegistryOrDefault treats it as missing.
            reg.SetRegValue(registryKeyPath, valueName, intValue, RegistryValueKind.DWord);
        }
    }
}
