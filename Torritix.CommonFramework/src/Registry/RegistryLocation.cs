/*
 * Groups a registry hive with root, key and value names to address a single registry value.
 */
using Microsoft.Win32;

namespace Torritix.CommonFramework.Registry
{
    internal struct RegistryLocation
    {
        public RegistryHive Hive;
        public string Root;
        public string Key;
        public string Value;
    }
}
