/*
 * Mutable struct grouping a registry hive with Root, Key and Value strings; unset strings are
 * null.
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
