using System;
using Microsoft.Win32;
using System.IO;

namespace InstallUtilDLL
{
    /// <summary>
    /// Reads, writes and deletes HKLM entries in the 32- or 64-bit registry view.
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// Reads the value of the specified key/applicable to 64 bit systems running 64bit or 32bit installers
        /// </summary>
        /// <param name="KeyName">Name of the key</param>
        /// <param name="subKey">Path of the subkey</param>
        /// <returns>Value of the key</returns>
        private string ReadReg64(Microsoft.Win32.RegistryHive hive, string subKey, string keyName)
        {
            string result = string.Empty;
            RegistryKey rk = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).OpenSubKey(subKey);
            if (rk != null)
            {
                try
                {
                    result = (string)rk.GetValue(keyName.ToUpper());
                }
                catch (Exception)
                {

                }
            }
            return result;
        }
        private string ReadReg32(Microsoft.Win32.RegistryHive hive, string subKey, string keyName)
        {
            string result = string.Empty;
            RegistryKey rk = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32).OpenSubKey(subKey);
            if (rk != null)
            {
                try
                {
                    result = (string)rk.GetValue(keyName.ToUpper());
                }
                catch (Exception)
                {

                }
            }
            return result;
        }
        /// <summary>
        /// Reads the value of the specified key
        /// </summary>
        /// <param name="KeyName">Name of the key</param>
        /// <param name="subKey">Path of the subkey</param>
        /// <returns>Value of the key</returns>
        public string ReadRegistry(string KeyName, string subKey)
        {
            // A 32-bit process on 64-bit Windows returns empty if redirection cannot be disabled.
            string keyValue = string.Empty;

            if (System.Environment.Is64BitOperatingSystem)
            {
                //For 64bit OS running 64bit installer
                if (8 == System.IntPtr.Size)
                {
                    keyValue = ReadReg64(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName);
                }
                //For 64bit OS running 32bit installer
                else if (4 == System.IntPtr.Size)
                {
                    IntPtr oldValue = System.IntPtr.Zero;
                    bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                    if (result)
                    {
                        keyValue = ReadReg64(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName);
                        // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                        if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                        {

                        }
                    }
                }
            }
            else
            {
                keyValue = ReadReg32(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName);
            }

            return keyValue;
        }

        /// <summary>
        /// keyName is the key path and subKey is the value name, which is trimmed. A missing key is
        /// created first.
        /// </summary>
        private void WriteReg64(Microsoft.Win32.RegistryHive hive, string subKey, string keyName, RegistryValueKind keyType, string registryKeyValue)
        {
            RegistryKey localMachineHive = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
            RegistryKey rk = localMachineHive.OpenSubKey(keyName, true);
            if (rk != null)
            {
                rk.SetValue(subKey.Trim(), registryKeyValue, keyType);
            }
            else
            {
                rk = localMachineHive.CreateSubKey(keyName);
                rk.SetValue(subKey.Trim(), registryKeyValue, keyType);
            }
        }

        private void WriteReg32(Microsoft.Win32.RegistryHive hive, string subKey, string keyName, RegistryValueKind keyType, string registryKeyValue)
        {
            RegistryKey localMachineHive = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32);
            RegistryKey rk = localMachineHive.OpenSubKey(keyName, true);
            if (rk != null)
            {
                rk.SetValue(subKey.Trim(), registryKeyValue, keyType);
            }
            else
            {
                rk = localMachineHive.CreateSubKey(keyName);
                rk.SetValue(subKey.Trim(), registryKeyValue, keyType);
            }
        }
        /// <summary>
        /// writeToWOW6432Registry selects the 32-bit view on 64-bit Windows. On 32-bit Windows the
        /// 32-bit view is always used.
        /// </summary>
        public void WriteRegistry(string KeyName, string subKey, string registryKeyValue, string dataType,bool writeToWOW6432Registry)
        {
            RegistryValueKind keyType = GetKeyType(dataType);
            if (System.Environment.Is64BitOperatingSystem)
            {
                //For 64bit OS running 64bit installer
                if (8 == System.IntPtr.Size)
                {
                    if(writeToWOW6432Registry)
                        WriteReg32(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                    else
                        WriteReg64(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                }
                //For 64bit OS running 32bit installer
                else if (4 == System.IntPtr.Size)
                {
                    if(writeToWOW6432Registry)
                        WriteReg32(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                    else
                    {
                        IntPtr oldValue = System.IntPtr.Zero;
                        bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                        if (result)
                        {
                            WriteReg64(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                            // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                            WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                        }
                    }
                }
            }
            else
            {
                WriteReg32(Microsoft.Win32.RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
            }
        }
        /// <summary>
        /// "int", "double" and "bool", in any case, map to DWord, so the text value must convert to
        /// a 32-bit integer. For example, "100" works, but "1.5" fails on write.
        /// </summary>
        private RegistryValueKind GetKeyType(string dataType)
        {
            return ((string.Equals(dataType.ToLower(), "int") || (string.Equals(dataType.ToLower(), "double") || (string.Equals(dataType.ToLower(), "bool")))) ? RegistryValueKind.DWord : RegistryValueKind.String);
        }

        private void DeleteRegistrySubKey32(Microsoft.Win32.RegistryHive hive, string subKeyName)
        {
            // A missing key is ignored, not treated as an error.
            RegistryKey.OpenBaseKey(hive, RegistryView.Registry32).DeleteSubKeyTree(subKeyName, false);
        }
        private void DeleteRegistrySubKey64(Microsoft.Win32.RegistryHive hive, string subKeyName)
        {
            RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).DeleteSubKeyTree(subKeyName, false);
        }
        //This method is used to delete the Amt plugin Key from the uninstaller 
        //Here we would be deleting the SubKey + Main Key
        public void DeleteRegistrySubKey(string subKey, string isKeyInWOW6432Registry)
        {
            bool migrateToWOW6432RegistryLocation = (isKeyInWOW6432Registry == "Yes");

            if (System.Environment.Is64BitOperatingSystem)
            {
                //For 64bit OS running 64bit installer
                if (8 == System.IntPtr.Size)
                {
                    if (migrateToWOW6432RegistryLocation)
                        DeleteRegistrySubKey32(Microsoft.Win32.RegistryHive.LocalMachine, subKey);
                    else
                        DeleteRegistrySubKey64(Microsoft.Win32.RegistryHive.LocalMachine, subKey);
                }
                //For 64bit OS running 32bit installer
                else if (4 == System.IntPtr.Size)
                {
                    if (migrateToWOW6432RegistryLocation)
                        DeleteRegistrySubKey32(Microsoft.Win32.RegistryHive.LocalMachine, subKey);
                    else
                    {
                        IntPtr oldValue = System.IntPtr.Zero;
                        bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                        if (result)
                        {
                            DeleteRegistrySubKey64(Microsoft.Win32.RegistryHive.LocalMachine, subKey);
                            // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                            WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                        }
                    }
                }
            }
            else
            {
                DeleteRegistrySubKey32(Microsoft.Win32.RegistryHive.LocalMachine, subKey);
            }

            
        }

        /// <summary>
        /// The parent key is deleted only if it is empty, and only in the 32-bit view; any failure
        /// there is ignored.
        /// </summary>
        public void DeleteRegistryAllKeys(string mainKey, string subKey, string isKeyInWOW6432Registry)
        {
            //In 64 Bit systems, these entries are written to HKLM\SOFTWARE\Torritix and HKLM\SOFTWARE\WOW6432Node\Torritix
            DeleteRegistrySubKey(subKey, isKeyInWOW6432Registry);
            try
            {
                RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKey(mainKey, false);
            }
            catch
            {
                ;//No logging is required here because for certain systems 
                 // we are not writing entries to  HKLM\SOFTWARE\Torritix
                 // during installation.
                 // Example: Vpro 8.1 Kit would write entries to HKLM\SOFTWARE\Torritix  and 
                 //          HKLM\SOFTWARE\WOW6432Node\Torritix during installation 
                 //          whereas for 8.2 Kit entries are written to only HKLM\SOFTWARE\WOW6432Node\Torritix

            }
        }

    }
}
