/*
 * Drives a modal wizard that upgrades the SCS tool software from a chosen download package and
 * then creates the matching ConfigMgr objects. Setting the private ScsUpgradeStep property runs
 * PerformCurrentStep, which sets button visibility and the shown page for that step. Browsing
 * moves to Step2, where a background task validates the package. When validation clears
 * IsValidating, the wizard advances to Step3, which shows the result. The Upgrade command moves to
 * Step4, where a second background task runs the upgrade and then object creation, publishes both
 * results and reveals OK. InitUpgradeScsData must run before each showing, because it resets state
 * and enters Step1.
 */
using Torritix.Clarity.Controls;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;
using ServiceContracts.Security;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Input;
using MVVM = Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
	public class RpUpgradeScsViewModel : MVVM.ViewModel
	{
		/// <summary>
		/// Shared remote-provisioning API from MainViewModel; it performs the upgrade and object
		/// creation and reports the demo mode.
		/// </summary>
		private readonly RemoteProvisioningAPI _rpAPI;

		/// <summary>
		/// Shared configuration view model; it holds the package path data field, its validation
		/// state and the SCS versions used in messages.
		/// </summary>
		private readonly RemoteProvisioningConfigurationViewModel _rpConfig;

		/// <summary>
		/// True only while the file picker in DoBrowse is open; it disables the Browse and Cancel
		/// commands.
		/// </summary>
		private bool _isBrowsing;

		private bool _isValidating;

		/// <summary>
		/// Path returned by the last browse; it is read by the background validation task.
		/// </summary>
		private string _pathToScsDownloadPackageFile = string.Empty;

		private bool _isSuccess;

		private bool _isError;

		private string _errorMessage = string.Empty;

		private bool _isUpgradingAndCreating;

		private string _inProgressMessage = string.Empty;

		private bool _isUpgradeScsSuccess;

		private bool _isUpgradeScsError;

		private string _upgradeScsMessage = string.Empty;

		private bool _isCreateConfigMgrObjectsSuccess;

		private bool _isCreateConfigMgrObjectsWarning;

		private bool _isCreateConfigMgrObjectsError;

		private string _createConfigMgrObjectsMessage = string.Empty;

		private bool _isBrowseButtonVisible;

		private bool _isUpgradeScsButtonVisible;

		private bool _isCancelButtonVisible;

		private bool _isOkButtonVisible;

		private UpgradeScsWizardPage _scsUpgradePage;

		private UpgradeScsWizardStep _scsUpgradeStep;

		private MVVM.DelegateCommand _browseCmd;

		private MVVM.DelegateCommand _upgradeScsCmd;

		private MVVM.DelegateCommand<Torritix_Window> _cancelCmd;

		private MVVM.DelegateCommand<Torritix_Window> _okCmd;

		/// <summary>
		/// The setter also advances the wizard. Setting false from the validation task leads,
		/// through ProcessValidationResults, to Step3. Setting true does nothing further.
		/// </summary>
		public bool IsValidating
		{
			get
			{
				return _isValidating;
			}
			set
			{
				_isValidating = value;
				RaisePropertyChanged(() => IsValidating);
				ProcessValidationResults();
			}
		}

		public bool IsSuccess
		{
			get
			{
				return _isSuccess;
			}
			set
			{
				_isSuccess = value;
				RaisePropertyChanged(() => IsSuccess);
			}
		}

		public bool IsError
		{
			get
			{
				return _isError;
			}
			set
			{
				_isError = value;
				RaisePropertyChanged(() => IsError);
			}
		}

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

		public bool IsUpgradingAndCreating
		{
			get
			{
				return _isUpgradingAndCreating;
			}
			set
			{
				_isUpgradingAndCreating = value;
				RaisePropertyChanged(() => IsUpgradingAndCreating);
			}
		}

		public bool IsUpgradeScsSuccess
		{
			get
			{
				return _isUpgradeScsSuccess;
			}
			set
			{
				_isUpgradeScsSuccess = value;
				RaisePropertyChanged(() => IsUpgradeScsSuccess);
			}
		}

		public bool IsUpgradeScsError
		{
			get
			{
				return _isUpgradeScsError;
			}
			set
			{
				_isUpgradeScsError = value;
				RaisePropertyChanged(() => IsUpgradeScsError);
			}
		}

		public bool IsCreateConfigMgrObjectsSuccess
		{
			get
			{
				return _isCreateConfigMgrObjectsSuccess;
			}
			set
			{
				_isCreateConfigMgrObjectsSuccess = value;
				RaisePropertyChanged(() => IsCreateConfigMgrObjectsSuccess);
			}
		}

		public bool IsCreateConfigMgrObjectsWarning
		{
			get
			{
				return _isCreateConfigMgrObjectsWarning;
			}
			set
			{
				_isCreateConfigMgrObjectsWarning = value;
				RaisePropertyChanged(() => IsCreateConfigMgrObjectsWarning);
			}
		}

		public bool IsCreateConfigMgrObjectsError
		{
			get
			{
				return _isCreateConfigMgrObjectsError;
			}
			set
			{
				_isCreateConfigMgrObjectsError = value;
				RaisePropertyChanged(() => IsCreateConfigMgrObjectsError);
			}
		}

		public string InProgressMessage
		{
			get
			{
				return _inProgressMessage;
			}
			set
			{
				_inProgressMessage = value;
				RaisePropertyChanged(() => InProgressMessage);
			}
		}

		public string UpgradeScsMessage
		{
			get
			{
				return _upgradeScsMessage;
			}
			set
			{
				_upgradeScsMessage = value;
				RaisePropertyChanged(() => UpgradeScsMessage);
			}
		}

		public string CreateConfigMgrObjectsMessage
		{
			get
			{
				return _createConfigMgrObjectsMessage;
			}
			set
			{
				_createConfigMgrObjectsMessage = value;
				RaisePropertyChanged(() => CreateConfigMgrObjectsMessage);
			}
		}

		/// <summary>
		/// Button-visibility flags have private setters because only PerformCurrentStep and the
		/// upgrade task decide which buttons are shown.
		/// </summary>
		public bool IsBrowseButtonVisible
		{
			get
			{
				return _isBrowseButtonVisible;
			}
			private set
			{
				_isBrowseButtonVisible = value;
				RaisePropertyChanged(() => IsBrowseButtonVisible);
			}
		}

		public bool IsUpgradeScsButtonVisible
		{
			get
			{
				return _isUpgradeScsButtonVisible;
			}
			private set
			{
				_isUpgradeScsButtonVisible = value;
				RaisePropertyChanged(() => IsUpgradeScsButtonVisible);
			}
		}

		public bool IsCancelButtonVisible
		{
			get
			{
				return _isCancelButtonVisible;
			}
			private set
			{
				_isCancelButtonVisible = value;
				RaisePropertyChanged(() => IsCancelButtonVisible);
			}
		}

		public bool IsOkButtonVisible
		{
			get
			{
				return _isOkButtonVisible;
			}
			private set
			{
				_isOkButtonVisible = value;
				RaisePropertyChanged(() => IsOkButtonVisible);
			}
		}

		public UpgradeScsWizardPage ScsUpgradePage
		{
			get
			{
				return _scsUpgradePage;
			}
			set
			{
				_scsUpgradePage = value;
				RaisePropertyChanged(() => ScsUpgradePage);
			}
		}

		public RpDataFieldViewModel<string> RcsAdminUserName { get; private set; }

		public RpDataFieldViewModel<SecureString> SecureRcsAdminUserPassword { get; private set; }

		/// <summary>
		/// Write-only, and every assignment reruns PerformCurrentStep, even when the step is
		/// unchanged.
		/// </summary>
		private UpgradeScsWizardStep ScsUpgradeStep
		{
			set
			{
				_scsUpgradeStep = value;
				PerformCurrentStep();
			}
		}

		public ICommand BrowseCommand
		{
			get
			{
				if (_browseCmd == null)
				{
					_browseCmd = new MVVM.DelegateCommand(DoBrowse, CanDoBrowse);
				}
				return _browseCmd;
			}
		}

		public ICommand UpgradeScsCommand
		{
			get
			{
				if (_upgradeScsCmd == null)
				{
					_upgradeScsCmd = new MVVM.DelegateCommand(DoUpgradeScs, CanDoUpgradeScs);
				}
				return _upgradeScsCmd;
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				if (_cancelCmd == null)
				{
					_cancelCmd = new MVVM.DelegateCommand<Torritix_Window>(DoCancel, CanDoCancel);
				}
				return _cancelCmd;
			}
		}

		/// <summary>
		/// Created without a can-execute callback, so OK is never disabled; it is only hidden until
		/// the upgrade task finishes.
		/// </summary>
		public ICommand OkCommand
		{
			get
			{
				if (_okCmd == null)
				{
					_okCmd = new MVVM.DelegateCommand<Torritix_Window>(DoOk);
				}
				return _okCmd;
			}
		}

		/// <summary>
		/// Takes the API and configuration from MainViewModel statics and builds the admin
		/// credential fields once. Buttons stay hidden until InitUpgradeScsData sets Step1.
		/// </summary>
		public RpUpgradeScsViewModel()
		{
			_rpAPI = MainViewModel.RemoteProvisioningAPI;
			_rpConfig = MainViewModel.RpConfiguration;
			CreateRcsAdminUserDataFieldObjects();
		}

		/// <summary>
		/// Clears the backing fields directly, without change notifications, then refreshes the
		/// credential fields and sets the page and Step1 through their properties, which do notify.
		/// </summary>
		public void InitUpgradeScsData()
		{
			_isBrowsing = false;
			_isValidating = false;
			_isSuccess = false;
			_isError = false;
			_errorMessage = string.Empty;
			_isUpgradingAndCreating = false;
			_isUpgradeScsSuccess = false;
			_isUpgradeScsError = false;
			_isCreateConfigMgrObjectsSuccess = false;
			_isCreateConfigMgrObjectsWarning = false;
			_isCreateConfigMgrObjectsError = false;
			_inProgressMessage = string.Empty;
			_upgradeScsMessage = string.Empty;
			_createConfigMgrObjectsMessage = string.Empty;
			InitializeRcsAdminUserDataFieldObjects();
			ScsUpgradePage = UpgradeScsWizardPage.Page1;
			ScsUpgradeStep = UpgradeScsWizardStep.Step1;
		}

		/// <summary>
		/// Built once per instance with empty defaults; later showings reuse them and only reset
		/// their values.
		/// </summary>
		private void CreateRcsAdminUserDataFieldObjects()
		{
			RcsAdminUserName = new RpDataFieldViewModel<string>(App.LoadResource<string>("localRcsAdminUserName"), null, true, string.Empty);
			SecureRcsAdminUserPassword = new RpDataFieldViewModel<SecureString>(App.LoadResource<string>("localRcsAdminUserPassword"), null, true, string.Empty.ToSecureString());
		}

		/// <summary>
		/// Prefills the user name from the saved configuration and clears the password, so each run
		/// asks for the password again.
		/// </summary>
		private void InitializeRcsAdminUserDataFieldObjects()
		{
			RcsAdminUserName.SetValue(_rpConfig.RcsAdminUserName.Value);
			SecureRcsAdminUserPassword.SetValue(string.Empty.ToSecureString());
		}

		/// <summary>
		/// Applies the UI state for _scsUpgradeStep. Every step first hides all four buttons, so a
		/// button shows only if the step turns it on again.
		/// </summary>
		private void PerformCurrentStep()
		{
			switch (_scsUpgradeStep)
			{
			case UpgradeScsWizardStep.Step1:
				IsBrowseButtonVisible = true;
				IsUpgradeScsButtonVisible = false;
				IsCancelButtonVisible = true;
				IsOkButtonVisible = false;
				break;
			// Hides all buttons while validating so the user cannot browse or cancel mid-check.
			// IsValidating is set to true before the task starts. The task's later false value is
			// the only path to Step3.
			case UpgradeScsWizardStep.Step2:
			{
				IsBrowseButtonVisible = false;
				IsUpgradeScsButtonVisible = false;
				IsCancelButtonVisible = false;
				IsOkButtonVisible = false;
				IsError = false;
				ErrorMessage = string.Empty;
				ScsUpgradePage = UpgradeScsWizardPage.Page2;
				IsValidating = true;
				System.Threading.Tasks.Task.Factory.StartNew(ValidateScsDownloadPackageFile_Start);
				break;
			}
			// Reached from the validation task's thread through IsValidating. On error, Browse and
			// Cancel return so the user can pick another file. On success, Upgrade appears, and it
			// can run only once a password is entered.
			case UpgradeScsWizardStep.Step3:
				IsBrowseButtonVisible = false;
				IsUpgradeScsButtonVisible = false;
				IsCancelButtonVisible = false;
				IsOkButtonVisible = false;
				if (_rpConfig.PathToScsDownloadPackageFile.IsError)
				{
					IsError = true;
					ErrorMessage = _rpConfig.PathToScsDownloadPackageFile.ErrorMessage;
					IsBrowseButtonVisible = true;
					IsCancelButtonVisible = true;
				}
				else
				{
					IsSuccess = true;
					IsUpgradeScsButtonVisible = true;
					IsCancelButtonVisible = true;
				}
				break;
			// Resets both success and error flags so the results page starts clean, then runs the
			// long upgrade off the calling thread.
			case UpgradeScsWizardStep.Step4:
			{
				IsBrowseButtonVisible = false;
				IsUpgradeScsButtonVisible = false;
				IsCancelButtonVisible = false;
				IsOkButtonVisible = false;
				IsError = false;
				IsSuccess = false;
				ErrorMessage = string.Empty;
				ScsUpgradePage = UpgradeScsWizardPage.Page3;
				IsUpgradingAndCreating = true;
				System.Threading.Tasks.Task.Factory.StartNew(UpgradeScsAndCreateConfigMgrObjects_Start);
				break;
			}
			default:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-USWS01", $"Warning: Unknown/unhandled Upgrade SCS wizard step: {_scsUpgradeStep}");
				break;
			}
		}

		/// <summary>
		/// Runs on a background task. The contents check runs only when the path itself passed
		/// validation. Both branches end by clearing IsValidating, which moves the wizard to Step3.
		/// </summary>
		private void ValidateScsDownloadPackageFile_Start()
		{
			_rpConfig.ValidateScsDownloadPackageFile(_pathToScsDownloadPackageFile);
			if (_rpConfig.PathToScsDownloadPackageFile.IsError)
			{
				IsValidating = false;
			}
			else
			{
				_rpConfig.ValidateScsDownloadPackageFileContents();
				IsValidating = false;
			}
		}

		/// <summary>
		/// Only a false value advances the wizard, so the true value set on entering Step2 does not
		/// skip validation.
		/// </summary>
		private void ProcessValidationResults()
		{
			if (!_isValidating)
			{
				ScsUpgradeStep = UpgradeScsWizardStep.Step3;
			}
		}

		/// <summary>
		/// Runs on a background task. The in-progress text changes before each phase. If the
		/// upgrade fails, object creation is skipped and reported as not attempted, with a null
		/// name list. In both paths IsUpgradingAndCreating is cleared before the results are
		/// published and OK is shown last.
		/// </summary>
		private void UpgradeScsAndCreateConfigMgrObjects_Start()
		{
			InProgressMessage = App.LoadResource<string>("localUpgradingScsInProgress");
			// Starts as the zero value and is overwritten only when the upgrade call itself fails.
			// For a tool-file copy failure it stays zero.
			BelreLiaUpgradeIntelScsSoftwareReturnCodes detailedErrorCode = (BelreLiaUpgradeIntelScsSoftwareReturnCodes)0;
			UpgradeScsReturnCodes upgradeScsReturnCodes = UpgradeScs(SecureRcsAdminUserPassword.Value, ref detailedErrorCode);
			// Success is 0 in UpgradeScsReturnCodes, so any other code counts as failure here.
			if (upgradeScsReturnCodes != 0)
			{
				IsUpgradingAndCreating = false;
				ProcessUpgradeScsResult(upgradeScsReturnCodes, detailedErrorCode);
				ProcessCreateConfigMgrObjectsResult(createObjectsWasNotAttempted: true, (BelreLiaCreateConfigMgrObjectsReturnCodes)0, null);
				IsOkButtonVisible = true;
				return;
			}
			InProgressMessage = App.LoadResource<string>("localCreatingConfigMgrObjectsInProgress");
			List<string> configMgrObjectNamesList = new List<string>();
			BelreLiaCreateConfigMgrObjectsReturnCodes createObjectsResult = CreateConfigMgrObjects(SecureRcsAdminUserPassword.Value, ref configMgrObjectNamesList);
			IsUpgradingAndCreating = false;
			ProcessUpgradeScsResult(upgradeScsReturnCodes, detailedErrorCode);
			ProcessCreateConfigMgrObjectsResult(createObjectsWasNotAttempted: false, createObjectsResult, configMgrObjectNamesList);
			IsOkButtonVisible = true;
		}

		/// <summary>
		/// Demo mode returns a simulated result before any files are touched. Otherwise the tool
		/// files must first be copied from the temp folder to the working folder. On upgrade
		/// failure, the pending path change is rolled back. On success, the new path is saved to
		/// settings and the data field is reloaded from them.
		/// </summary>
		private UpgradeScsReturnCodes UpgradeScs(SecureString secureRcsAdminUserPassword, ref BelreLiaUpgradeIntelScsSoftwareReturnCodes detailedErrorCode)
		{
			if (_rpAPI.UpgradeScsDemoMode != BelreLiaUpgradeScsDemoModeTypes.NoDemoMode)
			{
				return DoUpgradeScsDemoMode(ref detailedErrorCode);
			}
			if (!_rpConfig.CopyTempScsToolFilesToWorkingFolder())
			{
				return UpgradeScsReturnCodes.CopyScsToolFilesError;
			}
			Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-US01", "Upgrading the Intel SCS software from version " + _rpConfig.VersionOfScsInstalled.ToString(3) + " to version " + _rpConfig.VersionOfScsInstallerMsiFile.ToString(3) + ".");
			BelreLiaUpgradeIntelScsSoftwareReturnCodes belreLiaUpgradeIntelScsSoftwareReturnCodes = _rpAPI.UpgradeIntelScsSoftware(secureRcsAdminUserPassword);
			if (belreLiaUpgradeIntelScsSoftwareReturnCodes != 0)
			{
				_rpConfig.CancelChangesToPathToScsDownloadPackageFile();
				detailedErrorCode = belreLiaUpgradeIntelScsSoftwareReturnCodes;
				return UpgradeScsReturnCodes.UpgradeFailed;
			}
			_rpAPI.BelreLiaSettingsAccessor.SetPathToScsInstallerFile(_rpConfig.PathToScsDownloadPackageFile.Value);
			_rpConfig.LoadPathToScsDownloadPackageFileDataField();
			return UpgradeScsReturnCodes.Success;
		}

		/// <summary>
		/// Sleeps 20 seconds to mimic a real upgrade, then either reports a bad-password failure or
		/// succeeds, depending on the demo mode type.
		/// </summary>
		private UpgradeScsReturnCodes DoUpgradeScsDemoMode(ref BelreLiaUpgradeIntelScsSoftwareReturnCodes detailedErrorCode)
		{
			Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-DUSDM01", $"'Upgrade SCS' demo mode is active. The type of the demo mode is: {_rpAPI.UpgradeScsDemoMode}");
			Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-DUSDM02", "Skipping actual attempt to upgrade SCS because 'Upgrade SCS' demo mode is active.");
			Thread.Sleep(20000);
			if (_rpAPI.UpgradeScsDemoMode == BelreLiaUpgradeScsDemoModeTypes.DemoUpgradeScsFailureBadPassword)
			{
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-DUSDM03", "Simulating that the attempt to upgrade SCS failed because of a bad password.");
				detailedErrorCode = BelreLiaUpgradeIntelScsSoftwareReturnCodes.BadPassword;
				return UpgradeScsReturnCodes.UpgradeFailed;
			}
			Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-DUSDM04", "Simulating that the attempt to upgrade SCS was successful.");
			return UpgradeScsReturnCodes.Success;
		}

		/// <summary>
		/// Sets exactly one of IsUpgradeScsSuccess or IsUpgradeScsError. The message is chosen from
		/// the outcome and, for an upgrade failure, from whether the detailed code is BadPassword.
		/// </summary>
		private void ProcessUpgradeScsResult(UpgradeScsReturnCodes upgradeScsResult, BelreLiaUpgradeIntelScsSoftwareReturnCodes detailedErrorCode)
		{
			if (upgradeScsResult == UpgradeScsReturnCodes.Success)
			{
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PUSR01", "The Intel SCS software was successfully upgraded from version " + _rpConfig.VersionOfScsInstalled.ToString(3) + " to version " + _rpConfig.VersionOfScsInstallerMsiFile.ToString(3) + ".");
				IsUpgradeScsSuccess = true;
				UpgradeScsMessage = string.Format(App.LoadResource<string>("localUpgradeSuccess"), _rpConfig.VersionOfScsInstalled.ToString(3), _rpConfig.VersionOfScsInstallerMsiFile.ToString(3));
				return;
			}
			IsUpgradeScsError = true;
			if (upgradeScsResult == UpgradeScsReturnCodes.CopyScsToolFilesError)
			{
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PUSR02", "Error: Attempt to upgrade the Intel SCS software failed because an error occurred while trying to copy files from the application's 'temp' SCS tool files folder to the application's 'working' SCS tool files folder.");
				UpgradeScsMessage = App.LoadResource<string>("localCopyScsToolFilesError");
			}
			else
			{
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PUSR03", "Error: Attempt to upgrade the Intel SCS software failed.");
				if (detailedErrorCode == BelreLiaUpgradeIntelScsSoftwareReturnCodes.BadPassword)
				{
					UpgradeScsMessage = App.LoadResource<string>("localUpgradeScsUpgradeFailedBadPassword");
				}
				else
				{
					UpgradeScsMessage = App.LoadResource<string>("localUpgradeScsUpgradeFailedGeneralError");
				}
			}
		}

		/// <summary>
		/// The name list is passed by ref so the API can report which objects it created, even on
		/// failure. Task sequence fields are reloaded after a real attempt whatever its result.
		/// </summary>
		private BelreLiaCreateConfigMgrObjectsReturnCodes CreateConfigMgrObjects(SecureString secureRcsAdminUserPassword, ref List<string> configMgrObjectNamesList)
		{
			if (_rpAPI.UpgradeScsDemoMode != 0)
			{
				return DoCreateConfigMgrObjectsDemoMode(ref configMgrObjectNamesList);
			}
			BelreLiaCreateConfigMgrObjectsReturnCodes result = _rpAPI.CreateConfigMgrObjects(secureRcsAdminUserPassword, ref configMgrObjectNamesList);
			_rpConfig.LoadTaskSequenceDataFields();
			return result;
		}

		/// <summary>
		/// Sleeps 15 seconds to mimic creation. The failure variant returns a partial list with
		/// CreateConfigureClientFailed, which exercises the partial-success message.
		/// </summary>
		private BelreLiaCreateConfigMgrObjectsReturnCodes DoCreateConfigMgrObjectsDemoMode(ref List<string> configMgrObjectNamesList)
		{
			Log.Write(LogLevelEnum.Debug, "GUI-RCVM-DCCMODM01", "Skipping actual attempt to create Configuration Manager objects because 'Upgrade SCS' demo mode is active.");
			Thread.Sleep(15000);
			if (_rpAPI.UpgradeScsDemoMode == BelreLiaUpgradeScsDemoModeTypes.DemoUpgradeScsSuccessCreateObjectsFailureDemo)
			{
				configMgrObjectNamesList = new List<string>
				{
					"vPro-AMT ACUConfig Package v2",
					"vPro-AMT Discover Client v2"
				};
				return BelreLiaCreateConfigMgrObjectsReturnCodes.CreateConfigureClientFailed;
			}
			configMgrObjectNamesList = new List<string>
			{
				"vPro-AMT ACUConfig Package v2",
				"vPro-AMT Discover Client v2",
				"vPro-AMT Configure Client v2",
				"vPro-AMT Unconfigure Client v2"
			};
			return BelreLiaCreateConfigMgrObjectsReturnCodes.Success;
		}

		/// <summary>
		/// Sets exactly one of the warning, success or error flags. The not-attempted case returns
		/// before the list is touched, which matters because the caller passes null there.
		/// </summary>
		private void ProcessCreateConfigMgrObjectsResult(bool createObjectsWasNotAttempted, BelreLiaCreateConfigMgrObjectsReturnCodes createObjectsResult, List<string> configMgrObjectNamesList)
		{
			if (createObjectsWasNotAttempted)
			{
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR01", "Warning: Because the attempt to upgrade the SCS software failed, the application did not attempt to create a new set of vPro-AMT objects in Configuration Manager that correspond to the upgraded version of the SCS software.");
				IsCreateConfigMgrObjectsWarning = true;
				CreateConfigMgrObjectsMessage = App.LoadResource<string>("localCreateConfigMgrObjectsNotAttempted");
				return;
			}
			if (createObjectsResult == BelreLiaCreateConfigMgrObjectsReturnCodes.Success)
			{
				// Each name goes on its own line with an eight-space indent. Names A and B give
				// "\n        A\n        B".
				string text = string.Empty;
				foreach (string configMgrObjectNames in configMgrObjectNamesList)
				{
					text = text + "\n        " + configMgrObjectNames;
				}
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR02", "Successfully created the following new set of vPro-AMT objects in Configuration Manager that correspond to the newly upgraded version of the Intel SCS software:\n" + text);
				IsCreateConfigMgrObjectsSuccess = true;
				CreateConfigMgrObjectsMessage = App.LoadResource<string>("localCreateConfigMgrObjectsSuccess") + "\n" + text;
				return;
			}
			IsCreateConfigMgrObjectsError = true;
			// Return codes not listed here set the error flag but leave the message as it was,
			// which is empty after InitUpgradeScsData.
			switch (createObjectsResult)
			{
			case BelreLiaCreateConfigMgrObjectsReturnCodes.CreateObjectsException:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR03", "Error: An exception was encountered while trying to create a net set of vPro-AMT objects in Configuration Manager.");
				CreateConfigMgrObjectsMessage = App.LoadResource<string>("localCreateConfigMgrObjectsExceptionEncountered");
				break;
			case BelreLiaCreateConfigMgrObjectsReturnCodes.CreateAcuConfigPackageFailed:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR04", "Error: Attempt to create a \"vPro-AMT ACUConfig Package\" package object in Configuration Manager failed.");
				CreateConfigMgrObjectsMessage = string.Format(App.LoadResource<string>("localCreateConfigMgrObjectsFailed"), "ACUConfig Package package");
				break;
			case BelreLiaCreateConfigMgrObjectsReturnCodes.CreateDiscoverClientTaskSequenceFailed:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR05", "Error: Attempt to create a \"vPro-AMT Discover Client\" task sequence object in Configuration Manager failed.");
				CreateConfigMgrObjectsMessage = string.Format(App.LoadResource<string>("localCreateConfigMgrObjectsFailed"), "Discover Client task sequence");
				break;
			case BelreLiaCreateConfigMgrObjectsReturnCodes.CreateConfigureClientFailed:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR06", "Error: Attempt to create a \"vPro-AMT Configure Client\" task sequence object in Configuration Manager failed.");
				CreateConfigMgrObjectsMessage = string.Format(App.LoadResource<string>("localCreateConfigMgrObjectsFailed"), "Configure Client task sequence");
				break;
			case BelreLiaCreateConfigMgrObjectsReturnCodes.CreateUnconfigureClientFailed:
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR07", "Error: Attempt to create a \"vPro-AMT Unconfigure Client\" task sequence object in Configuration Manager failed.");
				CreateConfigMgrObjectsMessage = string.Format(App.LoadResource<string>("localCreateConfigMgrObjectsFailed"), "Unconfigure Client task sequence");
				break;
			}
			// When creation failed partway, the objects that were created are appended, so the
			// user sees what exists in ConfigMgr.
			if (configMgrObjectNamesList.Count > 0)
			{
				string text2 = string.Empty;
				foreach (string configMgrObjectNames2 in configMgrObjectNamesList)
				{
					text2 = text2 + "\n        " + configMgrObjectNames2;
				}
				Log.Write(LogLevelEnum.Debug, "GUI-RUSVM-PCCMOR08", "Though note that the following vPro-AMT objects did get successfully created in Configuration Manager:\n" + text2);
				CreateConfigMgrObjectsMessage = CreateConfigMgrObjectsMessage + "\n\n" + App.LoadResource<string>("localCreateConfigMgrObjectsSomeDidSucceed") + "\n" + text2;
			}
		}

		/// <summary>
		/// Deletes the temp SCS tool folder and everything in it. It is called only from Cancel, so
		/// OK leaves the folder in place.
		/// </summary>
		private static void DeleteTempScsToolFilesFolderIfExists()
		{
			string belreLiaTempScsToolFilesPath = ProgramConfigData.BelreLiaTempScsToolFilesPath;
			if (Directory.Exists(belreLiaTempScsToolFilesPath))
			{
				Directory.Delete(belreLiaTempScsToolFilesPath, recursive: true);
			}
		}

		/// <summary>
		/// _isBrowsing is set around the blocking picker call to disable Browse and Cancel. A blank
		/// or whitespace path, such as after dismissing the picker, leaves the wizard on its
		/// current step.
		/// </summary>
		private void DoBrowse()
		{
			_isBrowsing = true;
			_pathToScsDownloadPackageFile = _rpConfig.LaunchBrowsePathToScsDownloadPackageFile(true);
			_isBrowsing = false;
			if (!string.IsNullOrWhiteSpace(_pathToScsDownloadPackageFile))
			{
				ScsUpgradeStep = UpgradeScsWizardStep.Step2;
			}
		}

		private bool CanDoBrowse()
		{
			return !_isBrowsing;
		}

		private void DoUpgradeScs()
		{
			ScsUpgradeStep = UpgradeScsWizardStep.Step4;
		}

		/// <summary>
		/// Upgrade stays disabled until a password is entered, even when the button is visible in
		/// Step3.
		/// </summary>
		private bool CanDoUpgradeScs()
		{
			return SecureRcsAdminUserPassword.IsSpecified;
		}

		/// <summary>
		/// Rolls back the pending package path and removes the temp tool files before closing.
		/// DialogResult is true here just as for OK, so the caller cannot tell the two apart by it.
		/// </summary>
		private void DoCancel(Torritix_Window dialog)
		{
			_rpConfig.CancelChangesToPathToScsDownloadPackageFile();
			DeleteTempScsToolFilesFolderIfExists();
			if (dialog != null)
			{
				dialog.DialogResult = true;
				dialog.Close();
			}
		}

		private bool CanDoCancel(Torritix_Window dialog)
		{
			return !_isBrowsing;
		}

		/// <summary>
		/// Only closes the dialog. Any path change and the upgrade result stay in effect.
		/// </summary>
		private void DoOk(Torritix_Window dialog)
		{
			if (dialog != null)
			{
				dialog.DialogResult = true;
				dialog.Close();
			}
		}

		/// <summary>
		/// Success must stay 0, because the caller tests the result against 0 rather than against
		/// Success.
		/// </summary>
		private enum UpgradeScsReturnCodes
		{
			Success = 0,
			CopyScsToolFilesError = 1,
			UpgradeFailed = 2
		}
	}
}
