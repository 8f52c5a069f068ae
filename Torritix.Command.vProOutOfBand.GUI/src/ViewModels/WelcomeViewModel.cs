using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The welcome window of a user's first launch: it leads to the account setup. The first-launch
    /// flag is cleared here; MainViewModel puts it back when the account setup is not completed.
    /// </summary>
    public class WelcomeViewModel : ViewModel
    {
        private DelegateCommand<Torritix_Window> _getStartedCmd;
        private DelegateCommand<Torritix_Window> _closeCmd;

        public WelcomeViewModel()
        {
            RegistryPath.SaveValue(RegistryPath.UserInterface.FirstLaunch, false);
        }

        /// <summary>Opens the account setup; the welcome window closes once it is done.</summary>
        public ICommand GetStartedCommand
        {
            get { return _getStartedCmd ?? (_getStartedCmd = new DelegateCommand<Torritix_Window>(DoGetStarted)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCmd ?? (_closeCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close)); }
        }

        private void DoGetStarted(Torritix_Window dialog)
        {
            MainViewModel.Settings.SelectedTab = SettingsTab.AccountSetup;
            MainViewModel.LaunchSettings();
            if (MainViewModel.HasAccountSetupDataBeenSet)
            {
                Dialogs.Close(dialog);
            }
        }
    }
}
