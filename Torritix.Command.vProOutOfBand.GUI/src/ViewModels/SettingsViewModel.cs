/*
 * Gathers the account setup, KACE and indications pages into one window model. OK saves them in a
 * fixed order and closes the window, Cancel closes it without saving, and Unsubscribe All asks for
 * confirmation before calling the indications API. The chosen tab lives in a static field, so
 * every instance reads and writes the same value, and setting it on one instance decides the tab
 * that a later instance shows. Exceptions from saving or unsubscribing go to
 * MainViewModel.ApplicationError under their own codes, and a caught one during OK keeps the
 * window open.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The settings window: the account setup, KACE and indications pages, OK (save every page),
    /// Cancel, and "Unsubscribe All" (remove every subscription from its clients).
    /// </summary>
    public class SettingsViewModel : ViewModel
    {
        // The tab to show is kept for the next settings window: MainViewModel hands out a new
        // SettingsViewModel on every read and opens the window with another one.
        private static SettingsTab _selectedTab = SettingsTab.AccountSetup;
        /// <summary>
        /// Each command is built on the first read of its property and then reused, so bindings get
        /// the same instance every time.
        /// </summary>
        private DelegateCommand<Torritix_Window> _okCmd;
        private DelegateCommand<Torritix_Window> _cancelCmd;
        private DelegateCommand _unsubscribeAllCmd;

        public SettingsViewModel()
        {
            // Each page is created once per settings instance, and OK saves these same instances,
            // so the edits made through bindings are what gets saved.
            AccountSetup = new AccountSetupSettingsViewModel();
            KaceSettings = new KaceSettingsViewModel();
            IndicationsSettings = new OobIndicationsSettingsViewModel();
        }

        public SettingsTab SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                RaisePropertyChanged(() => SelectedTab);
            }
        }

        public AccountSetupSettingsViewModel AccountSetup { get; }

        public KaceSettingsViewModel KaceSettings { get; }

        public OobIndicationsSettingsViewModel IndicationsSettings { get; }

        public ICommand OkCommand
        {
            get { return _okCmd ?? (_okCmd = new DelegateCommand<Torritix_Window>(DoOk)); }
        }

        public ICommand CancelCommand
        {
            // The window arrives as the command parameter and is closed without saving any page.
            get { return _cancelCmd ?? (_cancelCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close)); }
        }

        public ICommand UnsubscribeAllCommand
        {
            get { return _unsubscribeAllCmd ?? (_unsubscribeAllCmd = new DelegateCommand(DoUnsubscribeAll, CanUnsubscribeAll)); }
        }

        /// <summary>Saves every page that holds what it needs; the window stays open on an account setup error.</summary>
        private void DoOk(Torritix_Window dialog)
        {
            try
            {
                // A page with validation errors is skipped rather than saved, and the pages after
                // it are still handled.
                if (!AccountSetup.HasErrors)
                {
                    AccountSetup.Save();
                    // Account save failures come back through ErrorMessage rather than an
                    // exception. A non-empty message switches to the account tab and returns
                    // before KACE and indications are saved, so the window stays open.
                    if (!string.IsNullOrEmpty(AccountSetup.ErrorMessage))
                    {
                        SelectedTab = SettingsTab.AccountSetup;
                        return;
                    }
                }
                if (!KaceSettings.HasErrors)
                {
                    KaceSettings.Save();
                }
                if (!IndicationsSettings.HasErrors)
                {
                    IndicationsSettings.Save();
                    // MainViewModel is told about the change only when the indications page was
                    // actually saved.
                    MainViewModel.OobiIndicationsSettingsChanged(this);
                }
            }
            catch (Exception ex)
            {
                // An exception from any save skips the remaining pages and the close, leaving the
                // window open.
                MainViewModel.ApplicationError(ex, "GUI-SVM01", ApplicationErrorType.Error, true);
                return;
            }
            Dialogs.Close(dialog);
        }

        private bool CanUnsubscribeAll()
        {
            // All three must hold: the service is running, no unsubscribe-all is already under
            // way, and at least one subscription is active.
            return OobiIndicationsSettingsUtilities.IsIndicationsServiceRunning()
                && !OobiIndicationsSettingsUtilities.IsUnsubscribeAllInProgress()
                && OobiSubscriptionsUtilities.IsAnySubscriptionActive();
        }

        private void DoUnsubscribeAll()
        {
            // Any answer other than Yes cancels, and nothing is sent.
            if (App.ShowPopupAlert("localUnsubscribeAllWarning", MessageBoxImage.Warning, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                MainViewModel.IndicationsApi.UnsubscribeAll();
                // This is reached only when UnsubscribeAll returned without throwing.
                MainViewModel.UnsubscribeAllSettingChanged(this);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-SVM02", ApplicationErrorType.Error, true);
            }
        }
    }
}
