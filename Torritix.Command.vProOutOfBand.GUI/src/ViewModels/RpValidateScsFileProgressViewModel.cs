using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The progress window shown while an Intel SCS download package is checked: busy, then the
    /// result.
    /// </summary>
    public class RpValidateScsFileProgressViewModel : ViewModel
    {
        private bool _isValidating;
        private string _message = string.Empty;
        private DelegateCommand<Torritix_Window> _okCmd;

        public bool IsValidating
        {
            get { return _isValidating; }
            set
            {
                _isValidating = value;
                RaisePropertyChanged(() => IsValidating);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        /// <summary>Closes the window once the check is done.</summary>
        public ICommand OkCommand
        {
            get
            {
                return _okCmd ?? (_okCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close, dialog => !IsValidating));
            }
        }
    }
}
