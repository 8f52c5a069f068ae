/*
 * Stores the add-on's settings as string values under one per-user registry key and reads them
 * back. A setting that is missing, blank, of another type or unreadable falls back to a built-in
 * default. Only the Configuration Manager version is read from a machine-wide setup key instead.
 * Every helper opens the registry through the static view in __registryView, so
 * InitProgramConfigData first switches to the 64-bit view on a 64-bit OS. Only then does it read
 * the log level, location, file names, size and versions and push them into the shared Log and
 * ActivityManager settings. The log location and file name defaults differ for users who are not
 * local administrators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using Microsoft.Win32;
using Torritix.CommonFramework.Activity;
using Torritix.CommonFramework.Security;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    public class ProgramConfigData
    {
       
        #region Application Generic Constants

        //Registry keys and subkeys
        public const string KEY_PRODUCT_VERSION = "ProductVersion";
        /// <summary>
        /// These are value names under REGISTRY_KEY_PATH, except KEY_CONFIG_MGR_VERSION, which the
        /// ConfigMgrVersion getter reads from CONFIG_MGR_VERSION_REGISTRY_KEY_PATH instead.
        /// </summary>
        public const string KEY_LOG_LEVEL = "LogLevel";
        public const string KEY_LOG_LOCATION = "LogLocation";
        public const string KEY_LOG_LOCATION_NON_ADMIN = "LogLocationNonAdmin";
        public const string KEY_LOG_FILE_NAME = "LogFileName";
        public const string KEY_OSDPROCESS_LOG_FILE_NAME = "OSDProcessLogFileName";
        public const string KEY_LOG_FILE_SIZE = "LogSize";
        public const string KEY_DRIVER_LIBRARY_LIMIT = "DLLimit";
        public const string KEY_LOCAL_CAB_CATALOG_FILE = "LocalCabCatalog";
        public const string KEY_CONFIG_MGR_VERSION = "Full Version";

        private const string COMPANY_NAME = "Torritix";
        private const string PRODUCT_NAME = "Command | Integration Suite for System Center";
        /// <summary>
        /// Yields "Torritix Command | Integration Suite for System Center", the product name handed
        /// to both Log and ActivityManager.
        /// </summary>
        private const string FULL_PRODUCT_NAME = COMPANY_NAME + " " + PRODUCT_NAME;

        private const string KEY_COMPANY_NAME = COMPANY_NAME;
        private const string REGISTRY_PRODUCT_NAME = "CommandIntegrationSuite";
        private const string KEY_PRODUCT_NAME = "ConfigManagerExtensions";

        public const string REGISTRY_VALUE_SDK_VERSION = "CurrentVersion";
        private const RegistryView DEFAULT_REGISTRY_VIEW = RegistryView.Registry32;

        /// <summary>
        /// Resolves to HKCU\Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions, so
        /// every setting read or written through the helpers below is per user.
        /// </summary>
        private const string REGISTRY_KEY_PATH = @"HKCU\Software\" + KEY_COMPANY_NAME + @"\" + REGISTRY_PRODUCT_NAME + @"\" + KEY_PRODUCT_NAME;
        private const string CONFIG_MGR_VERSION_REGISTRY_KEY_PATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\SMS\Setup";

        //Common to app and its components
        private const int UNKNOWN = -1;
        /// <summary>
        /// Tri-state values for the _isX64 cache, where UNKNOWN means the OS has not been checked
        /// yet.
        /// </summary>
        private const int NO = 0;
        private const int YES = 1;

        //Default values for registry keys
        public const string PRODUCT_VERSION_DEFAULT = "";

        //Log Setttings
        public const string LOG_LEVEL_DEFAULT = "Normal";
        /// <summary>
        /// Stored with %ProgramData% unexpanded; the LogLocation getter expands it, giving
        /// C:\ProgramData\Torritix\CommandIntegrationSuite\Logs when ProgramData points to
        /// C:\ProgramData.
        /// </summary>
        private const string LOG_LOCATION_DEFAULT = @"%ProgramData%\Torritix\CommandIntegrationSuite\Logs";
        public const string LOG_FILE_NAME_DEFAULT = @"ConfigManagerExtensions.log";
        public const string OSDPROCESS_LOG_FILE_NAME_DEFAULT = @"OSDProcessDetails.xml";
        public const string OSDPROCESS_LOG_FILE_NAME_ARCHIVE = @"OSDProcessDetails-Archive.xml";
        /// <summary>
        /// LogFileSizeInMegaBytes passes this through ToString and Convert.ToInt64, so with no
        /// registry value the property returns 8388608, which is 8 × 1024 × 1024.
        /// </summary>
        private const long LOG_FILE_SIZE_DEFAULT = 8388608; //8 MB

        public const string DRIVERPACKAGELOGS_SUBFOLDER = "DriverImportLogs";

        // driver library limit
        public const int DRIVER_LIBRARY_LIMIT_DEFAULT = 5;

        public const string CONFIG_MGR_VERSION_DEFAULT = "";

        /// <summary>
        /// These defaults replace the ones above when the current user is not a local
        /// administrator. The location default is paired with the separate LogLocationNonAdmin
        /// value name.
        /// </summary>
        private const string LOG_LOCATION_DEFAULT_USER = @"%ProgramData%\Torritix\CommandIntegrationSuite\Logs1";
        public const string LOG_FILE_NAME_DEFAULT_USER = @"ConfigManagerExtensions_User.log";

        #endregion

        #region Properties

        /// <summary>
        /// The stored text must be a key of Log.LogLevelDict as Contains compares it. A missing or
        /// blank value falls back to "Normal" and is looked up like any other text. Any text that
        /// is not a dictionary key yields LogLevelEnum.Normal.
        /// </summary>
        public static LogLevelEnum LogLevel
        {
            get
            {
                LogLevelEnum theLogLevel = LogLevelEnum.Normal;                 // default log level
                string logLevel = GetStringFromRegistryOrDefault(KEY_LOG_LEVEL, LOG_LEVEL_DEFAULT);

                if (Log.LogLevelDict.Keys.Contains(logLevel))
                {
                    theLogLevel = Log.LogLevelDict[logLevel];
                }

                return theLogLevel;
            }
            set
            {
                // reverse lookup to find the dictionary key
                foreach (string key in Log.LogLevelDict.Keys)
                {
                    // Writes the first key whose mapped level equals value, in the dictionary's
                    // enumeration order. If no key maps to value, nothing is written and the
                    // stored setting stays as it was.
                    if (Log.LogLevelDict[key] == value)
                    {
                        SetStringValueInRegistry(KEY_LOG_LEVEL, key);
                        break;
                    }
                }
            }
        }

        public static string LogLocation
        {
            // expand environment variables because they were unexapanded on read
            get
            {
                string logLocation = GetStringFromRegistryOrDefault(KEY_LOG_LOCATION, LOG_LOCATION_DEFAULT);
                // Administrators read LogLocation with the Logs default, and other users read
                // LogLocationNonAdmin with the Logs1 default. The admin check runs on every read,
                // so processes with different elevation get different folders.
                if (!UserPrivileges.IsLocalAdministrator())
                {
                    logLocation = GetStringFromRegistryOrDefault(KEY_LOG_LOCATION_NON_ADMIN, LOG_LOCATION_DEFAULT_USER);
                }
                else
                {
                    logLocation = GetStringFromRegistryOrDefault(KEY_LOG_LOCATION, LOG_LOCATION_DEFAULT);
                }

                return Environment.ExpandEnvironmentVariables(logLocation);
            }
            // The setter writes only the LogLocation value, which the getter consults for
            // administrators alone.
            set { SetStringValueInRegistry(KEY_LOG_LOCATION, value); }
        }

        public static string ProductVersion
        {
            get
            {
                return Environment.ExpandEnvironmentVariables(GetStringFromRegistryOrDefault(KEY_PRODUCT_VERSION, PRODUCT_VERSION_DEFAULT));
            }
            set { SetStringValueInRegistry(KEY_PRODUCT_VERSION, value); }
        }

        public static string LogFileName
        {
            get
            {
                string logfileName = GetStringFromRegistryOrDefault(KEY_LOG_FILE_NAME, LOG_FILE_NAME_DEFAULT);
                // Both branches read the same LogFileName value and only the fallback differs. A
                // stored name therefore applies to everyone, while an empty registry gives
                // administrators ConfigManagerExtensions.log and others
                // ConfigManagerExtensions_User.log.
                if (!UserPrivileges.IsLocalAdministrator())
                {
                    logfileName = GetStringFromRegistryOrDefault(KEY_LOG_FILE_NAME, LOG_FILE_NAME_DEFAULT_USER);

                }
                else
                {
                    logfileName = GetStringFromRegistryOrDefault(KEY_LOG_FILE_NAME, LOG_FILE_NAME_DEFAULT);

                }
                return Environment.ExpandEnvironmentVariables(logfileName);
            }
            set { SetStringValueInRegistry(KEY_LOG_FILE_NAME, value); }
        }

        public static string ActivityLogFileName
        {
            get
            {
                return Environment.ExpandEnvironmentVariables(GetStringFromRegistryOrDefault(KEY_OSDPROCESS_LOG_FILE_NAME, OSDPROCESS_LOG_FILE_NAME_DEFAULT));
            }
            set { SetStringValueInRegistry(KEY_OSDPROCESS_LOG_FILE_NAME, value); }
        }

        public static long LogFileSizeInMegaBytes
        {
            // Convert.ToInt64 throws on a stored value that is not a whole number, such as "8MB".
            // This getter does not catch it, so InitProgramConfigData then returns false. The
            // setter stores the number as text.
            get { return Convert.ToInt64(GetStringFromRegistryOrDefault(KEY_LOG_FILE_SIZE, LOG_FILE_SIZE_DEFAULT.ToString())); }
            set { SetStringValueInRegistry(KEY_LOG_FILE_SIZE, value.ToString()); }
        }

        public static string LocalCabCatalogFile
        {
            get
            {
                // There is no default here, so callers get an empty string rather than null when
                // nothing is stored.
                return Environment.ExpandEnvironmentVariables(GetStringFromRegistryOrDefault(KEY_LOCAL_CAB_CATALOG_FILE, string.Empty));
            }
            set { SetStringValueInRegistry(KEY_LOCAL_CAB_CATALOG_FILE, value); }
        }

        public static StringBuilder ApplicationSpecificVersionString()
        {
            StringBuilder theString = new StringBuilder();
            string configMgrVersion = ConfigMgrVersion;
            // Builds a single line: the label followed by the Full Version value, or the label
            // alone when that value is missing. InitProgramConfigData hands the result to Log.
            theString.AppendLine("Configuration Manager Version: " + configMgrVersion);

            return theString;
        }

        public static string ConfigMgrVersion
        {
            get
            {
                // Reads the machine-wide SMS Setup key, not REGISTRY_KEY_PATH, using the current
                // registry view.
                return GetConfigMgrVersionStringFromRegistryOrDefault(KEY_CONFIG_MGR_VERSION, CONFIG_MGR_VERSION_DEFAULT);
            }
            set { SetStringValueInRegistry(KEY_CONFIG_MGR_VERSION, value); }
        }

        #endregion

        #region Get/Set Values in registry helper routines

        /// <summary>
        /// Each call opens a new SystemRegistry with the current view. A blank valueName, a missing
        /// or blank value, a non-string value (the cast gives null) or any exception all return
        /// defaultValue. For example, a DWORD stored under LogLevel makes the getter see "Normal".
        /// </summary>
        private static string GetStringFromRegistryOrDefault(string valueName, string defaultValue)
        {
            string readValue = defaultValue;                                // default value
            try
            {
                if (!String.IsNullOrWhiteSpace(valueName))
                {
                    string tempValue = (new SystemRegistry(__registryView)).GetRegValue(REGISTRY_KEY_PATH, valueName, null) as string;
                    if (!String.IsNullOrWhiteSpace(tempValue))
                    {
                        readValue = tempValue;
                    }
                }
            }
            catch
            {
                readValue = defaultValue;
            }

            return readValue;
        }

        /// <summary>
        /// Any non-null stored object goes through Convert.ToBoolean, so a DWORD 0 gives false and
        /// 1 gives true. A string such as "yes" throws; the exception is caught and defaultValue is
        /// returned.
        /// </summary>
        private static bool GetBoolFromRegistryOrDefault(string valueName, bool defaultValue)
        {
            bool readValue = defaultValue;          // default value
            try
            {
                if (!String.IsNullOrWhiteSpace(valueName))
                {
                    object tempValue = (new SystemRegistry(__registryView)).GetRegValue(REGISTRY_KEY_PATH, valueName, null);
                    if (tempValue != null)
                    {
                        readValue = Convert.ToBoolean(tempValue);
                    }
                }
            }
            catch
            {
                readValue = defaultValue;
            }

            return readValue;
        }

        /// <summary>
        /// Returns the stored value as whatever type the registry layer yields, without conversion;
        /// only a null or a failure falls back to defaultValue.
        /// </summary>
        private static object GetObjectFromRegistryOrDefault(string valueName, object defaultValue)
        {
            object readValue = defaultValue;          // default value
            try
            {
                if (!String.IsNullOrWhiteSpace(valueName))
                {
                    object tempValue = (new SystemRegistry(__registryView)).GetRegValue(REGISTRY_KEY_PATH, valueName, null);
                    if (tempValue != null)
                    {
                        readValue = tempValue;
                    }
                }
            }
            catch
            {
                readValue = defaultValue;
            }

            return readValue;
        }

        /// <summary>
        /// Always writes REG_SZ and does not catch, so registry errors reach the caller. Numeric
        /// settings such as LogSize therefore round-trip as text and are parsed on read.
        /// </summary>
        private static void SetStringValueInRegistry(string valueName, string stringValue)
        {
            SystemRegistry theRegistry = new SystemRegistry(__registryView);
            theRegistry.SetRegValue(REGISTRY_KEY_PATH, valueName, stringValue, RegistryValueKind.String);
        }

        /// <summary>
        /// The DWORD counterpart of SetStringValueInRegistry, writing to the same per-user key
        /// through the current view.
        /// </summary>
        private static void SetDwordValueInRegistry(string valueName, int intValue)
        {
            SystemRegistry theRegistry = new SystemRegistry(__registryView);
            theRegistry.SetRegValue(REGISTRY_KEY_PATH, valueName, intValue, RegistryValueKind.DWord);
        }

        #endregion

        #region Get Version String from registry helper routines

        private static string GetConfigMgrVersionStringFromRegistryOrDefault(string valueName, string defaultValue)
        {
            return GetVersionStringFromRegistryOrDefault(CONFIG_MGR_VERSION_REGISTRY_KEY_PATH, valueName, defaultValue);
        }

        /// <summary>
        /// Applies the same fallback rules as GetStringFromRegistryOrDefault, but under a key path
        /// the caller supplies.
        /// </summary>
        private static string GetVersionStringFromRegistryOrDefault(string keyPath, string valueName, string defaultValue)
        {
            string readValue = defaultValue;
            try
            {
                if (!String.IsNullOrWhiteSpace(valueName))
                {
                    string tempValue = (new SystemRegistry(__registryView)).GetRegValue(keyPath, valueName, null) as string;
                    if (!String.IsNullOrWhiteSpace(tempValue))
                    {
                        readValue = tempValue;
                    }
                }
            }
            catch
            {
                readValue = defaultValue;
            }

            return readValue;
        }

        private static List<string> GetRegistrySubKey(string versionKeyPath)
        {
            List<string> readValue = new List<string>();
            try
            {
                // A blank path, or any exception from GetRegSubKeys, yields an empty list instead
                // of an exception.
                if (!String.IsNullOrWhiteSpace(versionKeyPath))
                {
                    readValue = (new SystemRegistry(__registryView)).GetRegSubKeys(versionKeyPath);
                }
            }
            catch
            {
                readValue = new List<string>();
            }

            return readValue;
        }

        #endregion

        #region RegistryView

        /// <summary>
        /// Property to get and set Registry View
        /// </summary>
        public static RegistryView RegistryView
        {
            get { return __registryView; }
            // The view is static and shared, so changing it redirects every later read and write
            // in this class, whoever triggers them.
            set { __registryView = value; }
        }

        /// <summary>
        /// member containing registry view name   
        /// </summary>
        private static RegistryView __registryView = RegistryView.Registry32;

        #endregion

        #region Helper methods

        /// <summary>
        /// Caches the OS bitness on the first call; later calls compare against YES without
        /// querying Environment again.
        /// </summary>
        private static int _isX64 = UNKNOWN;
        public static bool IsX64OS()
        {
            bool result = false;
            if (_isX64 == UNKNOWN)
            {
                result = Environment.Is64BitOperatingSystem;
                _isX64 = (result) ? YES : NO;
            }
            else
            {
                result = _isX64 == YES;
            }

            return result;
        }

        /// <summary>
        /// Initialize common extension services.
        /// </summary>
        public static bool InitProgramConfigData(bool logHeaderEnabled)
        {
            try
            {
                // This must come before the property reads below, because they all use
                // __registryView. On a 32-bit OS the view stays at its Registry32 initializer
                // unless a caller changed it.
                if (IsX64OS())
                {
                    RegistryView = RegistryView.Registry64;
                }

                // Each getter reads the registry again. LogLocation is read twice here, once for
                // Log and once for ActivityManager, and each read rechecks administrator rights.
                Log.LogLevel = ProgramConfigData.LogLevel;
                Log.LogLocation = ProgramConfigData.LogLocation;
                Log.LogFileName = ProgramConfigData.LogFileName;
                Log.ProductVersion = ProgramConfigData.ProductVersion;
                Log.LogFileSize = ProgramConfigData.LogFileSizeInMegaBytes;
                Log.ProductName = FULL_PRODUCT_NAME;
                Log.ApplicationSpecificVersionString = ProgramConfigData.ApplicationSpecificVersionString();
                Log.LogHeaderEnabled = logHeaderEnabled;
                
                // ActivityManager shares the log folder but writes its own file,
                // OSDProcessDetails.xml unless the registry names another. Its archive name is a
                // fixed constant that is not read from the registry.
                ActivityManager.ProductName = FULL_PRODUCT_NAME;
                ActivityManager.ProductVersion = ProgramConfigData.ProductVersion;
                ActivityManager.LogLocation = ProgramConfigData.LogLocation;
                ActivityManager.LogFileName = ActivityLogFileName;
                ActivityManager.ArchiveLogFileName = OSDPROCESS_LOG_FILE_NAME_ARCHIVE;

                return true;
            }
            catch
            {
                // Any exception, such as one from a non-numeric LogSize, returns false, and the
                // assignments made before the failure stay in effect.
                return false;
            }
        }

        #endregion
    }
}
