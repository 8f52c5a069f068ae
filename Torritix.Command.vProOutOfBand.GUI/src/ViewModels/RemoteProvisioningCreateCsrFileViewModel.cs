using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class RemoteProvisioningCreateCsrFileViewModel : ViewModel
    {
        #region Private Data

        private enum SaveFileDialogResult
        {
            Save,
            Cancel,
            Error
        }

        private readonly RemoteProvisioningAPI _remoteProvisioningApi;
        private readonly CertificateSetup _certificateSetup;

        private string _errorMessage = string.Empty;
        private string _countryCodeErrorMessage = string.Empty;
        private bool _canCreateCsrFileFlag;
        private string _fileNameOfLastCreatedCsfFile = string.Empty;
        private string _dateTimeOfLastCreatedCsrFile = string.Empty;

        private string _commonName = string.Empty;
        private string _organizationName = string.Empty;
        private string _cityOrLocality = string.Empty;
        private string _stateOrProvince = string.Empty;
        private string _countryCode = string.Empty;
        private bool _privateKeyAlreadyExistsWarningEnabled = false;

        #endregion

        #region Public Interface

        public RemoteProvisioningCreateCsrFileViewModel()
        {
            _remoteProvisioningApi = MainViewModel.RemoteProvisioningAPI;
            _certificateSetup = new CertificateSetup();
            InitCreateCsrFileData();
        }

        // Error Message property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }
        // Country Code Error Message property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string CountryCodeErrorMessage
        {
            get
            {
                return _countryCodeErrorMessage;
            }
            set
            {
                _countryCodeErrorMessage = value;
                RaisePropertyChanged(() => CountryCodeErrorMessage);
            }
        }

        // Flag for whether we should enable the Private Key Already Exists Warning
        public bool PrivateKeyAlreadyExistsWarningEnabled
        {
            get
            {
                return _privateKeyAlreadyExistsWarningEnabled;
            }
            set
            {
                _privateKeyAlreadyExistsWarningEnabled = value;
                RaisePropertyChanged(() => PrivateKeyAlreadyExistsWarningEnabled);
                UpdateCanCreateCsrFileFlag();
            }
        }
        // FileNameOfLastCreatedCsrFile raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string FileNameOfLastCreatedCsrFile
        {
            get
            {
                return _fileNameOfLastCreatedCsfFile;
            }
            set
            {
                _fileNameOfLastCreatedCsfFile = value;
                RaisePropertyChanged(() => FileNameOfLastCreatedCsrFile);
            }
        }
        // DateTimeOfLastCreatedCsrFile raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string DateTimeOfLastCreatedCsrFile
        {
            get
            {
                return _dateTimeOfLastCreatedCsrFile;
            }
            set
            {
                _dateTimeOfLastCreatedCsrFile = value;
                RaisePropertyChanged(() => DateTimeOfLastCreatedCsrFile);
            }
        }
        
        // CommonName property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string CommonName
        {
            get
            {
                return _commonName;
            }
            set
            {
                _commonName = value;
                RaisePropertyChanged(() => CommonName);
                UpdateCanCreateCsrFileFlag();
            }
        }
        // OrganizationName property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string OrganizationName
        {
            get
            {
                return _organizationName;
            }
            set
            {
                _organizationName = value;
                RaisePropertyChanged(() => OrganizationName);
                UpdateCanCreateCsrFileFlag();
            }
        }
        // CityOrLocality property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string CityOrLocality
        {
            get
            {
                return _cityOrLocality;
            }
            set
            {
                _cityOrLocality = value;
                RaisePropertyChanged(() => CityOrLocality);
                UpdateCanCreateCsrFileFlag();
            }
        }
        // StateOrProvince property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        public string StateOrProvince
        {
            get
            {
                return _stateOrProvince;
            }
            set
            {
                _stateOrProvince = value;
                RaisePropertyChanged(() => StateOrProvince);
                UpdateCanCreateCsrFileFlag();
            }
        }
        // CountryCode property setter raises RaisePropertyChanged event so that other users of
        // the ViewModel receive an update.
        // We also validate the Country Code input whenever it is changed.
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                _countryCode = value;
                RaisePropertyChanged(() => CountryCode);
                ValidateCountryCode(value);
                UpdateCanCreateCsrFileFlag();
            }
        }

        #endregion


        #region Data Initialization

        // InitCreateCsrFileData initializes the Create CSR File ViewModel data with its current values.
        private void InitCreateCsrFileData()
        {
            // These come from CertificateSetup so the dialog shows the last created file even
            // across new instances of this view model.
            FileNameOfLastCreatedCsrFile = _certificateSetup.FileNameOfLastCreatedCsrFile;
            DateTimeOfLastCreatedCsrFile = _certificateSetup.DateTimeOfLastCreatedCsrFile;

            // Initialize Common Name (FQDN)
            CommonName = _remoteProvisioningApi.GetFqdnOfSystemRunningRcs();
            Log.Write(LogLevelEnum.Detail, "RCCFVM-ICCFD01",
                "Common Name (i.e., FQDN) = " + CommonName);
        }

        #endregion


        #region Update CanCreateCsrFile Flag

        /// <summary>
        /// The create command is allowed only when all five request fields hold non-whitespace
        /// text, the country code has no pending error, and the private-key warning is off. Only
        /// the setters of those inputs call this, so a change to CountryCodeErrorMessage alone does
        /// not refresh the flag; CountryCode validates before updating the flag so the new error
        /// message is seen here.
        /// </summary>
        private void UpdateCanCreateCsrFileFlag()
        {
            // Check whether any of our required CSR fields are empty or whitespace.
            bool requiredCsrFieldsEmpty =
                string.IsNullOrWhiteSpace(_commonName)
                || string.IsNullOrWhiteSpace(_organizationName)
                || string.IsNullOrWhiteSpace(_cityOrLocality)
                || string.IsNullOrWhiteSpace(_stateOrProvince)
                || string.IsNullOrWhiteSpace(_countryCode);
            bool countryCodeErrorMessageNotEmpty = !string.IsNullOrWhiteSpace(CountryCodeErrorMessage);

            bool canCreateCsr = true;
            if (requiredCsrFieldsEmpty || countryCodeErrorMessageNotEmpty || PrivateKeyAlreadyExistsWarningEnabled)
            {
                canCreateCsr = false;
            }

            // Only the backing flag is stored here; nothing shown raises a property change or asks
            // the command to re-query, so the command's enabled state depends on when
            // DelegateCommand calls CanCreateCsrFile.
            _canCreateCsrFileFlag = canCreateCsr;
        }

        #endregion


        #region Validate Country Code

        /// <summary>
        /// An empty or whitespace code clears the error instead of reporting it; the empty-field
        /// check in UpdateCanCreateCsrFileFlag is what blocks creation in that case. A code must be
        /// exactly two ASCII letters in either case, e.g. "us" and "US" pass while "U1" and "USA"
        /// fail, with the length checked before the characters.
        /// </summary>
        private void ValidateCountryCode(string countryCode)
        {
            // Check if countryCode input is null
            if (string.IsNullOrWhiteSpace(countryCode))
            {
                CountryCodeErrorMessage = string.Empty;
                return;
            }

            // Check if countryCode length is 2
            if (_countryCode.Length != 2)
            {
                    CountryCodeErrorMessage = App.LoadResource<string>("localCsrCountryCodeInvalidLength");
                    return;
            }

            // Check if countryCode has any non-alphabet symbols and ignore case sensitivity
            if (!Regex.IsMatch(countryCode, @"^[a-zA-Z]+$"))
            {
                CountryCodeErrorMessage = App.LoadResource<string>("localCsrCountryCodeInvalidCharacter");
                return;
            } 

            CountryCodeErrorMessage = string.Empty;
        }

        #endregion


        #region CSR File Generation and File Save

        // CreateCsrFileString manufactures a Create CSR File String based on the data fields specified by
        // the Create CSR File View and the specified Private Key Container Name.
        private CreateCsrFileStringReturnCodes CreateCsrFileString(string privateKeyContainerName, out string csrString)
        {
            var createCsrFileStringData = new CreateCsrFileStringData
            {
                PrivateKeyContainerName = privateKeyContainerName,
                CommonName = _commonName,
                OrganizationName = _organizationName,
                CityOrLocality = _cityOrLocality,
                StateOrProvince = _stateOrProvince,
                CountryCode = _countryCode,
            };

            return _certificateSetup.CreateCsrFileString(createCsrFileStringData, out csrString);
        }

        private SaveFileDialogResult DoSaveCsrFileDialog(Torritix_Window window, out string fileName)
        {
            // fileName is assigned up front so the out parameter has a value on every return path,
            // including the null-window and exception paths.
            fileName = string.Empty;

            // The window should never be null but check just in case it is.
            if (window == null)
            {
                Log.Write(LogLevelEnum.Error, "RCCFVM-DSCFD01", "Owner window is null");
                return SaveFileDialogResult.Error;
            }

            // The owner window is shaded for the duration of the modal dialog and the finally
            // block always restores it, including on exception.
            window.ShadeDown();

            // Get the current working directory to be restored after the CSR File Save dialog.
            var currentDirectory = Environment.CurrentDirectory;

            try
            {
                // Launch the Save File Browser Window
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    Title = App.LoadResource<string>("localCreateCsrFileSaveDialogTitle"),
                    FileName = @"provisioning", // Default file name
                    DefaultExt = ".csr", // Default file extension
                    Filter = App.LoadResource<string>("localCreateCsrFileSaveFileFilter"),
                    FilterIndex = 0,
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    CheckPathExists = true,
                    OverwritePrompt = true,
                };

                // Any dialog result other than true, including false or null, is reported as
                // Cancel, and fileName stays empty in that case.
                var result = SaveFileDialogResult.Cancel;
                if (saveFileDialog.ShowDialog(window) == true)
                {
                    fileName = saveFileDialog.FileName;
                    result = SaveFileDialogResult.Save;
                }

                return result;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "RCCFVM-DSCFD02",
                    "Exception encountered while trying to launch the file browser window to specify the CSR file location.");
                Log.Write(LogLevelEnum.Error, e, "RCCFVM-DSCFD02");
                return SaveFileDialogResult.Error;
            }
            finally
            {
                // Restore the original current working directory.
                Environment.CurrentDirectory = currentDirectory;
                window.ShadeUp();
            }
        }

        private bool SaveCsrFileStringToFile(string csrString, string fileName)
        {
            try
            {
                // WriteAllText creates the file or overwrites an existing one; overwrite was
                // already confirmed through OverwritePrompt in the save dialog.
                System.IO.File.WriteAllText(fileName, csrString);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "RCCFVM-SCFSTF01",
                    "Exception encountered while trying to save the generated CSR string to the selected file.");
                Log.Write(LogLevelEnum.Error, e, "RCCFVM-SCFSTF01");
                return false;
            }

            return true;
        }

        private void SaveCreatedCsrFileData(string csrFileName)
        {
            // The stored time is local time with a 12-hour clock and AM/PM marker, e.g.
            // "03/07/2024 02:05 PM", and has no seconds or time zone.
            var dateTimeOfLastCreatedCsrFile = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");

            // Update the CertificateSetup data with these field.
            _certificateSetup.FileNameOfLastCreatedCsrFile = csrFileName;
            _certificateSetup.DateTimeOfLastCreatedCsrFile = dateTimeOfLastCreatedCsrFile;

            // Update the ViewModel with these fields.
            FileNameOfLastCreatedCsrFile = csrFileName;
            DateTimeOfLastCreatedCsrFile = dateTimeOfLastCreatedCsrFile;
        }

        #endregion


        #region Private Key Recognition & Deletion

        private void DoSuccessDialog(string text)
        {
            Torritix_MessageBox.Show(
                App.LoadResource<string>("localSuccess"),
                text,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk,
                MessageBoxResult.None,
                false
            );
        }

        private DeletePrivateKeyReturnCodes DeletePrivateKey(string containerName)
        {
            return _certificateSetup.DeletePrivateKey(containerName);
        }

        private MessageBoxResult ConfirmProceedWithCsrCreation()
        {
            var warningCaptionText = App.LoadResource<string>("localWarning");
            var messageText = App.LoadResource<string>("localCreateCsrFilePreviousCsrWarning");

            var windowSize = new Size(500, 250);

            var result = Torritix_MessageBox.Show(
                string.Empty,
                warningCaptionText,
                messageText,
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning,
                MessageBoxResult.None,
                false,
                windowSize);

            return result;
        }

        #endregion


        #region CreateCsrFileCommand

        private DelegateCommand<Torritix_Window> _createCsrFileCommand;
        public ICommand CreateCsrFileCommand
        {
            get
            {
                return _createCsrFileCommand ??
                    (_createCsrFileCommand = new DelegateCommand<Torritix_Window>(
                        DoCreateCsrFile, CanCreateCsrFile, false));
            }
        }

        private void DoCreateCsrFile(Torritix_Window dialog)
        {
            Log.Write(LogLevelEnum.Error, "RCCFVM-DCCF01",
                "Creating a CSR file with a common name of: " + CommonName);
            // A previous error is cleared first, so every early return below leaves only the
            // message for the current attempt.
            ErrorMessage = string.Empty;

            // Check if we have an existing private key.
            var privateKeyContainerName = "vPro-AMT." + CommonName;
            var doesPrivateKeyExistResult = _certificateSetup.DoesPrivateKeyExist(privateKeyContainerName);
            if (doesPrivateKeyExistResult == DoesPrivateKeyExistReturnCodes.Failed)
            {
                ErrorMessage = App.LoadResource<string>("localCreateCsrFileCheckPrivateKeyExistsError");
                return;
            }
            if (doesPrivateKeyExistResult == DoesPrivateKeyExistReturnCodes.PrivateKeyExists)
            {
                // Warn the user there is an existing private key and confirm they want to proceed.
                if (ConfirmProceedWithCsrCreation() == MessageBoxResult.No)
                {
                    // If the user does not want to proceed, abort the CSR creation process.
                    Log.Write(LogLevelEnum.Error, "RCCFVM-DCCF02",
                        "User aborted creation of CSR");
                    return;
                }
            }

            // Launch the Save File Browser Window. This allows the user to specify the location they
            // want to save the CSR file to and to specify the name of the CSR file.
            var saveResult = DoSaveCsrFileDialog(dialog, out var saveFile);
            if (saveResult == SaveFileDialogResult.Cancel)
            {
                Log.Write(LogLevelEnum.Error, "RCCFVM-DCCF03", "User cancelled save of CSR file");
                return;
            }
            if (saveResult == SaveFileDialogResult.Error)
            {
                ErrorMessage = App.LoadResource<string>("localCreateCsrFileLaunchSaveDialogError");
                return;
            }

            // Delete the existing private key
            if (doesPrivateKeyExistResult == DoesPrivateKeyExistReturnCodes.PrivateKeyExists &&
                DeletePrivateKey(privateKeyContainerName) == DeletePrivateKeyReturnCodes.Failed)
            {
                ErrorMessage = App.LoadResource<string>("localCreateCsrFileDeletePrivateKeyError");
                return;
            }

            // Create a CSR file string.
            if (CreateCsrFileString(privateKeyContainerName, out var csrString) != CreateCsrFileStringReturnCodes.Success)
            {
                ErrorMessage = App.LoadResource<string>("localCreateCsrFileGenerateStringError");
                return;
            }

            // Save the CSR file string to the file.
            if (!SaveCsrFileStringToFile(csrString, saveFile))
            {
                ErrorMessage = App.LoadResource<string>("localCreateCsrFileSaveStringToFileError");
                return;
            }

            Log.Write(LogLevelEnum.Error, "RCCFVM-DCCF04", "Created CSR file: " + saveFile);
            SaveCreatedCsrFileData(saveFile);
            DoSuccessDialog(App.LoadResource<string>("localCreateCsrFileSucceeded"));

            // The dialog closes with a true result only after the file is written and the success
            // box is dismissed; every failure path above returns with the dialog still open so the
            // error message can be seen.
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        private bool CanCreateCsrFile(Torritix_Window dialog)
        {
            return _canCreateCsrFileFlag;
        }

        #endregion


        #region CancelCommand

        private DelegateCommand<Torritix_Window> _cancelCmd;
        public ICommand CancelCommand
        {
            get { return _cancelCmd ?? (_cancelCmd = new DelegateCommand<Torritix_Window>(DoCancel, null, false)); }
        }

        private void DoCancel(Torritix_Window dialog)
        {
            if (dialog != null)
            {
                // Cancel also sets DialogResult to true, so the caller cannot tell cancel from
                // success by that value alone.
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        #endregion
    }
}
