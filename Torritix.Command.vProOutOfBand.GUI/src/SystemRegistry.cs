/*
 * Wraps Microsoft.Win32 registry access behind single string paths such as
 * "HKLM\Software\App\Value". Each public method first runs its path through ParseRegPath, which
 * maps the first segment to a hive and splits the rest into a subkey and, where the path includes
 * one, a value name. The method then opens the hive with GetRootKey, opens or creates the subkey,
 * and disposes both handles before it returns. Overloads that take a separate value argument parse
 * their path as a key only. The registry view chosen at construction is the only state kept, and
 * it applies to every hive opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;


namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// Class provides access to the system registry using a syntax that is straightforward and easy
    /// to work with by users.
    /// </summary>
    public class SystemRegistry
    {
        /// <summary>
        /// The parameterless constructor leaves this at RegistryView.Default, which follows the
        /// bitness of the running process.
        /// </summary>
        RegistryView _view;

        public SystemRegistry()
        {
        }

        /// <summary>
        /// Fixes the 32-bit or 64-bit view that every hive opened by this instance uses.
        /// </summary>
        public SystemRegistry(RegistryView view)
        {
            _view = view;
        }

        

        /// <summary>
        /// Get a value from the windows registry.
        /// </summary>
        /// <example>GetRegValue("HKLM\Software\MyApp\Value1"); </example>
        /// <param name="pathWithVal">The Value path you wish to retrieve.</param>
        /// <param name="retIfNotFound">The data to return if the Key does not exist. Can be null.</param>
        /// <returns>An Object of data returned. Null if the key is not found or a Key or Value in a Key is empty.</returns>
        public object GetRegValue(string pathWithVal, object retIfNotFound)
        {
            // Parsed with the last segment as the value name; a null Key means the value sits
            // directly on the hive root, as in "HKCU\Name".
            RegistryLocation l = this.ParseRegPath(pathWithVal);
            object retObj = null;

            using (RegistryKey key = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    retObj = key.GetValue(l.Value);
                }
                else
                {
                    // The subkey is opened read-only, and a missing subkey leaves retObj null
                    // instead of throwing, so a missing key and a missing value both fall back to
                    // retIfNotFound.
                    using (RegistryKey subKey = key.OpenSubKey(l.Key, false))
                    {
                        if (subKey != null)
                        {
                            retObj = subKey.GetValue(l.Value);
                        }
                    }

                }
            }

            if (retObj == null)
            {
                return retIfNotFound;
            }
            else
            {
                return retObj;
            }
        }

        /// <summary>
        /// With this overload a missing key or value comes back as string.Empty, not null.
        /// </summary>
        public object GetRegValue(string pathWithVal)
        {
            return this.GetRegValue(pathWithVal, string.Empty);
        }

        /// <summary>
        /// keyPath names only the key, and value is the value name; an empty name reads the key's
        /// default value.
        /// </summary>
        public object GetRegValue(string keyPath, string value, object retIfNotFound)
        {

            RegistryLocation l = this.ParseRegPath(keyPath, false);
            object retObj = null;

            using (RegistryKey key = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    retObj = key.GetValue(value);
                }
                else
                {
                    using (RegistryKey subKey = key.OpenSubKey(l.Key, false))
                    {
                        if (subKey != null)
                        {
                            retObj = subKey.GetValue(value);
                        }
                    }
                }

            }

            if (retObj == null)
            {
                return retIfNotFound;
            }
            else
            {
                return retObj;
            }
        }


        /// <summary>
        /// Set the value and data type of a registry value.
        /// If the key then value is not found they are created on the
        /// fly. Otherwise the value is simply set.
        /// </summary>
        /// <example>SetRegValue("HKLM\Software\MyApp\SubKey1", "Value1", "MyName"); 
        /// SetRegValue("HKLM\Software\MyApp\SubKey1\Value1", "MyName", RegistryValueKind.String);
        /// </example>
        /// <remarks>The full path to the value must be included</remarks>
        /// <param name="pathWithVal">The path to the registry space, including the complete value as the last sub item noted with a backslash.</param>
        /// <param name="data">The data to set.</param>
        /// <param name="dataType">The registry data type to save the data as.</param>
        public void SetRegValue(string pathWithVal, object data, RegistryValueKind dataType)
        {
            // The write takes one of three routes: directly on the hive root, into an existing
            // subkey reopened with write access, or into a subkey created first together with any
            // missing parent keys.
            RegistryLocation l = this.ParseRegPath(pathWithVal, true);
            using (RegistryKey root = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    root.SetValue(l.Value, data, dataType);

                }
                else if (RegKeyExists(l))
                {
                    // RegKeyExists opens and closes its own handles, so the key has to be opened
                    // again here, this time writable.
                    using (RegistryKey key = root.OpenSubKey(l.Key, true))
                    {
                        key.SetValue(l.Value, data, dataType);
                    }
                }
                else
                {
                    // CreateRegKey hands back the new key still open, and this using disposes it.
                    using (RegistryKey key = this.CreateRegKey(l))
                    {
                        key.SetValue(l.Value, data, dataType);
                    }
                }
            }
        }

        public void SetRegValue(string pathWithVal, object data)
        {
            this.SetRegValue(pathWithVal, data, RegistryValueKind.String);
        }

        /// <summary>
        /// Key-only counterpart of the overload above: keyPath is parsed without a value segment,
        /// and value names the registry value to write.
        /// </summary>
        public void SetRegValue(string keyPath, string value, object data, RegistryValueKind dataType)
        {
            RegistryLocation l = this.ParseRegPath(keyPath, false);
            using (RegistryKey root = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    root.SetValue(value, data, dataType);
                }
                else if (RegKeyExists(l))
                {
                    using (RegistryKey key = root.OpenSubKey(l.Key, true))
                    {
                        key.SetValue(value, data, dataType);
                    }
                }
                else
                {
                    using (RegistryKey key = this.CreateRegKey(l))
                    {
                        key.SetValue(value, data, dataType);
                    }
                }
            }
        }
         
        /// <summary>
        /// Creates the key and any missing parent keys, or opens it if it already exists, and then
        /// closes the handle at once.
        /// </summary>
        public void CreateRegKey(string keyPath)
        {
            RegistryLocation l = this.ParseRegPath(keyPath, false);
            RegistryKey key = this.CreateRegKey(l);
            if (key != null)
            {
                key.Dispose();
            }
        }

        /// <summary>
        /// The hive handle closes on return while the subkey handle stays open, so the caller owns
        /// the returned key and must dispose it.
        /// </summary>
        private RegistryKey CreateRegKey(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            {
                return root.CreateSubKey(regLoc.Key);
            }
        }

        /// <summary>
        /// A missing key returns quietly; otherwise the key is deleted together with all of its
        /// subkeys.
        /// </summary>
        public void DeleteRegKey(string keyPath)
        {
            RegistryLocation l = this.ParseRegPath(keyPath, false);
            if (!RegKeyExists(keyPath))
            {
                return;
            }

            using (RegistryKey root = GetRootKey(l.Hive))
            {
                root.DeleteSubKeyTree(l.Key);
            }
        }


        /// <summary>
        /// In the subkey branch a missing key or missing value is skipped, so only an existing
        /// value is deleted.
        /// </summary>
        public void DeleteRegValue(string pathWithVal)
        {
            RegistryLocation l = this.ParseRegPath(pathWithVal, true);
            using (RegistryKey root = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    root.DeleteValue(l.Value);
                }
                else
                {
                    using (RegistryKey key = root.OpenSubKey(l.Key, true))
                    {
                        if (key != null)
                        {
                            // Checking first keeps DeleteValue from throwing on a value that is
                            // absent.
                            if (key.GetValue(l.Value) != null)
                            {
                                key.DeleteValue(l.Value);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Get the SubKeys in a path of the registry. Throws an exception if the path doesn't exist.
        /// </summary>
        /// <param name="keyPath">The registry path.</param>
        /// <returns></returns>
        /// <example>GetRegSubKeys("HKLM\Software\MyApp");</example>
        public List<string> GetRegSubKeys(string keyPath)
        {
            // A hive-only path lists the hive's top-level subkeys; a path to a subkey that does
            // not exist throws SystemException.
            RegistryLocation l = this.ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    return new List<string>(root.GetSubKeyNames());
                }
                else
                {
                    // The key is opened read-only just to list names, so read access suffices.
                    using (RegistryKey key = root.OpenSubKey(l.Key, false))
                    {
                        if (key == null)
                        {
                            throw new System.SystemException("Registry Key Path Invalid");
                        }
                        else
                        {
                            return new List<string>(key.GetSubKeyNames());
                        }
                    }
                }
            }
        }

        public List<string> GetRegKeyValues(string keyPath)
        {
            RegistryLocation l = this.ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(l.Hive))
            {
                if (l.Key == null)
                {
                    // The value names include an empty string when the key's default value is set.
                    return new List<string>(root.GetValueNames());
                }
                else
                {
                    using (RegistryKey subKey = root.OpenSubKey(l.Key, false))
                    {
                        if (subKey == null)
                        {
                            throw new System.SystemException("Registry Key Path Invalid");
                        }
                        else
                        {
                            return new List<string>(subKey.GetValueNames());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the windows data type meta marker for the given value. If the value or key doesn't exist
        /// it is return as a string type.
        /// </summary>
        /// <param name="pathWithVal"></param>
        /// <returns></returns>
        public RegistryValueKind GetRegValueType(string pathWithVal)
        {
            // The last segment of the full path is taken as the value name.
            RegistryLocation l = ParseRegPath(pathWithVal, true);
            return this.GetRegValueType(l);
        }

        public RegistryValueKind GetRegValueType(string keyPath, string value)
        {
            RegistryLocation l = ParseRegPath(keyPath, false);
            // The key-only parse leaves Value as an empty string, so it is replaced with the given
            // name before the lookup.
            l.Value = value;
            return this.GetRegValueType(l);
        }

        /// <summary>
        /// Opens the containing key read-only and asks it for the stored kind of the named value.
        /// </summary>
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
                    using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    {
                        return key.GetValueKind(regLoc.Value);
                    }
                }
            }
        }


        public bool RegKeyExists(string keyPath)
        {
            RegistryLocation l = this.ParseRegPath(keyPath, false);
            return RegKeyExists(l);
        }

        private bool RegKeyExists(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            {
                if (regLoc.Key == null)
                {
                    // OpenBaseKey returns a key rather than null, so a path naming only a hive
                    // always counts as existing.
                    return root != null;
                }
                else
                {
                    // OpenSubKey without a writable flag opens the key read-only, so this check
                    // needs no write access.
                    using (RegistryKey key = root.OpenSubKey(regLoc.Key))
                    {
                        return key != null;
                    }
                }
            }
        }

        private RegistryKey GetRootKey(RegistryHive hive)
        {
            // Opens a new handle on each call, and every caller disposes it in a using block.
            return RegistryKey.OpenBaseKey(hive, this._view);
        }

        private RegistryLocation ParseRegPath(string path)
        {
            return this.ParseRegPath(path, true);
        }

        /// <summary>
        /// Splits a path into hive, key and value. pathIncludesValue decides whether the last
        /// segment is a value name or part of the key.
        /// </summary>
        private RegistryLocation ParseRegPath(string path, bool pathIncludesValue)
        {
            path = path.Trim();
            if (string.IsNullOrEmpty(path) || path == "/" || path == @"\")
            {
                throw new ArgumentException("Undefined Registry Path.", "path");
            }

            char[] delimiter = new char[] { '\\' };

            // Forward slashes are accepted as separators, and leading or trailing ones are
            // dropped, so "/HKLM/Software/App/" parses the same as "HKLM\Software\App".
            path = path.Replace('/', '\\');
            path = path.TrimStart(delimiter);
            path = path.TrimEnd(delimiter);

            String[] dirs = path.Split(delimiter);
            // Index of the last segment, so 0 means the path is only a hive.
            Int32 posByOne = dirs.GetUpperBound(0); // - precompute for performance
            Int32 pathLen;
            RegistryLocation loc = new RegistryLocation();

            // The first segment must name a hive; anything else throws ArgumentException.
            this.TranslateHive(dirs[0], ref loc);

            // +1 for backslash that was removed
            pathLen = dirs[0].Length;

            //  if value
            if (pathIncludesValue)
            {
                // Trace for "HKLM\Software\MyApp\Value1", 26 characters: pathLen is 4 and Value is
                // "Value1", so Key = Substring(5, 26 - 4 - 6 - 2 = 14) = "Software\MyApp". The 2
                // accounts for the separators on either side of the key.
                if (posByOne > 1)
                {
                    loc.Value = dirs[posByOne];
                    loc.Key = path.Substring(pathLen + 1, path.Length - pathLen - loc.Value.Length - 2);
                }
                else if (posByOne > 0)
                {
                    // With two segments, as in "HKCU\Name", the value sits on the hive root and
                    // Key stays null; a path that is only a hive leaves both Key and Value null.
                    loc.Value = dirs[posByOne];
                }
            }
            else
            {
                // For a key path, everything after the hive is the key: "HKLM\Software\MyApp", 19
                // characters, gives Key = Substring(5, 14) = "Software\MyApp" and an empty Value.
                if (posByOne > 0)
                {
                    loc.Value = string.Empty;
                    loc.Key = path.Substring(pathLen + 1, path.Length - pathLen - 1);
                }
            }

            return loc;
        }


        /// <summary>
        /// Matching ignores case and accepts both long and short hive names, and Root is always set
        /// to the long form.
        /// </summary>
        private void TranslateHive(string name, ref RegistryLocation loc)
        {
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

                //dev note: these last two throw an exception on attempt to access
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
