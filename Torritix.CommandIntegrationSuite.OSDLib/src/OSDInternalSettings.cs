using System.Configuration;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    /// <summary>
    /// Application-scoped settings of the driver library import: the default package folder under
    /// the site share and the names of the registry values that keep the last paths used.
    /// </summary>
    public sealed class OSDInternalSettings : ApplicationSettingsBase
    {
        private static OSDInternalSettings defaultInstance = (OSDInternalSettings)Synchronized(new OSDInternalSettings());

        public static OSDInternalSettings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"OSD\lib\Drivers\Torritix")]
        public string SharePath_PluginDefault
        {
            get { return (string)this["SharePath_PluginDefault"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("LastPackageSourceSysDvrLib")]
        public string Registry_LastPackageSourceSysDvrLib
        {
            get { return (string)this["Registry_LastPackageSourceSysDvrLib"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("LastPackageSourceWinPE")]
        public string Registry_LastPackageSourceWinPE
        {
            get { return (string)this["Registry_LastPackageSourceWinPE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("LastDriverLibraryDir")]
        public string Registry_LastDir
        {
            get { return (string)this["Registry_LastDir"]; }
        }
    }
}
