/*
 * Wraps common Configuration Manager tasks for callers that hold a WqlConnectionManager: listing
 * distribution points, assigning a package to one, refreshing package sources and creating
 * programs. It also works out where the admin console is installed and which server version is
 * connected, using local registry values and the connection's NamedValueDictionary, and reads
 * typed values from IResultObject properties. Failures are mostly logged through Log.Write with a
 * short code and turned into a default return value (false, null or DateTime.MinValue); several
 * methods rethrow exceptions that are not SmsException. The class is partial, and it also declares
 * raw advapi32 registry entry points for code elsewhere in the class.
 */
namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Management;
    using Microsoft.ConfigurationManagement.AdminConsole.Schema;
    using Microsoft.Win32;
    using Torritix.CommonFramework.Logging;


    public partial class IntegrationKitUtilities
    {

        #region Constants

        private const string CONFIGMGRNULLVERSION = "0.00.0000.0000";
        private const string CONFIGMGRSP2VERSION = "4.00.6487.2000";
        private const string CONFIGMGR2012VERSION = "5.00.7678.0000";
        /// <summary>
        /// Minimum for IsConfigMgr2012SP1AndAbove; System.Version parses it component-wise as
        /// 5.0.7782.1000, so leading zeros in a component do not matter.
        /// </summary>
        private const string CONFIGMGR2012SP1VERSION = "5.00.7782.1000";
        /// <summary>
        /// Minimum for IsConfigMgr2012R2AndAbove, compared with the same component-wise Version
        /// ordering as the SP1 minimum.
        /// </summary>
        private const string CONFIGMGR2012R2VERSION = "5.00.7958.1203";
        /// <summary>
        /// Read under HKEY_LOCAL_MACHINE by GetConnectionServer, together with
        /// CONFIGMGR10_SERVER_REGNAME.
        /// </summary>
        private const string CONFIGMGR10_ADMINUI_CONNECTION_REGKEY = @"SOFTWARE\Microsoft\ConfigMgr10\AdminUI\Connection";
        /// <summary>
        /// Read under HKEY_LOCAL_MACHINE by both IsConfigMgr2012AndAbove and GetAdminUIDir with
        /// CONFIGMGR10_UI_INSTALL_DIR_REGNAME, so a change here affects version detection and the
        /// console path together.
        /// </summary>
        private const string CONFIGMGR10_SETUP_REGKEY = @"SOFTWARE\Microsoft\ConfigMgr10\Setup";
        private const string CONFIGMGR10_SERVER_REGNAME = "Server";
        private const string CONFIGMGR10_UI_INSTALL_DIR_REGNAME = "UI Installation Directory";

        #endregion Constants


        #region Variables

        /// <summary>
        /// Backing store for OSNameReplacement; it stays null until the property is first read and
        /// then holds the same dictionary instance for the life of the process.
        /// </summary>
        private static Dictionary<string, string> _OSNameReplacement;


        /// <summary>
        /// Standard Win32 return codes for the registry calls below: 0 means success, 259 means
        /// enumeration has passed the last item, and 234 means the supplied buffer was too small.
        /// </summary>
        public const int ERROR_SUCCESS = 0x0;
        public const int ERROR_NO_MORE_ITEMS = 259;
        public const int ERROR_MORE_DATA = 234;
        /// <summary>
        /// Access flags that pick the 64-bit or 32-bit registry view; they are combined with the
        /// requested access rights when opening or creating a key.
        /// </summary>
        public const uint KEY_WOW64_64KEY = (uint)0x0100;
        public const uint KEY_WOW64_32KEY = (uint)0x0200;
        /// <summary>
        /// Win32 limits: a key name is at most 255 characters and a value name at most 16383, so
        /// buffers of these sizes are enough for RegEnumKeyEx and similar calls.
        /// </summary>
        public const uint MAX_REGISTRY_KEY_LENGTH = (uint)255;
        public const uint MAX_REGISTRY_VALUE_LENGTH = (uint)16383;
        public const uint MAX_PATH = (uint)260;

        public static string DriverArchFlags = "";
        private static long DriverImportStatusCode = 0xA401000E;
        public const string SUPPORTED_OS_WINPE_AND_FULL_OS = "WinPEandFullOS";
        public const string SUPPORTED_OS_WINPE = "WinPE";
        public const string SUPPORTED_OS_FULL_OS = "FullOS";

        #endregion Variables




        #region Register API

        /// <summary>
        /// Enumerates subkeys by zero-based Index; NameSize and ClassSize go in as buffer
        /// capacities in characters and come back as the lengths written. Callers loop until the
        /// result is ERROR_NO_MORE_ITEMS.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegEnumKeyEx")]

        public static extern int RegEnumKeyEx(
                  UIntPtr hKey,
                  int Index,
                  StringBuilder SubkeyName,
            ref int NameSize,
                  Int32 Reserved,
                  StringBuilder KeyClass,
            ref int ClassSize,
            out long LastWriteTime
            );

        /// <summary>
        /// Only the subkey count and value count are returned as out parameters; every other size
        /// pointer is passed as IntPtr so IntPtr.Zero can be supplied to skip it.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryInfoKey")]
        public static extern int RegQueryInfoKey(
                    UIntPtr hKey,
                    byte[] lpClass,
                    IntPtr lpcbClass,
                    IntPtr lpReserved,
                    out UInt32 lpcSubKeys,
                    IntPtr lpcbMaxSubKeyLen,
                    IntPtr lpcbMaxClassLen,
                    out IntPtr lpcValues,
                    IntPtr lpcbMaxValueNameLen,
                    IntPtr lpcbMaxValueLen,
                    IntPtr lpcbSecurityDescriptor,
                    IntPtr lpftLastWriteTime
                 );


        /// <summary>
        /// On success hkResult holds a new handle that the caller must release with RegCloseKey;
        /// Disposition reports whether the key was created or an existing one was opened.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegCreateKeyEx", SetLastError = true)]
        public static extern int RegCreateKeyEx(
                    UIntPtr hKey,
                    string Subkey,
                    UInt32 Reserved,
                    StringBuilder Class,
                    UInt32 Options,
            RegistryKeyAccess samDesired,
                    IntPtr SecurityAttributes,
            ref UIntPtr hkResult,
            ref UInt32 Disposition
            );

        /// <summary>
        /// Returns a Win32 error code instead of throwing, so the caller has to check the result
        /// against ERROR_SUCCESS.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegDeleteKey", SetLastError = true)]
        public static extern int RegDeleteKey(
                    UIntPtr hKey,
                    string Subkey
                );

        /// <summary>
        /// Opens an existing key; as with RegCreateKeyEx, a handle returned in hkResult has to be
        /// closed with RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx", SetLastError = true)]
        public static extern int RegOpenKeyEx(
                    UIntPtr hKey,
                    string Subkey,
                    UInt32 Options,
            RegistryKeyAccess samDesired,
            ref UIntPtr hkResult
                );

        /// <summary>
        /// Binds RegQueryValueEx with a StringBuilder buffer for string data. DataSize is the
        /// buffer size in bytes on input and the byte count written on output, and ERROR_MORE_DATA
        /// means the buffer was too small.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", SetLastError = true)]
        public static extern int RegQueryStringValueEx(
                    UIntPtr hKey,
                    string ValueName,
                    IntPtr Reserved,
            ref RegistryKeyType Type,
                    StringBuilder Data,
            ref Int32 DataSize
                );

        /// <summary>
        /// Binds the same RegQueryValueEx entry point a second time, marshalling Data as a 32-bit
        /// unsigned integer for DWORD values; DataSize must be 4 on input.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", SetLastError = true)]
        public static extern int RegQueryDwordValueEx(
                    UIntPtr hKey,
                    string ValueName,
                    IntPtr Reserved,
            ref RegistryKeyType Type,
            ref UInt32 Data,
            ref Int32 DataSize
                );


        /// <summary>
        /// Writes raw bytes; bData is the byte length of Data, and for string types the caller has
        /// to encode the text, terminator included, into the array.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", SetLastError = true)]
        public static extern int RegSetValueEx(
                    UIntPtr hKey,
                    string ValueName,
                    UInt32 Reserved,
            RegistryKeyType Type,
                    byte[] Data,
                    UInt32 bData
                );

        /// <summary>
        /// Deletes a named value, not a key; use RegDeleteKey to remove keys.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegDeleteValue", SetLastError = true)]
        public static extern int RegDeleteValue(
                    UIntPtr hKey,
                    string ValueName
                );

        /// <summary>
        /// Releases a handle obtained from RegOpenKeyEx or RegCreateKeyEx; every successful open or
        /// create needs one matching call.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        public static extern int RegCloseKey(
                    UIntPtr hKey
                );

        #endregion Register API

        /// <summary>
        /// This method returns all distribution points in the hierarchy.
        /// </summary>
        /// <param name="connection">ConnectionManager</param>
        /// <returns>list of distribution points</returns>
        public static List<IResultObject> GetListDistributionPointsForSite(WqlConnectionManager connection)
        {
            // Created before the try so the method returns an empty or partly filled list, not
            // null, when the query fails with SmsException.
            List<IResultObject> dpList = new List<IResultObject>();
            try
            {
                // No site condition is applied, so every resource that holds the distribution
                // point role in SMS_SystemResourceList is returned.
                string wqlDPQueryString = "SELECT * FROM SMS_SystemResourceList WHERE RoleName='SMS Distribution Point'";
                IResultObject queryResultClassEnum = connection.QueryProcessor.ExecuteQuery(wqlDPQueryString);
                // The query result is enumerated lazily, so an SmsException can be thrown here
                // after some items are already added; those items remain in the returned list.
                foreach (IResultObject obj in queryResultClassEnum)
                {
                    dpList.Add(obj);
                }
            }
            catch (Exception e)
            {
                // Only SMS provider errors are logged and swallowed; any other exception type
                // leaves the method.
                if (e is SmsException)
                {
                    Log.Write(LogLevelEnum.Exception, e, "IKU-GLDPFS01");
                }
                else
                {
                    throw e;
                }
            }
            return dpList;
        }

        /// <summary>
        /// This method assigns a package to the CM DP object
        /// </summary>
        /// <param name="connection">WQLConnectionManager</param>
        /// <param name="dpObject">DP object</param>
        /// <param name="existingPackageID">Package ID to be assigned to DP</param>
        /// <returns>if operation is successful</returns>
        public static bool AssignPackageToDistributionPoint(WqlConnectionManager connection, IResultObject dpObject,  string existingPackageID)
        {
            // Stays false unless Put completes; it is set to true only after the instance has been
            // saved.
            bool distributionAssignmentStatus = false;
            // Create a new object
            try
            {
                // http://msdn.microsoft.com/en-us/library/hh948949.aspx

                IResultObject distributionPoint = connection.CreateInstance( "SMS_DistributionPoint" );
               

                // Set the values
                distributionPoint["PackageID"].StringValue = existingPackageID;
                // dpObject must expose NALPath and SiteCode, as the SMS_SystemResourceList rows
                // returned by GetListDistributionPointsForSite do.
                distributionPoint["ServerNALPath"].StringValue = dpObject["NALPath"].StringValue;
                distributionPoint["SiteCode"].StringValue = dpObject["SiteCode"].StringValue;
                // SiteName comes from the connection's NamedValueDictionary, not from dpObject; a
                // missing entry gives null here.
                distributionPoint["SiteName"].StringValue = (string)connection.NamedValueDictionary["SiteName"];
                // RefreshNow set to true asks for content to be sent to the distribution point as
                // part of this save.
                distributionPoint["RefreshNow"].BooleanValue = true;

                // DO NOT USE connection.DefaultScope.Options.EnablePrivileges = true as it slows down the Distribution Assignment process

                // Save the value to the object
                distributionPoint.Put();

                // Reached only if CreateInstance, every property assignment and Put all succeeded.
                distributionAssignmentStatus = true;
            }
            catch (Exception exc)
            {
                // Every exception is logged before its type is checked, so rethrown non-SMS
                // exceptions are also recorded under IKU-APTDP01.
                Log.Write(LogLevelEnum.Exception, exc, "IKU-APTDP01");

                // Check if exception is because the package is already shared, this is fine since we want this package shared
                if (exc is SmsException)
                {
                    distributionAssignmentStatus = false;
                }
                else
                {
                    // A bare throw rethrows and keeps the original stack trace.
                    throw;
                }
            }
            return distributionAssignmentStatus;
        }

        /// <summary>
        /// Update the DP for the content on selection after the content is pushed to shared drive.
        /// </summary>
        /// <param name="connection">To make a connection to Configmgr</param>
        /// <param name="itemId">Package ID</param>
        /// <param name="objectType">PackageType</param>
        /// <returns>Result object</returns>
        public static IResultObject UpdateTheDP(WqlConnectionManager connection, string itemId, IntegrationKitUtilities.PackageType objectType)
        {
            // Stays null if objectType matches none of the cases below, so the caller receives
            // null without any error.
            IResultObject packageObject = null;
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection", Properties.Resources.Error_InvalidParameter);
            }
            if (string.IsNullOrEmpty(itemId))
            {
                throw new System.ArgumentNullException("itemId", Properties.Resources.Error_InvalidParameter);
            }
            // Checks only for negative enum values; a non-negative value that matches no case is
            // not rejected.
            if (objectType < 0)
            {
                throw new System.ArgumentNullException("objectType", Properties.Resources.Error_InvalidParameter);
            }
            // Backslashes are escaped before quotes so the backslashes added for quotes are not
            // doubled again. Example: a'b becomes a\'b, and a\b becomes a\\b, before it goes into
            // the WMI object path.
            string escapedItemId = itemId.Replace("\\", "\\\\").Replace("'", "\\'");
            try
            {
                switch (objectType)
                {
                    case PackageType.DriverPackage:
                        // GetInstance fetches the package by its key path; RefreshPkgSource is
                        // then called on it with no input parameters.
                        packageObject = connection.GetInstance("SMS_DriverPackage.packageId='" + escapedItemId + "'");
                        packageObject.ExecuteMethod("RefreshPkgSource", null);
                        break;
                    case PackageType.SWDPackage:
                        packageObject = connection.GetInstance("SMS_Package.packageId='" + escapedItemId + "'");
                        packageObject.ExecuteMethod("RefreshPkgSource", null);
                        break;
                    case PackageType.BootImagePackage:
                        // Boot image packages need the contextID input parameter for
                        // RefreshPkgSource, so the package's own ContextID property is read first
                        // and passed along.
                        packageObject = connection.GetInstance("SMS_BootImagePackage.packageId='" + escapedItemId + "'");
                        string contexId = packageObject["ContextID"].StringValue;
                        Dictionary<string, object> inParameters = new Dictionary<string, object>();
                        inParameters.Add("contextID", contexId);
                        packageObject.ExecuteMethod("RefreshPkgSource", inParameters);
                        break;
                }
            }
            catch (System.Exception e)
            {
                // When the failure is an SmsException, packageObject is still returned; it is
                // non-null if GetInstance succeeded and only the refresh failed, and null if the
                // lookup itself failed.
                if (e is SmsException)
                {                   
                    Log.Write(LogLevelEnum.Exception, e, "IKU-UTD01");
                }
                else
                {
                    throw e;
                }
            }
            return packageObject;
        }
        /// <summary>
        /// Creates one SMS_Program from a map of property name to string value and saves it with
        /// Put. It returns false only for SmsException; any other error, including a null map,
        /// leaves the method as an exception.
        /// </summary>
        public static bool AssignProgramToSoftwarePackage(WqlConnectionManager connection, Dictionary<string, string> program)
        {
            try
            {
                IResultObject createProgram = connection.CreateInstance("SMS_Program");
                foreach (string property in program.Keys)
                {
                    // Every value is assigned through StringValue, so each key must name a
                    // property of SMS_Program that accepts a string.
                    createProgram[property].StringValue = program[property];
                }
                createProgram.Put();
            }
            catch (SmsException exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-APTSP01");
                return false;
            }
            return true;
        }


        /// <summary>
        /// This method converts a UNC path in to local path.
        /// </summary>
        /// <param name="uncPath">UNC Path</param>
        /// <returns>Local Path</returns>
        public static string GetLocalPathFromUNCPath(string uncPath)
        {
            try
            {
                // Removes every double backslash, which turns the UNC prefix into a plain server
                // name. Example: \\srv\pkgs\drivers\x86 becomes srv\pkgs\drivers\x86 and splits
                // into srv, pkgs, drivers, x86.
                uncPath = uncPath.Replace("\\\\", "");
                string[] parts = uncPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // A path that has a server but no share name cannot be resolved, so null is
                // returned.
                if (parts.Length < 2)
                {
                    return null;
                }
                // Connects to the remote server's root\cimv2 namespace, so the caller needs WMI
                // access to that machine.
                ManagementScope scope = new ManagementScope(@"\\" + parts[0] + "\\root\\cimv2");
                // Single quotes in the share name are escaped so the WQL string literal stays
                // closed.
                SelectQuery query = new SelectQuery("Select * From Win32_Share Where Name = '" + parts[1].Replace("'", "\\'") + "'");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

                string localPath = string.Empty;
                // If several shares match, the last one wins; if none match, localPath stays empty
                // and only the remaining parts are appended, as in \drivers\x86.
                foreach (ManagementObject obj in searcher.Get())
                {
                    localPath = obj["path"].ToString();
                }
                // Everything after the share name is appended to the share's local folder.
                // Example: share path D:\Pkgs with remaining parts drivers and x86 gives
                // D:\Pkgs\drivers\x86.
                if (parts.Length > 2)
                {
                    for (int i = 2; i < parts.Length; i++)
                    {
                        // The separator is skipped when the path already ends in one, so a share
                        // at D:\ with part drivers gives D:\drivers, not D:\\drivers.
                        localPath += localPath.EndsWith("\\") ? parts[i] : "\\" + parts[i];
                    }
                }
                return localPath;
            }
            catch (Exception ex)
            {
                // Any failure, including a null uncPath or an unreachable server, is logged and
                // reported as null.
                Log.Write(LogLevelEnum.Exception, ex, "IKU-GLPFUP01");
                return null;
            }
        }


        /// <summary>
        /// Lazily built table of substrings found in OS names and their replacements: two
        /// multi-word server names are shortened, "With", commas and "Server" are removed, and a
        /// double space is collapsed to one.
        /// </summary>
        public static Dictionary<string, string> OSNameReplacement
        {
            get
            {
                // Built once on first access; later reads return the same instance, so callers
                // that change it change it for everyone.
                if (_OSNameReplacement == null)
                {
                    _OSNameReplacement = new Dictionary<string, string>();
                    _OSNameReplacement.Add("Small Business Server", "SBS");
                    _OSNameReplacement.Add("Essential Business Server", "EBS");
                    _OSNameReplacement.Add("With", string.Empty);
                    _OSNameReplacement.Add(",", string.Empty);
                    _OSNameReplacement.Add("Server", string.Empty);
                    _OSNameReplacement.Add("  ", " ");  // this one MUST be the last one.
                }
                return _OSNameReplacement;
            }
        }


        /// <summary>
        /// This method determines if Configuration Manager is 2012 and above.
        /// </summary>
        /// <returns>True if CM is 2012 and above, else false.</returns>
        public static bool IsConfigMgr2012AndAbove
        {
            // Reports only whether the local machine has a non-empty admin console install
            // directory under the ConfigMgr10 setup key; it does not ask any server for its
            // version.
            get
            {
                Log.Write(LogLevelEnum.Trace, "IKU-ICM2AA01", "Entering");
                string uiDirPath = GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", CONFIGMGR10_SETUP_REGKEY, CONFIGMGR10_UI_INSTALL_DIR_REGNAME);
                if (string.IsNullOrEmpty(uiDirPath))
                {
                    Log.Write(LogLevelEnum.Trace, "IKU-ICM2AA02", "False; Applicable registry does not exist, hence it is not ConfigMgr 2012");

                    return false;
                }

                Log.Write(LogLevelEnum.Trace, "IKU-ICM2AA03", "True");
                return true;
            }
        }


        /// <summary>
        /// This method determines if Configuration Manager is 2012 SP1 and above.
        /// </summary>
        /// <returns>True if CM is 2012 SP1 and above, else false.</returns>
        public static bool IsConfigMgr2012SP1AndAbove(WqlConnectionManager Connection)
        {
            // Takes the version from the connection, not from the registry, so the result reflects
            // the server that the connection points at.
            Log.Write(LogLevelEnum.Trace, "IKU-ICM2SP1AA01", "Entering");

            if (Connection == null)
            {
                throw new ArgumentNullException("Connection", Properties.Resources.Error_InvalidParameter);
            }
            // Falls back to 0.00.0000.0000 when the connection has no version, which makes the
            // comparison below false.
            string serverVersion = IntegrationKitUtilities.GetConnectedServerVersion(Connection);
            Version serverMinimumVersion = new Version(IntegrationKitUtilities.CONFIGMGR2012SP1VERSION);
            // A non-empty string that is not in dotted numeric form makes this constructor throw,
            // and the exception leaves the method.
            Version connectedServerVersion = new Version(serverVersion);

            // Version compares major, minor, build and revision in that order. Example:
            // 5.0.7958.1203 >= 5.0.7782.1000 is true because the build 7958 is larger;
            // 4.0.6487.2000 is false because major 4 < 5.
            if (connectedServerVersion >= serverMinimumVersion)
            {
                Log.Write(LogLevelEnum.Trace, "IKU-ICM2SP1AA02", "True");
                return true;
            }
            Log.Write(LogLevelEnum.Trace, "IKU-ICM2SP1AA03", "False");
            return false;
        }

        /// <summary>
        /// This method determines if Configuration Manager is 2012 R2 and above.
        /// </summary>
        /// <returns>True if CM is 2012 R2 and above, else false.</returns>
        public static bool IsConfigMgr2012R2AndAbove(WqlConnectionManager Connection)
        {
            Log.Write(LogLevelEnum.Trace, "IKU-ICM2R2AA01", "Entering");

            if (Connection == null)
            {
                throw new ArgumentNullException("Connection", Properties.Resources.Error_InvalidParameter);
            }
            // Same flow as IsConfigMgr2012SP1AndAbove, with the R2 constant as the minimum.
            string serverVersion = IntegrationKitUtilities.GetConnectedServerVersion(Connection);
            Version serverMinimumVersion = new Version(IntegrationKitUtilities.CONFIGMGR2012R2VERSION);
            Version connectedServerVersion = new Version(serverVersion);

            // Example: 5.0.7804.1000 >= 5.0.7958.1203 is false because build 7804 is smaller, even
            // though it would pass the SP1 check.
            if (connectedServerVersion >= serverMinimumVersion)
            {
                Log.Write(LogLevelEnum.Trace, "IKU-ICM2R2AA02", "True");
                return true;
            }
            Log.Write(LogLevelEnum.Trace, "IKU-ICM2R2AA03", "False");
            return false;
        }

        
        /// <summary>
        /// This method gets the ConfigMgr version.
        /// </summary>
        /// <param name="Connection">WqlConnectionManager</param>
        /// <returns>ConfigMgr version</returns>
        public static string GetConnectedServerVersion(WqlConnectionManager Connection)
        {
            Log.Write(LogLevelEnum.Trace, "IKU-GCSV01", "GetConnectedServerVersion: Entering");
            if (Connection == null)
            {
                throw new ArgumentNullException("Connection", Properties.Resources.Error_InvalidParameter);
            }

            // Uses the as cast, so a missing entry or a value of another type both give null and
            // lead to the fallback below.
            string serverVersion = Connection.NamedValueDictionary["ConnectedServerVersion"] as string;
            if (string.IsNullOrEmpty(serverVersion))
            {
                Log.Write(LogLevelEnum.Exception, "IKU-GCSV02", "serverVersion: Attempt to query ConnectedServerVersion for the Configuration Manager server failed");
                // A fixed parseable value keeps the callers' new Version(...) from throwing when
                // the version is unknown.
                serverVersion = CONFIGMGRNULLVERSION;
            }
            Log.Write(LogLevelEnum.Trace, "IKU-GCSV03", "ConnectedServerVersion : " + serverVersion);
            return serverVersion;
        }

               
        /// <summary>
        /// Returns the server name that the local admin console is set to connect to, or null when
        /// the registry value is missing or empty.
        /// </summary>
        public static string GetConnectionServer()
        {
            Log.Write(LogLevelEnum.Trace, "IKU-GCS01", "GetConnectionServer: Entering");
            string connectionServer = GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", CONFIGMGR10_ADMINUI_CONNECTION_REGKEY, CONFIGMGR10_SERVER_REGNAME);

            if (string.IsNullOrEmpty(connectionServer))
            {
                Log.Write(LogLevelEnum.Exception, "IKU-GCS02", "GetConnectionServer: Attempt to read 'Server' registry value returned null or empty string");
                return null;
            }
            Log.Write(LogLevelEnum.Trace, "IKU-GCS03", "GetConnectionServer: Server : " + connectionServer);
            return connectionServer;
        }

        /// <summary>
        /// Returns the local admin console install directory with a trailing separator, or null
        /// when the registry value is missing or empty.
        /// </summary>
        public static string GetAdminUIDir()
        {
            Log.Write(LogLevelEnum.Trace, "IKU-GAUD01", "GetAdminUIDir: Entering");
            string adminUIDir = GetSafeRegistryStringValue("HKEY_LOCAL_MACHINE", CONFIGMGR10_SETUP_REGKEY, CONFIGMGR10_UI_INSTALL_DIR_REGNAME);

            if (string.IsNullOrEmpty(adminUIDir))
            {
                Log.Write(LogLevelEnum.Exception, "IKU-GAUD02", "GetAdminUIDir: Attempt to read 'UI Installation Directory' registry value returned null or empty string");
                return null;
            }

            // The separator is added so callers can append a file name directly. Example:
            // C:\Console becomes C:\Console\.
            adminUIDir = adminUIDir + Path.DirectorySeparatorChar;
            Log.Write(LogLevelEnum.Trace, "IKU-GAUD03", "GetAdminUIDir: Directory : " + adminUIDir);
            return adminUIDir;
        }



        /// <summary>
        /// This method returns the value of a string property of the specified IResultObject.
        /// </summary>
        /// <param name="propertyManager">IResultObject</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Property value</returns>
        public static string GetPropertyManagerStringProperty(IResultObject propertyManager, string propertyName)
        {
            try
            {
                // A null propertyName returns null without touching the object; a property whose
                // ObjectValue is null is treated as absent, not as an empty string.
                if ((propertyName != null) && (propertyManager[propertyName].ObjectValue != null) && (propertyManager[propertyName].StringValue != null))
                {
                    return propertyManager[propertyName].StringValue;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // Besides logging, any failure, including a null propertyManager, shows a modal
                // message box on the calling thread before null is returned.
                System.Windows.Forms.MessageBox.Show(e.Message);
                Log.Write(LogLevelEnum.Exception, e, "IKU-GPMSP01");
                return null;
            }

        }

        /// <summary>
        /// This method returns the value of a boolean property of the specified IResultObject.
        /// </summary>
        /// <param name="propertyManager">IResultObject</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Property value</returns>
        public static bool GetPropertyManagerBooleanProperty(IResultObject propertyManager, string propertyName)
        {
            try
            {
                // Absent, null and failed reads all give false, so the result cannot tell a stored
                // false from a missing value.
                if ((propertyName != null) && (propertyManager[propertyName].ObjectValue != null))
                {
                    return propertyManager[propertyName].BooleanValue;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Shows the same modal message box as the string getter before returning false.
                System.Windows.Forms.MessageBox.Show(e.Message);
                Log.Write(LogLevelEnum.Exception, e, "IKU-GPMBP01");
                return false;
            }
        }

        /// <summary>
        /// This method returns the value of an integer property of the specified IResultObject.
        /// </summary>
        /// <param name="propertyManager">IResultObject</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Property value</returns>
        public static Nullable<int> GetPropertyManagerIntegerProperty(IResultObject propertyManager, string propertyName)
        {
            // The nullable return lets callers tell a stored 0 from a missing value; unlike the
            // string and boolean getters, failures are only logged, with no message box.
            try
            {
                if ((propertyName != null) && (propertyManager[propertyName].ObjectValue != null))
                {
                    return propertyManager[propertyName].IntegerValue;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Exception, e, "IKU-GPMIP01");
                return null;
            }
        }

        /// <summary>
        /// This method set string value in property manager object
        /// </summary>
        /// <param name="propertyManager">Property Manager oject (to be updated)</param>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="doc">XmlDocument object</param>
        /// <returns>True : if xml document successfully updated into a string property of the property manager object.
        /// False : on failure</returns>
        public static bool SaveXmlToPropertyManager(IResultObject propertyManager, string propertyName, XmlDocument doc)
        {
            try
            {
                // Each null or empty input returns false; the property is written only when the
                // object, the name and the document are all present.
                if (propertyManager != null)
                {
                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        if (doc != null)
                        {
                            // Stores the document's OuterXml as a string property;
                            // GetXmlFromPropertyManager reads it back by parsing the same string.
                            propertyManager[propertyName].StringValue = doc.OuterXml;
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Exception, e, "IKU-SXTPM01");
                return false;
            }
        }

        /// <summary> 
        /// This method is used to fetch the XmlDocumemt object stored as a string property in the property manager SMS_List_Instances.
        /// </summary>
        /// <param name="propertyManager">Embedded Property Manager Content</param>
        /// <param name="propertyName">Embedded Content Property Name</param>
        /// <returns>XmlDocument : object on success. If xml document is not found in the string property and failed to deseralize into a xml doc object, null if not found.</returns>
        public static XmlDocument GetXmlFromPropertyManager(IResultObject propertyManager, string propertyName)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                // Goes through GetPropertyManagerStringProperty, so a failure reading the property
                // also shows that method's message box before null comes back here.
                string content = IntegrationKitUtilities.GetPropertyManagerStringProperty(propertyManager, propertyName);
                if (content != null)
                {
                    // Text that is not well-formed XML makes LoadXml throw; the catch below logs
                    // it and returns null, the same result as a missing property.
                    xmlDoc.LoadXml(content);
                    return xmlDoc;
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Exception, e, "IKU-GXFPM01");
                return null;
            }
        }

        /// <summary>
        /// This method obtains the number of children objects for
        /// the given parent object
        /// </summary>
        /// <param name="parent">Specifies the parent object</param>
        /// <returns>Number of child objects</returns>
        public static int GetNumberOfChildObjects(IResultObject parent)
        {
            int childCount = 0;

            // A null parent is checked before the try, so the ArgumentNullException reaches the
            // caller and is not turned into 0.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            try
            {
                if (parent != null)
                {
                    // Counts by enumerating the parent's children one by one; if enumeration fails
                    // partway, the catch returns 0 and the partial count is discarded.
                    foreach (IResultObject childObject in parent)
                    {
                        childCount = childCount + 1;
                    }
                    return childCount;
                }
                return 0;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Exception, e, "IKU-GNOCO01");
                return 0;
            }
        }

        /// <summary>
        /// Refreshes the object, loads array-valued properties, and reads each property as a string
        /// according to its declared data type. All errors end in a log entry, including the
        /// null-argument check, because it is inside the outer try.
        /// </summary>
        private void PrintAllObjectProperties(IResultObject itemObject)
        {
            try
            {
                if (itemObject == null)
                {
                    throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "itemObject");
                }

                try
                {
                    itemObject.Get();
                }
                catch (NotImplementedException)
                {
                    // TestResultObject in UnitTests does not
                    // handle this call.
                }

                foreach (string propName in itemObject.PropertyNames)
                {
                    // Array properties, and properties whose type name compares equal to
                    // IResultObject, are loaded with GetArrayItems before their values are read.
                    if ((itemObject.Properties[propName].IsArray == true) || (String.Compare(itemObject.Properties[propName].GetType().ToString(), "IResultObject", StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        itemObject.GetArrayItems(propName);
                    }

                    Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData type = itemObject.Properties[propName].DataType;
                    string typeStr = Enum.GetName(typeof(Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData), type);
                    string typeStrValue = string.Empty;
                    try
                    {
                        // Only String, the four integer and long types, Boolean and DateTime are
                        // converted; any other data type leaves typeStrValue empty.
                        switch (type)
                        {
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.String:
                                typeStrValue = itemObject.Properties[propName].StringValue;
                                break;
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.Integer:
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.InvariantInteger:
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.Long:
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.InvariantLong:
                                typeStrValue = itemObject.Properties[propName].IntegerValue.ToString();
                                break;
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.Boolean:
                                typeStrValue = itemObject.Properties[propName].BooleanValue.ToString();
                                break;
                            case Microsoft.ConfigurationManagement.AdminConsole.Schema.ManagementClassPropertyDescription.TypeOfData.DateTime:
                                typeStrValue = itemObject.Properties[propName].DateTimeValue.ToString();
                                break;
                        }
                    }
                    catch (System.Exception)
                    {
                        // A property whose value cannot be read is skipped, so one bad property
                        // does not stop the loop over the rest.
                        continue;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-PAOP01");
            }
        }

        /// <summary>
        /// Argument checks are outside the try, so a null object or an empty name throws to the
        /// caller instead of returning null.
        /// </summary>
        public static string GetROStringProperty(IResultObject objectName, string propertyName)
        {
            if (objectName == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "objectName");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "propertyName");
            }

            try
            {

                try
                {
                    // Get refreshes the object from the provider first, so the value read reflects
                    // the server's current state rather than the cached one.
                    objectName.Get();
                }
                catch (NotImplementedException)
                {
                    // TestResultObject in UnitTests does not handle this call.
                }

                if (objectName.PropertyList.ContainsKey(propertyName))
                {
                    // Returns the value only if the declared data type name is String, compared
                    // case-insensitively; an existing property of another type gives null, the
                    // same as a missing property.
                    if (string.Compare(objectName.Properties[propertyName].DataType.ToString(), "String", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return objectName.Properties[propertyName].StringValue;
                    }
                    return null;
                }
                return null;
            }
            catch (SmsQueryException exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-GRSP01");
                return null;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-GRSP02");
                return null;
            }
        }



        /// <summary>
        /// Returns DateTime.MinValue for a missing property, a non-DateTime property or any
        /// failure, so callers must compare against MinValue to detect no value.
        /// </summary>
        public static DateTime GetRODateTimeProperty(IResultObject objectName, string propertyName)
        {
            if (objectName == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "objectName");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "propertyName");
            }

            try
            {
                try
                {
                    objectName.Get();
                }
                catch (NotImplementedException)
                {
                    // TestResultObject in UnitTests does not handle this call.
                }

                // The property must exist and have the DateTime data type; the name check runs
                // first, so absent and wrongly typed properties give the same MinValue.
                if (objectName.PropertyList.ContainsKey(propertyName))
                {
                    if (string.Compare(objectName.Properties[propertyName].DataType.ToString(), "DateTime", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return objectName.Properties[propertyName].DateTimeValue;
                    }
                    return DateTime.MinValue;
                }
                return DateTime.MinValue;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-GRDTP01");
                return DateTime.MinValue;
            }

        }

        /// <summary>
        /// Returns null for a missing property, a property of another type or any failure; like the
        /// other RO getters, invalid arguments throw before the try.
        /// </summary>
        public static Nullable<int> GetROIntegerProperty(IResultObject objectName, string propertyName)
        {
            if (objectName == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "objectName");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "propertyName");
            }

            try
            {
                try
                {
                    objectName.Get();
                }
                catch (NotImplementedException)
                {
                    // TestResultObject in UnitTests does not handle this call.
                }

                if (objectName.PropertyList.ContainsKey(propertyName))
                {
                    // Accepts Integer, InvariantInteger, Long and InvariantLong, compared by data
                    // type name without regard to case; the value is always read through
                    // IntegerValue.
                    if ((string.Compare(objectName.Properties[propertyName].DataType.ToString(), "Integer", StringComparison.OrdinalIgnoreCase) == 0) ||
                        (string.Compare(objectName.Properties[propertyName].DataType.ToString(), "InvariantInteger", StringComparison.OrdinalIgnoreCase) == 0) ||
                        (string.Compare(objectName.Properties[propertyName].DataType.ToString(), "Long", StringComparison.OrdinalIgnoreCase) == 0) ||
                        (string.Compare(objectName.Properties[propertyName].DataType.ToString(), "InvariantLong", StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        return objectName.Properties[propertyName].IntegerValue;
                    }
                    return null;
                }
                return null;
            }
            catch (Exception exc)
            {
                Log.Write(LogLevelEnum.Exception, exc, "IKU-GRIP01");
                return null;
            }
        }
    }
}
