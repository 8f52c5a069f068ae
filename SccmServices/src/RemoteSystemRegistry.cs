/*
 * Reads one value from the registry of a named remote machine, reusing the base class's path
 * parsing and opening the hive with RegistryKey.OpenRemoteBaseKey.
 */
using Torritix.CommonFramework;
using Torritix.CommonFramework.Registry;
using Microsoft.Win32;
using System;

namespace SccmServices
{
    internal class RemoteSystemRegistry : Torritix.CommonFramework.Registry.SystemRegistry
    {
        string remoteHost;

        public RemoteSystemRegistry(RegistryView view, string remoteHost) : base(view)
        {
            this.remoteHost = remoteHost;
        }

        public Object GetRemoteRegValue(string keyPath, string valueName)
        {
            // With false the whole keyPath is taken as a key, so the value name comes only from
            // valueName.
            RegistryLocation regLoc = base.ParseRegPath(keyPath, false);
            Object retValue = null;
            using (RegistryKey root = GetRemoteRootKey(regLoc.Hive))
                if (string.IsNullOrEmpty(regLoc.Key))
            {
                retValue = root.GetValue(valueName, null);
            }
            else
            {
                using (RegistryKey key = root.OpenSubKey(regLoc.Key, false))
                    if (key != null)
                {
                    retValue = key.GetValue(valueName);
                }

            }

            // A missing key or value yields a plain object instead of null, so a caller casting
            // with as string gets null.
            return (retValue ?? new object());
        }

        private RegistryKey GetRemoteRootKey(RegistryHive hive)
        {
            return RegistryKey.OpenRemoteBaseKey(hive, remoteHost);
        }
    }
}
