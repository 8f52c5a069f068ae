/*
 * Edits the remote provisioning settings through RpDataFieldViewModel fields, stores them and runs
 * ApplyRemoteProvisioning on a background task, reporting section progress and the result through
 * ApplyMessage. Fields are filled from the settings accessor at construction and again on
 * RefreshView, which also reads the SCS install state, its version and the CA list. A chosen SCS
 * package is checked for existence and a .zip extension, then unpacked into the temporary tool
 * files folder and version-checked on a worker task behind a progress window; a failing package
 * reverts the path field. On apply, settings are stored first and, only when the package path
 * changed, tool files are copied to the working folder before applying starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using ServiceContracts.Security;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The remote provisioning "Configuration" screen: the settings remote provisioning is applied
    /// with (accounts, AD and CA names, the Intel SCS download package, provisioning certificate, AMT
    /// profile), applying it section by section, and upgrading Intel SCS. The SCS package is checked
    /// and unpacked into the temporary SCS tool files folder before it is used.
    /// </summary>
    public class RemoteProvisioningConfigurationViewModel : RpLicensedViewModel
    {
        /// <summary>
        /// The shared API instance from MainViewModel. Settings access, section statuses, password
        /// checks, SCS processing and applying all go through it.
        /// </summary>
        private readonly RemoteProvisioningAPI _rpAPI;
        /// <summary>
        /// Version 0.0.0 here means no version is known yet.
        /// </summary>
        private Version _versionOfScsInstalled = new Version(0, 0, 0);
        private Version _versionOfScsInstallerMsiFile = new Version(0, 0, 0);
        private List<string> _certificationAuthorities = new List<string>();
        /// <summary>
        /// Set to true when the background apply starts and cleared in ApplyComplete. While set,
        /// the browse, upgrade and apply commands are disabled.
        /// </summary>
        private bool _isApplying;
        /// <summary>
        /// Set only by LoadSystemData, which the constructor does not call, so it stays false until
        /// RefreshView runs. It gates UpgradeScsCommand and has no change notification of its own.
        /// </summary>
        private bool _isScsInstalled;
        private string _applyMessage = string.Empty;
        private MessageBoxImage _applyMessageType = MessageBoxImage.Information;
        private RpUpgradeScsViewModel _upgradeScs;
        private DelegateCommand _browseScsCmd;
        private DelegateCommand _upgradeScsCmd;
        private DelegateCommand _applyCmd;

        public RemoteProvisioningConfigurationViewModel()
        {
            // Must be assigned before the password fields are built, because their validators call
            // _rpAPI when they run.
            _rpAPI = MainViewModel.RemoteProvisioningAPI;

            // Each field gets a label from resources, a validator (null for none), a flag and an
            // initial value. The flag is true for exactly the ten fields that CanApply requires to
            // be specified.
            RcsAdminUserName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localRcsAdminUserName"), null, true, string.Empty);
            SecureRcsAdminUserPassword = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localRcsAdminUserPassword"), null, true, string.Empty.ToSecureString());
            AmtAdminsSecurityGroupName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localAmtAdminsSecurityGroupName"), null, true, string.Empty);
            AmtComputersOrganizationalUnitName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localAmtComputersOrganizationalUnitName"), null, true, string.Empty);
            CertificationAuthorityName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localCertificationAuthorityName"), null, true, string.Empty);
            AmtWebServerCertificateTemplateName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localAmtWebServerCertificateTemplateName"), null, true, string.Empty);
            PathToScsDownloadPackageFile = new RpDataFieldViewModel<string>(App.LoadResource<string>("localPathToScsDownloadPackageFile"), null, true, string.Empty);
            // The trusted certificate option starts on and the self-signed option starts off,
            // until LoadDataFields replaces both with stored values.
            AmtProvTrustedCertOption = new RpDataFieldViewModel<bool>(App.LoadResource<string>("localAmtProvTrustedCertOption"), null, false, true);
            PathToRootCertificateFile = new RpDataFieldViewModel<string>(App.LoadResource<string>("localPathToRootCertificateFile"), null, false, string.Empty);
            PathToChainCertificateFile = new RpDataFieldViewModel<string>(App.LoadResource<string>("localPathToChainCertificateFile"), null, false, string.Empty);
            PathToAmtProvTrustedCertPfxFile = new RpDataFieldViewModel<string>(App.LoadResource<string>("localPathToAmtProvTrustedCertPfxFile"), null, false, string.Empty);
            SecureAmtProvTrustedCertPfxFilePwd = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localAmtProvCertPfxFilePassword"), null, false, string.Empty.ToSecureString());
            AmtProvSelfSignedCertOption = new RpDataFieldViewModel<bool>(App.LoadResource<string>("localAmtProvSelfSignedCertOption"), null, false, false);
            PathToAmtProvSelfSignedCertPfxFile = new RpDataFieldViewModel<string>(App.LoadResource<string>("localPathToAmtProvSelfSignedCertPfxFile"), null, false, string.Empty);
            SecureAmtProvSelfSignedCertPfxFilePwd = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localAmtProvCertPfxFilePassword"), null, false, string.Empty.ToSecureString());
            AmtProfileName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localAmtProfileName"), null, true, string.Empty);
            // The validator returns an empty string for an empty or valid value and an error text
            // otherwise. An empty password therefore shows no error here, but CanApply still
            // rejects it through IsSpecified.
            SecureAmtAdminUserPassword = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localAmtAdminUserPassword"),
                value => value == null || value.Length == 0 || _rpAPI.IsAmtAdminUserPasswordValid(value.ToUnsecureString()) ? string.Empty : App.LoadResource<string>("localAmtAdminUserPasswordInvalid"),
                true, string.Empty.ToSecureString());
            SecureMebxPassword = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localMebxPassword"),
                value => value == null || value.Length == 0 || _rpAPI.IsMebxPasswordValid(value.ToUnsecureString()) ? string.Empty : App.LoadResource<string>("localMebxPasswordInvalid"),
                true, string.Empty.ToSecureString());
            ConfigureClientTaskSequenceName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localConfigureClientTaskSequenceName"), null, false, string.Empty);
            UnconfigureClientTaskSequenceName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localUnconfigureClientTaskSequenceName"), null, false, string.Empty);

            // Replaces the non-secret defaults with the stored settings. Failures are reported and
            // the defaults are kept.
            LoadDataFields();
        }

        #region Data fields

        public RpDataFieldViewModel<string> RcsAdminUserName { get; }
        public RpDataFieldViewModel<SecureString> SecureRcsAdminUserPassword { get; }
        public RpDataFieldViewModel<string> AmtAdminsSecurityGroupName { get; }
        public RpDataFieldViewModel<string> AmtComputersOrganizationalUnitName { get; }
        public RpDataFieldViewModel<string> CertificationAuthorityName { get; }
        public RpDataFieldViewModel<string> AmtWebServerCertificateTemplateName { get; }
        public RpDataFieldViewModel<string> PathToScsDownloadPackageFile { get; }
        public RpDataFieldViewModel<bool> AmtProvTrustedCertOption { get; }
        public RpDataFieldViewModel<string> PathToRootCertificateFile { get; }
        public RpDataFieldViewModel<string> PathToChainCertificateFile { get; }
        public RpDataFieldViewModel<string> PathToAmtProvTrustedCertPfxFile { get; }
        public RpDataFieldViewModel<SecureString> SecureAmtProvTrustedCertPfxFilePwd { get; }
        public RpDataFieldViewModel<bool> AmtProvSelfSignedCertOption { get; }
        public RpDataFieldViewModel<string> PathToAmtProvSelfSignedCertPfxFile { get; }
        public RpDataFieldViewModel<SecureString> SecureAmtProvSelfSignedCertPfxFilePwd { get; }
        public RpDataFieldViewModel<string> AmtProfileName { get; }
        public RpDataFieldViewModel<SecureString> SecureAmtAdminUserPassword { get; }
        public RpDataFieldViewModel<SecureString> SecureMebxPassword { get; }
        public RpDataFieldViewModel<string> ConfigureClientTaskSequenceName { get; }
        public RpDataFieldViewModel<string> UnconfigureClientTaskSequenceName { get; }

        /// <summary>The enterprise CAs of the domain ("host\name").</summary>
        public List<string> CertificationAuthorities
        {
            get { return _certificationAuthorities; }
            private set
            {
                _certificationAuthorities = value;
                RaisePropertyChanged(() => CertificationAuthorities);
            }
        }

        /// <summary>The version of Intel SCS installed (0.0.0 when none is).</summary>
        public Version VersionOfScsInstalled
        {
            get { return _versionOfScsInstalled; }
            private set
            {
                _versionOfScsInstalled = value;
                RaisePropertyChanged(() => VersionOfScsInstalled);
            }
        }

        /// <summary>The version of the Intel SCS installer in the last package checked.</summary>
        public Version VersionOfScsInstallerMsiFile
        {
            get { return _versionOfScsInstallerMsiFile; }
            private set
            {
                _versionOfScsInstallerMsiFile = value;
                RaisePropertyChanged(() => VersionOfScsInstallerMsiFile);
            }
        }

        public RpUpgradeScsViewModel UpgradeScs
        {
            get { return _upgradeScs; }
            private set
            {
                _upgradeScs = value;
                RaisePropertyChanged(() => UpgradeScs);
            }
        }

        public bool IsApplying
        {
            get { return _isApplying; }
            private set
            {
                _isApplying = value;
                RaisePropertyChanged(() => IsApplying);
            }
        }

        public string ApplyMessage
        {
            get { return _applyMessage; }
            private set
            {
                _applyMessage = value;
                RaisePropertyChanged(() => ApplyMessage);
            }
        }

        public MessageBoxImage ApplyMessageType
        {
            get { return _applyMessageType; }
            private set
            {
                _applyMessageType = value;
                RaisePropertyChanged(() => ApplyMessageType);
            }
        }

        /// <summary>
        /// These statuses are read live from _rpAPI. RaiseAllPropertiesChanged, which is called on
        /// each progress callback, makes the view re-read them while applying.
        /// </summary>
        public RemoteProvisioningSectionStatus AdIntegrationSectionStatus => _rpAPI.AdIntegrationSectionStatus;
        public RemoteProvisioningSectionStatus CaIntegrationSectionStatus => _rpAPI.CaIntegrationSectionStatus;
        public RemoteProvisioningSectionStatus RcsInstallationSectionStatus => _rpAPI.RcsInstallationSectionStatus;
        public RemoteProvisioningSectionStatus AmtProvCertImportSectionStatus => _rpAPI.AmtProvCertImportSectionStatus;
        public RemoteProvisioningSectionStatus AmtProfileCreationSectionStatus => _rpAPI.AmtProfileCreationSectionStatus;
        public RemoteProvisioningSectionStatus ConfigMgrIntegrationSectionStatus => _rpAPI.ConfigMgrIntegrationSectionStatus;

        #endregion

        #region Loading

        /// <summary>
        /// The order matters: the license first, then the stored settings, then the system data,
        /// then one notification covering every property.
        /// </summary>
        public void RefreshView()
        {
            RefreshLicenseStatus();
            LoadDataFields();
            LoadSystemData();
            RaiseAllPropertiesChanged();
        }

        /// <summary>Reads the stored settings into the fields (secrets are not read back).</summary>
        private void LoadDataFields()
        {
            try
            {
                // Null strings in the stored settings become empty strings. Loaded values go in
                // through SetValue, while user choices in this class are assigned to Value.
                RemoteProvisioningSettings settings = _rpAPI.BelreLiaSettingsAccessor.GetRemoteProvisioningSettings();
                RcsAdminUserName.SetValue(settings.RcsAdminUserName ?? string.Empty);
                AmtAdminsSecurityGroupName.SetValue(settings.AmtAdminsSecurityGroupName ?? string.Empty);
                AmtComputersOrganizationalUnitName.SetValue(settings.AmtComputersOrganizationalUnitName ?? string.Empty);
                CertificationAuthorityName.SetValue(settings.CertificationAuthorityName ?? string.Empty);
                AmtWebServerCertificateTemplateName.SetValue(settings.AmtWebServerCertificateTemplateName ?? string.Empty);
                AmtProvTrustedCertOption.SetValue(settings.AmtProvTrustedCertOption);
                PathToRootCertificateFile.SetValue(settings.PathToRootCertificateFile ?? string.Empty);
                PathToChainCertificateFile.SetValue(settings.PathToChainCertificateFile ?? string.Empty);
                PathToAmtProvTrustedCertPfxFile.SetValue(settings.PathToAmtProvTrustedCertPfxFile ?? string.Empty);
                AmtProvSelfSignedCertOption.SetValue(settings.AmtProvSelfSignedCertOption);
                PathToAmtProvSelfSignedCertPfxFile.SetValue(settings.PathToAmtProvSelfSignedCertPfxFile ?? string.Empty);
                AmtProfileName.SetValue(settings.AmtProfileName ?? string.Empty);
                // The package path and the task sequence names come from their own accessor
                // getters rather than from the settings object.
                LoadPathToScsDownloadPackageFileDataField();
                LoadTaskSequenceDataFields();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-RPCVM01", ApplicationErrorType.Error, false);
            }
        }

        /// <summary>Asks the system for the Intel SCS version installed and the domain's CAs.</summary>
        private void LoadSystemData()
        {
            try
            {
                _isScsInstalled = _rpAPI.IsIntelScsInstalled();
                // A false return or a null version both give 0.0.0.
                VersionOfScsInstalled = _rpAPI.GetVersionOfIntelScsInstalled(out Version installed) && installed != null ? installed : new Version(0, 0, 0);

                // The CA list is replaced only on Success with a non-null list; otherwise the
                // previous list, empty at start, remains.
                if (_rpAPI.GetCertificateAuthoritiesList(out List<string> caList) == RemoteProvisioningApiReturnCodes.Success && caList != null)
                {
                    CertificationAuthorities = caList;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-RPCVM08", ApplicationErrorType.Error, false);
            }
        }

        public void LoadPathToScsDownloadPackageFileDataField()
        {
            // A null stored path becomes an empty string, so the field never holds null.
            PathToScsDownloadPackageFile.SetValue(_rpAPI.BelreLiaSettingsAccessor.GetPathToScsInstallerFile() ?? string.Empty);
        }

        public void LoadTaskSequenceDataFields()
        {
            ConfigureClientTaskSequenceName.SetValue(_rpAPI.BelreLiaSettingsAccessor.GetConfigureClientTaskSequenceName() ?? string.Empty);
            UnconfigureClientTaskSequenceName.SetValue(_rpAPI.BelreLiaSettingsAccessor.GetUnconfigureClientTaskSequenceName() ?? string.Empty);
        }

        /// <summary>Reads the task sequence names again from Configuration Manager.</summary>
        public void RefreshTaskSequenceDataFields()
        {
            try
            {
                // The accessor is refreshed before the names are re-read. If either step throws,
                // the fields keep their old names and the error is reported as GUI-RPCVM02.
                _rpAPI.BelreLiaSettingsAccessor.RefreshTaskSequenceSettings();
                LoadTaskSequenceDataFields();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-RPCVM02", ApplicationErrorType.Error, false);
            }
        }

        #endregion

        #region Intel SCS download package

        public void CancelChangesToPathToScsDownloadPackageFile()
        {
            // Used after a failed package check to undo the path that
            // ValidateScsDownloadPackageFile wrote into the field.
            PathToScsDownloadPackageFile.CancelChanges();
        }

        /// <summary>
        /// Asks for an Intel SCS download package (a .zip file); returns its path, or an empty string.
        /// </summary>
        /// <param name="setDataField">True to put the chosen path in the package field.</param>
        public string LaunchBrowsePathToScsDownloadPackageFile(bool setDataField)
        {
            string path = string.Empty;
            // Dispatcher.Invoke runs the dialog on the UI thread even when the caller is a worker,
            // and waits for it, so path is final before the checks below.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new OpenFileDialog
                {
                    Title = App.TryLoadResource<string>("localBrowseScsDownloadPackageTitle"),
                    Filter = App.TryLoadResource<string>("localScsDownloadPackageFileFilter"),
                    CheckFileExists = true
                };
                // ShowDialog returns bool?. Only true counts, so cancelling or closing the dialog
                // leaves path empty.
                if (dialog.ShowDialog(Application.Current.MainWindow) == true)
                {
                    path = dialog.FileName;
                }
            });

            // Only a non-blank path is written, so cancelling never clears an existing value.
            if (setDataField && !string.IsNullOrWhiteSpace(path))
            {
                PathToScsDownloadPackageFile.Value = path;
            }
            return path;
        }

        /// <summary>Checks that the package file exists and is a .zip file; the result is on the package field.</summary>
        public void ValidateScsDownloadPackageFile(string path)
        {
            // The field value is set before the checks so the chosen path is shown even when it
            // fails. Examples: "scs.ZIP" passes because case is ignored, "scs.7z" gets the not-zip
            // error, and a blank or missing path gets not-found.
            PathToScsDownloadPackageFile.Value = path;
            string error = string.Empty;
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                error = App.LoadResource<string>("localScsDownloadPackageFileNotFound");
            }
            else if (!string.Equals(Path.GetExtension(path), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                error = App.LoadResource<string>("localScsDownloadPackageFileNotZip");
            }
            // An empty error clears any earlier error state on the field.
            PathToScsDownloadPackageFile.ErrorMessage = error;
            PathToScsDownloadPackageFile.IsError = !string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// Unpacks the package into the temporary SCS tool files folder, checking its files, their
        /// signatures and the installer's version (at least the supported minimum). The result is on
        /// the package field.
        /// </summary>
        public void ValidateScsDownloadPackageFileContents()
        {
            string error = string.Empty;
            try
            {
                // Extraction uses its own temp subfolder, separate from
                // BelreLiaTempScsToolFilesPath, which receives the tool files that are later
                // copied.
                string extractFolder = Path.Combine(Path.GetTempPath(), "ScsDownloadPackage");
                RemoteProvisioningSCSZipProcessingReturnCodes result = _rpAPI.BelreLiaScsUtils.ProcessScsZipFile(
                    PathToScsDownloadPackageFile.Value, extractFolder, ProgramConfigData.BelreLiaTempScsToolFilesPath,
                    _rpAPI.SkipScsZipFileValidationSubstep, true, out Version msiVersion, out bool isExtractDirDeleted);

                // Any non-success code stops the check and is formatted into the message shown on
                // the field.
                if (result != RemoteProvisioningSCSZipProcessingReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Debug, "GUI-RPCVM03", "The Intel SCS download package could not be used: {0}", result);
                    error = string.Format(App.LoadResource<string>("localScsDownloadPackageInvalidFormat"), result);
                }
                else if (!_rpAPI.ValidateIntelScsMsiFileMinProductVersion(msiVersion, out Version minVersion))
                {
                    error = string.Format(App.LoadResource<string>("localScsDownloadPackageVersionTooLowFormat"), msiVersion, minVersion);
                }
                else
                {
                    VersionOfScsInstallerMsiFile = msiVersion;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes one generic invalid-package message; the details go only
                // to the debug log.
                Log.Write(LogLevelEnum.Debug, ex, "GUI-RPCVM04");
                error = App.LoadResource<string>("localScsDownloadPackageInvalid");
            }
            // The error is set on the field in the same way as in the basic check, so
            // DoBrowseScsDownloadPackageFile and CanApply read a single result.
            PathToScsDownloadPackageFile.ErrorMessage = error;
            PathToScsDownloadPackageFile.IsError = !string.IsNullOrEmpty(error);
        }

        /// <summary>Copies the checked package's tool files from the temporary folder to the SCS tool files folder.</summary>
        public bool CopyTempScsToolFilesToWorkingFolder()
        {
            try
            {
                // Copies only the top-level files from the temporary folder and overwrites
                // existing ones. CreateDirectory does nothing if the target exists; a missing
                // source makes GetFiles throw, which returns false.
                string source = ProgramConfigData.BelreLiaTempScsToolFilesPath;
                string target = ProgramConfigData.BelreLiaScsToolFilesPath;
                Directory.CreateDirectory(target);
                foreach (string file in Directory.GetFiles(source))
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Debug, ex, "GUI-RPCVM05");
                return false;
            }
        }

        /// <summary>Chooses a package and checks it behind a progress window.</summary>
        public ICommand BrowseScsDownloadPackageFileCommand
        {
            // Blocked while applying so the package field cannot change under a running apply.
            get { return _browseScsCmd ?? (_browseScsCmd = new DelegateCommand(DoBrowseScsDownloadPackageFile, () => IsLicensed && !IsApplying)); }
        }

        private void DoBrowseScsDownloadPackageFile()
        {
            // Passes false so the dialog does not write the field; ValidateScsDownloadPackageFile
            // sets it together with the check result.
            string path = LaunchBrowsePathToScsDownloadPackageFile(false);
            if (string.IsNullOrWhiteSpace(path))
                return;

            // This view model is shared by the worker task, which updates it on completion, and
            // the progress window that shows it.
            var progress = new RpValidateScsFileProgressViewModel { IsValidating = true, Message = App.LoadResource<string>("localValidatingScsDownloadPackage") };
            // The content check (unpacking, signatures, version) runs on a worker task, and only
            // if the existence and extension check found no error.
            Task.Factory.StartNew(() =>
            {
                ValidateScsDownloadPackageFile(path);
                if (!PathToScsDownloadPackageFile.IsError)
                {
                    ValidateScsDownloadPackageFileContents();
                }
                // UI-bound state is changed through the dispatcher. InvalidateRequerySuggested
                // makes commands such as ApplyCommand, which depends on the package field's
                // IsError, re-evaluate.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    progress.Message = PathToScsDownloadPackageFile.IsError ? PathToScsDownloadPackageFile.ErrorMessage : App.LoadResource<string>("localScsDownloadPackageValid");
                    progress.IsValidating = false;
                    CommandManager.InvalidateRequerySuggested();
                }));
            });
            // The window is opened right after the task starts, so it shows the validating state
            // until the task updates it.
            Dialogs.ShowOverMainWindow(new RpValidateScsFileProgressView(progress));

            // After the window returns, a package flagged as an error is reverted so the field
            // does not keep a rejected path.
            if (PathToScsDownloadPackageFile.IsError)
            {
                CancelChangesToPathToScsDownloadPackageFile();
            }
        }

        /// <summary>Upgrades the installed Intel SCS from a newer download package.</summary>
        public ICommand UpgradeScsCommand
        {
            // Needs _isScsInstalled, which is only known after LoadSystemData has run through
            // RefreshView.
            get { return _upgradeScsCmd ?? (_upgradeScsCmd = new DelegateCommand(DoUpgradeScs, () => IsLicensed && !IsApplying && _isScsInstalled)); }
        }

        private void DoUpgradeScs()
        {
            // A new upgrade view model is created for each upgrade, exposed through UpgradeScs and
            // initialised before the view is shown.
            UpgradeScs = new RpUpgradeScsViewModel();
            UpgradeScs.InitUpgradeScsData();
            Dialogs.ShowOverMainWindow(new RpUpgradeScsMainView());
            // Refreshing afterwards re-reads the installed SCS version and the stored settings the
            // upgrade may have changed.
            RefreshView();
        }

        #endregion

        #region Apply

        /// <summary>Stores the settings and applies remote provisioning, after the user confirms.</summary>
        public ICommand ApplyCommand
        {
            get { return _applyCmd ?? (_applyCmd = new DelegateCommand(DoApply, CanApply)); }
        }

        private bool CanApply()
        {
            // Optional fields such as certificate paths and task sequence names are not checked.
            // Example: a MEBx password that is set but fails its validator has IsError true, which
            // disables the command.
            return IsLicensed && !IsApplying
                && RcsAdminUserName.IsSpecified && SecureRcsAdminUserPassword.IsSpecified
                && AmtAdminsSecurityGroupName.IsSpecified && AmtComputersOrganizationalUnitName.IsSpecified
                && CertificationAuthorityName.IsSpecified && AmtWebServerCertificateTemplateName.IsSpecified
                && PathToScsDownloadPackageFile.IsSpecified && !PathToScsDownloadPackageFile.IsError
                && AmtProfileName.IsSpecified
                && SecureAmtAdminUserPassword.IsSpecified && !SecureAmtAdminUserPassword.IsError
                && SecureMebxPassword.IsSpecified && !SecureMebxPassword.IsError;
        }

        private void DoApply()
        {
            // A previous apply is only logged; it does not stop this one.
            if (_rpAPI.IsBelreLiaPreviouslyApplied())
            {
                RemoteProvisioningViewModel.LogBelreLiaPreviouslyAppliedMessage();
            }

            // The user must confirm in a window built around this view model. Declining returns
            // before anything is stored.
            var confirm = new RemoteProvisioningConfigurationConfirmViewModel();
            Dialogs.ShowOverMainWindow(new Torritix_Window
            {
                Title = App.LoadResource<string>("localApplyRemoteProvisioning"),
                Content = confirm,
                DataContext = confirm,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize
            });
            if (!confirm.IsConfirmed)
                return;

            try
            {
                // All twenty fields are stored synchronously on the UI thread before applying
                // starts, so the later apply uses these saved values.
                _rpAPI.BelreLiaSettingsAccessor.SetRemoteProvisioningSettings(new RemoteProvisioningSettings
                {
                    RcsAdminUserName = RcsAdminUserName.Value,
                    SecureRcsAdminUserPassword = SecureRcsAdminUserPassword.Value,
                    AmtAdminsSecurityGroupName = AmtAdminsSecurityGroupName.Value,
                    AmtComputersOrganizationalUnitName = AmtComputersOrganizationalUnitName.Value,
                    CertificationAuthorityName = CertificationAuthorityName.Value,
                    AmtWebServerCertificateTemplateName = AmtWebServerCertificateTemplateName.Value,
                    PathToScsInstallerFile = PathToScsDownloadPackageFile.Value,
                    AmtProvTrustedCertOption = AmtProvTrustedCertOption.Value,
                    PathToRootCertificateFile = PathToRootCertificateFile.Value,
                    PathToChainCertificateFile = PathToChainCertificateFile.Value,
                    PathToAmtProvTrustedCertPfxFile = PathToAmtProvTrustedCertPfxFile.Value,
                    SecureAmtProvTrustedCertPfxFilePwd = SecureAmtProvTrustedCertPfxFilePwd.Value,
                    AmtProvSelfSignedCertOption = AmtProvSelfSignedCertOption.Value,
                    PathToAmtProvSelfSignedCertPfxFile = PathToAmtProvSelfSignedCertPfxFile.Value,
                    SecureAmtProvSelfSignedCertPfxFilePwd = SecureAmtProvSelfSignedCertPfxFilePwd.Value,
                    AmtProfileName = AmtProfileName.Value,
                    SecureAmtAdminUserPassword = SecureAmtAdminUserPassword.Value,
                    SecureMebxPassword = SecureMebxPassword.Value,
                    ConfigureClientTaskSequenceName = ConfigureClientTaskSequenceName.Value,
                    UnconfigureClientTaskSequenceName = UnconfigureClientTaskSequenceName.Value,
                });
                // Tool files are copied only when the package path changed. If the copy fails,
                // applying never starts, but the settings stay stored.
                if (PathToScsDownloadPackageFile.IsChanged && !CopyTempScsToolFilesToWorkingFolder())
                {
                    ApplyMessageType = MessageBoxImage.Error;
                    ApplyMessage = App.LoadResource<string>("localCopyScsToolFilesError");
                    return;
                }
            }
            catch (Exception ex)
            {
                // A storage failure is reported and applying is not started; IsApplying is still
                // false at this point.
                MainViewModel.ApplicationError(ex, "GUI-RPCVM06", ApplicationErrorType.Error, true);
                return;
            }

            // IsApplying is set before the task starts so the commands are disabled at once.
            IsApplying = true;
            ApplyMessageType = MessageBoxImage.Information;
            ApplyMessage = App.LoadResource<string>("localApplyingRemoteProvisioning");
            Task.Factory.StartNew(() =>
            {
                // Defaults to GeneralError, so an exception from ApplyRemoteProvisioning ends in
                // the failure message.
                RemoteProvisioningApplyStatus status = RemoteProvisioningApplyStatus.GeneralError;
                try
                {
                    status = _rpAPI.ApplyRemoteProvisioning(OnApplyProgress);
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Debug, ex, "GUI-RPCVM07");
                }
                // ApplyComplete is marshalled to the UI thread because it changes bound
                // properties.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => ApplyComplete(status)));
            });
        }

        /// <summary>
        /// Called from the apply task. The dispatcher hop keeps UI updates on the UI thread, and
        /// raising all properties refreshes the section status properties.
        /// </summary>
        private void OnApplyProgress(RemoteProvisioningSection section, RemoteProvisioningSectionState state)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                ApplyMessage = string.Format(App.LoadResource<string>("localApplySectionProgressFormat"), section, state);
                RaiseAllPropertiesChanged();
            }));
        }

        private void ApplyComplete(RemoteProvisioningApplyStatus status)
        {
            // IsApplying is cleared first. The fields are then reloaded from the stored settings
            // before the result message is set.
            IsApplying = false;
            LoadDataFields();
            if (status == RemoteProvisioningApplyStatus.SuccessfullyApplied)
            {
                ApplyMessageType = MessageBoxImage.Information;
                ApplyMessage = App.LoadResource<string>("localApplyRemoteProvisioningSuccess");
            }
            else
            {
                ApplyMessageType = MessageBoxImage.Error;
                // The failed step reported by the API is inserted into the failure text.
                ApplyMessage = string.Format(App.LoadResource<string>("localApplyRemoteProvisioningFailedFormat"), _rpAPI.FailedStep);
            }
            RaiseAllPropertiesChanged();
            // Forces command requery, since IsApplying changed in a dispatcher callback rather
            // than through user input.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion
    }
}
