/*
 * Gives typed access to the application's registry settings: ReadValue and SaveValue convert
 * between .NET types and registry data, and the static fields give each setting's full path. A
 * path names hive, key and value in one string, with the last segment as the value name, so
 * InstallPath is the value InstallPath under HKLM\Software\Torritix\CommandIntelvProOutOfBand.
 * Machine-wide settings sit under HKLM, and per-user interface settings sit under HKCU in the
 * nested UserInterface class. Each read or write creates its own SystemRegistry with the default
 * view, so no state carries over between calls.
 */
using Microsoft.Win32;
using System;
using Torritix.CommonFramework.Registry;


namespace Torritix.Command.vProOutOfBand.GUI
{
    public static class RegistryPath
    {

        /// <summary>
        /// Returns defval when the value is missing or cannot be converted to T. For example, a
        /// DWord 1 read as bool gives true, while a string "abc" read as int gives defval.
        /// </summary>
        public static T ReadValue<T>(String path, T defval)
        {
            T retVal = defval;
            SystemRegistry regTools = new SystemRegistry();
            object value = regTools.GetRegValue(path, null);
            // Passing null as the not-found result above makes a missing key or a missing value
            // arrive here as null.
            if (value == null) return defval;

            if (typeof(T) == typeof(string))
            {
                retVal = (T)((object)value.ToString());
            }
            else if (typeof(T) == typeof(bool))
            {
                // NumericUpDown control at least on my system has the result of bool?
                // come back as an Int32 when written into the registry
                try
                {
                    // Convert.ToBoolean maps any nonzero number to true and parses the strings
                    // "True" and "False"; any other string throws and falls back to defval.
                    retVal = (T)((object)Convert.ToBoolean(value));
                }
                catch
                {
                    return defval;
                }
            }
            else if (typeof(T) == typeof(int))
            {
                try
                {
                    retVal = (T)((object)Convert.ToInt32(value));
                }
                catch
                {
                    return defval;
                }
            }
            else if(typeof(T) == typeof(double))
            {
                try
                {
                    retVal = (T)((object)Convert.ToDouble(value));
                }
                catch
                {
                    return defval;
                }
            }
            // An enum type is any enum
            else if (typeof(T).BaseType == typeof(Enum))
            {
                try
                {
                    retVal = (T)(Enum.Parse(typeof(T), value.ToString()));
                }
                catch
                {
                    return defval;
                }

            }
            else if (typeof(T) == typeof(object))
            {
                // Caller must action this
                retVal = (T)value;
            }
            else
            {
                // Reached only after the value was found, so a missing value returns defval even
                // when T is unsupported; only an existing value makes an unsupported T throw.
                throw new NotImplementedException(String.Format("Data type currently {0} not supported", typeof(T)));
            }

            return retVal;
        }

        /// <summary>
        /// The registry kind is chosen from T alone, never from the runtime value; keys missing
        /// along the path are created by SetRegValue before the write.
        /// </summary>
        public static void SaveValue<T>(String valuePath, T value)
        {
            SystemRegistry regTools = new SystemRegistry();
            String path = valuePath;

            if (typeof(T) == typeof(string))
            {
                regTools.SetRegValue(path, (string)(object)value, RegistryValueKind.String);
            }
            else if (typeof(T) == typeof(int) || typeof(T) == typeof(double))
            {
                // best guess for now
                regTools.SetRegValue(path, (object)value, RegistryValueKind.DWord);
            }
            else
            {
                regTools.SetRegValue(path, (object)value, RegistryValueKind.Unknown);
            }
        }


        /// <summary>
        /// Each path below uses this root; the format appends a value name, or a subkey and value,
        /// after one backslash.
        /// </summary>
        public static readonly string RootKey = "HKLM\\Software\\Torritix\\CommandIntelvProOutOfBand";
        // Value is the name of the value itself

        public static readonly string ValueFromRootFormat = RootKey + "\\{0}";

        /// <summary>
        /// Each of these is a full value path whose last segment is the value name, stored directly
        /// in the root key.
        /// </summary>
        public static readonly string InstallPath = string.Format(ValueFromRootFormat, "InstallPath");
        public static readonly string ExternalBiosAttributesConfig = string.Format(ValueFromRootFormat, "ExternalBiosAttributesConfig");
        public static readonly string IndicationsDatabaseLocation = string.Format(ValueFromRootFormat, "IndicationsDatabaseLocation");
        public static readonly string CustomVersionString = string.Format(ValueFromRootFormat, "CustomVersionString");
        public static readonly string OverrideIsRemoteConsoleCheck = string.Format(ValueFromRootFormat, "OverrideIsRemoteConsoleCheck");
        public static readonly string SampleClientsMode = string.Format(ValueFromRootFormat, "SampleClientsMode");

        /// <summary>
        /// Per-user interface settings. A format argument that has its own backslash adds a subkey,
        /// so WindowWidth is the value Width in the key ...\CommandIntelvProOutOfBand\UI\Window.
        /// </summary>
        public static class UserInterface
        {
            public static readonly string RootKey = "HKCU\\Software\\Torritix\\CommandIntelvProOutOfBand\\UI";
            public static readonly string ValueFromRootFormat = RootKey + "\\{0}";

            public static readonly string WindowWidth = String.Format(ValueFromRootFormat, "Window\\Width");
            public static readonly string WindowHeight = String.Format(ValueFromRootFormat, "Window\\Height");
            public static readonly string WindowState = String.Format(ValueFromRootFormat, "Window\\State");

            public static readonly string KvmVideoOutput = String.Format(ValueFromRootFormat, "KVM\\VideoOutput");
            public static readonly string KvmPromptForConsent = String.Format(ValueFromRootFormat, "KVM\\PromptForConsent");
            public static readonly string SimulationMode = String.Format(ValueFromRootFormat, "SimConfigData");
            public static readonly string LanguageOverride = String.Format(ValueFromRootFormat, "Localization\\Language");
            public static readonly string LoadExternalResources = String.Format(ValueFromRootFormat, "Localization\\External");
            public static readonly string IsIntegrationSuite = String.Format(ValueFromRootFormat, "Dev\\IsIntegrationSuite");
            public static readonly string FirstLaunch = String.Format(ValueFromRootFormat, "FirstLaunch");

        }

    }
}
