using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace Torritix.CommonFramework.Registry
{
    /* If no Reg View is specified, it will use the default view of the Hive Accessed.
     * 
     * Note:
     * Reading and Writing to Loaction specific 32 bit can ONLY be ran as a 32 bit process.
     * Reading and Writing to Loaction specific 64 bit can ONLY be ran as a 64 bit process.
     * 
     * Reading and Writing to Location specific view may not be possible via a PowerShell Script
     * because PowerShell 64 bit does not start in the same location as PowerShell 32 bit (quirk).
     */
    public class SystemRegistry
    {

        /// <summary>
        /// Left at RegistryView.Default by the parameterless constructor, so each hive opens in its
        /// own default view.
        /// </summary>
        private RegistryView _view;

        public SystemRegistry()
        {
        }

        public SystemRegistry(RegistryView view)
        {
            this._view = view;
        }

        /// <summary>
        /// Reads a value from a single path whose last segment is the value name. A missing key or
        /// value returns retIfNotFound.
        /// </summary>
        public Object GetRegValue(string pathWithVal, Object retIfNotFound)
        {
            Object retValue = null;
            // For example, "HKLM\Software\Foo\Bar" parses to hive LocalMachine, key "Software\Foo"
            // and value "Bar".
            RegistryLocation regLoc = ParseRegPath(pathWithVal);
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            if (string.IsNullOrEmpty(regLoc.Key))
            {
                retValue = root.GetValue(regLoc.Value, null);
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                if (key != null)
                {
                    retValue = key.GetValue(regLoc.Value);
                }

            }

            // A null here covers both a missing key and a missing value, so the two cannot be told
            // apart.
            if (retValue is null)
            {
                return retIfNotFound;
            }
            else
            {
                return retValue;
            }
        }

        /// <summary>
        /// Missing values come back as String.Empty, not null.
        /// </summary>
        public Object GetRegValue(string pathWithVal)
        {
            return GetRegValue(pathWithVal, String.Empty);
        }

        /// <summary>
        /// Retrieves Data from a Registry Key
        /// </summary>
        /// <param name="keyPath">Path to Registry Key</param>
        /// <param name="value">Value(s) Within Registry Key</param>
        /// <param name="retIfNotFound">Value to Return if Value Can Not Be Found</param>
        /// <returns>Value of Registry Value</returns>
        public Object GetRegValue(string keyPath, string value, Object retIfNotFound)
        {
            Object retValue = null;
            RegistryLocation regLoc = ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                retValue = root.GetValue(value, null);
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    if (key != null)
                {
                    retValue = key.GetValue(value);
                }

            }

            if (retValue is null)
            {
                return retIfNotFound;
            }
            else
            {
                return retValue;
            }
        }

        /// <summary>
        /// Set Value in a Given Key
        /// </summary>
        /// <param name="pathWithVal">Path to Registry Value</param>
        /// <param name="data">Value to Set</param>
        /// <param name="dataType">Type of Value to Set</param>
        public void SetRegValue(string pathWithVal, Object data, RegistryValueKind dataType)
        {
            RegistryLocation regLoc = ParseRegPath(pathWithVal);
            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                root.SetValue(regLoc.Value, data, dataType);
            }
            else
            {
                // OpenSubKey returns null for a missing key, so existence is checked before
                // opening it for writing.
                if (RegKeyExists(regLoc))
                {
                    using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                    key.SetValue(regLoc.Value, data, dataType);

                }
                else
                {
                    // CreateSubKey returns its own handle, so it is still usable after the root is
                    // disposed.
                    using (RegistryKey key = CreateRegKey(regLoc))
                    key.SetValue(regLoc.Value, data, dataType);
                }
            }
        }

        /// <summary>
        /// Set Value in a Given Key
        /// <para>Will Assume Value is a String</para>
        /// </summary>
        /// <param name="pathWithVal">Path to Registry Value</param>
        /// <param name="data">Value to Set</param>
        public void SetRegValue(string pathWithVal, Object data)
        {
            this.SetRegValue(pathWithVal, data, RegistryValueKind.String);
        }
        
        /// <summary>
        /// Set Value in a Given Key
        /// </summary>
        /// <param name="keyPath">Path to Registry Value</param>
        /// <param name="value">Single Value or Multi Values in a Given Key</param>
        /// <param name="data">Value to Set</param>
        /// <param name="dataType">Type of Value to Set</param>
        public void SetRegValue(string keyPath, string value, Object data, RegistryValueKind dataType)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                root.SetValue(value, data, dataType);
            }
            else
            {
                if (RegKeyExists(regLoc))
                {
                    using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                        key.SetValue(value, data, dataType);

                }
                else
                {
                    using (RegistryKey key = CreateRegKey(regLoc))
                        key.SetValue(value, data, dataType);
                    
                }
            }
        }

        /// <summary>
        /// Create Registry Key in a Given Location (Ex. HKEY_LOCAL_CURRENT_USER/Software/Microsoft)
        /// </summary>
        /// <param name="keyPath">Path to Registry Key</param>
        public void CreateRegKey(string keyPath)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            RegistryKey key = CreateRegKey(regLoc);
            if (!(key is null)) { key.Dispose(); }
        }

        private RegistryKey CreateRegKey(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            return root.CreateSubKey(regLoc.Key);
            
        }

        /// <summary>
        /// Silently returns when the key is absent and deletes the whole subtree otherwise.
        /// </summary>
        public void DeleteRegKey(string keyPath)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            
            if (!RegKeyExists(keyPath)) { return; }

            using (RegistryKey root = GetRootKey(regLoc.Hive))
            root.DeleteSubKeyTree(regLoc.Key);            
        }

        /// <summary>
        /// Under a subkey, a missing key or value is a no-op. The hive-root branch has no such
        /// check.
        /// </summary>
        public void DeleteRegValue(string pathWithVal)
        {
            RegistryLocation regLoc = ParseRegPath(pathWithVal);
            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                root.DeleteValue(regLoc.Value);
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, true))
                    if (key != null && key.GetValue(regLoc.Value, null) != null)
                {
                    key.DeleteValue(regLoc.Value);
                }

            }
        }

        /// <summary>
        /// Returns a List of SubKeys (Paths) in a Key
        /// </summary>
        /// <param name="keyPath">Path to Registry Key</param>
        /// <returns>List<String> of SubKey Paths</returns>
        /// <exception cref="System.SystemException" />
        public List<String> GetRegSubKeys(string keyPath)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                return new List<string>(root.GetSubKeyNames());
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                {
                    if (key is null) { throw new SystemException("Registry Key Path Invalid"); }
                    return new List<string>(key.GetSubKeyNames());
                }
            }
        }

        /// <summary>
        /// Returns a List of SubValue Names in a Key
        /// </summary>
        /// <param name="keyPath">Path to Registry Key</param>
        /// <returns>List<String> of SubValue Names</returns>
        /// /// <exception cref="System.SystemException" />
        public List<String> GetRegKeyValues(string keyPath)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                return new List<string>(root.GetValueNames());
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                {
                    if (key is null) { throw new SystemException("Registry Key Path Invalid"); }
                    return new List<string>(key.GetValueNames());
                }
            }
        }

        public RegistryValueKind GetRegValueType(string pathWithVal)
        {
            RegistryLocation regLoc = ParseRegPath(pathWithVal);
            return GetRegValueType(regLoc);
        }

        public RegistryValueKind GetRegValueType(string keyPath, string value)
        {
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            regLoc.Value = value;
            return GetRegValueType(regLoc);
        }

        /// <summary>
        /// Shared by both public overloads. Key and Value must already be filled in.
        /// </summary>
        private RegistryValueKind GetRegValueType(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
                    return root.GetValueKind(regLoc.Value);

            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    return key.GetValueKind(regLoc.Value);
            }
        }

        /// <summary>
        /// Check if Registry Key Exists
        /// </summary>
        /// <param name="keyPath">Path to key</param>
        /// <returns>BOOL - Exists as True; Not as False</returns>
        public bool RegKeyExists(string keyPath)
        {
            bool ret = false;
            RegistryLocation regLoc = ParseRegPath(keyPath, false);
            ret = RegKeyExists(regLoc);

            return ret;
        }

        /// <summary>
        /// With no subkey, the result is true whenever the hive root could be opened.
        /// </summary>
        private bool RegKeyExists(RegistryLocation regLoc)
        {
            bool ret = false;
            
            using (RegistryKey root = GetRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                if (!(root is null)) { ret = true; }
				else { ret = false; }
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    if (!(key is null)) { ret = true; }
				else { ret = false; }
            }

            return ret;
        }

        /// <summary>
        /// Every operation opens and disposes its own base key, using the view chosen at
        /// construction.
        /// </summary>
        private RegistryKey GetRootKey(RegistryHive hive)
        {
            return RegistryKey.OpenBaseKey(hive, _view);
        }

        private RegistryLocation ParseRegPath(string path)
        {
            return ParseRegPath(path, true);
        }

        /// <summary>
        /// Takes Windows Registry Path and Breaks it into Hive, Key, and Value Parts
        /// </summary>
        /// <param name="path">Windows Registry Path ex Software/Microsoft/Windows/CurrentVersion (Value Optional)</param>
        /// <param name="pathIncludesValue">Value is Optional in Path</param>
        /// <returns>RegistryLocation Struct</returns>
        internal RegistryLocation ParseRegPath(string path, bool pathIncludesValue)
        {
            path = path.Trim();

            if (String.IsNullOrEmpty(path) || path == "/" || path == "\\")
            {
                throw new ArgumentException("Undefined Registry Path.", "path");
            }

            char[] trim = { '\\' };

            // Forward slashes are accepted and normalised. Leading and trailing backslashes are
            // dropped so they do not yield empty segments.
            path = path.Replace('/', '\\');
            path = path.TrimStart(trim);
            path = path.TrimEnd(trim);

            string[] pathSplit = path.Split('\\');
            int upperBound = pathSplit.GetUpperBound(0);

            RegistryLocation regLocation = new RegistryLocation();

            // The first segment must be a hive name, or TranslateHive throws ArgumentException.
            TranslateHive(pathSplit[0], ref regLocation);
            int hiveStrLen = pathSplit[0].Length;

            if (pathIncludesValue)
            {
                // Key is the text between the hive and the value. For "HKLM\Software\Foo\Bar"
                // (length 21) this is Substring(5, 21-4-3-2=12), which gives "Software\Foo".
                if ((upperBound) > 1)
                {
                    regLocation.Value = pathSplit[upperBound]; // last part is the value name;
                    regLocation.Key = path.Substring((hiveStrLen + 1), ((path.Length - hiveStrLen) - regLocation.Value.Length - 2));
                }
                else if (upperBound > 0)
                {
                    regLocation.Value = pathSplit[upperBound]; // last part is the value name;
                }
            }
            else if (upperBound > 0)
            {
                regLocation.Value = string.Empty;
                regLocation.Key = path.Substring((hiveStrLen + 1), ((path.Length - hiveStrLen) - 1));
            }

            return regLocation;
        }



        private void TranslateHive(string name, ref RegistryLocation loc)
        {
            // Matching is case-insensitive, and the full and short names map to the same hive.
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
