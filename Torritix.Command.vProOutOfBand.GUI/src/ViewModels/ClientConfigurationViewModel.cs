/*
 * Holds the navigation view model for client configuration and raises a change notification when
 * it is replaced. Navigation stays null until it is set, because the constructor does nothing.
 */
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class ClientConfigurationViewModel : ViewModel
    {
        private NavigationViewModel _navigation;
        public NavigationViewModel Navigation
        {
            get { return _navigation; }
            set
            {
                _navigation = value;
                RaisePropertyChanged(() => Navigation);
            }
        }

        public ClientConfigurationViewModel()
        {
        }
    }
}
