/*
 * Shows the remote provisioning licence state and lets the user create a licence request or import
 * a licence file. RefreshLicenseStatus extends the base check: it raises IsNotLicensed and logs
 * each time the feature is found unlicensed, and RefreshView simply calls it. Importing copies the
 * chosen file into the program data folder, points LicenseSetup at the copy and re-checks the
 * licence. It then refreshes the certificate setup and configuration screens so they follow the
 * new state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.Remote_Provisioning;
using Torritix.Command.vProOutOfBand.GUI.Views.Remote_Provisioning;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The remote provisioning "Licensing" screen: whether the feature is licensed, creating a licence
    /// request, and importing the licence file received.
    /// </summary>
    public class RemoteProvisioningLicensingViewModel : RpLicensedViewModel
    {
        private string _message = string.Empty;
        private DelegateCommand _createLicenseRequestCmd;
        private DelegateCommand _importLicenseCmd;

        public string Message
        {
            get { return _message; }
            private set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        public void RefreshView()
        {
            RefreshLicenseStatus();
        }

        public override void RefreshLicenseStatus()
        {
            // The base refresh runs first, so IsNotLicensed is raised and IsLicensed is tested
            // only after it.
            base.RefreshLicenseStatus();
            RaisePropertyChanged(() => IsNotLicensed);
            if (!IsLicensed)
            {
                RemoteProvisioningViewModel.LogBelreLiaFeatureNotLicensedMessage();
            }
        }

        /// <summary>Writes a licence request file (the domain and organization to license).</summary>
        public ICommand CreateLicenseRequestCommand
        {
            get { return _createLicenseRequestCmd ?? (_createLicenseRequestCmd = new DelegateCommand(DoCreateLicenseRequest)); }
        }

        /// <summary>Takes the licence file received into the program data folder and checks it.</summary>
        public ICommand ImportLicenseCommand
        {
            get { return _importLicenseCmd ?? (_importLicenseCmd = new DelegateCommand(DoImportLicense)); }
        }

        private void DoCreateLicenseRequest()
        {
            Dialogs.ShowOverMainWindow(new RpCreateLicenseRequestView(new RpCreateLicenseRequestViewModel()));
        }

        private void DoImportLicense()
        {
            var dialog = new OpenFileDialog
            {
                Title = App.TryLoadResource<string>("localImportLicenseDialogTitle"),
                Filter = App.TryLoadResource<string>("localLicenseFileFilter"),
                CheckFileExists = true
            };
            // Cancelling the dialog ends the import without refreshing anything.
            if (dialog.ShowDialog(Application.Current.MainWindow) != true)
            {
                return;
            }

            try
            {
                if (MainViewModel.RemoteProvisioningAPI.CopyFileToBelreLiaProgramDataFolder(dialog.FileName))
                {
                    // This runs only when the copy reports success. The licence path becomes the
                    // program data folder plus the chosen file's name, so a picked ...\site.lic
                    // becomes BelreLiaProgramDataPath\site.lic.
                    LicenseSetup.LicenseFilePath = System.IO.Path.Combine(Utils.Settings.ProgramConfigData.BelreLiaProgramDataPath, System.IO.Path.GetFileName(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-RPLVM01", ApplicationErrorType.Error, true);
            }

            // This runs whether the copy succeeded, returned false or threw. Message therefore
            // reflects the licence state after this refresh, not the copy result.
            RefreshLicenseStatus();
            Message = App.TryLoadResource<string>(IsLicensed ? "localLicenseImported" : "localLicenseInvalid");
            MainViewModel.RpCertificateSetup.RefreshView();
            MainViewModel.RpConfiguration.RefreshView();
        }
    }
}
