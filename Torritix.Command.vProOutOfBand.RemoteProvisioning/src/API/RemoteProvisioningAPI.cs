using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Security.AccessControl;
using System.Threading;

using AdminToolkit;

using Torritix.CommonFramework.Files;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.VersionUtilities;

using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.Cert;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess;
using Torritix.Command.vProOutOfBand.Utils.Matching;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;

using ServiceContracts;
using ServiceContracts.Ad;
using ServiceContracts.Cert;
using ServiceContracts.Rcs;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    /// <summary>
    /// Applies the remote-provisioning configuration in ordered sections, each made of ordered
    /// steps. Each section's status is persisted, so a later apply resumes at the first section
    /// that is not yet Applied. It also exposes helpers for SCS install and upgrade, certificates
    /// and ConfigMgr objects.
    /// </summary>
    public class RemoteProvisioningAPI
    {
        /// <summary>
        /// Indicates whether or not the BelreLia Config Demo Mode flag is enabled
        ///
        /// This field is initialized from the BelreLia Config Demo Mode program data setting.
        /// </summary>
        private bool _rpConfigDemoModeEnabled;

        /// <summary>
        /// Specifies the number of milliseconds to sleep when applying a section when the BelreLia Config
        /// Demo Mode flag is enabled. This helps to simulate the time that applying a real Remote
        /// Provisioning Configuration takes
        ///
        /// This field is initialized from the BelreLia Config Demo Mode Section Sleep Seconds program
        /// data setting.
        /// </summary>
        private int _rpConfigDemoModeSectionSleepMilliseconds;

        /// <summary>
        /// The name of the RCS utils executable file
        ///
        /// This file name does not include any path. So the file's path is obtained by concatenating
        /// this file name with the SCS tool files data folder path
        /// </summary>
        private const string _rcsUtilsExeFileName = "RCSUtils.exe";

        /// <summary>
        /// Provides access to the Remote Provisioning background database and the
        /// Remote Provisioning registry values
        /// </summary>
        private RemoteProvisioningDataAccessor _rpDataAccessor;

        /// <summary>
        /// Provides access to the Remote Provisioning background database and the
        /// Remote Provisioning registry values
        /// </summary>
        private RemoteProvisioningDataAccessor RemoteProvisioningDataAccessor
        {
            get
            {
                // All the lazy getters here create their object on first use and reuse it for the
                // life of this instance. No locking is done, so an instance is meant for one
                // thread at a time.
                if (_rpDataAccessor == null)
                {
                    _rpDataAccessor = new RemoteProvisioningDataAccessor();
                }
                return _rpDataAccessor;
            }
        }

        /// <summary>
        /// This service instance specifies local AdminTools service layer's Service Factory class
        /// </summary>
        private ServiceFactory _serviceFactory;

        /// <summary>
        /// This service instance stores an object of type ServiceFactory
        /// </summary>
        private ServiceFactory ServiceFactory
        {
            get
            {
                if (_serviceFactory == null)
                {
                    _serviceFactory = new ServiceFactory();
                }
                return _serviceFactory;
            }
        }

        /// <summary>
        /// This service instance specifies local AdminTools service layer's IRcsService class
        /// </summary>
        private IRcsService _iRcsService;

        /// <summary>
        /// This service instance stores an object of type IRcsService
        /// </summary>
        private IRcsService IRcsService
        {
            get
            {
                if (_iRcsService == null)
                {
                    // The RCS service is created once and cached, so RcsUtilsExePath is set only
                    // on this first creation. Callers that make their own service through
                    // ServiceFactory do not get this path.
                    _iRcsService = ServiceFactory.CreateRcsService();

                    // The path is the SCS tool files folder joined with RCSUtils.exe and wrapped
                    // in a Uri. Path.Combine needs the folder setting to be non-null, or the Uri
                    // constructor throws on first access.
                    Uri scsToolFilesDataFolderPath = new Uri(Path.Combine(
                                                                ProgramConfigData.BelreLiaScsToolFilesPath,
                                                                _rcsUtilsExeFileName));
                    Log.Write(LogLevelEnum.Info,
                                "RPA-IRS01",
                                "RCS utils executable file path is: {0}",
                                scsToolFilesDataFolderPath);

                    _iRcsService.RcsUtilsExePath = scsToolFilesDataFolderPath;
                }
                return _iRcsService;
            }
        }

        /// <summary>
        /// This service instance specifies local AdminTools service layer's AdService class
        /// </summary>
        private IAdService _adService;

        /// <summary>
        /// This service instance stores an object of type AdService
        /// </summary>
        private IAdService AdService
        {
            get
            {
                if (_adService == null)
                {
                    _adService = ServiceFactory.CreateAdService();
                }
                return _adService;
            }
        }

        /// <summary>
        /// This service instance specifies local AdminTools service layer's CertService class
        /// </summary>
        private ICertService _certService;

        /// <summary>
        /// This service instance stores an object of type CertService
        /// </summary>
        private ICertService CertService
        {
            get
            {
                if (_certService == null)
                {
                    _certService = ServiceFactory.CreateCertService();
                }
                return _certService;
            }
        }

        private RemoteProvisioningSettingsAccessor _rpSettingsAccessor;

        public RemoteProvisioningSettingsAccessor BelreLiaSettingsAccessor
        {
            get
            {
                if (_rpSettingsAccessor == null)
                {
                    _rpSettingsAccessor = new RemoteProvisioningSettingsAccessor();
                }
                return _rpSettingsAccessor;
            }
        }

        /// <summary>
        /// This field stores remote provisioning related settings
        /// </summary>
        private RemoteProvisioningScsUtils _rpScsUtils;

        /// <summary>
        /// This field stores remote provisioning related settings
        /// </summary>
        public RemoteProvisioningScsUtils BelreLiaScsUtils
        {
            get
            {
                if (_rpScsUtils == null)
                {
                    _rpScsUtils = new RemoteProvisioningScsUtils();
                }
                return _rpScsUtils;
            }
        }

        private VProAmtConfigMgrObjects _vProAmtConfigMgrObjects;

        private VProAmtConfigMgrObjects VProAmtConfigMgrObjects
        {
            get
            {
                if (_vProAmtConfigMgrObjects == null)
                {
                    _vProAmtConfigMgrObjects = new VProAmtConfigMgrObjects();
                }
                return _vProAmtConfigMgrObjects;
            }
        }

        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;

        private VProAmtConfigMgrPackage VProAmtConfigMgrPackage
        {
            get
            {
                if (_vProAmtConfigMgrPackage == null)
                {
                    _vProAmtConfigMgrPackage = new VProAmtConfigMgrPackage();
                }
                return _vProAmtConfigMgrPackage;
            }
        }

        private VProAmtConfigMgrTaskSequences _vProAmtConfigMgrTaskSequences;

        private VProAmtConfigMgrTaskSequences VProAmtConfigMgrTaskSequences
        {
            get
            {
                if (_vProAmtConfigMgrTaskSequences == null)
                {
                    _vProAmtConfigMgrTaskSequences = new VProAmtConfigMgrTaskSequences();
                }
                return _vProAmtConfigMgrTaskSequences;
            }
        }
        private VProAmtConfigMgrEMATaskSequences _vProAmtConfigMgrEMATaskSequences;

        private VProAmtConfigMgrEMATaskSequences VProAmtConfigMgrEMATaskSequences
        {
            get
            {
                if (_vProAmtConfigMgrEMATaskSequences == null)
                {
                    _vProAmtConfigMgrEMATaskSequences = new VProAmtConfigMgrEMATaskSequences();
                }
                return _vProAmtConfigMgrEMATaskSequences;
            }
        }
        private const string s_localAdminsGroupName = "Administrators";

        /// <summary>
        /// The file name of the certificate add log.
        /// This file name doesn't include any path.
        /// </summary>
        private const string _certAddLogFileName = "certadd.log";

        /// <summary>
        /// The file name of the certificate validation log.
        /// This file name doesn't include any path.
        /// </summary>
        private const string _certValidateLogFileName = "certvalidate.log";

        /// <summary>
        /// File name of the updated RcsTlsProfile.xml.
        /// </summary>
        private string _updatedRcsTlsProfileFilename = "RcsTlsProfileUpdated.xml";

        /// <summary>
        /// An enum that specifies the two types of certificates that get imported as part the Remote
        /// Provisioning
        /// configuration:
        ///
        /// Root
        /// Chain
        /// </summary>
        private enum CertificateType
        {
            Root,
            Chain
        }

        /// <summary>
        /// Step order inside each list is the execution order. For example, the RCS admin user is
        /// created before the AMT admins group, because that group step adds the user to the group.
        /// </summary>
        private List<RemoteProvisioningStep> _adIntegrationSectionStepsList = new List<RemoteProvisioningStep> {
            RemoteProvisioningStep.CreateRcsAdminUser,
            RemoteProvisioningStep.CreateAmtAdminsSecurityGroup,
            RemoteProvisioningStep.CreateAmtComputersOuStep,
            RemoteProvisioningStep.AddGroupPermissionsToOu,
            RemoteProvisioningStep.AddAmtAdministratorsToLocalAdministrators,
        };

        /// <summary>
        /// One step, so this section is Applied exactly when the certificate template is created.
        /// </summary>
        private List<RemoteProvisioningStep> _caIntegrationSectionStepsList = new List<RemoteProvisioningStep> {
            RemoteProvisioningStep.CreateWebServerCertificateTemplateInCa,
        };

        /// <summary>
        /// SCS must be installed before WMI permissions are added on its namespaces. The package
        /// check runs last, after the SCS tool files are in place.
        /// </summary>
        private List<RemoteProvisioningStep> _rcsInstallationSectionStepsList = new List<RemoteProvisioningStep>
        {
            RemoteProvisioningStep.InstallIntelScsSoftware,
            RemoteProvisioningStep.AddPermissionsForRcsAdminOnRcsWmiNamespace,
            RemoteProvisioningStep.CreatePackageAndTaskSequencesIfNecessary,
        };

        /// <summary>
        /// Both steps always run. Each one returns success on its own when its certificate option
        /// is off, so either or both kinds of certificate can be added.
        /// </summary>
        private List<RemoteProvisioningStep> _amtProvCertImportSectionStepsList = new List<RemoteProvisioningStep> {
            RemoteProvisioningStep.AddTrustedAmtProvisioningCertificate,
            RemoteProvisioningStep.AddSelfSignedAmtProvisioningCertificate,
        };

        /// <summary>
        /// The profile is added before the stored AMT credentials are updated. A failed profile add
        /// therefore leaves the stored credentials unchanged.
        /// </summary>
        private List<RemoteProvisioningStep> _amtProfileCreationSectionStepsList = new List<RemoteProvisioningStep>
        {
            RemoteProvisioningStep.AddRcsProfile,
            RemoteProvisioningStep.UpdateAmtConnectionCredentials,
        };

        private List<RemoteProvisioningStep> _configMgrIntegrationSectionStepsList = new List<RemoteProvisioningStep>
        {
            RemoteProvisioningStep.CreateTaskSequences,
        };

        /// <summary>
        /// This list, not the dictionary, fixes the order in which sections run. ExecuteSections
        /// walks it top to bottom and stops at the first section that fails.
        /// </summary>
        private List<RemoteProvisioningSection> _sectionsList = new List<RemoteProvisioningSection>
        {
            RemoteProvisioningSection.AdIntegrationSection,
            RemoteProvisioningSection.CaIntegrationSection,
            RemoteProvisioningSection.RcsInstallationSection,
            RemoteProvisioningSection.AmtProvCertImportSection,
            RemoteProvisioningSection.AmtProfileCreationSection,
            RemoteProvisioningSection.ConfigMgrIntegrationSection,
        };

        /// <summary>
        /// Describes one step for ExecuteSteps. Method returns true on success, and a false return
        /// marks the step as FailedStep and ends its section.
        /// </summary>
        private class StepInfo
        {
            public bool SkipFlag { get; set; }
            public Func<RemoteProvisioningStep, bool> Method { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// Describes one section. SectionStatus is loaded from persisted storage before execution,
        /// and SkipFlag comes from program data.
        /// </summary>
        private class SectionInfo
        {
            public RemoteProvisioningSectionStatus SectionStatus;
            public bool SkipFlag { get; set; }
            public List<RemoteProvisioningStep> StepsList;
            public string Name { get; set; }
        }

        private Dictionary<RemoteProvisioningSection, SectionInfo> _sectionsDictionary;
        private Dictionary<RemoteProvisioningStep, StepInfo> _stepsDictionary;

        /// <summary>
        /// Called with Starting and then Finished for each section that actually runs. It is not
        /// called for sections that are already Applied or flagged to skip.
        /// </summary>
        public delegate void ApplyRemoteProvisioningProgress(RemoteProvisioningSection section,
                                                                RemoteProvisioningSectionState sectionState);

        /// <summary>
        /// This is a callback function used to communicate the progress.
        /// </summary>
        private ApplyRemoteProvisioningProgress _applyRemoteProvisioningProgressCallback;

        /// <summary>
        /// This field stores remote provisioning related settings.
        /// This DA settings object's lifetime is the duration of execution of BelreLia apply method
        /// </summary>
        private RemoteProvisioningSettings _rpSettings;

        /// <summary>
        /// The file name of the RcsUtils database tool executable file
        ///
        /// This file name does not include any path
        /// </summary>
        private const string _intelDatabaseToolFileName = "DatabaseTool.exe";

        /// <summary>
        /// The file name of the RCS storage key file
        ///
        /// This file name doesn't include any path.
        /// </summary>
        private const string _rcsStorageKeyFileName = "RCSStorage.key";

        /// <summary>
        /// The file name of the Intel SCS Installer MSI file
        /// This file name does not include any path
        /// </summary>
        private const string _intelSCSInstallerMsiFileName = "IntelSCSInstaller.msi";

        /// <summary>
        /// The file name of the Intel SCS Installer log file
        ///
        /// This file name doesn't include any path.
        /// </summary>
        private const string _intelSCSInstallerLogFileName = "IntelSCSInstaller.log";

        /// <summary>
        /// The file name of the Intel SCS Upgrade log file
        ///
        /// This file name doesn't include any path.
        /// </summary>
        private const string _intelSCSUpgradeLogFileName = "IntelSCSUpgrade.log";

        /// <summary>
        /// The file name of the ACUConfig executable file.
        /// This file name doesn't include any path.
        /// </summary>
        private const string _AcuConfigExeFileName = "ACUConfig.exe";

        /// <summary>
        /// The minimum supported product version of the Intel SCS installer MSI file
        /// </summary>
        private readonly Version _minIntelScsMsiProductVersion = new Version(12, 2, 0);

        /// <summary>
        /// Constructor of the Remote Provisioning API
        /// </summary>
        public RemoteProvisioningAPI()
        {
            // Create the program data folders (if any) that weren't created in the installer
            CreateBelreLiaProgramDataFolders();

            // Demo mode is read once, here in the constructor. Changing BelreLiaConfigDemoModeEnabled
            // afterwards does not affect this instance.
            CheckBelreLiaConfigDemoMode();
            LogProgramDataValues();
        }

        /// <summary>
        /// Create the BelreLia Program Data folders if any do not exist.
        ///
        /// Most of these folders will be created at install time, but there are a few that won't be
        /// created at install time. This function makes sure that those folders are created.
        /// </summary>
        private void CreateBelreLiaProgramDataFolders()
        {
            // Ensure that the BelreLia program data folder exists
            if (!Directory.Exists(ProgramConfigData.BelreLiaProgramDataPath))
            {
                Log.Write(LogLevelEnum.Info,
                            "RPA-CRPDF01",
                            "Creating the following folder: "
                            + ProgramConfigData.BelreLiaProgramDataPath);

                Directory.CreateDirectory(ProgramConfigData.BelreLiaProgramDataPath);
            }

            // Ensure that the BelreLia Store Files Data folder exists
            string storeFilesDataFolderPath = ProgramConfigData.BelreLiaStoreFilesPath;
            if (!Directory.Exists(storeFilesDataFolderPath))
            {
                Log.Write(LogLevelEnum.Info,
                            "RPA-CRPDF02",
                            "Creating the following folder: " + storeFilesDataFolderPath);

                // Permissions are adjusted only when this call creates the folder. A folder that
                // already existed keeps its current permissions.
                Directory.CreateDirectory(storeFilesDataFolderPath);

                // Deny access to built-in users for the BelreLia store folder
                try
                {
                    // Inheritance is cut first so that the built-in users entries removed on the
                    // next line cannot come back from the parent folder.
                    DirectoryUtilities.ProtectDirectoryFromInheritance(storeFilesDataFolderPath);
                    DirectoryUtilities.RemoveBuiltinUsersGroupPermissionsFromDirectory(storeFilesDataFolderPath);
                }
                catch (Exception e)
                {
                    // A failure here is logged and ignored, so construction still succeeds with
                    // the folder's default permissions.
                    Log.Write(LogLevelEnum.Warning,
                                "RPA-CRPDF03",
                                "Warning: Exception was encountered while trying to remove permissions for the "
                                + "built-in users group from the following folder: "
                                + storeFilesDataFolderPath);
                    Log.Write(LogLevelEnum.Warning, e, "RPA-CRPDF03");
                }
            }
        }

        /// <summary>
        ///     Checks the follow settings to determine whether or not BelreLia Config demo mode is
        ///     currently enabled:
        ///
        ///     BelreLiaConfigDemoModeEnabled
        ///     BelreLiaConfigDemoModeSectionSleepSeconds
        ///
        ///     This function initializes the member variables, _rpConfigDemoModeEnabled and
        ///     _rpConfigDemoModeSectionSleepMilliseconds
        ///
        ///     If BelreLia Config Demo Mode is currently enabled, then this function sets
        ///     _rpConfigDemoModeEnabled to true.
        ///
        ///     If BelreLia Config Demo Mode is currently disabled, then this function just leaves
        ///     _rpConfigDemoModeEnabled false.
        ///
        ///     When initializing the _rpConfigDemoModeSectionSleepMilliseconds member variable, this
        ///     function uses the value that was read from the following program data setting:
        ///
        ///     BelreLia Config Demo Mode Section Sleep Seconds
        ///
        ///     This function converts this value from seconds to milliseconds, and then stores it in
        ///     the _rpConfigDemoModeSectionSleepMilliseconds member variable.
        ///
        ///     Also note that if this value is greater than the maximum allowable value
        ///     (120 seconds), then this function defaults the sleep setting to the max.
        /// </summary>
        private void CheckBelreLiaConfigDemoMode()
        {
            // Demo mode replaces real step work with a sleep per section. The sleep is only set
            // when demo mode is on; otherwise it stays 0.
            _rpConfigDemoModeEnabled = BelreLiaConfigDemoModeEnabled;
            if (_rpConfigDemoModeEnabled)
            {
                int configDemoModeProgramDatasleepSeconds = BelreLiaConfigDemoModeSectionSleepSeconds;

                // Only the upper bound is enforced. For example, 300 seconds becomes 120000 ms and
                // 45 seconds becomes 45000 ms. Smaller values, including zero or negative ones,
                // pass through unchanged.
                int rpConfigDemoModeSectionSleepMax = 120;
                _rpConfigDemoModeSectionSleepMilliseconds =
                    configDemoModeProgramDatasleepSeconds > rpConfigDemoModeSectionSleepMax
                        ? rpConfigDemoModeSectionSleepMax * 1000
                        : configDemoModeProgramDatasleepSeconds * 1000;
            }
        }

        /// <summary>
        /// Forces the Remote Provisioning registry values to be created (with
        /// default values if they don't currently exist). This function just calls
        /// empty getters and setters for each of the Remote Provisioning registry
        /// values.
        /// </summary>
        private void ForceBelreLiaRegistryValuesToBeCreated()
        {
            // Remote Provisioning status, other than in the database, that is
            // stored in the registry
            ApplyStatus = ApplyStatus;
            // Each self-assignment runs a getter and then a setter, which writes the value (or its
            // default) to storage if it was not there yet.
            FailedStep = FailedStep;

            // Certificate setup values
            PathToLicenseFile = PathToLicenseFile;
            SecureRcsPasskey = SecureRcsPasskey;

            // BelreLia timeout related values stored in the registry
            TempScsToolFilesTimeoutPeriod = TempScsToolFilesTimeoutPeriod;
            TempScsToolFilesTimeoutTime = TempScsToolFilesTimeoutTime;

            // The section statuses for all the sections
            AdIntegrationSectionStatus = AdIntegrationSectionStatus;
            CaIntegrationSectionStatus = CaIntegrationSectionStatus;
            RcsInstallationSectionStatus = RcsInstallationSectionStatus;
            AmtProvCertImportSectionStatus = AmtProvCertImportSectionStatus;
            AmtProfileCreationSectionStatus = AmtProfileCreationSectionStatus;
            ConfigMgrIntegrationSectionStatus = ConfigMgrIntegrationSectionStatus;

            // Call single setter to upgrade the database and create default values
            // for all remote provisioning settings that have default values.
            // I.e., settings that would otherwise require the GUI team to call a
            // setter before it would get created. Basically, just to make it easier
            // for the GUI team.
            BelreLiaSettingsAccessor.SetRemoteProvisioningSettings(BelreLiaSettingsAccessor.GetRemoteProvisioningSettings());

            // Certificate setup values
            var certSetup = new CertificateSetup();
            // Same read-then-write pattern as above, so the certificate setup values exist in
            // storage before anything reads them.
            certSetup.FileNameOfLastCreatedCsrFile = certSetup.FileNameOfLastCreatedCsrFile;
            certSetup.DateTimeOfLastCreatedCsrFile = certSetup.DateTimeOfLastCreatedCsrFile;
            certSetup.FileNameOfLastCreatedPfxFile = certSetup.FileNameOfLastCreatedPfxFile;
            certSetup.DateTimeOfLastCreatedPfxFile = certSetup.DateTimeOfLastCreatedPfxFile;
        }

        /// <summary>
        /// Initialize the read only settings. Get all the necessary data from
        /// the ini file and store it in the database.
        /// </summary>
        private void InitReadOnlySettings()
        {
            RemoteProvisioningIniFileAccessor rpIniFileAccessor = new RemoteProvisioningIniFileAccessor();
            // Only the name settings come from the ini file. Passwords, paths and options are not
            // touched here.
            RemoteProvisioningIniFileData rpIniFileData = rpIniFileAccessor.GetRemoteProvisioningIniFileData();

            RemoteProvisioningSettings rpSettings = BelreLiaSettingsAccessor.GetRemoteProvisioningSettings();
            rpSettings.RcsAdminUserName = rpIniFileData.RcsAdminUserName;
            rpSettings.AmtAdminsSecurityGroupName = rpIniFileData.AmtAdminsSecurityGroupName;
            rpSettings.AmtComputersOrganizationalUnitName = rpIniFileData.AmtComputersOrganizationalUnitName;
            rpSettings.AmtWebServerCertificateTemplateName = rpIniFileData.AmtWebServerCertificateTemplateName;
            rpSettings.AmtProfileName = rpIniFileData.AmtProfileName;
        }

        /// <summary>
        /// Logs some of the RProgram Data values. The ones being logged are the ones
        /// that don't get logged in the InstalledSettings.config file.
        /// </summary>
        private void LogProgramDataValues()
        {
            // Indicate if the maximum SCS version support has been overridden
            if (!string.IsNullOrWhiteSpace(OverrideScsMinVersion))
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPA-LPDV01",
                            "The 'Override SCS Min Version' value is specified. "
                            + "It is set to: " + OverrideScsMinVersion);
            }

            // Indicate if the SCS upgrade demo mode is currently enabled and of which type
            if (UpgradeScsDemoMode != BelreLiaUpgradeScsDemoModeTypes.Disabled)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPA-LPDV02",
                            "'Upgrade SCS Demo Mode' is enabled. "
                            + "And the type of demo mode is: {0}", UpgradeScsDemoMode);
            }

            // Indicate if the skip SCS zip file validation substep is on
            if (SkipScsZipFileValidationSubstep)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPA-LPDV03",
                            "The 'Skip SCS Zip File Validation Substep' flag is enabled.");
            }
        }

        /// <summary>
        /// Checks the database and registry values to see if Remote Provisioning has been previously
        /// applied. Returns true if yes, and false if no.
        /// </summary>
        /// <returns></returns>
        public bool IsBelreLiaPreviouslyApplied()
        {
            // If BelreLia configuration demo mode is currently enabled, then return false.
            if (_rpConfigDemoModeEnabled)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-IRPPA01",
                            "BelreLia Config Demo Mode: Skipping check of whether or not BelreLia has been "
                            + "previously applied.");
                return false;
            }

            // Return false if an apply has been attempted and the AD integration section has been touched
            if (IsBelreLiaStateAppliedOrProgress())
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAU-IRPPA02",
                            "BelreLia State Applied or Progress: Skipping check of whether or not BelreLia has been "
                            + "previously applied.");
                return false;
            }

            return IsBelreLiaApplied();
        }

        /// <summary>
        /// Returns true if an apply has been attempted AND the AD integration section status is
        /// no longer in its initial state.
        /// </summary>
        /// <returns></returns>
        private bool IsBelreLiaStateAppliedOrProgress()
        {
            // Both conditions must hold. An apply status other than NotApplied, with an AD section
            // still NotApplied, still lets the caller go on to the AD user check.
            return ApplyStatus != RemoteProvisioningApplyStatus.NotApplied
                && AdIntegrationSectionStatus != RemoteProvisioningSectionStatus.NotApplied;
        }

        /// <summary>
        /// Returns true if BelreLia has previously been applied. Returns false otherwise.
        /// </summary>
        /// <returns></returns>
        private bool IsBelreLiaApplied()
        {
            // Get the RCS admin user name
            string rcsAdminUserName = BelreLiaSettingsAccessor.GetRcsAdminUserName();
            // With no configured admin name there is nothing to look up, so "not applied" is
            // reported rather than querying AD with an empty name.
            if (string.IsNullOrWhiteSpace(rcsAdminUserName))
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-IRPA01",
                            "BelreLia admin username is null or white space: Skipping check of whether or not BelreLia "
                            + "has been previously applied");
                return false;
            }

            // Existence of the RCS admin user in AD is the only evidence of an earlier apply used
            // here.
            return DoesAdUserExist(rcsAdminUserName);
        }

        /// <summary>
        /// This function returns true if the AD user exists. Returns false if the user doesn't
        /// exist or if an error is encountered while trying to make the determination.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private bool DoesAdUserExist(string userName)
        {
            // The lookup uses the current user's domain. A machine queried under a different
            // domain account looks in that account's domain.
            AdPath adPath = AdPath.CreatePathOnDomain(Environment.UserDomainName, null);
            AdUser adUser = new AdUser(userName, adPath);
            bool userExists;

            // Any non-success code counts as "user does not exist", so an AD outage reports BelreLia
            // as not applied.
            if (AdService.IsExistingUser(adUser, out userExists, null) != AdReturnCodes.OperationSucceeded)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-DAUE01",
                            "Error encountered while trying to determine if the AD user \"" + userName
                            + "\" exists. Treating this error case as if the user does not exist.");
                return false;
            }

            return userExists;
        }

        /// <summary>
        /// Copy the file that is specified by filePath to the BelreLia program data folder
        ///
        /// This function returns true if the copy was successful. Otherwise, this function returns
        /// false.
        /// </summary>
        /// <param name="filePath"></param>
        public bool CopyFileToBelreLiaProgramDataFolder(string filePath)
        {
            try
            {
                var fileName = Path.GetFileName(filePath);
                var rpProgramDataFolderPath = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath, fileName);
                // Overwrite is enabled, so a file with the same name already in the program data
                // folder is replaced with no error.
                File.Copy(filePath, rpProgramDataFolderPath, true);
                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-CFTRPDF01",
                            "Exception encountered while trying to copy the \"" + filePath + "\" file to the \""
                            + ProgramConfigData.BelreLiaProgramDataPath + "\" folder");
                Log.Write(LogLevelEnum.Warning, e, "RPAU-CFTRPDF01");
                return false;
            }
        }

        /// <summary>
        /// Gets the list of enrollment Certification Authorities, each in the form
        /// "host name\common name".
        /// </summary>
        /// <param name="caList"></param>
        /// <returns></returns>
        public RemoteProvisioningApiReturnCodes GetCertificateAuthoritiesList(out List<string> caList)
        {
            caList = new List<string>();
            try
            {
                List<CertificationAuthority> certificationAuthorities = null;
                if (CertService.GetEnrollmentCertificationAuthorities(out certificationAuthorities)
                    != CertReturnCodes.OperationSucceeded)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAU-GCAL01",
                                "Error encountered while trying to get a list of Certification Authorities.");
                    return RemoteProvisioningApiReturnCodes.GeneralFailure;
                }

                // A null or empty list counts as success with an empty caList, so callers cannot
                // tell "no CAs" from a successful query by the return code alone.
                if (certificationAuthorities == null || !certificationAuthorities.Any())
                {
                    return RemoteProvisioningApiReturnCodes.Success;
                }

                foreach (CertificationAuthority certificationAuthority in certificationAuthorities)
                {
                    // For example, dNSHostName "ca01.corp.local" and cn "Corp-CA" give
                    // "ca01.corp.local\Corp-CA".
                    caList.Add(certificationAuthority.dNSHostName + "\\" + certificationAuthority.cn);
                }

                return RemoteProvisioningApiReturnCodes.Success;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-GCAL02",
                            "Exception encountered while trying to get a list of Certification Authorities.");
                Log.Write(LogLevelEnum.Warning, e, "RPAU-GCAL02");
                return RemoteProvisioningApiReturnCodes.GeneralFailure;
            }
        }

        /// <summary>
        /// Returns the FQDN of the system running RCS, or an empty string if it can't be determined.
        /// </summary>
        /// <returns></returns>
        public string GetFqdnOfSystemRunningRcs()
        {
            try
            {
                // Returns the DNS-resolved host name for this machine. Resolution failures are
                // caught below and turned into an empty string.
                return Dns.GetHostEntry(Environment.MachineName).HostName;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-GFOSRR2",
                            "Exception encountered while trying to get the FQDN of the system running RCS.");
                Log.Write(LogLevelEnum.Warning, e, "RPAU-GFOSRR2");
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the specified file. Returns true on success and false on failure.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAU-DF01",
                            "Error encountered while trying to delete the following file: " + path);
                Log.Write(LogLevelEnum.Warning, e, "RPAU-DF01");
                return false;
            }
        }

        /// <summary>
        /// Returns the distinguished name of the specified domain.
        /// </summary>
        /// <param name="domainName"></param>
        /// <returns></returns>
        private string ConvertDomainToDistinguishedNameString(string domainName)
        {
            // For example, the domain "corp.local" yields "DC=corp,DC=local". Exceptions from the
            // directory lookup are not caught here and pass to the caller.
            return Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, domainName))
                         .GetDirectoryEntry()
                         .Properties["DistinguishedName"].Value.ToString();
        }

        //
        // The following methods and properties are used to set and get values
        // from the database.
        //

        /// <summary>
        /// Specifies the apply remote provisioning status
        ///
        /// This value specifies if remote provisioning has been successfully applied or if there was
        /// a failure or error that occurred when trying to apply it. It also indicates if neither of
        /// these things have occurred (i.e., it indicates initial status).
        /// </summary>
        public RemoteProvisioningApplyStatus ApplyStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetApplyStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetApplyStatusDataValue(value);
            }
        }

        /// <summary>
        /// Specifies the failed step.
        ///
        /// This value specifies the step that caused a failure when trying to apply remote
        /// provisioning.
        /// </summary>
        public RemoteProvisioningStep FailedStep
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetFailedStepDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetFailedStepDataValue(value);
            }
        }

        /// <summary>
        /// An EULA file is automatically copied by the installer to the client to this location.
        /// </summary>
        public string PathToLicenseFile
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetPathToLicenseFileDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetPathToLicenseFileDataValue(value);
            }
        }

        /// <summary>
        /// Stores the passkey as a secure string.
        /// 
        /// This value gets passed to the SCS installer MSI. The MSI will use this passkey to seed
        /// the data encryption key of RCS.
        /// 
        /// This data access method reads and writes a value within a remote provisioning registry key.
        /// This particular registry key is not really meant to be part of the remote provisioning
        /// database, but yet it is treated almost as if it were, just because the client can't access
        /// the WMI namespace that RCS uses to manage the data encryption key if RCS gets uninstalled.
        /// 
        /// So this settings is treated as if it were part of the remote provisioning database and so
        /// must follow these rules:
        /// 
        /// * This setting doesn't get written out to the log file.
        /// * This setting is not returned when the GUI asks for Remote Provisioning Values.
        /// * This setting is not settable from the API.
        /// </summary>
        public SecureString SecureRcsPasskey
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetRcsPasskeyDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetRcsPasskeyDataValue(value);
            }
        }

        /// <summary>
        /// Wrapper for local registry call.
        ///
        /// This timeout period gets set when the client is provisioned using the "Local Network"
        /// method. How it works is that the client is told to connect to the RCS system, to a folder
        /// that was just created by the RProvisioning.asmx web service within the RCS installer
        /// directory, and from this temporary folder the client is told to download the SCS tool
        /// files. With the "Local Network" provisioning method, the RCS system is told to wait the
        /// amount of time specified by this timeout period. After this time period has passed, the
        /// temporary folder is deleted, and the client will no longer be able to download the files
        /// specified by the PATCH command.
        /// 
        /// This data access method reads and writes a value within a remote provisioning registry key.
        /// This particular registry key is not really meant to be part of the remote provisioning
        /// database, but yet it is treated almost as if it were, just because it is initialized at
        /// zero and then NAntTipMaintenance.dll sets it and reads it as it goes through its fetch and
        /// configure steps.
        /// </summary>
        public int TempScsToolFilesTimeoutPeriod
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetTempScsToolFilesTimeoutPeriodDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetTempScsToolFilesTimeoutPeriodDataValue(value);
            }
        }

        /// <summary>
        /// Wrapper for local registry call.
        /// 
        /// The time that is stored in this setting is the corresponding time since 1970 for the time
        /// that the SCS tool files will be deleted from the temporary location where client can
        /// download them from. This "timeout time" gets calculated each time the client packages up
        /// its provisioning files for the Local Network method by adding the timeout period with the
        /// current time.
        /// 
        /// This data access method reads and writes a value within a remote provisioning registry key.
        /// This particular registry key is not really meant to be part of the remote provisioning
        /// database, but yet it is treated almost as if it were, just because it is initialized at
        /// zero and then NAntTipMaintenance.dll and intelscs sets it and reads it as it goes through
        /// its fetch and configure steps.
        /// </summary>
        public string TempScsToolFilesTimeoutTime
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetTempScsToolFilesTimeoutTimeDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetTempScsToolFilesTimeoutTimeDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus AdIntegrationSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetAdIntegrationSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetAdIntegrationSectionStatusDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus CaIntegrationSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetCaIntegrationSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetCaIntegrationSectionStatusDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus RcsInstallationSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetRcsInstallationSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetRcsInstallationSectionStatusDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus AmtProvCertImportSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetAmtProvCertImportSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetAmtProvCertImportSectionStatusDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus AmtProfileCreationSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetAmtProfileCreationSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetAmtProfileCreationSectionStatusDataValue(value);
            }
        }

        public RemoteProvisioningSectionStatus ConfigMgrIntegrationSectionStatus
        {
            get
            {
                return RemoteProvisioningDataAccessor.GetConfigMgrIntegrationSectionStatusDataValue();
            }
            set
            {
                RemoteProvisioningDataAccessor.SetConfigMgrIntegrationSectionStatusDataValue(value);
            }
        }

        /// <summary>
        ///     Indicates whether or not the BelreLia Config Demo Mode flag is enabled
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        public bool BelreLiaConfigDemoModeEnabled
        {
            get
            {
                return ProgramConfigData.BelreLiaConfigDemoModeEnabled;
            }

            set
            {
                ProgramConfigData.BelreLiaConfigDemoModeEnabled = value;
            }
        }

        /// <summary>
        ///     This value indicates the amount of time, in seconds, to sleep when applying a section
        ///     when the BelreLia Config Demo Mode flag is enabled. This helps to simulate the time that
        ///     applying a real Remote Provisioning Configuration takes.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private int BelreLiaConfigDemoModeSectionSleepSeconds
        {
            get
            {
                return ProgramConfigData.BelreLiaConfigDemoModeSectionSleepSeconds;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the installation log of the Intel SCS installer MSI
        ///     should be logged or not.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool ShouldLogIntelScsInstaller
        {
            get
            {
                return ProgramConfigData.BelreLiaShouldLogIntelScsInstaller;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the BelreLia temp directory should be cleant before
        ///     the remote provisioning API quits executing.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool ShouldCleanTempDirectory
        {
            get
            {
                return ProgramConfigData.BelreLiaShouldCleanTempDirectory;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the RCS profile XML should be captured
        ///     after the profile is added.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool ShouldCaptureRcsProfileXml
        {
            get
            {
                return ProgramConfigData.BelreLiaShouldCaptureRcsProfileXml;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the AD integration section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool SkipAdIntegrationSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipAdIntegrationSection;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the CA integration section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool SkipCaIntegrationSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipCaIntegrationSection;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the RCS installation section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        public bool SkipRcsInstallationSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipRcsInstallationSection;
            }

            set
            {
                ProgramConfigData.BelreLiaSkipRcsInstallationSection = value;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the AMT Provisioning Cert import section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        public bool SkipAmtProvCertImportSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipAmtProvCertImportSection;
            }

            set
            {
                ProgramConfigData.BelreLiaSkipAmtProvCertImportSection = value;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the AMT profile creation section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool SkipAmtProfileCreationSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipAmtProfileCreationSection;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the config mgr integration section should be skipped
        ///     when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private bool SkipConfigMgrIntegrationSection
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipConfigMgrIntegrationSection;
            }
        }

        /// <summary>
        ///     This value indicates whether or not SCS demo mode is enabled, and of which type if it is
        ///     enabled.
        ///
        ///     Each time the user selects to upgrade SCS using the GUI, the upgrade process can be set
        ///     to finish in one of three ways: Success, General failure, or Bad password failure. This
        ///     is accomplished by replacing the normal SCS Installer MSI file with an "SCS Demo Mode
        ///     Installer MSI file" that is hardwired to finish with the demo mode way. The demo mode
        ///     way is simply stored in a new program data value called "UpgradeScsDemoMode" and is
        ///     obtained from a new type called BelreLiaUpgradeScsDemoMode in Defs.
        /// </summary>
        public BelreLiaUpgradeScsDemoModeTypes UpgradeScsDemoMode
        {
            get
            {
                return (BelreLiaUpgradeScsDemoModeTypes)ProgramConfigData.BelreLiaUpgradeScsDemoMode;
            }

            set
            {
                ProgramConfigData.BelreLiaUpgradeScsDemoMode = (int)value;
            }
        }

        /// <summary>
        ///     This value indicates whether or not the SCS zip file validation substep should be
        ///     skipped when applying the Remote Provisioning configuration.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        public bool SkipScsZipFileValidationSubstep
        {
            get
            {
                return ProgramConfigData.BelreLiaSkipScsZipFileValidationSubstep;
            }

            set
            {
                ProgramConfigData.BelreLiaSkipScsZipFileValidationSubstep  = value;
            }
        }

        /// <summary>
        ///     This value specifies a version that the minimum allowable version of
        ///     SCS that can be installed or upgraded can be overridden to.
        ///
        ///     Before running the full SCS installer MSI, Remote Provisioning validates
        ///     the MSI file's product version (see ValidateIntelScsMsiFileMinProductVersion)
        ///     by comparing its major, minor, and build components against the required
        ///     minimum version. When this program data value is nonempty, its major,
        ///     minor, and build components are used as that minimum instead.
        ///
        ///     By default, this value is an empty string.
        ///
        ///     This is a wrapper around a program data setting.
        /// </summary>
        private string OverrideScsMinVersion
        {
            get
            {
                return ProgramConfigData.BelreLiaOverrideScsMinVersion;
            }
        }

        /// <summary>
        ///     The method applies remote provisioning.
        ///
        ///     It can return Success, General Error, or Section Error.
        /// </summary>
        public RemoteProvisioningApplyStatus ApplyRemoteProvisioning(ApplyRemoteProvisioningProgress applyRemoteProvisioningProgressCallback)
        {
            // This value is returned unchanged only if nothing below assigns it, which does not
            // happen on any normal path.
            RemoteProvisioningApplyStatus applyStatus = RemoteProvisioningApplyStatus.NotApplied;

            Log.Write(LogLevelEnum.Warning,
                        "RPAC-ARP01",
                        "Applying the Remote Provisioning configuration");

            try
            {
                // The callback is stored for ExecuteSections and is invoked without a null check,
                // so callers must pass a delegate.
                _applyRemoteProvisioningProgressCallback = applyRemoteProvisioningProgressCallback;

                // Create new remote provisioning settings object
                _rpSettings = new RemoteProvisioningSettings();

                // Get the current settings
                RemoteProvisioningSettingsData settingsData = RemoteProvisioningDataAccessor.GetRemoteProvisioningSettingsData();

                // Map the settings
                BelreLiaSettingsAccessor.MapSettingsFromDaToApi(settingsData, _rpSettings);

                // The sections dictionary is filled with persisted statuses and skip flags at this
                // point. Values read now are the ones the whole run uses.
                CreateSectionsDictionary();
                CreateStepsDictionary();
                // Settings were mapped into _rpSettings just above. Every step reads from that
                // snapshot, not from storage.
                applyStatus = ExecuteSections();

                //
                // Log the final result of the apply
                //

                if (applyStatus == RemoteProvisioningApplyStatus.Success)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-ARP02",
                                "Successfully applied the Remote Provisioning configuration");
                }
                else if (applyStatus == RemoteProvisioningApplyStatus.GeneralError)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-ARP03",
                                "General error encountered while trying to apply the Remote Provisioning "
                                + "configuration");
                }
                else if (applyStatus == RemoteProvisioningApplyStatus.SectionError)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-ARP04",
                                "Section error encountered while trying to apply the Remote Provisioning "
                                + "configuration");
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-ARP05",
                                "Unexpected retrun code value returned from the method that executed the sections: {0}",
                                applyStatus);
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAC-ARP06",
                            "General error encountered while trying to apply the Remote Provisioning "
                            + "configuration.");
                Log.Write(LogLevelEnum.Warning, e, "RPAC-ARP07");
                // An exception anywhere above still gets persisted below as GeneralError.
                applyStatus = RemoteProvisioningApplyStatus.GeneralError;
            }

            // Return the final apply status
            ApplyStatus = applyStatus;
            // The persisted ApplyStatus always matches the returned value, whatever path was
            // taken.
            return applyStatus;
        }

        private void CreateSectionsDictionary()
        {
            // Create the sections dictionary
            _sectionsDictionary = new Dictionary<RemoteProvisioningSection, SectionInfo>();
            _sectionsDictionary.Add(
                RemoteProvisioningSection.AdIntegrationSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _adIntegrationSectionStepsList,
                    Name = "Active Directory Integration",
                }
            );
            _sectionsDictionary.Add(
                RemoteProvisioningSection.CaIntegrationSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _caIntegrationSectionStepsList,
                    Name = "Certificate Authority Integration",
                }
            );
            _sectionsDictionary.Add(
                RemoteProvisioningSection.RcsInstallationSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _rcsInstallationSectionStepsList,
                    Name = "RCS Installation",
                }
            );
            _sectionsDictionary.Add(
                RemoteProvisioningSection.AmtProvCertImportSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _amtProvCertImportSectionStepsList,
                    Name = "AMT Provisioning Certificate Import",
                }
            );
            _sectionsDictionary.Add(
                RemoteProvisioningSection.AmtProfileCreationSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _amtProfileCreationSectionStepsList,
                    Name = "AMT Profile Creation",
                }
            );
            _sectionsDictionary.Add(
                RemoteProvisioningSection.ConfigMgrIntegrationSection,
                new SectionInfo {
                    SectionStatus = RemoteProvisioningSectionStatus.NotApplied,
                    SkipFlag = false,
                    StepsList = _configMgrIntegrationSectionStepsList,
                    Name = "Config Manager Integration",
                }
            );

            // Overwrites the NotApplied placeholders set above with the stored statuses. This is
            // what makes a rerun skip sections already Applied.
            GetSectionStatuses();
            // Skip flags come from program data and are read once per apply.
            GetSectionSkipFlags();
        }

        private void GetSectionStatuses()
        {
            _sectionsDictionary[RemoteProvisioningSection.AdIntegrationSection].SectionStatus =
                                                                            AdIntegrationSectionStatus;
            _sectionsDictionary[RemoteProvisioningSection.CaIntegrationSection].SectionStatus =
                                                                            CaIntegrationSectionStatus;
            _sectionsDictionary[RemoteProvisioningSection.RcsInstallationSection].SectionStatus =
                                                                            RcsInstallationSectionStatus;
            _sectionsDictionary[RemoteProvisioningSection.AmtProvCertImportSection].SectionStatus =
                                                                            AmtProvCertImportSectionStatus;
            _sectionsDictionary[RemoteProvisioningSection.AmtProfileCreationSection].SectionStatus =
                                                                            AmtProfileCreationSectionStatus;
            _sectionsDictionary[RemoteProvisioningSection.ConfigMgrIntegrationSection].SectionStatus =
                                                                            ConfigMgrIntegrationSectionStatus;
        }

        private void GetSectionSkipFlags()
        {
            // Skip flags are sourced from the program data file
            _sectionsDictionary[RemoteProvisioningSection.AdIntegrationSection].SkipFlag = SkipAdIntegrationSection;
            _sectionsDictionary[RemoteProvisioningSection.CaIntegrationSection].SkipFlag = SkipCaIntegrationSection;
            _sectionsDictionary[RemoteProvisioningSection.RcsInstallationSection].SkipFlag = SkipRcsInstallationSection;
            _sectionsDictionary[RemoteProvisioningSection.AmtProvCertImportSection].SkipFlag = SkipAmtProvCertImportSection;
            _sectionsDictionary[RemoteProvisioningSection.AmtProfileCreationSection].SkipFlag = SkipAmtProfileCreationSection;
            _sectionsDictionary[RemoteProvisioningSection.ConfigMgrIntegrationSection].SkipFlag = SkipConfigMgrIntegrationSection;
        }

        private void CreateStepsDictionary()
        {
            // Create the steps dictionary
            _stepsDictionary = new Dictionary<RemoteProvisioningStep, StepInfo>();

            // Every step named in a section list must have an entry here. A missing key makes the
            // indexer in ExecuteSteps throw, and the section becomes Error.
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreateRcsAdminUser,
                new StepInfo {
                    SkipFlag = false,
                    Method = CreateRcsAdminUserStep,
                    Name = "Create RCS Admininstrator user"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreateAmtAdminsSecurityGroup,
                new StepInfo {
                    SkipFlag = false,
                    Method = CreateAmtAdminsSecurityGroupStep,
                    Name = "Create AMT Administrators security group"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreateAmtComputersOuStep,
                new StepInfo {
                    SkipFlag = false,
                    Method = CreateAmtComputersOrganizationalUnitStep,
                    Name = "Create AMT Computers organizational unit"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddGroupPermissionsToOu,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddGroupPermissionsToOuStep,
                    Name = "Add AMT Administrators security group to AMT "
                           + "Computers organizational unit"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddAmtAdministratorsToLocalAdministrators,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddAmtAdministratorsToLocalAdministratorsStep,
                    Name = "Add AMT Administrators security group to Local Administrators group"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreateWebServerCertificateTemplateInCa,
                new StepInfo {
                    SkipFlag = false,
                    Method = CaWebCertificateRegistrationStep,
                    Name = "Create AMT Web Server certificate template"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.InstallIntelScsSoftware,
                new StepInfo {
                    SkipFlag = false,
                    Method = InstallIntelScsSoftwareStep,
                    Name = "Install Intel SCS software"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddPermissionsForRcsAdminOnRcsWmiNamespace,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddPermissionsForRscAdminOnRcsWmiNamespaceStep,
                    Name = "Add permissions for RCS Administrator on RCS WMI namespace"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreatePackageAndTaskSequencesIfNecessary,
                new StepInfo {
                    SkipFlag = false,
                    Method = CreatePackageAndTaskSequenceIfNecessaryStep,
                    Name = "Create ACUConfig package and Discover task sequence in ConfigMgr if necessary"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.ImportCertificates,
                new StepInfo {
                    SkipFlag = false,
                    Method = ImportCertificatesStep,
                    Name = "Import root and chain certificates"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddTrustedAmtProvisioningCertificate,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddTrustedAmtProvisioningCertificate,
                    Name = "Add trusted AMT Provisioning certificate"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddSelfSignedAmtProvisioningCertificate,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddSelfSignedAmtProvisioningCertificate,
                    Name = "Add self-signed AMT Provisioning certificate"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.AddRcsProfile,
                new StepInfo {
                    SkipFlag = false,
                    Method = AddRcsProfileStep,
                    Name = "Add RCS profile"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.UpdateAmtConnectionCredentials,
                new StepInfo {
                    SkipFlag = false,
                    Method = UpdateAmtConnectionCredentials,
                    Name = "Update AMT administrative user account credentials"
                }
            );
            _stepsDictionary.Add(
                RemoteProvisioningStep.CreateTaskSequences,
                new StepInfo {
                    SkipFlag = false,
                    Method = CreateTaskSequencesStep,
                    Name = "Create task sequences"
                }
            );
        }

        private RemoteProvisioningApplyStatus ExecuteSections()
        {
            RemoteProvisioningApplyStatus applyStatus = RemoteProvisioningApplyStatus.Success;

            RemoteProvisioningSectionStatus sectionStatus = RemoteProvisioningSectionStatus.NotApplied;

            Log.Write(LogLevelEnum.Warning,
                        "RPAC-ESECS01",
                        "Executing sections");

            try
            {
                // Certificate add and validate logs are written into this temp folder, so it must
                // exist before any section runs.
                CreateBelreLiaTempDirectory();

                foreach (RemoteProvisioningSection section in _sectionsList)
                {
                    // Dictionary indexing throws KeyNotFoundException for a missing section. The
                    // catch below then turns that into GeneralError.
                    SectionInfo sectionInfo = _sectionsDictionary[section];
                    if (sectionInfo == null)
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESECS02",
                                    "Error: Section information object is unexpectantly not found in the "
                                    + "sections dictionary. Section is: {0}", sectionInfo.Name);
                        applyStatus = RemoteProvisioningApplyStatus.SectionError;
                        SetSectionStatus(section, RemoteProvisioningSectionStatus.Error);
                        break;
                    }

                    // Resumption point. Sections already Applied are not run again, and no
                    // progress callback is sent for them.
                    if (sectionInfo.SectionStatus == RemoteProvisioningSectionStatus.Applied)
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESECS03",
                                    "Section has already been applied. So skipping execution of the section. "
                                    + "Section is: {0}", sectionInfo.Name);
                    }
                    else if (sectionInfo.SkipFlag)
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESECS04",
                                    "Section has been flagged for skipping. So skipping actual execution of the "
                                    + "section and marking the section as applied. "
                                    + "Section is: {0}", sectionInfo.Name);

                        // A skipped section is persisted as Applied, so later applies also skip it
                        // even after the skip flag is cleared.
                        SetSectionStatus(section, RemoteProvisioningSectionStatus.Applied);
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESECS05",
                                    "Executing section: {0}", sectionInfo.Name);

                        _applyRemoteProvisioningProgressCallback(section, RemoteProvisioningSectionState.Starting);

                        if (_rpConfigDemoModeEnabled)
                        {
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESECS06",
                                        "BelreLia Config Demo Mode: Sleeping {0} seconds",
                                        _rpConfigDemoModeSectionSleepMilliseconds / 1000);
                            // In demo mode this sleep replaces the AD delay below. The steps
                            // themselves also do no work in demo mode.
                            Thread.Sleep(_rpConfigDemoModeSectionSleepMilliseconds);
                        }
                            else
                        {
                            switch (section)
                            {
                                case RemoteProvisioningSection.CaIntegrationSection:
                                case RemoteProvisioningSection.AmtProvCertImportSection:
                                case RemoteProvisioningSection.AmtProfileCreationSection:
                                case RemoteProvisioningSection.ConfigMgrIntegrationSection:
                                    // If we don't do this then there can be active directory issues
                                    Thread.Sleep(10000);
                                    break;

                                default:
                                    break;
                            }
                        }

                        // The status is persisted right after the steps finish, so a crash later
                        // in the loop does not lose it.
                        sectionStatus = ExecuteSteps(sectionInfo.StepsList);
                        SetSectionStatus(section, sectionStatus);

                        // Finished is sent whether or not the section succeeded.
                        _applyRemoteProvisioningProgressCallback(section, RemoteProvisioningSectionState.Finished);

                        if (sectionStatus != RemoteProvisioningSectionStatus.Applied)
                        {
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESECS07",
                                        "Section failed: {0}", sectionInfo.Name);
                            applyStatus = RemoteProvisioningApplyStatus.SectionError;
                            // Sections after a failed one are not run, and their stored statuses
                            // stay as they were.
                            break;
                        }

                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESECS08",
                                    "Successfully completed section: {0}", sectionInfo.Name);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAC-ESECS09",
                            "General error encountered while trying to apply the section.");
                Log.Write(LogLevelEnum.Warning, e, "RPAC-ESECS09");
                applyStatus = RemoteProvisioningApplyStatus.GeneralError;
            }
            finally
            {
                // Remove temp directory
                if (ShouldCleanTempDirectory)
                {
                    // Runs on success, failure and exception alike, but only when the program data
                    // setting asks for cleanup. Certificate logs in the folder are removed with
                    // it.
                    DeleteBelreLiaTempDirectory();
                }
            }

            Log.Write(LogLevelEnum.Warning,
                        "RPAC-ESECS10",
                        "Finished executing sections");

            return applyStatus;
        }

        /// <summary>
        /// Create the BelreLia temp folder if it doesn't exist. This folder will be used when trying to
        /// log the BelreLia certificate add.
        /// </summary>
        private void CreateBelreLiaTempDirectory()
        {
            if (!Directory.Exists(ProgramConfigData.BelreLiaTempFilesPath))
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAC-CRTD01",
                            "Creating temp folder");

                Directory.CreateDirectory(ProgramConfigData.BelreLiaTempFilesPath);
            }
        }

        /// <summary>
        /// Deletes the BelreLia temp folder that was used when logging the BelreLia certificate add. Does
        /// nothing if the folder does not exist.
        /// </summary>
        private void DeleteBelreLiaTempDirectory()
        {
            if (Directory.Exists(ProgramConfigData.BelreLiaTempFilesPath))
            {
                try
                {
                    Log.Write(LogLevelEnum.Info,
                                "RPAC-DRTD01",
                                "Deleting temp directory");

                    // Recursive delete. Failures are logged and ignored so that cleanup never
                    // changes the apply result.
                    Directory.Delete(ProgramConfigData.BelreLiaTempFilesPath, true);
                }
                catch
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-DRTD02",
                                "Unable to delete temp directory");
                }
            }
        }

        ///
        /// <summary>
        ///     Executes the steps of a section. Returns
        /// Applied or an error status back to the calling function.
        /// </summary>
        private RemoteProvisioningSectionStatus ExecuteSteps(List<RemoteProvisioningStep> stepsExecutionList)
        {
            // An empty step list leaves this at Applied.
            RemoteProvisioningSectionStatus sectionStatus = RemoteProvisioningSectionStatus.Applied;

            try
            {
                foreach (RemoteProvisioningStep step in stepsExecutionList)
                {
                    // A step missing from the dictionary throws here, which is caught below as
                    // Error rather than StepError.
                    StepInfo stepInfo = _stepsDictionary[step];
                    if (stepInfo == null)
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESTESPS01",
                                    "Error: Step information object is unexpectantly not found in the step "
                                    + "dictionary. Step is: {0}", stepInfo.Name);
                        FailedStep = step;
                        sectionStatus = RemoteProvisioningSectionStatus.StepError;
                        break;
                    }

                    if (stepInfo.SkipFlag)
                    {
                        Log.Write(LogLevelEnum.Info,
                                    "RPAC-ESTEPS01",
                                    "Skipping the following step: {0}", stepInfo.Name);
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Warning,
                                    "RPAC-ESTEPS02",
                                    "Executing step: {0}", stepInfo.Name);

                        if (_rpConfigDemoModeEnabled)
                        {
                            // Demo mode logs each step as successful without calling its method.
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESTEPS03",
                                        "BelreLia Config Demo Mode: Skipping actual execution of the step");
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESTEPS04",
                                        "Successfully completed step: {0}", stepInfo.Name);
                        }
                        else if (!stepInfo.Method(step))
                        {
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESTEPS05",
                                        "Step failed: {0}", stepInfo.Name);
                            // Only the first failing step is recorded, because the loop stops
                            // here. FailedStep keeps its old value when a section fails through an
                            // exception instead.
                            FailedStep = step;
                            sectionStatus = RemoteProvisioningSectionStatus.StepError;
                            break;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Warning,
                                        "RPAC-ESTEPS06",
                                        "Successfully completed step: {0}", stepInfo.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAC-ESTEPS07",
                            "General error encountered while trying to apply a step.");
                Log.Write(LogLevelEnum.Warning, e, "RPAC-ESTEPS07");
                // Error means a step threw past its own handling, and StepError means a step
                // returned false. Callers can tell the two apart.
                sectionStatus = RemoteProvisioningSectionStatus.Error;
            }

            return sectionStatus;
        }

        private void SetSectionStatus(
            RemoteProvisioningSection section,
            RemoteProvisioningSectionStatus sectionStatus)
        {
            switch (section)
            {
                case RemoteProvisioningSection.AdIntegrationSection:
                    AdIntegrationSectionStatus = sectionStatus;
                    break;
                case RemoteProvisioningSection.CaIntegrationSection:
                    CaIntegrationSectionStatus = sectionStatus;
                    break;
                case RemoteProvisioningSection.RcsInstallationSection:
                    RcsInstallationSectionStatus = sectionStatus;
                    break;
                case RemoteProvisioningSection.AmtProvCertImportSection:
                    AmtProvCertImportSectionStatus = sectionStatus;
                    break;
                case RemoteProvisioningSection.AmtProfileCreationSection:
                    AmtProfileCreationSectionStatus = sectionStatus;
                    break;
                case RemoteProvisioningSection.ConfigMgrIntegrationSection:
                    ConfigMgrIntegrationSectionStatus = sectionStatus;
                    break;
                default:
                    string msg = string.Format("Encountered an invalid section enum value while trying to set "
                                                + "a section status in the Remote Provisioning API layer. "
                                                + "Invalid value is: {0}", section);
                    Log.Write(LogLevelEnum.Warning,
                                "RPAC-SSS01",
                                msg);
                    // Only reached for an enum value outside the six sections. The throw goes up
                    // to ExecuteSections' catch.
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Create AMT Computers organizational unit.
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateAmtComputersOrganizationalUnitStep(RemoteProvisioningStep arg)
        {
            // Get domain
            string domain = Environment.UserDomainName;
            // Get OU name
            string amtComputersOUName = _rpSettings.AmtComputersOrganizationalUnitName;
            // Create remote provisioning related OU
            AdPath adPath = AdPath.CreatePathOnDomain(domain, null);
            AdOrganizationalUnit ou = new AdOrganizationalUnit(amtComputersOUName, adPath);

            ProvisioningCommands.ProvisioningCommandSequenceBuilder ouSequenceBuilder =
                new ProvisioningCommands.ProvisioningCommandSequenceBuilder();
            // A required command means the sequence reports failure if this command fails.
            ouSequenceBuilder.AddRequiredCommand(new CreateOrganizationalUnitCommand(AdService, ou));

            return ouSequenceBuilder.Build().Execute();
        }

        /// <summary>
        /// Creates AMT Admins Group, and adds RCS admin user to this group
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateAmtAdminsSecurityGroupStep(RemoteProvisioningStep arg)
        {
            // Get domain
            string domain = Environment.UserDomainName;
            // Get security group name
            string amtAdminsSecurityGroupName = _rpSettings.AmtAdminsSecurityGroupName;
            // Create remote provisioning security group object
            AdPath adPath = AdPath.CreatePathOnDomain(domain, null);
            AdSecurityGroup adminsSecurityGroup = new AdSecurityGroup(amtAdminsSecurityGroupName, adPath);

            ProvisioningCommands.ProvisioningCommandSequenceBuilder groupSequenceBuilder =
                new ProvisioningCommands.ProvisioningCommandSequenceBuilder();
            // The group is created first, because the next command adds the RCS admin user to it
            // and needs the group to exist.
            groupSequenceBuilder.AddRequiredCommand(
                new CreateSecurityGroupCommand(AdService, adminsSecurityGroup));

            // Add rcs admin user to the group
            AdUser rcsAdmin = new AdUser(_rpSettings.RcsAdminUserName, adPath);
            // The user must already exist from the CreateRcsAdminUser step, which runs earlier in
            // the same section.
            groupSequenceBuilder.AddRequiredCommand(
                new AddUserToSecurityGroupCommand(AdService, rcsAdmin, adminsSecurityGroup));

            return groupSequenceBuilder.Build().Execute();
        }

        /// <summary>
        /// Creates RCS Admin user on the local domain.
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool CreateRcsAdminUserStep(RemoteProvisioningStep arg)
        {
            // Get domain
            string domain = Environment.UserDomainName;
            // Get rcs admin user name
            string rcsAdminUserName = _rpSettings.RcsAdminUserName;
            // Create remote provisioning user object
            AdPath adPath = AdPath.CreatePathOnDomain(domain, null);
            AdUser rcsAdminUser = new AdUser(rcsAdminUserName, adPath);
            // Get rcs admin user password
            SecureString password = _rpSettings.SecureRcsAdminUserPassword;

            ProvisioningCommands.ProvisioningCommandSequenceBuilder builder =
                new ProvisioningCommands.ProvisioningCommandSequenceBuilder();
            // The password comes from the settings snapshot taken at the start of the apply.
            builder.AddRequiredCommand(new CreateUserCommand(AdService, rcsAdminUser, password));
            return builder.Build().Execute();
        }

        /// <summary>
        /// Adds Amt Administrators security group to the local administrators security group.
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool AddAmtAdministratorsToLocalAdministratorsStep(RemoteProvisioningStep arg)
        {
            // Get domain
            string domain = Environment.UserDomainName;
            // Create Amt administrators security group
            AdPath adPath = AdPath.CreatePathOnDomain(domain, null);
            string amtAdminsSecurityGroupName = _rpSettings.AmtAdminsSecurityGroupName;
            AdSecurityGroup amtAdminsSecurityGroup = new AdSecurityGroup(amtAdminsSecurityGroupName, adPath);
            // Create local administrators security group
            AdPath localAdPath = AdPath.CreatePathOnComputer(null);
            // The group name is a fixed string, so this assumes the local Administrators group has
            // that name on this machine.
            AdSecurityGroup localAdministratorGroup = new AdSecurityGroup(s_localAdminsGroupName, localAdPath);
            ProvisioningCommands.ProvisioningCommandSequenceBuilder builder =
                new ProvisioningCommands.ProvisioningCommandSequenceBuilder();
            // Nesting the domain group in the local Administrators group gives its members local
            // admin rights on this machine.
            builder.AddRequiredCommand(
                new AddSecurityGroupToSecurityGroupCommand(AdService, amtAdminsSecurityGroup,
                localAdministratorGroup));

            // Add computer to group
            string compName = Environment.MachineName;
            AdPath.CreatePathOnComputer(compName);
            var computer = new AdComputer(compName, adPath);
            builder.AddRequiredCommand(
                new AddComputerToSecurityGroupCommand(AdService, computer, amtAdminsSecurityGroup));

            return builder.Build().Execute();
        }

        /// <summary>
        /// Adds Amt Administrators group to the Amt Computers Organizational unit. Adds permissions
        /// for this group to add new user computer objects to that group.
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool AddGroupPermissionsToOuStep(RemoteProvisioningStep arg)
        {
            // The group name is passed as UserName because the ACL entry is added for the security
            // group on the OU.
            var userData = new AdUserPermissionsData {
                UserName = _rpSettings.AmtAdminsSecurityGroupName,
                OUName = _rpSettings.AmtComputersOrganizationalUnitName,
                DomainName = Environment.UserDomainName,
                HostName = Environment.MachineName,
                AccessControlType = AccessControlType.Allow,
            };

            var addAclForEntityToOu = new ProvisioningCommands.AD.AddAclForEntityToOuCommand(AdService, userData);

            ProvisioningCommands.ProvisioningCommandSequenceBuilder builder =
                new ProvisioningCommands.ProvisioningCommandSequenceBuilder();
            builder.AddRequiredCommand(addAclForEntityToOu);
            return builder.Build().Execute();
        }

        /// <summary>
        /// Validate Amt Admin User password is compatible to or meeting Amt password requirement
        /// </summary>
        /// <param name="password"></param>
        /// <returns>true if Amt Admin user password is Valid, otherwise false</returns>
        public bool IsAmtAdminUserPasswordValid(string password)
        {
            return AMTStrongPassword.IsAMTStrongPassword(password);
        }

        /// <summary>
        /// Validate Mebx password is compatible to or meeting Amt password requirement
        /// </summary>
        /// <param name="password"></param>
        /// <returns>true if Mebx password is Valid, otherwise false</returns>
        public bool IsMebxPasswordValid(string password)
        {
            return AMTStrongPassword.IsAMTStrongPassword(password);
        }

        private bool AddRcsProfileStep(RemoteProvisioningStep step)
        {
            bool successFlag = false;

            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAAPS-ARP01",
                            "About to add a new profile to RCS");

                // Built from the settings snapshot. It also resolves the domain's distinguished
                // name, which can throw into the catch below.
                AddTlsProfileData dataObj = SetupTlsProfileData();

                if (IRcsService.AddTlsProfile(dataObj) == RcsReturnCodes.OperationSucceeded)
                {
                    Log.Write(LogLevelEnum.Info,
                                "RPAAPS-ARP03",
                                "New profile was successfully added to RCS");
                    successFlag = true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPS-ARP04",
                                "Failed to add new profile to RCS");
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPS-ARP05",
                            "Exception encountered while trying to add new profile to RCS");
                Log.Write(LogLevelEnum.Warning, e, "RPAAPS-ARP06");
            }

            return successFlag;
        }

        private AddTlsProfileData SetupTlsProfileData()
        {
            AddTlsProfileData dataObj = new AddTlsProfileData();

            // The domain from IPGlobalProperties is the machine's DNS domain, which can differ
            // from Environment.UserDomainName used by the AD steps.
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            // For example, the domain "corp.local" with user "rcsadmin" gives
            // "corp.local\rcsadmin".
            string fullRcsAdminUserName = domainName + '\\' + _rpSettings.RcsAdminUserName;
            // For example, the host "rcs01" in "corp.local" gives "rcs01.corp.local". An empty
            // domain leaves a trailing dot.
            string rcsAddress = IPGlobalProperties.GetIPGlobalProperties().HostName
                                    + '.' + domainName;

            // BaseTlsProfileData
            dataObj.ProfileName = _rpSettings.AmtProfileName;
            dataObj.IsRemote = false;
            dataObj.HasCredentials = false;  // not needed since auth type is kerberos
            dataObj.Username = fullRcsAdminUserName;  // AMT user is AD user
            dataObj.Password = _rpSettings.SecureRcsAdminUserPassword;
            dataObj.RcsAddress = rcsAddress;

            // new members
            dataObj.UsernameForKerberosSid = fullRcsAdminUserName;
            dataObj.XmlTlsFilePath = string.Empty; // N/A since we're configuring only using gui

            // specific ones to Add Tls Profile Request
            dataObj.CertificationAuthorityName = _rpSettings.CertificationAuthorityName;  // CA that user selects
            dataObj.CertificateTemplateName = _rpSettings.AmtWebServerCertificateTemplateName; // template name user created
            dataObj.MEbxPassword = _rpSettings.SecureMebxPassword;
            dataObj.AdminPassword = _rpSettings.SecureAmtAdminUserPassword;
            // For example, the OU "AMTComputers" in "corp.local" gives
            // "OU=AMTComputers,DC=corp,DC=local". The OU is expected directly under the domain
            // root.
            dataObj.ADOU = string.Format("OU={0},{1}", _rpSettings.AmtComputersOrganizationalUnitName,
                                         ConvertDomainToDistinguishedNameString(domainName));

            //
            // When the profile is created, service layer will output the full RCS profile
            // XML file as well. This XML file contains the deployment
            // information, such as MEBx password, selected amt admin password, rcs address...
            //
            // It is a file that the AMT technician can use to individually
            // configure their out of box AMT systems. Since BelreLia remote provisioning
            // (aka gui configuration) will have applied the computers already by this
            // point, we must note in the help file that this XML file is completely
            // useless to customers, and that they should not be using it.  It will
            // get generated by the Add Tls Profile Request method in the service layer
            // of GU. This path will be attached to an object called Add Profile Request
            // which is a super set of the Add Tls Profile Request object.
            //

            dataObj.UpdatedRcsTlsProfileFilePath = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath, _updatedRcsTlsProfileFilename);

            // Override default value in service API with value from program data (if indicated
            // in program data)
            dataObj.ShouldCaptureRcsProfileXml = ShouldCaptureRcsProfileXml;

            return dataObj;
        }

        private bool UpdateAmtConnectionCredentials(RemoteProvisioningStep step)
        {
            bool successFlag = false;

            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAAPS-SACC01",
                            "About to update the AMT administrative user account credentials. "
                            + "Setting the username to the AMT default digest \"admin\" name, "
                            + "and setting the password to the AMT admin user password specified "
                            + "on the Remote Provisioning configuration screen");

                // Reads the stored connection settings. Their Windows credentials are passed
                // through unchanged below.
                Connection conn = (new Storage(true, true)).GetConnection();

                string username = String.Empty;
                string password = String.Empty;

                // Parse Windows Username to use domain and user name separately for SetCredentials method
                if (conn.WinUsername.Contains("\\"))
                {
                    // The split is limited to two parts at the first backslash. For example,
                    // "CORP\svc" gives "CORP" and "svc".
                    string[] result = conn.WinUsername.Split(new char[] { '\\' }, 2);
                    username = result[0];
                    password = result[1];
                }
                else
                {
                    password = conn.WinUsername;
                }

                if (!SettingsFacade.SetCredentials(username,
                                                    password,
                                                    conn.SecureWinPassword,
                                                    string.Empty,
                                                    // alawys use AMT default
                                                    "admin",
                                                    _rpSettings.SecureAmtAdminUserPassword))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPS-SACC02",
                                "Failed to update the AMT administrative user account credentials");
                    return successFlag;
                }

                Log.Write(LogLevelEnum.Info,
                            "RPAAPS-SACC03",
                            "Successfully updated the AMT administrative user account credentials");

                successFlag = true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPS-SACC04",
                            "Exception encountered while trying to update the AMT administrative user "
                            + "account credentials");
                Log.Write(LogLevelEnum.Warning, e, "RPAAPS-SACC04");
            }

            return successFlag;
        }

        private bool ImportCertificatesStep(RemoteProvisioningStep step)
        {
            // With the trusted option off, the step reports success without doing anything, so the
            // section still completes.
            if (!_rpSettings.AmtProvTrustedCertOption)
            {
                // Skip importing the AMT provisioning certificate if the trusted cert option is false
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-ICS01",
                            "Skipping the import of root and chain certificates because the trusted CA "
                            + "signed certificate option is false");
                return true;
            }

            CertificateData certificateData = new CertificateData {
                CertFilePath = null,   // Assigned inside import cert methods
                TempCertFolderPath = ProgramConfigData.BelreLiaTempFilesPath,
                RcsUserName = _rpSettings.RcsAdminUserName,
                RcsDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName,
                SecureRcsPassword = _rpSettings.SecureRcsAdminUserPassword,
            };

            certificateData.CertFilePath = _rpSettings.PathToRootCertificateFile;
            // The root is imported before the chain. If the root fails, the chain is not
            // attempted.
            if (!ImportCertificate(certificateData, CertificateType.Root, "root"))
            {
                return false;
            }

            certificateData.CertFilePath = _rpSettings.PathToChainCertificateFile;
            if (!ImportCertificate(certificateData, CertificateType.Chain, "chain"))
            {
                return false;
            }

            return true;
        }

        private bool ImportCertificate(
            CertificateData certData,
            CertificateType certType,
            string certName)
        {
            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAAPCS-IC01",
                            "About to import the following " + certName
                            + " certificate file into the personal store of the "
                            + _rpSettings.RcsAdminUserName + " user: " + certData.CertFilePath);

                // The file check avoids a service call with a missing path and gives a clear log
                // entry instead.
                if (!File.Exists(certData.CertFilePath))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPCS-IC02",
                                "The " + certName + " certificate file does not exist. "
                                + "Missing file is: " + certData.CertFilePath);
                    return false;
                }

                // Before the certificate file is imported, save a copy of it in the BelreLia program data
                Log.Write(LogLevelEnum.Info,
                            "RPAAPCS-IC03",
                            "Before importing, first saving a copy of the following " + certName
                            + " certificate file to the BelreLia program data folder: "
                            + certData.CertFilePath);
                // The return value is ignored, so a failed backup copy does not stop the import.
                CopyFileToBelreLiaProgramDataFolder(certData.CertFilePath);

                RcsReturnCodes returnCode;
                if (certType == CertificateType.Root)
                {
                    returnCode = IRcsService.ImportRootCertificate(certData);
                }
                else
                {
                    returnCode = IRcsService.ImportIntermediateCertificate(certData);
                }
                if (returnCode != RcsReturnCodes.OperationSucceeded)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPCS-IC04",
                                "Failed to import the following " + certName
                                + " certificate file into the personal store of the "
                                + _rpSettings.RcsAdminUserName + " user: " + certData.CertFilePath);
                    return false;
                }

                Log.Write(LogLevelEnum.Info,
                            "RPAAPCS-IC05",
                            certName + " certificate was successfully imported");
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-IC06",
                            "Exception encountered while trying to import the " + certName + " certificate");
                Log.Write(LogLevelEnum.Warning, e, "RPAAPCS-IC06");
                return false;
            }

            return true;
        }

        private bool AddTrustedAmtProvisioningCertificate(RemoteProvisioningStep step)
        {
            if (!_rpSettings.AmtProvTrustedCertOption)
            {
                // Skip importing the AMT provisioning certificate if the trusted cert option is false
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-ATAPC01",
                            "Skipping attempt to add a trusted certificate because the trusted CA "
                            + "signed certificate option is false");
                return true;
            }

            // The path and password come from the settings snapshot. A missing file makes
            // AddAmtProvisioningCertificate fail.
            string pfxFile = _rpSettings.PathToAmtProvTrustedCertPfxFile;
            SecureString pfxFilePassword = _rpSettings.SecureAmtProvTrustedCertPfxFilePwd;

            return AddAmtProvisioningCertificate(pfxFile, pfxFilePassword);
        }

        private bool AddSelfSignedAmtProvisioningCertificate(RemoteProvisioningStep step)
        {
            if (!_rpSettings.AmtProvSelfSignedCertOption)
            {
                // Skip importing the AMT provisioning certificate if the self-signed cert option is false
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-ASSAPC01",
                            "Skipping attempt to add a self-signed certificate because the self-signed "
                            + "certificate option is false");
                return true;
            }

            string pfxFile = _rpSettings.PathToAmtProvSelfSignedCertPfxFile;
            SecureString pfxFilePassword = _rpSettings.SecureAmtProvSelfSignedCertPfxFilePwd;

            return AddAmtProvisioningCertificate(pfxFile, pfxFilePassword);
        }

        private bool AddAmtProvisioningCertificate(
            string pfxFile,
            SecureString pfxFilePassword)
        {
            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPAAPCS-AAPC01",
                            "About to add the certificate contained in the following PFX file to the personal "
                            + "store of the " + _rpSettings.RcsAdminUserName + " user: " + pfxFile);

                // A missing PFX fails the step, and with it the AMT provisioning certificate
                // import section.
                if (!File.Exists(pfxFile))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPCS-AAPC02",
                                "The PFX file does not exist. "
                                + "Missing file is: " + pfxFile);
                    return false;
                }

                // Before the pfx file is added, save a copy of this file in the BelreLia program data
                Log.Write(LogLevelEnum.Info,
                            "RPAAPCS-AAPC03",
                            "Before adding, first saving a copy of the following PFX file to the BelreLia program "
                            + "data folder: " + pfxFile);
                // The backup copy is best effort, just as for the root and chain files.
                CopyFileToBelreLiaProgramDataFolder(pfxFile);

                AddCertificateData certificateData = SetupAddCertificateData(pfxFile, pfxFilePassword);

                if (IRcsService.AddCertificate(certificateData) != RcsReturnCodes.OperationSucceeded)
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPAAPCS-AAPC04",
                                "Failed to add the certificate contained in the following PFX file into the "
                                + "personal store of the " + _rpSettings.RcsAdminUserName + " user: " + pfxFile);
                    return false;
                }

                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-AAPC05",
                            "Successfully added the AMT Provisioning certificate contained in the following "
                            + "PFX file to the personal store of the " + _rpSettings.RcsAdminUserName + " user: "
                            + pfxFile);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPAAPCS-AAPC06",
                            "Exception encountered while trying to add specified certificate to the personal "
                            + "store of the {0} user", _rpSettings.RcsAdminUserName);
                Log.Write(LogLevelEnum.Warning, e, "RPAAPCS-AAPC06");
                return false;
            }

            return true;
        }


        private AddCertificateData SetupAddCertificateData(string pfxFile, SecureString securePfxFilePassword)
        {
            return new AddCertificateData {
                CertFilePath = pfxFile,
                CertPassword = securePfxFilePassword,
                RcsUserName = _rpSettings.RcsAdminUserName,
                RcsPassword = _rpSettings.SecureRcsAdminUserPassword,
                CertAddLogFilePath = Path.Combine(ProgramConfigData.BelreLiaTempFilesPath, _certAddLogFileName),
                CertValidateLogFilePath = Path.Combine(ProgramConfigData.BelreLiaTempFilesPath, _certValidateLogFileName),
            };
        }

        /// <summary>
        /// Creates a new CA web server certificate template
        /// </summary>
        private bool CaWebCertificateRegistrationStep(RemoteProvisioningStep step)
        {
            bool successFlag = false;

            try
            {
                Log.Write(LogLevelEnum.Info,
                            "Ca-Certificate-1",
                            "About to create an AMT web server certificate template named \"{0}\"",
                            _rpSettings.AmtWebServerCertificateTemplateName);

                WebServerCertificateData webServerCertificateData = SetupCaWebCertificateData();

                ProvisioningCommands.Cert.CreateWebServerCertificateTemplateCommand createWebServerCertificateTemplateCommand =
                    new ProvisioningCommands.Cert.CreateWebServerCertificateTemplateCommand(
                        CertService, webServerCertificateData);

                if (createWebServerCertificateTemplateCommand.Execute())
                {
                    Log.Write(LogLevelEnum.Info,
                                "Ca-Certificate-2",
                                "Certificate template was successfully created");
                    successFlag = true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning,
                                "Ca-Certificate-3",
                                "Attempt to create an AMT web server certificate template named \"{0}\" failed",
                                _rpSettings.AmtWebServerCertificateTemplateName);
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "Ca-Certificate-4",
                            "Exception encountered while trying to create an AMT web server certificate named "
                            + "\"{0}\"",
                            _rpSettings.AmtWebServerCertificateTemplateName);
                Log.Write(LogLevelEnum.Warning, e, "Ca-Certificate-5");
            }

            return successFlag;
        }

        private WebServerCertificateData SetupCaWebCertificateData()
        {
            // Display name and template name are the same value, so the template can be found
            // under one name.
            return new WebServerCertificateData {
                CertificateAuthorityName = _rpSettings.CertificationAuthorityName,
                CertificateTemplateDisplayName = _rpSettings.AmtWebServerCertificateTemplateName,
                CertificateTemplateName = _rpSettings.AmtWebServerCertificateTemplateName,
                DomainName = Environment.UserDomainName,
                AMTAdminsSecurityGroupName = _rpSettings.AmtAdminsSecurityGroupName,
                // default to 30 seconds wait between retries, and a maximum of three retries
                AddTemplateWaitInMS = 30000, AddTemplateRetries = 3 };
        }

        public bool EMAPackageCreation(string EndpointID, string EndPointName, string OSType, string FileLocation)
        {
            // The package always uses version 1 and SCS version 1.0.0. No existing-version lookup
            // is done for EMA objects.
            int currentVersion = 1;
            Version ver = new Version("1.0.0");
            string packageNames = string.Empty;
            if (this.CreatePackage_EMA(currentVersion, ver, ref packageNames,
                                          EndpointID, EndPointName,
                                          OSType, FileLocation))
            {
                return true;
            }
            return false;

        }

        public bool EMATaskSequenceCreation(string EndpointID, string EndPointName, string OSType)
        {
            int currentVersion = 1;
            Version ver = new Version("1.0.0");
            string packageNames = string.Empty;
            // The unconfigure sequence is only attempted if the configure sequence succeeds,
            // because && short-circuits.
            if (this.CreateEMAConfigureTaskSequence(currentVersion, ver, ref packageNames, EndpointID,
                                                    EndPointName, OSType) &&
                this.CreateEMAUnConfigureTaskSequence(currentVersion, ver, ref packageNames, EndpointID,
                                                    EndPointName, OSType))
            {
                return true;
            }
            return false;
        }
        //
        // ConfigMgr-related methods
        //

        /// <summary>
        /// Creates two AMT ConfigMgr task sequences one for configuration and one for
        /// unconfiguration, using the highest version of the existing vProAMT packages.
        /// </summary>
        /// <returns></returns>
        private bool CreateTaskSequencesStep(RemoteProvisioningStep step)
        {
            bool successFlag = false;
            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPACMS-CTSS01",
                            "About to create Configure and Unconfigure task sequences in ConfigMgr");

                // Get the most recent packages
                int highestVersionNumber;
                // With no ACUConfig package present, no task sequences are created and the step
                // fails.
                if (!VProAmtConfigMgrPackage.GetHighestVersionOfVProAmtPackage(out highestVersionNumber))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPACMS-CTSS02",
                                "Errror: Cannot create Configure and Unconfigure task sequences in ConfigMgr "
                                + "because no ACUConfig packages currently exist in ConfigMgr");
                    return successFlag;
                }
                Version version;
                // The return value is not checked, so version holds whatever the call leaves in
                // it.
                VProAmtConfigMgrPackage.GetVersionOfMostRecentEMAConfigExeFile(out version);
                VProAmtConfigMgrTaskSequences.CreateVProAmtConfigureTaskSequence(
                                                highestVersionNumber,
                                                version,
                                                _rpSettings.RcsAdminUserName,
                                                _rpSettings.SecureRcsAdminUserPassword,
                                                _rpSettings.AmtProfileName);
                Log.Write(LogLevelEnum.Warning,
                            "RPACMS-CTSS03",
                            "Configure task sequence was successfully created in ConfigMgr");
                VProAmtConfigMgrTaskSequences.CreateVProAmtUnconfigureTaskSequence(
                                                highestVersionNumber,
                                                version,
                                                _rpSettings.RcsAdminUserName,
                                                _rpSettings.SecureRcsAdminUserPassword);
                Log.Write(LogLevelEnum.Warning,
                            "RPACMS-CTSS04",
                            "Unconfigure task sequence was successfully created in ConfigMgr");

                successFlag = true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPACMS-CTSS05",
                            "Exception encountered while trying to create Configure and Unconfigure task "
                            + "sequences in ConfigMgr");
                Log.Write(LogLevelEnum.Warning, e, "RPACMS-CTSS05");
            }

            return successFlag;
        }

        /// <summary>
        ///     Returns the minimum allowed version of the Intel SCS MSI product version.
        ///
        ///     This value is normally hardwired to the following constant:
        ///
        ///         _minIntelScsMsiProductVersion
        ///
        ///     But if the OverrideScsMinVersion program data setting is nonempty, then this
        ///     value is instead read from that program data setting.
        /// </summary>
        private Version MinIntelScsMsiProductVersion
        {
            get
            {
                Version parsedScsMinVersion;
                // A blank override, or one that fails to parse, falls back to the built-in minimum
                // of 12.2.0.
                if (!string.IsNullOrWhiteSpace(OverrideScsMinVersion)
                    && DoOverrideScsMinVersion(out parsedScsMinVersion))
                {
                    return parsedScsMinVersion;
                }
                else
                {
                    return _minIntelScsMsiProductVersion;
                }
            }
        }

        /// <summary>
        ///     Gets the version for the new required scs version
        ///     based on program data setting
        /// </summary>
        /// <param name="minScsVersion"></param>
        private bool DoOverrideScsMinVersion(out Version minScsVersion)
        {
            try
            {
                Version parsedVersion = new Version(OverrideScsMinVersion);
                minScsVersion = new Version(parsedVersion.Major, parsedVersion.Minor, parsedVersion.Build);

                Log.Write(LogLevelEnum.Warning,
                            "RPARS-DOSMV01",
                            "Overriding the minimum version of SCS that can be installed or upgraded to from version "
                            + string.Format("{0} to version ", _minIntelScsMsiProductVersion)
                            + string.Format("{0}", minScsVersion));

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-DOSMV02",
                            "Exception encountered while trying to process the registry value that "
                            + "overrides the required minimum version of SCS. "
                            + "The registry value will be ignored.");

                Log.Write(LogLevelEnum.Warning, e, "RPARS-DOSMV02");
                minScsVersion = null;
                return false;
            }
        }

        /// <summary>
        /// This method validates the Intel SCS MSI file product version against the required
        /// minimum version.
        /// </summary>
        /// <param name="msiProductVersion"></param>
        /// <returns>
        /// Returns true if the MSI file's product version is greater than or equal to the required
        /// minimum version
        /// </returns>
        public bool ValidateIntelScsMsiFileMinProductVersion(
                                                            Version msiProductVersion,
                                                            out Version minIntelScsMsiProductVersion)
        {
            minIntelScsMsiProductVersion = MinIntelScsMsiProductVersion;

            if (VersionOperators.GreaterThanOrEqual(msiProductVersion, minIntelScsMsiProductVersion, 3))
            {
                Log.Write(LogLevelEnum.Info,
                            "RPARS-VISMFMPV01",
                            "The product version (" + string.Format("{0}", msiProductVersion)
                            + ") of the Intel " + "SCS MSI file is supported. It is greater than or "
                            + "equal to the " + "required minimum version ("
                            + string.Format("{0}", minIntelScsMsiProductVersion) + ").");

                return true;
            }

            Log.Write(LogLevelEnum.Warning,
                        "RPARS-VISMFMPV02",
                        "Error: The product version (" + string.Format("{0}", msiProductVersion)
                        + ") of the " + "Intel SCS MSI file is not supported. "
                        + "It is less than the required "
                        + "minimum version (" + string.Format("{0}", minIntelScsMsiProductVersion) + ").");

            return false;
        }

        /// <summary>
        /// This method checks if the Intel SCS software is currently installed.
        /// </summary>
        /// <returns></returns>
        public bool IsIntelScsInstalled()
        {
            Log.Write(LogLevelEnum.Info,
                        "RPARS-IISI01",
                        "Checking if the Intel SCS software is currently installed");

            // If belrelia config demo mode is currently enabled, return false
            if (_rpConfigDemoModeEnabled)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-IISI04",
                            "BelreLia Config Demo Mode: Skipping check, and simply acting like the Intel SCS "
                            + "software is not currently installed, because BelreLia Configuration demo mode is "
                            + "currently enabled");
                return false;
            }

            // A new service is created here instead of the cached IRcsService, so RcsUtilsExePath
            // is not set on it.
            IRcsService rcsService = ServiceFactory.CreateRcsService();
            bool isIntelScsInstalled = rcsService.IsIntelSCSInstalled();

            if (isIntelScsInstalled)
            {
                Log.Write(LogLevelEnum.Info,
                            "RPARS-IISI02",
                            "SCS is currently installed");
                return isIntelScsInstalled;
            }

            Log.Write(LogLevelEnum.Info,
                        "RPARS-IISI03",
                        "SCS is not currently installed");

            return isIntelScsInstalled;
        }

        /// <summary>
        /// Gets the currently installed version of the Intel SCS software, if it is installed.
        ///
        /// If it is not installed, then this method just returns false.
        /// </summary>
        /// <returns></returns>
        public bool GetVersionOfIntelScsInstalled(out Version version)
        {
            IRcsService rcsService = ServiceFactory.CreateRcsService();

            Version installedVersion;
            // version is assigned even on failure, so callers should trust it only when true is
            // returned.
            RcsReturnCodes returnCode = rcsService.GetVersionOfIntelScsInstalled(out installedVersion);
            version = installedVersion;
            return returnCode == RcsReturnCodes.OperationSucceeded;
        }

        /// <summary>
        /// This function upgrades the Intel SCS software using the specified RCS admin user password.
        /// </summary>
        /// <param name="secureRcsAdminUserPassword"></param>
        public BelreLiaUpgradeIntelScsSoftwareReturnCodes UpgradeIntelScsSoftware(
                                                            SecureString secureRcsAdminUserPassword)
        {
            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPARS-UISS01",
                            "About to upgrade the Intel SCS software");

                //
                // Get the Remote Provisioning settings from the database
                //

                // Create new remote provisioning settings object
                _rpSettings = new RemoteProvisioningSettings();

                // Get the current settings
                RemoteProvisioningSettingsData settingsData =
                                    RemoteProvisioningDataAccessor.GetRemoteProvisioningSettingsData();

                // Map the settings
                BelreLiaSettingsAccessor.MapSettingsFromDaToApi(settingsData, _rpSettings);

                //
                // Upgrade the Intel SCS software
                //

                IntelSCSUpgradeData intelScsUpgradeData = SetupIntelSCSUpgradeData(secureRcsAdminUserPassword);

                if (IRcsService.UpgradeIntelSCS(intelScsUpgradeData) == RcsReturnCodes.OperationSucceeded)
                {
                    // Delete the log file if we are not creating logs
                    if (!ShouldLogIntelScsInstaller)
                    {
                        // The upgrade log is removed only on success. On failure it is kept,
                        // because ProcessUpgradeIntelScsSoftwareError reads it.
                        DeleteFile(intelScsUpgradeData.IntelSCSInstallerLogFilePath);
                    }

                    Log.Write(LogLevelEnum.Info,
                                "RPARS-UISS02",
                                "Intel SCS software was successfully upgraded");
                    return BelreLiaUpgradeIntelScsSoftwareReturnCodes.Success;
                }

                return ProcessUpgradeIntelScsSoftwareError();
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-UISS03",
                            "Exception encountered while trying to upgrade the Intel SCS software");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-UISS03");
                return ProcessUpgradeIntelScsSoftwareError();
            }
        }

        private IntelSCSUpgradeData SetupIntelSCSUpgradeData(
                                                    SecureString secureRcsAdminUserPassword)
        {
            IntelSCSUpgradeData intelScsUpgradeData = new IntelSCSUpgradeData();

            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            intelScsUpgradeData.RcsDomainAndUserName = domainName + '\\' + _rpSettings.RcsAdminUserName;
            intelScsUpgradeData.RcsPassword = secureRcsAdminUserPassword;
            intelScsUpgradeData.IntelSCSInstallerFilePath = Path.Combine(ProgramConfigData.BelreLiaScsToolFilesPath,
                                                                        _intelSCSInstallerMsiFileName);
            // This path must match the one ProcessUpgradeIntelScsSoftwareError reads, since both
            // are built from the same folder and file name.
            intelScsUpgradeData.IntelSCSInstallerLogFilePath = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath,
                                                                            _intelSCSUpgradeLogFileName);

            // Override default value in service API with value from program data (if indicated
            // in program data)
            intelScsUpgradeData.ShouldLogInstaller = ShouldLogIntelScsInstaller;

            return intelScsUpgradeData;
        }

        /// <summary>
        /// Process any error that was encountered while trying to upgrade the Intel SCS software
        /// </summary>
        private static BelreLiaUpgradeIntelScsSoftwareReturnCodes ProcessUpgradeIntelScsSoftwareError()
        {
            // Check the log file that was created by the Intel SCS installer, and if the log file
            // contains the text, "bad username or password", then indicate "bad username or password"
            // in the return code. Some customers are seeing rain check errors sometimes, which seems
            // to be that the entries match more than one result causes SCS installer to throw the
            // same 1326 error that bad user names or passwords cause it to throw. So catch rain
            // checks too.
            string logFilePath = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath, _intelSCSUpgradeLogFileName);
            // With no log file, the cause cannot be told apart, so GeneralFailure is returned.
            if (File.Exists(logFilePath))
            {
                if (IsBadPassword(logFilePath))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPARS-PUISSE01",
                                "Upgrade of Intel SCS software failed because the specified RCS administrator "
                                + "username and/or password was not recognized. "
                                + "See the following MSI log file for details: " + logFilePath);
                    return BelreLiaUpgradeIntelScsSoftwareReturnCodes.BadPasswordFailure;
                }

                Log.Write(LogLevelEnum.Warning,
                            "RPARS-PUISSE02",
                            "Upgrade of Intel SCS software failed. "
                            + "See the following MSI log file for details: " + logFilePath);
                return BelreLiaUpgradeIntelScsSoftwareReturnCodes.GeneralFailure;
            }

            Log.Write(LogLevelEnum.Warning,
                        "RPARS-PUISSE03",
                        "Upgrade of Intel SCS software failed.");
            return BelreLiaUpgradeIntelScsSoftwareReturnCodes.GeneralFailure;
        }

        /// <summary>
        /// Returns true if the specified log file indicates that a bad password was entered
        /// </summary>
        /// <param name="intelScsInstallerLogFilePath"></param>
        /// <returns></returns>
        private static bool IsBadPassword(string intelScsInstallerLogFilePath)
        {
            string logContents = File.ReadAllText(intelScsInstallerLogFilePath);

            // Either the text or the 1326 error code counts as a bad-credentials failure. Any
            // other failure is reported as GeneralFailure.
            return logContents.Contains("bad username or password")
                || logContents.Contains("Error:1326");
        }

        /// <summary>
        /// Installs the Intel SCS software
        /// </summary>
        /// <returns>Returns true on success and false on failure</returns>
        private bool InstallIntelScsSoftwareStep(RemoteProvisioningStep step)
        {
            bool successFlag = false;

            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPARS-IISS01",
                            "About to install the Intel SCS software");

                // Call method to install SCS software
                if (InstallIntelScs())
                {
                    Log.Write(LogLevelEnum.Info,
                                "RPARS-IISS02",
                                "Intel SCS software was successfully installed");

                    successFlag = true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPARS-IISS03",
                                "Installation of Intel SCS software failed");
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-IISS04",
                            "Exception encountered while trying to install the Intel SCS software");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-IISS05");
            }

            return successFlag;
        }

        /// <summary>
        /// This function installs the Intel SCS software on the client.
        ///
        /// Returns true on success and false on failure.
        /// </summary>
        private bool InstallIntelScs()
        {
            bool installedCorrectly = false;
            try
            {
                IntelSCSInstallerData scsInstallerData = SetupIntelSCSInstallerData();

                // Start as empty secure string, then set in installIntelSCS method
                SecureString rcsPasskey = ServiceContracts.Security.SecureStringExtensions.ToSecureString(string.Empty);

                // If install succeeds, save the passkey.
                if (IRcsService.InstallIntelSCS(scsInstallerData, ref rcsPasskey) == RcsReturnCodes.OperationSucceeded)
                {
                    // The passkey is stored only after a successful install, so a failed install
                    // leaves any earlier stored passkey in place.
                    SecureRcsPasskey = rcsPasskey;

                    // Delete the log file if we are not creating logs
                    if (!ShouldLogIntelScsInstaller)
                    {
                        // The install log is kept on failure for diagnosis and deleted only on
                        // success when logging is off.
                        DeleteFile(scsInstallerData.IntelSCSInstallerLogFilePath);
                    }

                    installedCorrectly = true;
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-IIS01",
                            "Exception encountered while trying to install the Intel SCS software");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-IIS02");
            }

            return installedCorrectly;
        }

        private IntelSCSInstallerData SetupIntelSCSInstallerData()
        {
            IntelSCSInstallerData scsInstallerData = new IntelSCSInstallerData();

            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            scsInstallerData.RcsDomainAndUserName = domainName + '\\' + _rpSettings.RcsAdminUserName;
            scsInstallerData.RcsPassword = _rpSettings.SecureRcsAdminUserPassword;
            scsInstallerData.IntelSCSInstallerFilePath = Path.Combine(ProgramConfigData.BelreLiaScsToolFilesPath,
                                                    _intelSCSInstallerMsiFileName);
            scsInstallerData.IntelDatabaseToolFilePath = Path.Combine(ProgramConfigData.BelreLiaScsToolFilesPath,
                                                    _intelDatabaseToolFileName);

            Log.Write(LogLevelEnum.Info,
                        "RPARS-SISID01",
                        "RCS database tool executable file path is: {0}",
                        scsInstallerData.IntelDatabaseToolFilePath);

            // The storage key file goes into the store files folder, whose built-in users
            // permissions are removed when the constructor creates it.
            scsInstallerData.RcsStorageKeyFilePath = Path.Combine(ProgramConfigData.BelreLiaStoreFilesPath,
                                                    _rcsStorageKeyFileName);

            // This will get set in the service layer. It is a value that BelreLia
            // can store and give back to the customer in the case that the customer
            // ever needs to move their RCS storage folder somewhere else.
            scsInstallerData.SecurePasskey = null;

            // Always store the logs to the program data folder, since that is the only
            // location that is guaranteed to have the proper security permissions
            scsInstallerData.IntelSCSInstallerLogFilePath = Path.Combine(ProgramConfigData.BelreLiaProgramDataPath,
                                                                        _intelSCSInstallerLogFileName);

            // Override default value in service API with value from program data (if indicated
            // in program data)
            scsInstallerData.ShouldLogInstaller = ShouldLogIntelScsInstaller;

            return scsInstallerData;
        }

        /// <summary>
        /// Give the RCS admin user permissions on the Intel RCS WMI namespace.
        /// </summary>
        private bool AddPermissionsForRscAdminOnRcsWmiNamespaceStep(RemoteProvisioningStep step)
        {
            bool successFlag = false;
            string logMessageParameterString =
                "for the RCS admin user on the Intel RCS WMI namespaces "
                + "(Intel_RCS, Intel_RCS_Editor, Intel_RCS_Master_Password, and Intel_RCS_Systems)";

            Log.Write(LogLevelEnum.Info,
                        "RPARS-APFRA01",
                        "Adding permissions {0}", logMessageParameterString);

            try
            {
                // Fill in all of the information to be used by service layer method
                AddRcsPermissionsData addRcsPermissionsData = new AddRcsPermissionsData();
                string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                // The account is given as machine DNS domain, then a backslash, then the user
                // name, for example "corp.local\rcsadmin".
                addRcsPermissionsData.RcsDomainAndUserName = domainName + '\\' + _rpSettings.RcsAdminUserName;

                // Add the permissions
                if (IRcsService.AddRcsPermissions(addRcsPermissionsData) == RcsReturnCodes.OperationSucceeded)
                {
                    Log.Write(LogLevelEnum.Info,
                                "RPARS-APFRA02",
                                "Successfully added the permissions");
                    successFlag = true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPARS-APFRA03",
                                "Failed to add the permissions {0}", logMessageParameterString);
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-APFRA04",
                            "Exception encountered while trying to add the permissions {0}",
                            logMessageParameterString);
                Log.Write(LogLevelEnum.Warning, e, "RPARS-APFRA05");
            }

            return successFlag;
        }

        /// <summary>
        /// Creates the package
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreatePackage(int packageVersion, Version intelScsVersion, ref string packageName)
        {
            try
            {
                // The name is computed before creation, so the failure log and the caller both get
                // it even if creation throws.
                packageName = VProAmtConfigMgrPackage.ConstructVProAmtPackageName(packageVersion);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CP01",
                            "Creating the following ACUConfig package in ConfigMgr: " + packageName);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CP01",
                            "This version of the ACUConfig package corresponds to Intel SCS version "
                            + intelScsVersion.ToString(3));

                VProAmtConfigMgrPackage.CreateVProAmtPackage(
                                            packageVersion,
                                            intelScsVersion,
                                            false,
                                            ProgramConfigData.BelreLiaScsToolFilesPath);
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CP02",
                            "Successfully created the ACUConfig package");
                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CP03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", packageVersion) + " of the ACUConfig package in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CP03");
                return false;
            }
        }

        private bool CreatePackage_EMA(int packageVersion, Version intelEMAVersion,
                                        ref string packageName, string EndPointID,
                                        string EndPointName, string OSType, string FileLocation)
        {
            try
            {
                VProAmtConfigMgrEMAPackage objVProAmtConfigMgrEMAPackage = new VProAmtConfigMgrEMAPackage();
                packageName = objVProAmtConfigMgrEMAPackage.ConstructVProAmtPackageName(packageVersion, EndPointName, OSType, EndPointID);

                // Names longer than 50 characters are cut to their first 50 characters. Two
                // endpoints whose names share those 50 characters get the same package name.
                if (packageName.Length > 50)
                {
                    packageName = packageName.Substring(0, 50);
                }

                objVProAmtConfigMgrEMAPackage.CreateVProAmtPackage(
                                            packageVersion,
                                            intelEMAVersion,
                                            false,packageName, EndPointID, FileLocation);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CPE01",
                            "Successfully created the EMA package");
                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CP02",
                            "Exception encountered while trying to create the EMA package in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CP03");
                return false;
            }
        }

        private bool CreatePackageAndTaskSequenceIfNecessaryStep(RemoteProvisioningStep step)
        {
            try
            {
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CPATSINS01",
                            "Checking if new versions of the ACUConfig package and Discover task sequence "
                            + "need to be created");

                Version versionOfAcuConfigFile = GetVersionOfAcuConfigFileInScsToolFilesFolder();

                // When the file in the tool folder is not newer than the active one, nothing is
                // created and the step succeeds.
                if (!IsAcuConfigFileVersionGreaterThanVersionOfActiveAcuConfigFile(versionOfAcuConfigFile))
                {
                    Log.Write(LogLevelEnum.Warning,
                                "RPARS-CPATSINS02",
                                "No need to create new versions the ACUConfig package "
                                + "and the Discover task sequence");
                    return true;
                }

                // For example, a highest existing version of 4 gives 5. With no objects at all,
                // the result is 1.
                int nextVersionNumber = GetNextUnusedVersionOfVProAmtObjects();

                Version version = versionOfAcuConfigFile;

                string packageName = string.Empty;
                if (!CreatePackage(nextVersionNumber, version, ref packageName))
                {
                    return false;
                }

                // The package already exists at this point. If the discover sequence fails, that
                // package stays behind with no sequence.
                if (!CreateDiscoverTaskSequence(nextVersionNumber, version, ref packageName))
                {
                    return false;
                }

                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CPATSINS03",
                            "Refreshing the names of the Configure task sequence and Unconfigure task sequence "
                            + "settings");

                // Refreshes the stored names of the configure and unconfigure task sequences to
                // match the objects that now exist.
                BelreLiaSettingsAccessor.RefreshTaskSequenceSettings();

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CPATSINS04",
                            "Exception encountered while trying to check or create new versions of the "
                            + "ACUConfig package and Discover task sequence");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CPATSINS04");
            }

            return false;
        }

        /// <summary>
        /// Returns true if no vPro-AMT packages exist in ConfigMgr, or if the specified ACUConfig
        /// version is greater than the version of the most recent configuration executable file
        /// in ConfigMgr (comparing major, minor, and build).
        /// </summary>
        /// <returns></returns>
        private bool IsAcuConfigFileVersionGreaterThanVersionOfActiveAcuConfigFile(Version
                                                                            versionOfAcuConfigFile)
        {
            // With no packages in ConfigMgr, any ACUConfig version counts as newer, so the first
            // package is always created.
            if (!VProAmtConfigMgrPackage.DoAnyVProAmtPackagesExist())
            {
                // The specified ACU Config should always be greater than -1.-1.-1
                return true;
            }

            Version verfOfActiveConfigFile;
            VProAmtConfigMgrPackage.GetVersionOfMostRecentEMAConfigExeFile(out verfOfActiveConfigFile);

            // The comparison is strict on major.minor.build. For example, 12.2.0 against an active
            // 12.2.0 gives false.
            return (VersionOperators.GreaterThan(versionOfAcuConfigFile, verfOfActiveConfigFile, 3));
        }

        /// <summary>
        /// Recreates the vProAMT ConfigMgr objects using the most up-to-date copy of the
        /// ACUConfig.exe file
        /// </summary>
        /// <param name="secureRcsAdminUserPassword"></param>
        public BelreLiaCreateConfigMgrObjectsReturnCodes CreateConfigMgrObjects(
            SecureString secureRcsAdminUserPassword, ref List<string> configMgrObjectNamesList)
        {
            try
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCMO01",
                            "Creating a new set of vPro-AMT objects in ConfigMgr");

                // The list is replaced, so the caller sees only the names created by this call, in
                // creation order.
                configMgrObjectNamesList = new List<string>();

                // Get the latest version of the ACUConfig.exe file that, that is located
                // in the scs tool files program data directory
                int nextVersionNumber;
                Version version;

                string packageName;

                Version versionOfAcuConfigFile = GetVersionOfAcuConfigFileInScsToolFilesFolder();

                Log.Write(LogLevelEnum.Info,
                            "RPARS-CCMO02",
                            "Checking if new versions of the ACUConfig package and "
                            + "Discover task sequence need to be created");

                if (!IsAcuConfigFileVersionGreaterThanVersionOfActiveAcuConfigFile(versionOfAcuConfigFile))
                {
                    // If there's no need to update the vProAmt objects, then simply
                    // get the current version that needs to be used when creating the
                    // configure and unconfigure task sequences below
                    Log.Write(LogLevelEnum.Warning,
                                "RPARS-CCMO03",
                                "No need to create new versions the ACUConfig package "
                                + "and the Discover task sequence");

                    // Configure and unconfigure sequences are created with the existing highest
                    // version number, matching that version's package. With no objects, the number
                    // is 1.
                    nextVersionNumber = GetHighestVersionOfVProAmtObjects();
                    Version verOfCurrentFile;
                    VProAmtConfigMgrPackage.GetVersionOfMostRecentEMAConfigExeFile(out verOfCurrentFile);
                    version = verOfCurrentFile;
                }
                else
                {
                    // If there is a need to update the vProAmt objects, then create a
                    // new version of the package and the discover task sequence

                    // Create new versioned set of artifacts
                    nextVersionNumber = GetNextUnusedVersionOfVProAmtObjects();

                    // Version to be
                    version = versionOfAcuConfigFile;

                    // Create the package
                    packageName = string.Empty;
                    if (!CreatePackage(nextVersionNumber, version, ref packageName))
                    {
                        return BelreLiaCreateConfigMgrObjectsReturnCodes.PackageCreationFailure;
                    }
                    // Names are appended only after each creation succeeds. On an early return the
                    // list holds the objects created so far.
                    configMgrObjectNamesList.Add(packageName);

                    // Create the discover task sequence
                    packageName = string.Empty;
                    if (!CreateDiscoverTaskSequence(nextVersionNumber, version, ref packageName))
                    {
                        return BelreLiaCreateConfigMgrObjectsReturnCodes.DiscoverTaskSequenceCreationFailure;
                    }
                    configMgrObjectNamesList.Add(packageName);
                }

                // Create the configure task sequence
                packageName = string.Empty;
                if (!CreateConfigureTaskSequence(nextVersionNumber, version, secureRcsAdminUserPassword,
                                                    ref packageName))
                {
                    return BelreLiaCreateConfigMgrObjectsReturnCodes.ConfigureTaskSequenceCreationFailure;
                }
                configMgrObjectNamesList.Add(packageName);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCMO04",
                            "Refreshing the name of the Configure task sequence setting");
                // The stored setting is updated right after creation, so a later failure keeps the
                // new configure name.
                BelreLiaSettingsAccessor.SetConfigureClientTaskSequenceName(packageName);

                // Create the unconfigure task sequence
                packageName = string.Empty;
                if (!CreateUnconfigureTaskSequence(nextVersionNumber, version, secureRcsAdminUserPassword,
                                                   ref packageName))
                {
                    return BelreLiaCreateConfigMgrObjectsReturnCodes.UnconfigureTaskSequenceCreationFailure;
                }
                configMgrObjectNamesList.Add(packageName);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCMO05",
                            "Refreshing the name of the Unconfigure task sequence setting");
                BelreLiaSettingsAccessor.SetUnconfigureClientTaskSequenceName(packageName);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCMO06",
                            "An exception was encountered while trying to create a new set of vPro-AMT objects "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CCMO06");
                return BelreLiaCreateConfigMgrObjectsReturnCodes.GeneralFailure;
            }

            return BelreLiaCreateConfigMgrObjectsReturnCodes.Success;
        }

        /// <summary>
        /// This method gets the file version of the ACUConfig.exe file that is in the SCS tool files
        /// folder.
        ///
        /// If the ACUConfig.exe file does not exist, then this method will throw a file not found
        /// exception.
        /// </summary>
        public Version GetVersionOfAcuConfigFileInScsToolFilesFolder()
        {
            // Check if the _AcuConfigExeFileName exists in the program data area
            string acuConfigExeStoreFilesDataPath = Path.Combine(ProgramConfigData.BelreLiaScsToolFilesPath,
                                                                _AcuConfigExeFileName);

            if (!File.Exists(acuConfigExeStoreFilesDataPath))
            {
                string message = @"Following file was not found: " + acuConfigExeStoreFilesDataPath;
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-GVOAEFISTFF01",
                            "Error: " + message);
                // Throws instead of returning null. Callers inside steps turn this into a step
                // failure through their catch.
                throw new FileNotFoundException(message, acuConfigExeStoreFilesDataPath);
            }

            // Create the file version of the specified ACUConfig.exe and return this version
            return new Version(FileVersionInfo.GetVersionInfo(acuConfigExeStoreFilesDataPath).ProductVersion);

        }

        /// <summary>
        /// Gets the highest version number of the ConfigMgr objects.
        ///
        /// This version number should be the same for each ConfigMgr object that this class
        /// creates. For example: If the version of the package is 4, then the version of the
        /// discover, configure, and unconfigure task sequences should be 4 as well.
        ///
        /// The highest version tries to be obtained from ConfigMgr by creating a new instance of
        /// the VProAmtConfigMgrObjects class and calling the
        /// GetHighestVersionOfVProAmtObjects() method.
        ///
        /// If no ConfigMgr objects yet exist in ConfigMgr, then this method just indicates
        /// the highest version is 1.
        /// </summary>
        /// <returns></returns>
        private int GetHighestVersionOfVProAmtObjects()
        {
            int highestVersionNumber;
            if (!VProAmtConfigMgrObjects.GetHighestVersionOfVProAmtObjects(out highestVersionNumber))
            {
                // A failed lookup is treated the same as "no objects" and returns 1.
                return 1;
            }

            return highestVersionNumber;
        }

        /// <summary>
        /// Gets the next unused of version number of the ConfigMgr objects.
        ///
        /// This version number should be one greater than the highest version of the existing
        /// ConfigMgr objects.
        ///
        /// The version should be created by creating a new instance of
        /// the VProAmtConfigMgrObjects class and calling the
        /// GetHighestVersionOfVProAmtObjects() method, and then ensuring that the return
        /// value is one greater.
        ///
        /// If no ConfigMgr objects yet exist in ConfigMgr, then this method just indicates
        /// the next version is 1.
        /// </summary>
        /// <returns></returns>
        private int GetNextUnusedVersionOfVProAmtObjects()
        {
            int highestVersionNumber;
            if (!VProAmtConfigMgrObjects.GetHighestVersionOfVProAmtObjects(out highestVersionNumber))
            {
                // With no objects, numbering starts at 1. In that case the highest and next
                // version are both 1.
                return 1;
            }

            return highestVersionNumber + 1;
        }

        /// <summary>
        /// This is a worker method to create a discover task sequence
        ///
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateDiscoverTaskSequence(
                                                int taskSequenceVersion,
                                                Version intelScsVersion,
                                                ref string taskSequenceName)
        {
            try
            {
                taskSequenceName =
                    VProAmtConfigMgrTaskSequences.ConstructVProAmtTaskSequenceName(
                                                    VProAmtConfigMgrTaskSequenceTypes.Discover,
                                                    taskSequenceVersion);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CDTS01",
                            "Creating the following Discover task sequence in ConfigMgr: " + taskSequenceName);

                VProAmtConfigMgrTaskSequences.CreateVProAmtDiscoverTaskSequence(
                                                                    taskSequenceVersion, intelScsVersion);
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CDTS02",
                            "Successfully created the Discover task sequence");

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CDTS03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", taskSequenceVersion) + " of the Discover task sequence "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CDTS03");
                return false;
            }
        }

        /// <summary>
        /// This is a worker method to create a configure task sequence
        ///
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateConfigureTaskSequence(
                                            int taskSequenceVersion,
                                            Version intelScsVersion,
                                            SecureString secureRcsAdminUserPassword,
                                            ref string taskSequenceName)
        {
            try
            {
                taskSequenceName =
                    VProAmtConfigMgrTaskSequences.ConstructVProAmtTaskSequenceName(
                                                    VProAmtConfigMgrTaskSequenceTypes.Configure,
                                                    taskSequenceVersion);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS01",
                            "Creating the following Configure task sequence in ConfigMgr: " + taskSequenceName);

                VProAmtConfigMgrTaskSequences.CreateVProAmtConfigureTaskSequence(
                                                                    taskSequenceVersion,
                                                                    intelScsVersion,
                                                                    BelreLiaSettingsAccessor.GetRcsAdminUserName(),
                                                                    secureRcsAdminUserPassword,
                                                                    BelreLiaSettingsAccessor.GetAmtProfileName());
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CCTS02",
                            "Successfully created the Configure task sequence");

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", taskSequenceVersion) + " of the Configure task sequence "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CCTS03");
                return false;
            }
        }
        /// <summary>
        /// This is a worker method to create an EMA configure task sequence
        ///
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateEMAConfigureTaskSequence(
                                            int taskSequenceVersion,
                                            Version intelScsVersion,
                                            ref string taskSequenceName, string EndpointID,
                                            string EndPointName, string OSType)
        {
            try
            {
                taskSequenceName =
                    VProAmtConfigMgrEMATaskSequences.ConstructVProAmtTaskSequenceName(
                                                    VProAmtConfigMgrEMATaskSequencesTypes.Configure,
                                                    taskSequenceVersion,EndPointName,OSType,EndpointID);
                // Same 50-character cut as the EMA package name.
                if (taskSequenceName.Length > 50)
                {
                    taskSequenceName = taskSequenceName.Substring(0, 50);
                }
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS01",
                            "Creating the following Configure task sequence in ConfigMgr: " + taskSequenceName);

                VProAmtConfigMgrEMATaskSequences.CreateVProAmtConfigureTaskSequence(
                                                                    taskSequenceVersion,
                                                                    intelScsVersion,
                                                                taskSequenceName);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS02",
                            "Successfully created the Configure task sequence");

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", taskSequenceVersion) + " of the Configure task sequence "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CCTS03");
                return false;
            }
        }
        private bool CreateEMAUnConfigureTaskSequence(
                                            int taskSequenceVersion,
                                            Version intelScsVersion,
                                            ref string taskSequenceName, string EndpointID,
                                            string EndPointName, string OSType)
        {
            try
            {
                taskSequenceName =
                    VProAmtConfigMgrEMATaskSequences.ConstructVProAmtTaskSequenceName(
                                                    VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure,
                                                    taskSequenceVersion, EndPointName, OSType, EndpointID);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS01",
                            "Creating the following Configure task sequence in ConfigMgr: " + taskSequenceName);

                VProAmtConfigMgrEMATaskSequences.CreateVProAmtUnConfigureTaskSequence(
                                                                    taskSequenceVersion,
                                                                    intelScsVersion,
                                                            taskSequenceName);
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CCTS02",
                            "Successfully created the Configure task sequence");

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CCTS03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", taskSequenceVersion) + " of the Configure task sequence "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CCTS03");
                return false;
            }
        }

        /// <summary>
        /// This is a worker method to create an unconfigure task sequence
        ///
        /// </summary>
        /// <returns>
        /// Returns true on success and false on failure.
        /// </returns>
        private bool CreateUnconfigureTaskSequence(
                                                    int taskSequenceVersion,
                                                    Version intelScsVersion,
                                                    SecureString secureRcsAdminUserPassword,
                                                    ref string taskSequenceName)
        {
            try
            {
                taskSequenceName =
                    VProAmtConfigMgrTaskSequences.ConstructVProAmtTaskSequenceName(
                                                    VProAmtConfigMgrTaskSequenceTypes.Unconfigure,
                                                    taskSequenceVersion);
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CUTS01",
                            "Creating the following Unconfigure task sequence in ConfigMgr: " + taskSequenceName);

                VProAmtConfigMgrTaskSequences.CreateVProAmtUnconfigureTaskSequence(
                                                                    taskSequenceVersion,
                                                                    intelScsVersion,
                                                                    BelreLiaSettingsAccessor.GetRcsAdminUserName(),
                                                                    secureRcsAdminUserPassword);
                Log.Write(LogLevelEnum.Info,
                            "RPARS-CUTS02",
                            "Successfully created the Unconfigure task sequence");

                return true;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning,
                            "RPARS-CUTS03",
                            "Exception encountered while trying to create version "
                            + string.Format("{0}", taskSequenceVersion) + " of the Unconfigure task sequence "
                            + "in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, e, "RPARS-CUTS03");
                return false;
            }
        }
    }
}
