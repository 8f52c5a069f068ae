/*
 * View model for a save-progress dialog, with a busy flag that raises change notifications and an
 * OK command that closes the window passed as the command parameter, marking the dialog result as
 * true.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class SaveSettingsProgressViewModel : ViewModel
    {
        private bool _isStoringAndConfiguring;
        private DelegateCommand<Torritix_Window> _okCmd;

        public SaveSettingsProgressViewModel()
        {
        }

        public bool IsStoringAndConfiguring
        {
            get => _isStoringAndConfiguring;
            set
            {
                // Bindings are notified on every assignment, even when the value has not changed.
                _isStoringAndConfiguring = value;
                RaisePropertyChanged(() => IsStoringAndConfiguring);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                // The command is built on first access and then reused.
                if (_okCmd == null)
                    _okCmd = new DelegateCommand<Torritix_Window>(DoOk, null, false);
                return _okCmd;
            }
        }

        private void DoOk(Torritix_Window dialog)
        {
            // A null parameter makes the command do nothing.
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }
    }
}
