using System;
using Torritix.CommandIntegrationSuite.SccmUtils.Properties;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.Win32;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Typed registry access over the resource-defined application and user keys; only string and
    /// Int32 are supported.
    /// </summary>
    public static class Registry
    {
        /// <summary>
        /// Get the value specified by the setting type, name, and valueToFindIfNotFound.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="type">Type of registry to read from.</param>
        /// <param name="valName">Value to search for.</param>
        /// <param name="valueNotFound">If the valName is not found, this is the value returned.</param>
        /// <returns>Return the value specified by the setting type, name, and valueToFindIfNotFound.</returns>
        /// <exception cref="NotImplementedException">Only RegSettingType.AppSetting and RegSettingType.UserSettings are currently implemented.</exception>
        public static T GetValue<T>(RegSettingType type, string valName, T valueNotFound)
        {
            switch (type)
            {
                case RegSettingType.AppSetting:
                    return GetValue(Resources.Registry_BaseVendorHive, Resources.Registry_BaseVendorKey, valName, valueNotFound);

                case RegSettingType.UserSetting:
                    return GetValue(Resources.Registry_UserDataHive, Resources.Registry_UserDataKey, valName, valueNotFound);

                default:
                    // Any setting type other than application or user throws instead of falling
                    // back to a default location.
                    throw new NotImplementedException(type+" has not been implemented yet.");
            }
        }

        /// <summary>
        /// Get the value specified by root hive, key name, and valName.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="root">Root registry key.</param>
        /// <param name="keyName">Registry key name.</param>
        /// <param name="valName">Value to search for.</param>
        /// <param name="valueNotFound">If the valName is not found, this is the value returned.</param>
        /// <returns>Value found.</returns>
        /// <exception cref="NotImplementedException">Only string and int types implemented, other types will throw this.</exception>
        public static T GetValue<T>(string root, string keyName, string valName, T valueNotFound)
        {
            object retVal = valueNotFound;
            // Dispatch is on T itself, so a T of object or long throws even when the stored value
            // would fit.
            if (typeof (T) == typeof (string))
            {
                string tmpValue = IntegrationKitUtilities.GetSafeRegistryStringValue(root, keyName, valName);
                if (tmpValue != null)
                {
                    retVal = tmpValue;
                }
            }
            else if (typeof (T) == typeof (Int32))
            {
                Int32 tmpValue = IntegrationKitUtilities.GetSafeRegistryDwordValue(root, keyName, valName);
                // The kit reports a missing DWORD as -1, so a real stored value of -1 cannot be
                // told apart from a missing one and returns valueNotFound.
                if (tmpValue != -1)
                {
                    retVal = tmpValue;
                }
            }
            else
            {
                throw new NotImplementedException(string.Format("Data type {0} currently not supported", typeof(T)));
            }
            return (T) retVal;
        }

        /// <summary>
        /// Get the value specified by subkey name and key name.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="subKeyName">Subkey to read from, reading from LocalMachine registries.</param>
        /// <param name="keyName">Registry key name.</param>
        /// <param name="valueNotFound">If the valName is not found, this is the value returned.</param>
        /// <returns>Value found.</returns>
        /// <exception cref="NotImplementedException">Only string and int types implemented, other types will throw this.</exception>
        public static T GetLocalMachineRegValue<T>(string subKeyName, string keyName, T valueNotFound)
        {
            object retVal = valueNotFound;
            if (typeof(T) == typeof(string))
            {
                using (RegistryKey tmpKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    if (tmpKey == null)
                    {
                        return (T) retVal;
                    }
                    var tmpValue = tmpKey.GetValue(keyName);
                    if (tmpValue != null)
                    {
                        retVal = (string) tmpValue;
                    }
                }
            }
            else if (typeof(T) == typeof(Int32))
            {
                using (RegistryKey tmpKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKeyName))
                {
                    if (tmpKey == null)
                    {
                        return (T) retVal;
                    }
                    var tmpValue = tmpKey.GetValue(keyName);
                    if (tmpValue != null)
                    {
                        // The unboxing cast throws InvalidCastException if the stored value is not
                        // a DWORD, for example a string.
                        retVal = (int) tmpValue;
                    }
                }
            }
            else
            {
                throw new NotImplementedException(string.Format("Data type {0} currently not supported", typeof (T)));
            }
            return (T) retVal;
        }

        /// <summary>
        /// Set the value specified by the type and valName.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="type">RegSettingType to set, user or app.</param>
        /// <param name="valName">Value to set.</param>
        /// <param name="value">Value to write to the registry.</param>
        /// <exception cref="NotImplementedException">Only RegSettingType.AppSetting and RegSettingType.UserSettings are currently implemented.</exception>
        public static void SetValue<T>(RegSettingType type, string valName, T value)
        {
            switch (type)
            {
                case RegSettingType.AppSetting:
                    SetValue(Resources.Registry_BaseVendorHive, Resources.Registry_BaseVendorKey, valName, value);
                    return;
                case RegSettingType.UserSetting:
                    SetValue(Resources.Registry_UserDataHive, Resources.Registry_UserDataKey, valName, value);
                    return;
                default:
                    throw new NotImplementedException(type+" has not been implemented yet.");
            }
        }

        /// <summary>
        /// Set the value specified by the Root Hive, keyName, and valName.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="root">Root hive to write to.</param>
        /// <param name="keyName">Registry key to write to.</param>
        /// <param name="valName">Value in registry name to write.</param>
        /// <param name="value">Value to write to the registry.</param>
        public static void SetValue<T>(string root, string keyName, string valName, T value)
        {
            // The root must be a full hive name that Registry.SetValue accepts, such as
            // HKEY_CURRENT_USER, or the call throws.
            string subKeyName = root + "\\" + keyName;
            if (typeof(T) == typeof(string))
            {
                Microsoft.Win32.Registry.SetValue(subKeyName, valName, value, RegistryValueKind.String);
                return;
            }
            if (typeof(T) == typeof(Int32))
            {
                Microsoft.Win32.Registry.SetValue(subKeyName, valName, value, RegistryValueKind.DWord);
                return;
            }
            // Types other than string and Int32 are written with a kind chosen by the runtime from
            // the value's type.
            Microsoft.Win32.Registry.SetValue(subKeyName, valName, value, RegistryValueKind.Unknown);
        }
    }
}
