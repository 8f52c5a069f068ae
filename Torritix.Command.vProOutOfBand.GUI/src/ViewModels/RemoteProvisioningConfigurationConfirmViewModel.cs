/*
 * Records a yes-or-no answer from a confirmation dialog. The window is passed in as the command
 * parameter. YesCommand and NoCommand each store the answer in IsConfirmed and then close that
 * window. Both paths set DialogResult to true, so the caller has to read IsConfirmed after the
 * dialog closes to learn which button was chosen.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Windows.Input;

using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using WPFInternals = Torritix.Clarity.Controls.Internal;
using Clarity.Globalization;

using Torritix.Command.vProOutOfBand.Common;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.GUI.Views.MessageBox;
using Torritix.Command.vProOutOfBand.GUI.Properties;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Clusters;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API.Licensing;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class RemoteProvisioningConfigurationConfirmViewModel : ViewModel
    {
        /// <summary>
        /// Defaults to false, so a dialog closed without either command reads as not confirmed.
        /// </summary>
        private bool _isConfirmed;

        #region Commands

        private DelegateCommand<Torritix_Window> _yesCmd;

        public RemoteProvisioningConfigurationConfirmViewModel()
        {
        }

        public bool IsConfirmed
        {
            get { return _isConfirmed; }
            set { _isConfirmed = value; }
        }

        public ICommand YesCommand
        {
            get
            {
                // The command is created lazily on first access, and later reads return the same
                // instance.
                if (_yesCmd == null)
                {
                    _yesCmd = new DelegateCommand<Torritix_Window>(DoYes);
                }

                return _yesCmd;
            }
        }

        private void DoYes(Torritix_Window dialog)
        {
            IsConfirmed = true;
            // With a null parameter only the answer is recorded, and the window stays open.
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        private DelegateCommand<Torritix_Window> _noCmd;

        public ICommand NoCommand
        {
            get
            {
                if (_noCmd == null)
                {
                    _noCmd = new DelegateCommand<Torritix_Window>(DoNo);
                }

                return _noCmd;
            }
        }
        #endregion
        private void DoNo(Torritix_Window dialog)
        {
            IsConfirmed = false;
            if (dialog != null)
            {
                // Matches DoYes, so DialogResult does not tell the two answers apart; IsConfirmed
                // does.
                dialog.DialogResult = true;
                dialog.Close();
            }
        }
    }
}
