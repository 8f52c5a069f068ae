/*
 * Translates between the storage type KVMSettings and KvmSettingsCore for the UI, and exposes
 * fixed bounds for the two timeouts. Initialize reads from storage only when a database connection
 * string is configured and otherwise returns built-in defaults. Save copies the values into a new
 * KVMSettings, writes it, and reports failure as false.
 */
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Settings.KVM;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;
using System;

namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    public class KvmSetup
    {
        /// <summary>
        /// These bounds are only reported through the properties below; neither Initialize nor Save
        /// clamps values to them.
        /// </summary>
        private const int USER_CONSENT_MINIMUM = 10;
        private const int USER_CONSENT_MAXIMUM = 4095;
        private const int SESSION_TIMEOUT_MINIMUM = 0;
        private const int SESSION_TIMEOUT_MAXIMUM = 255;

        public KvmSetup()
        {
        }

        /// <summary>
        /// Loads the KVM settings
        /// </summary>
        /// <returns>KvmSettingsCore</returns>
        public KvmSettingsCore Initialize()
        {
            // With no connection string there is no database to query, so the defaults are
            // returned: 15 for the session timeout, 120 for user consent and an empty license key.
            if (string.IsNullOrEmpty(ProgramConfigData.DBConnString))
            {
                return new KvmSettingsCore
                    {
                        SessionTimeOut = 15,
                        UserConsentTimeOut = 120,
                        VncLicenseKey = string.Empty
                    };
            }

            // Unlike Save, this read is not wrapped in try/catch, so storage failures propagate to
            // the caller.
            KVMSettings kvmSettings = StorageFacade.GetStorage().GetKVMSettings();

            KvmSettingsCore returnValue = new KvmSettingsCore
            {
                SessionTimeOut = kvmSettings.SessionTimeout,
                UserConsentTimeOut = kvmSettings.UserConsentTimeout,
                VncLicenseKey = kvmSettings.VncLicenseKey
            };

            return returnValue;
        }

        /// <summary>
        /// Saves the KVM settings
        /// </summary>
        /// <param name="kvmValues">KvmSettingsCore</param>
        /// <returns>true or false</returns>
        public bool Save(KvmSettingsCore kvmValues)
        {
            try
            {
                // Any exception here, including the one a null kvmValues causes, is logged and
                // turned into false.
                KVMSettings settingsToSave = new KVMSettings
                {
                    UserConsentTimeout = kvmValues.UserConsentTimeOut,
                    SessionTimeout = kvmValues.SessionTimeOut,
                    VncLicenseKey = kvmValues.VncLicenseKey
                };
                return StorageFacade.GetStorage().SetKVMSettings(settingsToSave);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, e, "SKS-SV01");
                return false;
            }
        }

        public int UserConsentTimeoutMinimum
        {
            get
            {
                return USER_CONSENT_MINIMUM;
            }
        }

        public int UserConsentTimeoutMaximum
        {
            get
            {
                return USER_CONSENT_MAXIMUM;
            }
        }

        public int SessionTimeoutMinimum
        {
            get
            {
                return SESSION_TIMEOUT_MINIMUM;
            }
        }

        public int SessionTimeoutMaximum
        {
            get
            {
                return SESSION_TIMEOUT_MAXIMUM;
            }
        }
    }
}
