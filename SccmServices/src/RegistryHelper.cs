using System;
using Torritix.CommonFramework.Registry;
using Microsoft.Win32;

namespace SccmServices
{
    /// <summary>
    /// Helper class to abstract certain Registry Access Flags
    /// </summary>
    public class RegistryHelper
    {
        // A hard-coded registry path, used by a few different things
        private const string REGISTRY_KEY_PATH_SMS_SETUP = @"HKLM\Software\Microsoft\SMS\Setup";

        // A hard-coded registry name, used by a few different things
        private const string REGISTRY_VALUE_INSTALLATION_DIRECTORY = "Installation Directory";

        // Helper to Registery "Bindings" Valid Values would be RegistryView.Registry32 and RegistryView.Registry64
        private const RegistryView DEFAULT_REGISTRY_VIEW = RegistryView.Registry64;

        /// <summary>
        /// Static and volatile, so a change by one caller applies to every later read through this
        /// helper on any thread.
        /// </summary>
        private static volatile RegistryView __registryView = RegistryView.Registry64;


        public static RegistryView RegistryView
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


        /// <summary>
        /// Returns defaultValue on any exception, or when the value name is blank or the data is
        /// null, blank or not a string.
        /// </summary>
        public string GetStringFromRegistryOrDefault(string keyPath, string valueName, string defaultValue)
        {
            // set default value as default
            string dataString = defaultValue;

            try
            {
                // get registry value
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    SystemRegistry registry = new SystemRegistry(__registryView);
                    string value = registry.GetRegValue
                    (keyPath, valueName, null) as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        dataString = value;
                    }
                }
            }
            catch (Exception)
            {
                // we will must just use the default, so set it here
                dataString = defaultValue;
            }

            return dataString;
        }

        /// <summary>
        /// Same fallback rules as the local read, but against remoteHost. The object sentinel
        /// returned for a missing value is not a string, so it also yields defaultValue.
        /// </summary>
        public string GetStringFromRemoteRegistryOrDefault(string keyPath, string valueName, string defaultValue, string remoteHost)
        {
            try
            {
                // get registry value
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    RemoteSystemRegistry rdregistry = new RemoteSystemRegistry(__registryView, remoteHost);
                    string value = rdregistry.GetRemoteRegValue(keyPath, valueName) as string;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value;
                    }
                    else
                    {
                        return defaultValue;
                    }
                }
                else
                {
                    return defaultValue;
                }
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
