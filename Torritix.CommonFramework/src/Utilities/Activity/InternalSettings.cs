using System.Configuration;

namespace Utilities.Activity
{
    /// <summary>
    /// Application-scoped settings of the activity log and the download sandbox.
    /// </summary>
    internal sealed class InternalSettings : ApplicationSettingsBase
    {
        private static InternalSettings defaultInstance = (InternalSettings)Synchronized(new InternalSettings());

        public static InternalSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Largest activity file in MB before it is archived; 0 means no limit.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("5")]
        public int ActivityFileMaxSize
        {
            get { return (int)this["ActivityFileMaxSize"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1.0")]
        public string ActivityTrackingVersion
        {
            get { return (string)this["ActivityTrackingVersion"]; }
        }

        /// <summary>
        /// Entries carried over into a new activity file when the old one is archived.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("100")]
        public int ActivityPreserveEntries
        {
            get { return (int)this["ActivityPreserveEntries"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("$Default$")]
        public string DefaultPathSymbol
        {
            get { return (string)this["DefaultPathSymbol"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Torritix")]
        public string AppDataSubDir
        {
            get { return (string)this["AppDataSubDir"]; }
        }
    }
}
