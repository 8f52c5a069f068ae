using System.Configuration;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>
    /// Application-scoped settings of the online driver library catalog: its locations (several may
    /// be given, separated by ',' or ';'), the name mask of the manifest inside the catalog CAB, and
    /// the patterns that tell a local path and a Torritix location.
    /// </summary>
    public sealed class InternalSettings : ApplicationSettingsBase
    {
        private static InternalSettings defaultInstance = (InternalSettings)Synchronized(new InternalSettings());

        public static InternalSettings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("https://downloads.torritix.com/catalog/DriverPackCatalog.cab")]
        public string TorritixDriverPackCatalog
        {
            get { return (string)this["TorritixDriverPackCatalog"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DriverPackCatalog*.xml")]
        public string CabCatalogManifestFileName
        {
            get { return (string)this["CabCatalogManifestFileName"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"^([a-zA-Z]:|\\\\)")]
        public string RegexLocalCatalogPath
        {
            get { return (string)this["RegexLocalCatalogPath"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"^https?://([\w-]+\.)*torritix\.com(/|$)")]
        public string RegexTorritixCatalogBaseLocation
        {
            get { return (string)this["RegexTorritixCatalogBaseLocation"]; }
        }
    }
}
