using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Torritix.CommonFramework.Registry
{
    /// <summary>
    /// Class provides functions for system registry and application registry entries read/write and existence check
    /// </summary>
    public class SystemRegistry
    {
         /// <summary>
         /// When the default constructor is used this stays at its default value,
         /// RegistryView.Default.
         /// </summary>
         private RegistryView _view;
        /// <summary>
        /// Constructor that uses the default registry view
        /// </summary>
         public SystemRegistry()
         {
         }
        /// <summary>
        /// This constructor is provided to allow the accessing of the 32 bit registry when running on a 64 bit operationg system
        /// </summary>
        /// <param name="view">Values of RegistryView.Registry32 or RegistryView.Registry64</param>
         public SystemRegistry(RegistryView view)
         {
             _view = view;

         }
         /// <summary>
         /// Gets a value from the registry
         /// </summary>
         /// <returns>retIfNotFound if no registry value is found.</returns>
         /// <param name="pathWithVal">Full location of registry data with divider '\'</param>
         /// <param name="retIfNotFound">Value returned when the registry value is not found</param>
         /// <remarks>
         /// pathWithVal does not need to end with a key value.
         /// pathWithVal should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public System.Object GetRegValue(string pathWithVal, Object retIfNotFound)
         {
             // The last segment is taken as the value name; a path made of just a hive reads the
             // root's default value.
             RegistryLocation regLoc = ParseRegPath(pathWithVal, true);
             Object retVal = null;
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     retVal = root.GetValue(regLoc.Value, null);
                 }
                 else
                 {
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                     {
                         if (key != null)
                             retVal = key.GetValue(regLoc.Value, null);
                     }
                 }
             }
             // A stored value is returned as is; only a missing value becomes retIfNotFound.
             if (retVal == null) { return retIfNotFound; } else { return retVal; }
         }
         /// <summary>
         /// Gets a value from the registry
         /// </summary>
         /// <returns>String.Empty if no registry value is found.</returns>
         /// <param name="pathWithVal">Full location of registry data with divider '\'</param>
         /// <remarks>
         /// pathWithVal does not need to end with a key value.
         /// pathWithVal should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public System.Object GetRegValue(string pathWithVal)
         {
             return GetRegValue(pathWithVal, String.Empty);
         }
         /// <summary>
         /// Gets registry key value
         /// </summary>
         /// <returns>Object representing the value the requested registry value</returns>
         /// <param name="keyPath">Full location of registry key path with divider '\'</param>
         /// <param name="value">The registry entry for which the value is to be obtained</param>
         /// <param name="retIfNotFound">Value returned when the registry value is not found</param>
         /// <remarks>
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public System.Object GetRegValue(string keyPath, string value, Object retIfNotFound)
         {
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             Object retVal = null;
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     retVal = root.GetValue(value, null);
                 }
                 else
                 {
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                     {
                         if (key != null)
                             retVal = key.GetValue(value, null);
                     }
                 }
             }
             if (retVal == null) { return retIfNotFound; } else { return retVal; }
         }
         /// <summary>
         /// Creates a new registry entry on the system registry
         /// </summary>
         /// <param name="pathWithVal">Full location of registry data with divider '\'</param>
         /// <param name="data">Data to write</param>
         /// <param name="dataType">Data type of the value to be written</param>
         /// <remarks>
         /// If the subkey does not exist, it is created.
         /// pathWithVal does not need to end with a key value.
         /// pathWithVal should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public void SetRegValue(string pathWithVal, Object data, RegistryValueKind dataType)
         {
             // This overload parses the last path segment as the value name, unlike the keyPath
             // overloads.
             RegistryLocation regLoc = ParseRegPath(pathWithVal);
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 // If the key value is null then just write the value at
                 // the root if not then write the value at the key
                 if (regLoc.Key == null)
                 {
                     root.SetValue(regLoc.Value, data, dataType);
                 }
                 else
                 {
                     //If the key does not exist then create the key and then create the value for it.
                     if (RegKeyExists(regLoc))
                     {
                         using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                         {
                             key.SetValue(regLoc.Value, data, dataType);
                         }
                     }
                     else
                     {
                         using (RegistryKey key = this.CreateRegKey(regLoc))
                         {
                             key.SetValue(regLoc.Value, data, dataType);
                         }
                     }
                 }
             }
         }
         /// <summary>
         /// Creates new registry entry on the requested location of the registry tree system
         /// </summary>
         /// <param name="pathWithVal">Full location of registry data with divider '\'</param>
         /// <param name="data">Datapack data to write</param>
         /// <remarks>
         ///     pathWithVal does not need to end with a key value.
         ///     pathWithVal should start with the full path to the registry item being referenced:
         ///         Example = "hkcu\\Software\\torritix\\"
         ///</remarks>
         public void SetRegValue(string pathWithVal, Object data)
         {
             // By default set the value type to a string
             SetRegValue(pathWithVal, data, RegistryValueKind.String);
         }
         /// <summary>
         /// Sets a value in the registry.
         /// </summary>
         /// <param name="keyPath">Full location of registry key with divider '\'</param>
         /// <param name="value">Name of the registry entry to write</param>
         /// <param name="data">Datapack data to write</param>
         /// <param name="dataType">Data type of the value to be written</param>
         /// <remarks>
         /// If the subkey does not exist, it is created.
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public void SetRegValue(string keyPath, string value, Object data, RegistryValueKind dataType)
         {
             // The whole keyPath is the key here, and the value name comes separately.
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 // If the key value is null then just write the value at
                 // the root if not then write the value at the key
                 if (regLoc.Key == null)
                 {
                     root.SetValue(value, data, dataType);
                 }
                 else
                 {
                     //If the key does not exist then create the key and then create the value for it.
                     if (RegKeyExists(regLoc))
                     {
                         using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                         {
                             key.SetValue(value, data, dataType);
                         }
                     }
                     else
                     {
                         using (RegistryKey key = this.CreateRegKey(regLoc))
                         {
                             key.SetValue(value, data, dataType);
                         }
                     }
                 }
             }
         }
         /// <summary>
         /// Writes a new registry key to the system
         /// </summary>
         /// <param name="keyPath">Full path to the registry key to be added.</param>
         /// <remarks>
         /// If the requested key exist in the registry, this method does nothing,
         /// otherwise it creates a new key using the string provided.
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix"
         /// </remarks>
         public void CreateRegKey(string keyPath)
         {
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             // The returned key handle must be disposed here, because CreateSubKey opens it.
             RegistryKey key = CreateRegKey(regLoc);
             if (key!=null)
                key.Dispose();
         }
         /// <summary>
         /// This function creates a new registry key entry in the registry database.
         /// </summary>
         /// <param name="regLoc">The location of the new registry key. </param>
         /// <remarks>Sometimes, we need to create a registry tree for applcation which
         /// doesn't exist. This function creates complete tree if any level in between
         /// doesn't exist.
         /// </remarks>
         private RegistryKey CreateRegKey(RegistryLocation regLoc)
         {
             // Disposing root does not close the returned subkey, which the caller owns.
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 return root.CreateSubKey(regLoc.Key);
             }
         }
         /// <summary>
         /// Deletes a requested key and all of its children on the registry
         /// </summary>
         ///<remarks>
         /// If the key does not exist in the system registry, then do nothing.
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix"
         /// </remarks>
         public void DeleteRegKey(String keyPath)
         {
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             // Only a key with a subkey path is deleted; a bare hive exists, and DeleteSubKeyTree
             // would then get a null key name.
             if (!RegKeyExists(keyPath))
                 return;
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 root.DeleteSubKeyTree(regLoc.Key);
             }
         }
         /// <summary>
         /// Deletes a requested registry value from the registry sytem
         /// </summary>
         ///<remarks>
         /// If the key does not exist in the system registry, then do nothing.
         /// pathWithVal does not need to end with a key value.
         /// pathWithVal should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         public void DeleteRegValue(string pathWithVal)
         {
             RegistryLocation regLoc = ParseRegPath(pathWithVal);
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     // A bare "hive\\name" deletes at the root, and that call throws if the value
                     // is missing, unlike the subkey branch.
                     root.DeleteValue(regLoc.Value);
                 }
                 else
                 {
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                     {
                         if (key != null && key.GetValue(regLoc.Value, null) != null)
                             key.DeleteValue(regLoc.Value);
                     }
                 }
             }
         }
         /// <summary>
         /// Retrieves a list of registry keys from the system registry
         /// </summary>
         /// <param name="keyPath">Full location of registry key with divider '\'</param>
         /// <remarks>
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         /// <returns>List containg the list of subkeys</returns>
         public List<string> GetRegSubKeys(string keyPath)
         {
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     return new List<string>(root.GetSubKeyNames());
                 }
                 else
                 {
                     // Opening read-only lets callers without write access list
                     // subkeys.
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                     {
                         if (key == null)
                             throw new SystemException("Registry Key Path Invalid");
                         return new List<string>(key.GetSubKeyNames());
                     }
                 }
             }
         }
         
         /// <summary>
         /// Retrieves a list of registry keys in path provided
         /// </summary>
         /// <param name="keyPath">Full location of registry key with divider '\'</param>
         /// <remarks>
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix\\"
         /// </remarks>
         /// <returns>List containg the list of Values</returns>
         public List<string> GetRegKeyValues(string keyPath)
         {
            
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     return new List<string>(root.GetValueNames());
                 }
                 else
                 {
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                     {
                         if (key == null)
                             throw new SystemException("Registry Key Path Invalid");
                         return new List<string>(key.GetValueNames());
                     }
                 }
             }
         }
        /// <summary>
        /// Gets the type of the data associated with the requested value name
        /// </summary>
        /// <param name="pathWithVal">Path to value in registry database</param>
        /// <returns>type of the value</returns>
        public RegistryValueKind GetRegValueType(string pathWithVal)
        {
            RegistryLocation regLoc = ParseRegPath(pathWithVal);
            return GetRegValueType(regLoc);
        }
        /// <summary>
        /// Gets the type of the data associated with the requested value name
        /// </summary>
        /// <param name="keyPath">The path to the key value in the registry database</param>
        /// <param name="value">The name of the value for which the type is to be retrieved</param>
        public RegistryValueKind GetRegValueType(string keyPath, string value)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            regLoc.Value = value;
            return GetRegValueType(regLoc);
        }

        /// <summary>
        /// Gets the type of the data associated with the requested value name
        /// </summary>
        /// <param name="regLoc">Complete loction object </param>
        private RegistryValueKind GetRegValueType(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            {
                if (regLoc.Key == null)
                {
                    return root.GetValueKind(regLoc.Value);
                }
                else
                {
                    // A missing key gives null here, which is reported as an invalid
                    // key path.
                    using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    {
                        if (key == null)
                            throw new SystemException("Registry Key Path Invalid");
                        return key.GetValueKind(regLoc.Value);
                    }
                }
            }
        }//GetRegValueType
         /// <summary>
         /// Detects the presence of a registry key
         /// </summary>
         /// <param name="keyPath">Full path to the registry key to be verified.</param>
         /// <remarks>
         /// Detects the presence of a registry key
         /// If the key does not exist in the registry, this function returns false
         /// keyPath should start with the full path to the registry item being referenced:
         /// Example = "hkcu\\Software\\torritix"
         /// </remarks>
         /// <returns>True if the key exists, otherwise false.</returns>
         public bool RegKeyExists(string keyPath)
         {
             RegistryLocation regLoc = ParseRegPath(keyPath, false);
             return RegKeyExists(regLoc);
         }
         /// <summary>
         /// Checks existence of registry location
         /// </summary>
         /// <param name="regLoc">Containg regisatry key related information</param>
         /// <returns>True if key exists else false</returns>
         private bool RegKeyExists(RegistryLocation regLoc)
         {
             using (RegistryKey root = GetRootKey(regLoc.Hive))
             {
                 if (regLoc.Key == null)
                 {
                     // OpenBaseKey returns a key, so for a bare hive this is always true.
                     return (root != null);
                 }
                 else
                 {
                     using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                         return (key != null);
                 }
             }

         }
         // returns an open handle to a RegistryKey for the given hive
         private RegistryKey GetRootKey(RegistryHive hive)
         {
             return RegistryKey.OpenBaseKey(hive, this._view);
         }
         /// <summary>
         /// Breaks a path, in the form "\hive\dir1\..\name", into its component parts
         /// </summary>
         /// <param name="path">String containing the registry path</param>
         /// <returns>An instance of the RegistryLocation struct containing the
         /// path's hive, parent key, value name, and value path</returns>
         /// <remarks>
         /// This function assumes that the last part of the path contains
         /// the registry value we're interested in
         /// </remarks>
         private RegistryLocation ParseRegPath(string path)
         {
             return ParseRegPath(path, true);
         }
         /// <summary>
         /// Breaks a path, in the form "\hive\dir1\..\name", into its component parts
         /// </summary>
         /// <param name="path">String containing the registry path</param>
         /// <param name="pathIncludesValue">Specifies whether or not the last part of the path
         /// refers to a registry value (true) or a key (false)</param>
         /// <returns>An instance of the RegistryLocation struct containing the
         /// path's hive, parent key, value name, and value path</returns>
         internal RegistryLocation ParseRegPath(string path, bool pathIncludesValue)
         {
             // A null path throws NullReferenceException from Trim before the ArgumentException
             // check.
             path = path.Trim();
             if (string.IsNullOrEmpty(path) || path == "/" || path == "\\")
                 throw new ArgumentException("Undefined Registry Path.", "path");

             char[] pathDelim = new char[] { '\\' };

             // Forward slashes are accepted as separators; leading and trailing separators are
             // removed before splitting.
             path = path.Replace('/', '\\');
             path = path.TrimStart(pathDelim);
             path = path.TrimEnd(pathDelim);

             string[] pathArr = path.Split(pathDelim);
             int maxIndex = pathArr.GetUpperBound(0);

             RegistryLocation loc = new RegistryLocation();
             TranslateHive(pathArr[0], ref loc);
             // Substrings are measured from the hive token's length, which works because leading
             // separators were trimmed.
             int hiveLen = pathArr[0].Length;

             if (pathIncludesValue)
             {
                 if (maxIndex > 1)
                 {
                     loc.Value = pathArr[maxIndex];
                     // For "HKLM\\A\\B\\V": hiveLen 4, length 13, value "V", key = Substring(5,
                     // 13-4-1-2=6) = "A\\B".
                     loc.Key = path.Substring(hiveLen + 1, path.Length - hiveLen - loc.Value.Length - 2);

                 }
                 else if (maxIndex > 0)
                 {
                     // "HKLM\\V" sets only Value; Key stays null and means the root.
                     loc.Value = pathArr[maxIndex];
                 }
             }
             else
             {
                 // makes an assumption that we're dealing with a key, not a value
                 if (maxIndex > 0)
                 {
                     loc.Value = string.Empty;
                     // "HKLM\\A\\B" gives key "A\\B", everything after the hive and its separator.
                     loc.Key = path.Substring(hiveLen + 1, path.Length - hiveLen - 1);
                 }
             }

             return loc;
         }
         private void TranslateHive(string name, ref RegistryLocation loc)
         {
             // Matching ignores case (ToUpper is culture-sensitive) and accepts both the full and
             // the short hive names; anything else throws.
             switch (name.ToUpper())
             {
                 case "HKEY_LOCAL_MACHINE":
                 case "HKLM":
                     loc.Root = "HKEY_LOCAL_MACHINE";
                     loc.Hive = RegistryHive.LocalMachine;
                     break;
                 case "HKEY_CLASSES_ROOT":
                 case "HKCR":
                     loc.Root = "HKEY_CLASSES_ROOT";
                     loc.Hive = RegistryHive.ClassesRoot;
                     break;
                 case "HKEY_CURRENT_USER":
                 case "HKCU":
                     loc.Root = "HKEY_CURRENT_USER";
                     loc.Hive = RegistryHive.CurrentUser;
                     break;
                 case "HKEY_CURRENT_CONFIG":
                 case "HKCC":
                     loc.Root = "HKEY_CURRENT_CONFIG";
                     loc.Hive = RegistryHive.CurrentConfig;
                     break;
                 case "HKEY_USERS":
                 case "HKU":
                     loc.Root = "HKEY_USERS";
                     loc.Hive = RegistryHive.Users;
                     break;
                 case "HKEY_PERFORMANCE_DATA":
                 case "HKPD":
                     loc.Root = "HKEY_PERFORMANCE_DATA";
                     loc.Hive = RegistryHive.PerformanceData;
                     break;
                 default:
                     throw new ArgumentException("Unrecognized Registry Hive Identifier");
             }
         }
    }
}
