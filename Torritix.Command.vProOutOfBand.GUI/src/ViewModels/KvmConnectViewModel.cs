/*
 * Backs a screen that opens a KVM session to the client selected in the inherited available list.
 * It exposes a connect command, a result message and a note about a required application. The
 * command's can-execute check asks the repository facade each time it runs and writes the note
 * through its setter, so the bound note follows the command state. Connecting clears the message
 * first, then sets it to a localized error text when the facade reports failure or throws.
 */
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Client = Torritix.Command.vProOutOfBand.Data.Tasks.Client;
using RepositoryFacade = Torritix.Command.vProOutOfBand.Core.Repository.KVMFacade;
using VideoOutputType = Torritix.Command.vProOutOfBand.Defs.VideoOutputType;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class KvmConnectViewModel : ClientsViewModel
    {
        private const VideoOutputType DEFAULT_VIDEO_OUTPUT = VideoOutputType.Primary;
        private const bool DEFAULT_PROMPT_FOR_CONSENT = true;

        private const string KVMMeshCommanderNote = "The KVM Connect feature is disabled as the MeshCommander application is not installed.";

        private string _kVMMeshCommanderNotInstalledNote;
        private DelegateCommand _connectCmd;
        private string _connectMessage;

        public KvmConnectViewModel()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public string KVMMeshCommanderNotInstalledNote
        {
            get
            {
                // Recomputed from the facade on every read, so whatever the setter stored is
                // replaced. The result is the fixed note only when the application is reported as
                // not installed, and empty otherwise.
                _kVMMeshCommanderNotInstalledNote = RepositoryFacade.IsMeshCommanderAppInstalled().Equals(false) ? KVMMeshCommanderNote : string.Empty;
                return _kVMMeshCommanderNotInstalledNote;
            }
            set
            {
                _kVMMeshCommanderNotInstalledNote = value;
                RaisePropertyChanged(() => KVMMeshCommanderNotInstalledNote);
            }
        }

        public ICommand ConnectCommand
        {
            get
            {
                if (_connectCmd == null)
                {
                    // Created on first read and cached, so every binding gets the same command
                    // instance.
                    _connectCmd = new DelegateCommand(DoConnect, CanConnect);
                }

                return _connectCmd;
            }
        }

        private void DoConnect()
        {
            try
            {
                // Cleared before each attempt so an error from an earlier failed attempt does not
                // stay visible after a success.
                ConnectMessage = String.Empty;

                // Start the KVM session for this client
                if (!RepositoryFacade.EstablishKVMSession(new Client(AvailableListSelection.Name)))
                {
                    ConnectMessage = App.LoadResource<string>("localKvmConnectionErrorMessage");
                }
            }
            catch (Exception e)
            {
                // Only the exception path reports to the main error handler. A plain false return
                // from the facade shows the same localized message without that report.
                MainViewModel.ApplicationError(e, "GUI-OPS-KCVM1", ApplicationErrorType.Error, false);
                ConnectMessage = App.LoadResource<string>("localKvmConnectionErrorMessage");
            }
        }

        private bool CanConnect()
        {
            // Both a selection and the installed application are required. DoConnect reads
            // AvailableListSelection.Name, so a missing selection must keep the command disabled.
            if (AvailableListSelection != null && RepositoryFacade.IsMeshCommanderAppInstalled())
            {
                // Writing through the setter raises a change notification each time the command
                // re-evaluates, even when the value is already empty.
                KVMMeshCommanderNotInstalledNote = string.Empty;
                return true;
            }
            else                
            { 
                KVMMeshCommanderNotInstalledNote = KVMMeshCommanderNote;
                return false;
            }
        }

        public string ConnectMessage
        {
            get { return _connectMessage; }
            // Only this class writes the message, and each write notifies the bound view.
            private set
            {
                _connectMessage = value;
                RaisePropertyChanged(() => ConnectMessage);
            }
        }
    }
}
