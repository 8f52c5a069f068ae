/*
 * Edits the KACE server name, user name and password that KACESetUp stores. Initialize, run by the
 * constructor, loads only the server and the user, so the password field starts empty. Save treats
 * an empty password as keeping the stored one, and MainViewModel is told only when KACESetUp.Save
 * reports success.
 */
using System;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Core.Settings;
using Torritix.Command.vProOutOfBand.Data.Storage;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings
{
    /// <summary>
    /// The "KACE" settings page: the KACE appliance (server, account) system discovery reads the
    /// systems from.
    /// </summary>
    public class KaceSettingsViewModel : SettingPageViewModel
    {
        private string _serverName = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;

        public KaceSettingsViewModel()
        {
            Initialize();
        }

        public override void Initialize()
        {
            try
            {
                KACESettings settings = new KACESetUp().GetKaceSettings();
                if (settings != null)
                {
                    // Stored nulls become empty strings, so HasErrors and the Trim calls in Save
                    // get no null from loading.
                    ServerName = settings.KACEServerName ?? string.Empty;
                    UserName = settings.UserName ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-KSVM01", ApplicationErrorType.Error, false);
            }
        }

        public string ServerName { get { return _serverName; } set { _serverName = value; RaisePropertyChanged(() => ServerName); } }
        public string UserName { get { return _userName; } set { _userName = value; RaisePropertyChanged(() => UserName); } }
        public string Password { get { return _password; } set { _password = value; RaisePropertyChanged(() => Password); } }

        /// <summary>A server and a user are needed; the stored password is kept when none is typed.</summary>
        public override bool HasErrors => string.IsNullOrWhiteSpace(ServerName) || string.IsNullOrWhiteSpace(UserName);

        public override void Save()
        {
            var setUp = new KACESetUp();
            // An empty field reuses the stored SecurePassword, or null when no settings are
            // stored. Any typed text, even spaces, replaces it.
            var password = string.IsNullOrEmpty(Password) ? setUp.GetKaceSettings()?.SecurePassword : Password.ToSecureString();
            // Server and user are trimmed before saving, so " kace01 " is stored as "kace01".
            if (setUp.Save(ServerName.Trim(), UserName.Trim(), password))
            {
                MainViewModel.KACESettingsChanged(this);
            }
        }
    }
}
