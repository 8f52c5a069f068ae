using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>The "Out-of-Band Indications" section: its sub-screens.</summary>
    public class OobIndicationsViewModel : ViewModel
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
    }

    /// <summary>The "Operations" section: its sub-screens.</summary>
    public class OperationsViewModel : ViewModel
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
    }
}
