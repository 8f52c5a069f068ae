/*
 * Shows the file names and creation times of the latest CSR and PFX files, read through a
 * CertificateSetup instance, and opens the dialogs that create those files. Both commands run only
 * while the license check passes. After either dialog returns, the license status and every bound
 * property are refreshed so the new file name and time appear.
 */
using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The remote provisioning "Certificate Setup" screen: the certificate signing request (CSR) for
    /// the provisioning certificate and the PFX file made from the certificate the CA returns, with
    /// the last files made.
    /// </summary>
    public class RemoteProvisioningCertificateSetupViewModel : RpLicensedViewModel
    {
        /// <summary>
        /// The four read-only properties below query this one instance on each get, so a property
        /// change notification is enough to show new values.
        /// </summary>
        private readonly CertificateSetup _certificateSetup = new CertificateSetup();
        private DelegateCommand _createCsrFileCmd;
        private DelegateCommand _createPfxFileCmd;

        public string FileNameOfLastCreatedCsrFile => _certificateSetup.FileNameOfLastCreatedCsrFile;

        public string DateTimeOfLastCreatedCsrFile => _certificateSetup.DateTimeOfLastCreatedCsrFile;

        public string FileNameOfLastCreatedPfxFile => _certificateSetup.FileNameOfLastCreatedPfxFile;

        public string DateTimeOfLastCreatedPfxFile => _certificateSetup.DateTimeOfLastCreatedPfxFile;

        /// <summary>
        /// Refreshes the license status first, so the IsLicensed checks of the commands see the
        /// current status when the properties are raised.
        /// </summary>
        public void RefreshView()
        {
            RefreshLicenseStatus();
            RaiseAllPropertiesChanged();
        }

        public ICommand CreateCsrFileCommand
        {
            get { return _createCsrFileCmd ?? (_createCsrFileCmd = new DelegateCommand(() => ShowDialog(new RpCreateCsrFileView(new RemoteProvisioningCreateCsrFileViewModel())), () => IsLicensed)); }
        }

        public ICommand CreatePfxFileCommand
        {
            get { return _createPfxFileCmd ?? (_createPfxFileCmd = new DelegateCommand(() => ShowDialog(new RpCreatePfxFileView(new RemoteProvisioningCreatePfxFileViewModel())), () => IsLicensed)); }
        }

        /// <summary>
        /// RefreshView runs only after ShowOverMainWindow returns, which makes the screen re-read
        /// the last CSR and PFX file details.
        /// </summary>
        private void ShowDialog(Torritix_Window view)
        {
            Dialogs.ShowOverMainWindow(view);
            RefreshView();
        }
    }
}
