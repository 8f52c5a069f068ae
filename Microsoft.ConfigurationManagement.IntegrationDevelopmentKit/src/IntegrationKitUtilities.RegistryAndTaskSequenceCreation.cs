using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Reads a DWORD at root\keyName\valueName and returns it as Int32, or -1 when no view
        /// yields a non-negative value. The root string is case-insensitive only for the hive
        /// mapping. valueName may be null or empty, which reads the key's default value.
        /// </summary>
        public static Int32 GetSafeRegistryDwordValue(string root, string keyName, string valueName)
        {
            // Get Registry value of type DWORD using 64-bit API and if that doesn't work, try the 32-bit API
            // Return result as Int32

            if (String.IsNullOrEmpty(root))
            {
                throw new ArgumentNullException("root");
            }

            if (String.IsNullOrEmpty(keyName))
            {
                throw new ArgumentNullException("keyName");
            }

            Int32 returnResult = 0;
            // The hive is used only by the explicit-view fallbacks. The first attempt passes the
            // root string straight to Registry.GetValue, so the two paths can read different hives
            // when root is not one of the names below.
            UIntPtr regHive = HKLM; // Default registry hive is Local Machine

            string uRoot = root.ToUpperInvariant();

            switch (uRoot)
            {
                case "HKEY_LOCAL_MACHINE":
                    regHive = HKLM;
                    break;

                case "HKEY_CLASSES_ROOT":
                    regHive = HKCR;
                    break;

                case "HKEY_CURRENT_USER":
                    regHive = HKCU;
                    break;

                case "HKEY_USERS":
                    regHive = HKU;
                    break;

                default:
                    regHive = HKLM;
                    break;
            }

            try
            {
                Log.Write(LogLevelEnum.Debug, "IKU-GSRDV01", "GetSafeRegistryDwordValue: Trying standard .NET call to registry key: " + root + "\\" + keyName + "\\" + valueName);
                // Registry.GetValue returns the default -1 when the value name is missing, and
                // null when the key itself is missing; a null cannot be cast to Int32, so a
                // missing key ends up in the catch block rather than in the branch below.
                returnResult = (Int32)Registry.GetValue(root + "\\" + keyName, valueName, -1);
                // A negative result is the signal for "not found". The sentinel used here means a
                // stored DWORD that reads back as a negative Int32 is also treated as missing and
                // triggers the fallback lookups.
                if (returnResult < 0)
                {
                    Log.Write(LogLevelEnum.Warning, "IKU-GSRDV02", "GetSafeRegistryDwordValue: Registry key not found.");
                    // We couldn't get the registry key using the standard .NET function, so we need to dig a little deeper...
                    if (Is64BitMachine())
                    {
                        // If we're on a 64-bit machine, try to access the registry key in both 64- and 32-bit modes (WOW6432Node)
                        returnResult = -1; // Re-init variable before trying again.
                        Log.Write(LogLevelEnum.Warning, "IKU-GSRDV3", "GetSafeRegistryDwordValue: Trying to get registry key in forced 32- and 64-bit modes");
                        // The explicit view lookups run 32-bit (is64Bit false) first and 64-bit
                        // second. The first view that returns ERROR_SUCCESS with a non-negative
                        // value wins, so if both views hold the value, the 32-bit copy is
                        // returned.
                        if ((GetRegistryDwordValue(regHive, keyName, valueName, false, ref returnResult) != ERROR_SUCCESS) || (returnResult < 0))
                        {
                            returnResult = -1; // Re-init variable before trying again.
                            Log.Write(LogLevelEnum.Warning, "IKU-GSRDV04", "GetSafeRegistryDwordValue: Could not access the registry key in 32-bit mode:" + root + "\\" + keyName + "\\" + valueName);
                            if ((GetRegistryDwordValue(regHive, keyName, valueName, true, ref returnResult) != ERROR_SUCCESS) || (returnResult < 0))
                            {
                                Log.Write(LogLevelEnum.Warning, "IKU-GSRDV05", "GetSafeRegistryDwordValue: Could not access the registry key in any 64-bit modes:" + root + "\\" + keyName + "\\" + valueName);
                                // -1 is the only failure result the caller sees. The registry
                                // error codes from GetRegistryDwordValue are logged but not
                                // returned.
                                return -1;
                            }
                        }
                        return returnResult;
                    }
                    // We're on a 32-bit machine and the forced access levels above were not able to get us anything
                    Log.Write(LogLevelEnum.Warning, "IKU-GSRDV06", "GetSafeRegistryDwordValue: Could not access the registry key (32-bit machine):" + root + "\\" + keyName + "\\" + valueName);
                    // Reached on a 32-bit machine after the first lookup gave a negative value. No
                    // explicit-view retry is made there.
                    return -1;
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "IKU-GSRDV7", "GetSafeRegistryDwordValue: Value returned = '" + returnResult.ToString() + "'");
                    return returnResult;
                }
            }
            catch (Exception)
            {
                Log.Write(LogLevelEnum.Warning, "IKU-GSRDV08", "GetSafeRegistryDwordValue: Exception occurred trying to access the following registry key (32-bit machine):" + root + "\\" + keyName + "\\" + valueName);
                // An exception here covers a missing key (the null cast), a value that is not a
                // DWORD, and access failures. On 64-bit machines the same two-view fallback as
                // above is tried; otherwise -1 is returned.
                if (Is64BitMachine())
                {
                    // Exception likely occurred because we ran into a "Shadowed Registry Key" when running on a 64-bit Windows system
                    // We need to resort to the API function calls to find the registry key.

                    returnResult = -1; // Re-init variable before trying again.
                    Log.Write(LogLevelEnum.Debug, "IKU-GSRDV09", "GetSafeRegistryDwordValue: Trying to get registry key in forced 32- and 64-bit modes");
                    if ((GetRegistryDwordValue(regHive, keyName, valueName, false, ref returnResult) != ERROR_SUCCESS) || (returnResult < 0))
                    {
                        returnResult = -1; // Re-init variable before trying again.
                        Log.Write(LogLevelEnum.Warning, "IKU-GSRDV10", "GetSafeRegistryDwordValue: Could not access the registry key in 32-bit mode:" + root + "\\" + keyName + "\\" + valueName);
                        if ((GetRegistryDwordValue(regHive, keyName, valueName, true, ref returnResult) != ERROR_SUCCESS) || (returnResult < 0))
                        {
                            Log.Write(LogLevelEnum.Warning, "IKU-GSRDV11", "GetSafeRegistryDwordValue: Could not access the registry key in any 64-bit modes:" + root + "\\" + keyName + "\\" + valueName);
                            return -1;
                        }
                    }
                    return returnResult;
                }
                return -1;
            }
        }

        /// <summary>
        /// Retrieves a list of the subkeys for the specified registry key.
        /// </summary>
        /// <param name="hive">Uint pointer to the registry hive to query.</param>
        /// <param name="keyName">String containing the path ot the registry key to access.</param>
        /// <param name="is64Bit">Boolean indicating if we need to access the 64-bit registry (true) or the 32-bit registry (false).</param>
        /// <param name="subkeys">Returns the list of subkeys as a List of strings.</param>
        public static Int32 GetRegistrySubKeys(UIntPtr hive, string keyName, bool is64Bit, out List<string> subkeys)
        {
            // A zero hive handle cannot be opened, so it is rejected before any native call. Note
            // that the exception reports the parameter name "hiveName".
            if (hive == UIntPtr.Zero)
            {
                throw new ArgumentNullException("hiveName");
            }

            if (String.IsNullOrEmpty(keyName))
            {
                throw new ArgumentNullException("keyName");
            }

            // The list is assigned before the try block so that every return path, including the
            // error paths, hands back a non-null list.
            subkeys = new List<string>(); // Initializes the string array
            UIntPtr hKey = UIntPtr.Zero;

            Log.Write(LogLevelEnum.Debug, "IKU-GRSK01", "GetRegistrySubKeys: Searching for key: " + keyName);
            Log.Write(LogLevelEnum.Debug, "IKU-GRSK02", "GetRegistrySubKeys: Is64bit = " + is64Bit.ToString());

            try
            {
                // We're going to try to get a handle into the specified registry key
                RegistryKeyAccess accessType = RegistryKeyAccess.EnumerateSubKeys;
                if (is64Bit)
                {
                    // Read the 64-bit part of the registry
                    Log.Write(LogLevelEnum.Debug, "IKU-GRSK3", "GetRegistrySubKeys: Access type is RegistryKeyAccess.EnumerateSubKeys | RegistryKeyAccess.KEY_WOW64_64KEY");
                    accessType = RegistryKeyAccess.EnumerateSubKeys | RegistryKeyAccess.KEY_WOW64_64KEY;
                }
                else
                {
                    // Read the 32-bit part of the registry, explicitly		
                    Log.Write(LogLevelEnum.Debug, "IKU-GRSK04", "GetRegistrySubKeys: Access type is RegistryKeyAccess.EnumerateSubKeys | RegistryKeyAccess.KEY_WOW64_32KEY");
                    accessType = RegistryKeyAccess.EnumerateSubKeys | RegistryKeyAccess.KEY_WOW64_32KEY;
                }

                int returnCode = RegOpenKeyEx(hive, keyName, 0, accessType, ref hKey);
                Log.Write(LogLevelEnum.Debug, "IKU-GRSK05", "GetRegistrySubKeys: RegOpenKeyEx Result code = " + returnCode.ToString());
                if (returnCode == ERROR_SUCCESS)
                {
                    if (hKey != UIntPtr.Zero)
                    {
                        // Success! Query the registry hive for subkeys under the target registry key
                        Log.Write(LogLevelEnum.Debug, "IKU-GRSK7", "GetRegistrySubKeys: Querying for subkeys");

                        // Windows has limits of 255 for subkey lengths
                        // The length can be at most the length of the subkey + 1 (for null character)
                        // or 0 if unable to read the subkey name.
                        Int32 currentIndex = 0;													// For accessing multiple subkeys under our target registry key, track which subkey we're currently looking at
                        StringBuilder subkeyName = new StringBuilder(255);						// Used to retrieve the subkey name
                        StringBuilder subkeyClass = new StringBuilder(255);
                        Int32 subkeyNameLength = 255;
                        Int32 subkeyClassLength = 260;
                        Int64 subkeyLastWriteTime;
                        string subkeyString = String.Empty;

                        // Index 0 is read first. An ERROR_SUCCESS here records that name and asks
                        // for index 1; the loop below then walks the remaining indices.
                        returnCode = RegEnumKeyEx(hKey, currentIndex, subkeyName, ref subkeyNameLength, 0, subkeyClass, ref subkeyClassLength, out subkeyLastWriteTime);
                        if (returnCode == ERROR_SUCCESS)
                        {
                            // Read the first subkey
                            Log.Write(LogLevelEnum.Debug, "IKU-GRSK08", "GetRegistrySubKeys: RegEnumKeyEx return code is ERROR_SUCCESS (" + returnCode.ToString() + ")");
                            Log.Write(LogLevelEnum.Debug, "IKU-GRSK09", "GetRegistrySubKeys: First subkey found.");
                            if (subkeyNameLength > 0)
                            {
                                subkeyString = subkeyName.ToString();
                                Log.Write(LogLevelEnum.Debug, "IKU-GRSK10", "GetRegistrySubKeys: Adding subkey to list : " + subkeyString);
                                subkeys.Add(subkeyString);
                                Log.Write(LogLevelEnum.Debug, "IKU-GRSK11", "GetRegistrySubKeys: Subkeys list contains " + subkeys.Count.ToString() + " values.");
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.Warning, "IKU-GRSK12", "GetRegistrySubKeys: ERROR - Subkey found but length returned was 0");
                            }
                            subkeyNameLength = 255;
                            subkeyClassLength = 260;
                            currentIndex++;
                            returnCode = RegEnumKeyEx(hKey, currentIndex, subkeyName, ref subkeyNameLength, 0, subkeyClass, ref subkeyClassLength, out subkeyLastWriteTime);
                        }
                        {
                            // The loop continues while calls return ERROR_SUCCESS or ERROR_MORE_DATA.
                            // Any other code ends it, including ERROR_NO_MORE_ITEMS.
                            while ((returnCode == ERROR_SUCCESS) || (returnCode == ERROR_MORE_DATA))
                            {
                                // Read the next subkey
                                Log.Write(LogLevelEnum.Debug, "IKU-GRSK13", "GetRegistrySubKeys: RegEnumKeyEx return code is " + returnCode.ToString());
                                Log.Write(LogLevelEnum.Debug, "IKU-GRSK14", "GetRegistrySubKeys: Current Index: " + currentIndex.ToString());
                                if (subkeyNameLength > 0)
                                {
                                    subkeyString = subkeyName.ToString();
                                    Log.Write(LogLevelEnum.Debug, "IKU-GRSK15", "GetRegistrySubKeys: Adding subkey to list : " + subkeyString);
                                    subkeys.Add(subkeyString);
                                    Log.Write(LogLevelEnum.Debug, "IKU-GRSK16", "GetRegistrySubKeys: Subkeys list contains " + subkeys.Count.ToString() + " values.");
                                }
                                else {
                                    Log.Write(LogLevelEnum.Warning, "IKU-GRSK17", "GetRegistrySubKeys: Subkey found but length returned was 0");
                                }
                                // The name and class lengths are in/out parameters that the call
                                // overwrites with the length it actually read. They are reset to
                                // the buffer sizes before every call; otherwise a short name or an
                                // empty class would shrink the buffer for the next subkey.
                                subkeyNameLength = 255;
                                subkeyClassLength = 260;
                                currentIndex++;

                                // When we call RegEnumKeyEx with a currentIndex that's out of bounds, we will receive an error return code.
                                // indicating that we've read all of the subkeys.
                                Log.Write(LogLevelEnum.Debug, "IKU-GRSK18", "GetRegistrySubKeys: Querying for additional subkeys");
                                returnCode = RegEnumKeyEx(hKey, currentIndex, subkeyName, ref subkeyNameLength, 0, subkeyClass, ref subkeyClassLength, out subkeyLastWriteTime);
                            }
                            if (returnCode == ERROR_NO_MORE_ITEMS)
                            {
                                Log.Write(LogLevelEnum.Warning, "IKU-GRSK19", "GetRegistrySubKeys: Return code was ERROR_NO_MORE_ITEMS (" + returnCode.ToString() + ")");
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.Warning, "IKU-GRSK20", "GetRegistrySubKeys: ERROR: Return code at end of loop = " + returnCode.ToString());
                            }
                        }
                        Log.Write(LogLevelEnum.Debug, "IKU-GRSK21", "GetRegistrySubKeys: Done reading subkeys");
                        // The single & evaluates both sides; subkeys is never null at this point,
                        // so the Count check alone decides the result.
                        if ((subkeys != null) & (subkeys.Count > 0))
                        {
                            Log.Write(LogLevelEnum.Debug, "IKU-GRSK22", "GetRegistrySubKeys: Final count of subkeys = " + subkeys.Count.ToString());
                            return ERROR_SUCCESS;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Warning, "IKU-GRSK23", "GetRegistrySubKeys: No subkeys found for the target registry key!");
                            return 1;
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Warning, "IKU-GRSK24", "GetRegistrySubKeys: ERROR - Handle to registry key is invalid!");
                        return 1;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning, "IKU-GRSK06", "GetRegistrySubKeys: Registry key not found!");
                    return returnCode; // Return the error code from opening the registry key
                }
            }
            catch (Exception _ex)
            {
                Log.Write(LogLevelEnum.Warning, "IKU-GRSK25", "GetRegistrySubKeys: Exception occurred trying to access the registry subkeys for: " + keyName);
                Log.Write(LogLevelEnum.Warning, "IKU-GRSK26", "GetRegistrySubKeys: Exception info: " + _ex.StackTrace + "\n" + _ex.InnerException);
                return 1;
            }
            finally
            {
                // All done...
                if (hKey != UIntPtr.Zero)
                {
                    // The finally block closes the handle on every path, including the early
                    // returns and the exception path, so each successful open is released exactly
                    // once.
                    RegCloseKey(hKey);
                }
            }
        }

        /// <summary>
        /// Writes stringResult only on success; on failure the caller's value is left as it was.
        /// Returns ERROR_SUCCESS, 1 for a zero handle or an exception, or the native error code.
        /// </summary>
        public static Int32 GetRegistryStringValue(UIntPtr hive, string keyName, string valueName, bool is64Bit, ref string stringResult)
        {
            UIntPtr hKey = UIntPtr.Zero;

            Log.Write(LogLevelEnum.Debug, "IKU-GRSV01", "GetRegistryStringValue: Searching for key: " + keyName);
            Log.Write(LogLevelEnum.Debug, "IKU-GRSV02", "GetRegistryStringValue: Is64bit = " + is64Bit.ToString());

            try
            {
                // We're going to try to get a handle into the specified registry key
                RegistryKeyAccess accessType = RegistryKeyAccess.QueryValue;
                if (is64Bit)
                {
                    // Read the 64-bit part of the registry	
                    Log.Write(LogLevelEnum.Debug, "IKU-GRSV3", "GetRegistryStringValue: Access type is RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_64KEY");
                    accessType = RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_64KEY;
                }
                else
                {
                    // Read the 32-bit part of the registry, explicitly		
                    Log.Write(LogLevelEnum.Debug, "IKU-GRSV04", "GetRegistryStringValue: Access type is RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_32KEY");
                    accessType = RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_32KEY;
                }
                int returnCode = RegOpenKeyEx(hive, keyName, 0, accessType, ref hKey);
                Log.Write(LogLevelEnum.Debug, "IKU-GRSV05", "GetRegistryStringValue: RegOpenKeyEx Result code = " + returnCode.ToString());
                // Code 2 is accepted alongside success, but the zero-handle check below still
                // returns 1 when the open produced no handle.
                if ((returnCode == ERROR_SUCCESS) || (returnCode == 2))
                {
                    // The registry key was found
                    if (hKey != UIntPtr.Zero)
                    {
                        // Success! Query the registry hive for the specified value.
                        Log.Write(LogLevelEnum.Debug, "IKU-GRSV7", "GetRegistryStringValue: Querying for value of '" + valueName + "'");

                        // Windows has limits of 255 bytes for Value Name lengths and 16 KB (32767 bytes) for values
                        StringBuilder keyValue = new StringBuilder(16383);	// For accessing the data saved in a registry key/value pair
                        // This is an in/out length for the native call, set here to match the
                        // StringBuilder capacity. The query writes the actual data length back
                        // into it.
                        Int32 valueDataLength = 16383;                      // The length can be at most the length of the string + 1 (for null character)
                                                                            // or 0 if unable to read the value.
                        RegistryKeyType regType = RegistryKeyType.String;

                        returnCode = RegQueryStringValueEx(hKey, valueName, System.IntPtr.Zero, ref regType, keyValue, ref valueDataLength);
                        if (returnCode != ERROR_SUCCESS)
                        {
                            Log.Write(LogLevelEnum.Warning, "IKU-GRSV08", "GetRegistryStringValue: ERROR - RegQueryValueEx return code was : " + returnCode.ToString());
                            return returnCode;
                        }
                        else
                        {
                            stringResult = keyValue.ToString();
                            Log.Write(LogLevelEnum.Debug, "IKU-GRSV09", "GetRegistryStringValue: Value found : '" + stringResult + "'");
                            return ERROR_SUCCESS;
                        }
                    }
                    else
                    {
                        // Registry key wasn't found
                        return 1;
                    }
                }
                else
                {
                    // Registry key wasn't found
                    Log.Write(LogLevelEnum.Warning, "IKU-GRSV06", "GetRegistryStringValue: Registry key not found!");
                    return returnCode;
                }
            }
            catch (Exception _ex)
            {
                Log.Write(LogLevelEnum.Warning, "IKU-GRSV10", "GetRegistryStringValue: Exception occurred trying to access the registry key: " + keyName + "\\" + valueName);
                Log.Write(LogLevelEnum.Warning, "IKU-GRSV11", "GetRegistryStringValue: Exception info: " + _ex.StackTrace + "\n" + _ex.InnerException);
                return 1;
            }
            finally
            {
                // All done...
                if (hKey != UIntPtr.Zero)
                {
                    RegCloseKey(hKey);
                }
            }
        }

        /// <summary>
        /// Writes dwordResult only on success, so callers pre-set it to -1 to detect a miss. The
        /// return codes follow the same scheme as GetRegistryStringValue.
        /// </summary>
        public static Int32 GetRegistryDwordValue(UIntPtr hive, string keyName, string valueName, bool is64Bit, ref Int32 dwordResult)
        {
            UIntPtr hKey = UIntPtr.Zero;

            Log.Write(LogLevelEnum.Debug, "IKU-GRDV01", "GetRegistryDwordValue: Searching for key: " + keyName);
            Log.Write(LogLevelEnum.Debug, "IKU-GRDV02", "GetRegistryDwordValue: Is64bit = " + is64Bit.ToString());

            try
            {
                // We're going to try to get a handle into the specified registry key
                RegistryKeyAccess accessType = RegistryKeyAccess.QueryValue;
                if (is64Bit)
                {
                    // Read the 64-bit part of the registry	
                    Log.Write(LogLevelEnum.Debug, "IKU-GRDV3", "GetRegistryDwordValue: Access type is RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_64KEY");
                    accessType = RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_64KEY;
                }
                else
                {
                    // Read the 32-bit part of the registry, explicitly		
                    Log.Write(LogLevelEnum.Debug, "IKU-GRDV04", "GetRegistryDwordValue: Access type is RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_32KEY");
                    accessType = RegistryKeyAccess.QueryValue | RegistryKeyAccess.KEY_WOW64_32KEY;
                }
                int returnCode = RegOpenKeyEx(hive, keyName, 0, accessType, ref hKey);
                Log.Write(LogLevelEnum.Debug, "IKU-GRDV05", "GetRegistryDwordValue: RegOpenKeyEx Result code = " + returnCode.ToString());
                if ((returnCode == ERROR_SUCCESS) || (returnCode == 2))
                {
                    // The registry key was found
                    if (hKey != UIntPtr.Zero)
                    {
                        // Success! Query the registry hive for the specified value.
                        Log.Write(LogLevelEnum.Debug, "IKU-GRDV7", "GetRegistryDwordValue: Querying for value of '" + valueName + "'");

                        uint keyValue = 0x0000;                     // uint == DWORD == 32-bit unsigned integer (0 to 4,294,967,295)
                        Int32 valueDataLength = 4;
                        RegistryKeyType regType = RegistryKeyType.String;

                        returnCode = RegQueryDwordValueEx(hKey, valueName, System.IntPtr.Zero, ref regType, ref keyValue, ref valueDataLength);
                        if (returnCode != ERROR_SUCCESS)
                        {
                            Log.Write(LogLevelEnum.Warning, "IKU-GRDV08", "GetRegistryDwordValue: ERROR - RegQueryValueEx return code was : " + returnCode.ToString());
                            return returnCode;
                        }
                        else
                        {
                            // Casting the unsigned DWORD to Int32 turns values of 0x80000000 and
                            // above into negative numbers. For example, 4,294,967,295 becomes -1,
                            // which GetSafeRegistryDwordValue then treats as a miss.
                            dwordResult = (Int32)keyValue;
                            Log.Write(LogLevelEnum.Debug, "IKU-GRDV09", "GetRegistryDwordValue: Value found : '" + dwordResult.ToString() + "'");
                            return ERROR_SUCCESS;
                        }
                    }
                    else
                    {
                        // Registry key wasn't found
                        return 1;
                    }
                }
                else
                {
                    // Registry key wasn't found
                    Log.Write(LogLevelEnum.Warning, "IKU-GRDV06", "GetRegistryDwordValue: Registry key not found!");
                    return returnCode;
                }
            }
            catch (Exception _ex)
            {
                Log.Write(LogLevelEnum.Warning, "IKU-GRDV10", "GetRegistryDwordValue: Exception occurred trying to access the registry key: " + keyName + "\\" + valueName);
                Log.Write(LogLevelEnum.Warning, "IKU-GRDV11", "GetRegistryDwordValue: Exception info: " + _ex.StackTrace + "\n" + _ex.InnerException);
                return 1;
            }
            finally
            {
                // All done...
                if (hKey != UIntPtr.Zero)
                {
                    RegCloseKey(hKey);
                }
            }
        }

        public static string LastError
        {
            get
            {
                Log.Write(LogLevelEnum.Debug, "IKU-LE1", "Driver Import LastError code: " + DriverImportStatusCode.ToString());

                // Status 0, an unsupported driver, and an invalid driver all produce an empty
                // message. Only a network-share failure gets a specific text; every other code
                // gets the generic import failure text.
                switch (DriverImportStatusCode)
                {
                    case 0:
                    case (long)ErrorCodeMapping.UnsupportedDriver:
                    case (long)ErrorCodeMapping.InvalidDriver:
                        return string.Empty;
                    case (long)ErrorCodeMapping.CannotAccessNetworkshare:
                        return "The SMS Provider cannot access the network share.";
                    default:
                        return "Failed to import the driver";
                }
            }
        }

        public static IResultObject CreateTaskSequence(WqlConnectionManager connection)
        {
            try
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }

                // Create the new instance of the Task Sequence class
                IResultObject newTaskSequence = connection.CreateInstance("SMS_TaskSequence");

                if (newTaskSequence == null || string.Compare(newTaskSequence.ObjectClass, "SMS_TaskSequence", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new Exception(Resources.Exception_CreatingSMS_TaskSequence_Instance);
                }

                return newTaskSequence;
            }
            catch (Exception ex)
            {
                // Only the inner exception is kept, so the ArgumentNullException for a null
                // connection and the resource-message exception above both lose their own details
                // here.
                throw new Exception(Resources.Exception_CreatingSMS_TaskSequence_Instance, ex.InnerException);
            }
        }

        /// <summary>
        /// Connects to the provided SCCM Primary Site and loads all of the steps
        /// of a task sequence from the provided XML data.
        /// </summary>
        /// <param name="connection">The connection manager for an existing connection to the Primary Site</param>
        /// <param name="xmlImport">The XML data object containing the TS steps and structure.</param>
        public static IResultObject CreateTaskSequenceFromXml(WqlConnectionManager connection, XmlDocument xmlImport)
        {
            try
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }

                if (xmlImport == null)
                {
                    throw new ArgumentNullException("xmlImport");
                }

                // Grab the sequence node which is what SMS_TaskSequence expects.
                XmlNode sequenceNode = GetXmlNode(xmlImport, "//sequence");
                if (sequenceNode == null)
                {
                    MessageBox.Show(Resources.Error_TaskSequenceXmlInvalid);
                    Log.Write(LogLevelEnum.Warning, "IKU-CTSFX01", Resources.Error_TaskSequenceXmlInvalid);
                    return null;
                }

                string sequenceData = sequenceNode.OuterXml;

                if (string.IsNullOrEmpty(sequenceData))
                {
                    MessageBox.Show(Resources.Error_FailedToImportTaskSequenceXml);
                    Log.Write(LogLevelEnum.Warning, "IKU-CTSFX02", Resources.Error_FailedToImportTaskSequenceXml);
                    return null;
                }

                // Build the new instance of the Task Sequence class
                IResultObject newTaskSequence = null;

                Dictionary<string, object> inParams = new Dictionary<string, object>();
                inParams.Add("Xml", sequenceData);

                IResultObject outParams = connection.ExecuteMethod("SMS_TaskSequence", "LoadFromXml", inParams);
                // ExecuteMethod returns its output as a __PARAMETERS object. Any other class, or a
                // null result, is treated as a failed import.
                if (outParams == null || string.Compare(outParams.ObjectClass, "__PARAMETERS", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    MessageBox.Show(Resources.Error_FailedToImportTaskSequenceXml);
                    Log.Write(LogLevelEnum.Warning, "IKU-CTSFX03", Resources.Error_FailedToImportTaskSequenceXml);
                    return null;
                }

                // ReturnValue holds the embedded SMS_TaskSequence built by the provider. This
                // method does not save it; it is returned so the caller can place it in a package.
                newTaskSequence = outParams.GetSingleItem("ReturnValue");
                if (newTaskSequence == null || string.Compare(newTaskSequence.ObjectClass, "SMS_TaskSequence", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    MessageBox.Show(Resources.Error_FailedToImportTaskSequenceXml);
                    Log.Write(LogLevelEnum.Warning, "IKU-CTSFX04", Resources.Error_FailedToImportTaskSequenceXml);
                    return null;
                }
                
                return newTaskSequence;
            }
            catch(Exception ex)
            {
                MessageBox.Show(Resources.Error_FailedToImportTaskSequenceXml);
                Log.Write(LogLevelEnum.Warning, ex, "IKU-CTSFX05");
                return null;
            }
        }

        /// <summary>
        /// Creates and returns a new instance of TaskSequencePackage object
        /// </summary>
        public static IResultObject CreateTaskSequencePackage(WqlConnectionManager connection)
        {
            try
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }

                // Create the new instance of the Task Sequence class
                IResultObject newTaskSequencePackage = connection.CreateInstance("SMS_TaskSequencePackage");
                // When the instance cannot be created, this method shows a message box and returns
                // null rather than throwing. Only SmsException is caught; any other exception,
                // including the null-connection one, propagates to the caller.
                if (newTaskSequencePackage == null || string.Compare(newTaskSequencePackage.ObjectClass, "SMS_TaskSequencePackage", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    MessageBox.Show("CreateTaskSequencePackage: Unable to create an instance of SMS_TaskSequencePackage.");
                    return null;
                }

                var packageName = "New task sequence package";
                // A fixed placeholder name is set so that the unsaved package already has a Name;
                // callers can overwrite it before saving.
                newTaskSequencePackage["Name"].StringValue = packageName;
                return newTaskSequencePackage;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Warning, "IKU-CTSP01", "Failed to create Task Sequence: " + ex.Message);
                Log.Write(LogLevelEnum.Warning, ex, "IKU-CTSP01");
                return null;
            }

        }

        public static IResultObject AddTaskSequenceToPackage(WqlConnectionManager connection, IResultObject taskSequencePackage, IResultObject taskSequence)
        {
            try
            {
                Dictionary<string, object> inParams1 = new Dictionary<string, object>();
                inParams1.Add("TaskSequence", taskSequence);
                inParams1.Add("TaskSequencePackage", taskSequencePackage);
                // SetSequence stores the sequence inside the package on the server and saves it.
                // The result is read back from the returned path rather than from the passed-in
                // package object.
                var outParams1 = connection.ExecuteMethod("SMS_TaskSequencePackage", "SetSequence", inParams1);
                // The task sequence object is disposed whatever SetSequence returned, so the
                // caller must not use it after this call. This happens only if ExecuteMethod does
                // not throw.
                taskSequence.Dispose();
                
                // A nonzero ReturnValue means SetSequence failed even though a result object came
                // back.
                if (outParams1 == null || outParams1["ReturnValue"].IntegerValue != 0)
                {
                    MessageBox.Show("CreateTaskSequencePackage: Setting the sequence in the package returned null.");
                    return null;
                }

                string savedTaskSequencePackagePath = string.Empty;
                if (outParams1["SavedTaskSequencePackagePath"].ObjectValue != null)
                {
                    savedTaskSequencePackagePath = outParams1["SavedTaskSequencePackagePath"].StringValue;
                }
                
                if (string.IsNullOrEmpty(savedTaskSequencePackagePath))
                {
                    MessageBox.Show("CreateTaskSequencePackage: Setting the sequence in the package returned null.");
                    return null;
                }

                // The saved instance is fetched fresh from the server so that it carries the
                // properties the provider assigned on save. Any mismatch in class is reported only
                // by the null return.
                var savedTaskSequencePackage = connection.GetInstance(savedTaskSequencePackagePath);
                if (savedTaskSequencePackage == null || string.Compare(savedTaskSequencePackage.ObjectClass, "SMS_TaskSequencePackage", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return null;
                }
                
                return savedTaskSequencePackage;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, ex, "IKU-ATSTP01");
                return null;
            }
        }

    }
}
