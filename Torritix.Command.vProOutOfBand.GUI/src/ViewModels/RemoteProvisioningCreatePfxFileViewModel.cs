/*
 * Lets the user pick an issued server certificate file and a PFX destination, type a password
 * twice, and hands these to a CertificateSetup instance that writes the PFX file. The browse
 * commands only fill the path properties. The create command is enabled only while those paths and
 * passwords pass its check; on success it records the PFX name and creation time on the same
 * CertificateSetup and closes the window. A non-success return code is shown in ErrorMessage and
 * an exception goes to the main view model's error handler, and in both cases the window stays
 * open.
 */
using System;
using System.IO;
using System.Windows.Input;
using Microsoft.Win32;
using ServiceContracts.Security;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Create PFX File" window: joins the certificate the CA issued for the last CSR with its
    /// private key into a password-protected PFX file.
    /// </summary>
    public class RemoteProvisioningCreatePfxFileViewModel : ViewModel
    {
        /// <summary>
        /// One instance per window: DoCreatePfxFile both calls it to write the file and records the
        /// last PFX file on it.
        /// </summary>
        private readonly CertificateSetup _certificateSetup = new CertificateSetup();
        private string _serverCertFilePath = string.Empty;
        private string _pfxFilePath = string.Empty;
        private string _password = string.Empty;
        private string _confirmPassword = string.Empty;
        private string _errorMessage = string.Empty;
        private DelegateCommand _browseCertCmd;
        private DelegateCommand _browsePfxCmd;
        private DelegateCommand<Torritix_Window> _createCmd;
        private DelegateCommand<Torritix_Window> _cancelCmd;

        public string ServerCertFilePath { get { return _serverCertFilePath; } set { _serverCertFilePath = value; RaisePropertyChanged(() => ServerCertFilePath); } }
        public string PfxFilePath { get { return _pfxFilePath; } set { _pfxFilePath = value; RaisePropertyChanged(() => PfxFilePath); } }
        public string Password { get { return _password; } set { _password = value; RaisePropertyChanged(() => Password); } }
        public string ConfirmPassword { get { return _confirmPassword; } set { _confirmPassword = value; RaisePropertyChanged(() => ConfirmPassword); } }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public ICommand BrowseServerCertFileCommand
        {
            get
            {
                // Each command is created on first read and cached, so every later read returns
                // the same instance. The path changes only when the dialog returns true, so
                // cancelling keeps the previous path.
                return _browseCertCmd ?? (_browseCertCmd = new DelegateCommand(() =>
                {
                    var dialog = new OpenFileDialog { Filter = App.TryLoadResource<string>("localCertificateFileFilter"), CheckFileExists = true };
                    if (dialog.ShowDialog() == true)
                        ServerCertFilePath = dialog.FileName;
                }));
            }
        }

        public ICommand BrowsePfxFileCommand
        {
            get
            {
                return _browsePfxCmd ?? (_browsePfxCmd = new DelegateCommand(() =>
                {
                    // The dialog appends .pfx when the typed name has no extension, and asks
                    // before replacing an existing file.
                    var dialog = new SaveFileDialog { Filter = App.TryLoadResource<string>("localPfxFileFilter"), DefaultExt = ".pfx", OverwritePrompt = true };
                    if (dialog.ShowDialog() == true)
                        PfxFilePath = dialog.FileName;
                }));
            }
        }

        public ICommand CreatePfxFileCommand
        {
            get
            {
                // Create is allowed only when the certificate file exists on disk, a PFX path is
                // given, and the password is non-empty and equal to its confirmation. For example,
                // "abc" and "abC" keep it disabled because == compares the strings ordinally.
                return _createCmd ?? (_createCmd = new DelegateCommand<Torritix_Window>(DoCreatePfxFile,
                    dialog => File.Exists(ServerCertFilePath) && !string.IsNullOrWhiteSpace(PfxFilePath) && !string.IsNullOrEmpty(Password) && Password == ConfirmPassword));
            }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCmd ?? (_cancelCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close)); }
        }

        private void DoCreatePfxFile(Torritix_Window dialog)
        {
            try
            {
                CreatePfxFileReturnCodes result = _certificateSetup.CreatePfxFile(new CreatePfxFileData
                {
                    ServerCertFilePath = ServerCertFilePath,
                    PfxFilePath = PfxFilePath,
                    SecurePfxFilePassword = Password.ToSecureString()
                });
                // Any code other than Success is shown through the localized format. If that
                // resource is missing, the "{0}" fallback shows just the enum name. The window
                // stays open for another attempt.
                if (result != CreatePfxFileReturnCodes.Success)
                {
                    ErrorMessage = string.Format(App.TryLoadResource<string>("localCreatePfxFileFailedFormat") ?? "{0}", result);
                    return;
                }
                // Recorded as the CSR window records the last CSR file (same time format).
                _certificateSetup.FileNameOfLastCreatedPfxFile = PfxFilePath;
                // Month/day/year with a 12-hour clock and AM/PM designator, in the current
                // culture.
                _certificateSetup.DateTimeOfLastCreatedPfxFile = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-RPCPFVM01", ApplicationErrorType.Error, true);
                return;
            }
            // Reached only after a successful create, because both failure paths return earlier.
            Dialogs.Close(dialog);
        }
    }
}
