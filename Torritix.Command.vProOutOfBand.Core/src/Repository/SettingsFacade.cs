/*
 * Static entry points the UI uses to change credentials, KVM settings and the certificate export,
 * each delegating to the storage object from StorageFacade.GetStorage. SetCredentials also builds
 * domain-qualified account names and sets the global Kerberos flag in ProgramConfigData before it
 * stores anything, so that flag changes even when the store call returns false.
 */
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Settings.KVM;
using System.Security;
using System.Windows;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;


namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    /// <summary>
    /// Settings Facade interface for the UI.
    /// </summary>
    public static class SettingsFacade
    {
        /// <summary>
        /// This will set the credentials using <see cref="Storage.SetCredentials"/>
        /// </summary>
        /// <param name="winDomain">The new windows domain.</param>
        /// <param name="winUsername">The new windows username.</param>
        /// <param name="secureWinPassword">The new windows password.</param>
        /// <param name="meDomain">vPro domain.</param>
        /// <param name="meUsername">vPro username.</param>
        /// <param name="secureMePassword">vPro password.</param>
        public static bool SetCredentials(string winDomain, string winUsername, SecureString secureWinPassword, string meDomain, string meUsername, SecureString secureMePassword)
        {
            IStorage storage = StorageFacade.GetStorage();

            string winAccount = winDomain.Trim().Length == 0 ? winUsername : string.Format("{0}\\{1}", winDomain, winUsername);
            string meAccount = meDomain.Trim().Length == 0 ? meUsername : string.Format("{0}\\{1}", meDomain, meUsername);

            // Kerberos is off only when the vPro domain is blank and the vPro username holds no
            // backslash, so "CORP\admin" typed with an empty domain still turns it on.
            if (string.IsNullOrEmpty(meDomain.Trim()) && (!meUsername.Trim().Contains(@"\")))
            {
                Log.Write(LogLevelEnum.Error, "RPOSIT-SCS2", "Kerberos false ");
                ProgramConfigData.Kerberos = false;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "RPOSIT-SCS1", "Kerberos true ");
                ProgramConfigData.Kerberos = true;
            }

            // The argument order differs from this method's parameters: the vPro account and
            // password come first, then the Windows pair.
            return storage.SetCredentials(meAccount, secureMePassword, winAccount, secureWinPassword);
        }

        public static KVMSettings LoadKVMSettings()
        {
            Log.Write(LogLevelEnum.Warning, "RPOSIT-LKS1", "Returning KVM");
            return StorageFacade.GetStorage().GetKVMSettings();
        }

        public static bool SaveKVMSettings(KVMSettings kvmSettings)
        {
            Log.Write(LogLevelEnum.Warning, "RPOSIT-SKS1", "Setting KVM ");
            return StorageFacade.GetStorage().SetKVMSettings(kvmSettings);
        }

        public static bool CreateCertificate(SecureString secureCurrentPassword, SecureString secureNewPassword, string usbDrive, string setupVersion,
            bool requireKvmUserConsent, bool formatUSBDrive, bool oobProvisioning, bool consumable, int systems, Defs.FileSystemType fileSystem, Certificate certificates)
        {
            Log.Write(LogLevelEnum.Warning, "RPOSIT-CCT", "Creating Certificate ");
            // When consumable is false the systems count is replaced by 0. The other flags and the
            // certificates are passed in a different order than this method receives them.
            return StorageFacade.GetStorage().ExportCertificateHash(secureCurrentPassword, secureNewPassword, usbDrive, setupVersion, fileSystem, oobProvisioning, consumable ? systems : 0, requireKvmUserConsent, certificates);
        }
    }
}
