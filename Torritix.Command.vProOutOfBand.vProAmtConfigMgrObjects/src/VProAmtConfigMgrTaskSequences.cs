/*
 * Creates versioned vPro-AMT task sequences in ConfigMgr and reports which versions already exist.
 * A create call first validates its arguments and builds the versioned name from the type's base
 * name. It then refuses a name that already exists and requires an EMAConfig package with the same
 * version number. Next it asks the ISccmService to build the type-specific task sequence and files
 * it in the Torritix task sequence folder. Any failure after the name is known triggers a delete
 * of whatever was made. Version queries list task sequences whose names start with the Discover
 * base name and keep only those that pass the vPro-AMT naming convention.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects {
    using AdminToolkit;
    using CommonFramework.Logging;
    using Torritix.Common.ConfigMgrEnvironment;
    using ServiceContracts.Sccm;
    using ServiceContracts.Security;
    using System;
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using System.Security;

    /// <summary>
    /// The only state is the set of lazily created helpers and two read-only lookup tables keyed by
    /// task sequence type, so one instance can serve repeated queries and create calls.
    /// </summary>
    public class VProAmtConfigMgrTaskSequences : IVProAmtConfigMgrTaskSequences {
        /// <summary>
        /// These are the backing fields for the lazy properties below. Each stays null until its
        /// property is first read, and is then reused for the life of the instance.
        /// </summary>
        private ServiceFactory _serviceFactory;
        private ISccmService _configMgrService;
        private VProAmtConfigMgrObjectNames _vProAmtConfigMgrObjectNames;
        private VProAmtConfigMgrObjectUtilities _vProAmtConfigMgrObjectUtilities;
        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;

        /// <summary>
        /// Created on first read and then reused. ConfigMgrService depends on it to build the SCCM
        /// service.
        /// </summary>
        private ServiceFactory ServiceFactory {
            get {
                if (this._serviceFactory == null) {
                    this._serviceFactory = new ServiceFactory();
                }

                return this._serviceFactory;
            }
        }

        /// <summary>
        /// Every ConfigMgr query, create, delete and folder call in this class goes through this
        /// one cached service instance.
        /// </summary>
        private ISccmService ConfigMgrService {
            get {
                if (this._configMgrService == null) {
                    this._configMgrService = this.ServiceFactory.CreateSccmService();
                }

                return this._configMgrService;
            }
        }

        /// <summary>
        /// Builds versioned object names, checks names against the naming convention, and parses
        /// the version label back out of a name.
        /// </summary>
        private VProAmtConfigMgrObjectNames VProAmtConfigMgrObjectNames {
            get {
                if (this._vProAmtConfigMgrObjectNames == null) {
                    this._vProAmtConfigMgrObjectNames = new VProAmtConfigMgrObjectNames();
                }

                return this._vProAmtConfigMgrObjectNames;
            }
        }

        /// <summary>
        /// Supplies the SccmServerData that is passed to the listing and folder calls.
        /// </summary>
        private VProAmtConfigMgrObjectUtilities VProAmtConfigMgrObjectUtilities {
            get {
                if (this._vProAmtConfigMgrObjectUtilities == null) {
                    this._vProAmtConfigMgrObjectUtilities = new VProAmtConfigMgrObjectUtilities();
                }

                return this._vProAmtConfigMgrObjectUtilities;
            }
        }

        /// <summary>
        /// Used only to confirm that the matching EMAConfig package exists before a task sequence
        /// is created.
        /// </summary>
        private VProAmtConfigMgrPackage VProAmtConfigMgrPackage {
            get {
                if (this._vProAmtConfigMgrPackage == null) {
                    this._vProAmtConfigMgrPackage = new VProAmtConfigMgrPackage();
                }

                return this._vProAmtConfigMgrPackage;
            }
        }

        /// <summary>
        /// Only the Discover base name is checked, so a ConfigMgr that holds only Configure or
        /// Unconfigure sequences makes this return false. Failures from the listing are logged and
        /// rethrown by the helper rather than turned into false.
        /// </summary>
        public bool DoAnyVProAmtTaskSequencesExist() {
            string taskSequenceBaseName = "vPro-AMT EMA Discover Client";

            if (this.DoAnyTaskSequencesOfGivenBaseNameExist(taskSequenceBaseName)) {
                Log.Write(LogLevelEnum.Verbose, "VPACMTS-DAVATSE01", $"One or more applicable task sequences exist.");

                return true;
            }

            Log.Write(LogLevelEnum.Verbose, "VPACMTS-DAVATSE02", $"No applicable task sequences exist.");

            return false;
        }

        /// <summary>
        /// This is an exact-name check on the versioned name. The type must be present in the name
        /// table, or building the name throws.
        /// </summary>
        public bool DoesVProAmtTaskSequenceExist(VProAmtConfigMgrTaskSequenceTypes taskSequenceType, int taskSequenceVersion) {
            string taskSequenceName = this.ConstructVProAmtTaskSequenceName(taskSequenceType, taskSequenceVersion);

            return this.DoesTaskSequenceExist(taskSequenceName);
        }

        public bool GetHighestVersionOfVProAmtTaskSequences(out int taskSequenceVersion) {
            // Notes: If there are no applicable task sequences, the method returns false and the task sequence
            //        version is set to 0.

            taskSequenceVersion = 0;

            // The version search looks only at names starting with the Discover base name, so the
            // result reflects Discover task sequences.
            string taskSequenceBaseName = "vPro-AMT EMA Discover Client";

            try {
                // If no task sequences exist, return false
                if (!this.DoAnyVProAmtTaskSequencesExist()) {
                    Log.Write(LogLevelEnum.Verbose, "VPACMTS-GHVOVATS01", $"No applicable task sequences exist.");

                    return false;
                }

                string taskSequenceName;
                int resultTaskSequenceVersion;

                // If this lookup returns false, the version stays 0, yet the method still returns
                // true because existence was already confirmed above. For example, conforming
                // labels 2, 5 and 3 give a version of 5.
                if (this.GetNameAndVersionOfHighestLabeledTaskSequenceWithGivenBaseName(taskSequenceBaseName, out taskSequenceName, out resultTaskSequenceVersion)) {
                    taskSequenceVersion = resultTaskSequenceVersion;
                }

                Log.Write(LogLevelEnum.Verbose, "VPACMTS-GHVOVATS02", $"Highest version of task sequences is {taskSequenceVersion}.");

                return true;
            } catch (Exception ex) {
                // Any failure, including a failed listing, is logged and rethrown unchanged rather
                // than reported as a false result.
                Log.Write(LogLevelEnum.Error, "VPACMTS-GHVOVATS03", $"Exception encountered while trying to get the version of the task sequence with the highest version label.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMTS-GHVOVATS03");

                throw;
            }
        }

        public string ConstructVProAmtTaskSequenceName(VProAmtConfigMgrTaskSequenceTypes taskSequenceType, int taskSequenceVersion) {
            // Throws KeyNotFoundException for any type missing from the name table.
            string taskSequenceBaseName = this._taskSequenceNames[taskSequenceType];

            // The package name in CreateTaskSequence is built with the same call from a different
            // base name, so a task sequence and its EMAConfig package share the same version
            // number.
            return this.VProAmtConfigMgrObjectNames.ConstructVProObjectName(taskSequenceBaseName, taskSequenceVersion);
        }

        /// <summary>
        /// The tool version is used only for the non-null check and for the three-field version
        /// shown in the description text.
        /// </summary>
        public void CreateVProAmtDiscoverTaskSequence(int taskSequenceVersion, Version intelEMAConfigToolVersion) {
            // Notes: Any attempt to create a task squence using a name that already exists will fail.

            this.CreateTaskSequence(VProAmtConfigMgrTaskSequenceTypes.Discover, taskSequenceVersion, intelEMAConfigToolVersion);
        }

        /// <summary>
        /// Requires a non-blank user name and profile and a non-empty password. The SecureString is
        /// forwarded as is into the configure data.
        /// </summary>
        public void CreateVProAmtConfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion, string rcsAdminUserName, SecureString secureRcsAdminUserPwd, string rcsProfileName) {
            // Notes: Any attempt to create a task squence using a name that already exists will fail.

            this.CreateTaskSequence(VProAmtConfigMgrTaskSequenceTypes.Configure, taskSequenceVersion, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd, rcsProfileName);
        }

        /// <summary>
        /// Performs the same checks as Configure, except that no profile name is needed.
        /// </summary>
        public void CreateVProAmtUnconfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion, string rcsAdminUserName, SecureString secureRcsAdminUserPwd) {
            // Notes: Any attempt to create a task squence using a name that already exists will fail.

            this.CreateTaskSequence(VProAmtConfigMgrTaskSequenceTypes.Unconfigure, taskSequenceVersion, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd);
        }

        private void CreateTaskSequence(VProAmtConfigMgrTaskSequenceTypes taskSequenceType, int taskSequenceVersion, Version intelScsVersion,
                                        string rcsAdminUserName = null, SecureString secureRcsAdminUserPwd = null, string rcsProfileName = null) {
            // Notes: Any attempt to create a task squence using a name that already exists will fail. (If such an attempt
            //        were made, this method would throw an exception.)

            bool taskSequenceCreationSucceeded = false;
            // Stays empty until the name is built, so a failure during validation skips cleanup.
            // The finally block deletes only a non-empty name.
            string taskSequenceName = string.Empty;

            try {
                Log.Write(LogLevelEnum.Verbose, "VPACMTS-CTS01", $"Creating a {taskSequenceType} task sequence in ConfigMgr.");

                // Runs before any ConfigMgr call, so bad arguments throw without touching the
                // server.
                this.ValidateCreateTaskSequenceArguments(taskSequenceType, taskSequenceVersion, intelScsVersion,
                                                         rcsAdminUserName, secureRcsAdminUserPwd, rcsProfileName);

                // Make sure task sequence with same name does not already exist

                taskSequenceName = this.ConstructVProAmtTaskSequenceName(taskSequenceType, taskSequenceVersion);

                if (this.DoesTaskSequenceExist(taskSequenceName)) {
                    string errorString = "The following task sequence already exists in ConfigMgr: " + taskSequenceName;
                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS02", "Error: " + errorString);

                    // The existing task sequence was not created here, so it must not be cleaned up
                    taskSequenceName = string.Empty;

                    throw new CreateTaskSequenceException(errorString);
                }

                // Get the name of the EMAConfig package (that must be referenced by the task sequence)

                string packageBaseName = "vPro-AMT EMAConfig Package";

                // The package name uses the task sequence's version, so task sequence version N
                // needs EMAConfig package version N. For example, creating Discover version 3
                // requires package version 3.
                string packageName = this.VProAmtConfigMgrObjectNames.ConstructVProObjectName(packageBaseName, taskSequenceVersion);

                // This presence check is keyed by version only. packageName serves as the error
                // text here and as the package reference placed in the setup data below.
                if (!this.VProAmtConfigMgrPackage.DoesVProAmtPackageExist(taskSequenceVersion)) {
                    string errorString = $"An EMAConfig package with a version of " +
                                         $"{taskSequenceVersion} (with a name of " + "'" + packageName +
                                         "') must exist in ConfigMrg in order to create task sequence '" + taskSequenceName +
                                         "'. However, such a package does not exist. So the task sequence cannot be created.";
                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS03", $"Error: {errorString}");

                    throw new CreateTaskSequenceException(errorString);
                }

                // Create the ConfigMgr task sequence

                SccmReturnCodes createTaskSequenceSccmServiceResult = SccmReturnCodes.Success;

                // Each type builds its own data object and calls its own service method. All three
                // feed the single return code that is checked after the switch.
                switch (taskSequenceType) {
                    case VProAmtConfigMgrTaskSequenceTypes.Discover:
                        SccmTaskSequenceData sccmDiscoverTaskSequenceData = this.SetupDiscoverTaskSequenceData(taskSequenceName, packageName, intelScsVersion);
                        createTaskSequenceSccmServiceResult = this.ConfigMgrService.CreateDiscoverTaskSequence(sccmDiscoverTaskSequenceData);

                        break;

                    case VProAmtConfigMgrTaskSequenceTypes.Configure:
                        SccmConfigureTaskSequenceData sccmConfigureTaskSequenceData =
                            this.SetupConfigureTaskSequenceData(taskSequenceName, packageName, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd, rcsProfileName);
                        createTaskSequenceSccmServiceResult = this.ConfigMgrService.CreateConfigureTaskSequence(sccmConfigureTaskSequenceData);

                        break;

                    case VProAmtConfigMgrTaskSequenceTypes.Unconfigure:
                        SccmUnconfigureTaskSequenceData sccmUnconfigureTaskSequenceData =
                            this.SetupUnconfigureTaskSequenceData(taskSequenceName, packageName, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd);
                        createTaskSequenceSccmServiceResult = this.ConfigMgrService.CreateUnconfigureTaskSequence(sccmUnconfigureTaskSequenceData);

                        break;

                    // A type missing from the name table has already thrown KeyNotFoundException
                    // when the name was built. So this branch only catches a type added to that
                    // table without a matching case here.
                    default:
                        string errorString = $"Encountered unsupported task sequence type of " + $"'{taskSequenceType}'. Cannot create task " +
                                             $"sequence '" + taskSequenceName + "'.";
                        Log.Write(LogLevelEnum.Error, "VPACMTS-CTS04", "Error: " + errorString);

                        throw new CreateTaskSequenceException(errorString);
                }

                // On a non-success code, the finally block still runs cleanup, which deletes the
                // named task sequence only if ConfigMgr reports that it exists.
                if (createTaskSequenceSccmServiceResult != SccmReturnCodes.Success) {
                    string errorMessage = "The ConfigMgr service layer failed to create the task sequence '" + taskSequenceName + "'.";
                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS05", "Error: " + errorMessage);

                    throw new CreateTaskSequenceException(errorMessage);
                }

                // Put task sequence into Torritix task sequence folder

                this.CreateTaskSequenceFolderAndPutInTaskSequence(taskSequenceName);

                // Set only after the folder placement succeeds. A sequence that was created but
                // could not be filed is therefore deleted by the finally block.
                taskSequenceCreationSucceeded = true;
            } catch (Exception ex) {
                // Logs and rethrows the original exception, and cleanup then runs in finally. If
                // the delete there throws, that exception propagates in place of the one being
                // rethrown.
                Log.Write(LogLevelEnum.Error, "VPACMTS-CTS06", $"Error encountered while trying to create " +
                                                               $"{taskSequenceType} task sequence in ConfigMgr.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMTS-CTS06");

                throw;
            } finally {
                if (!taskSequenceCreationSucceeded) {
                    this.CleanUpAfterFailedAttemptToCreateTaskSequence(taskSequenceName);
                }
            }
        }

        /// <summary>
        /// Checks the arguments shared by all types, then returns early by type. Discover needs
        /// only the version and the SCS version. Unconfigure adds the user name and password.
        /// Configure also needs the profile name.
        /// </summary>
        private void ValidateCreateTaskSequenceArguments(VProAmtConfigMgrTaskSequenceTypes taskSequenceType,
                                                         int taskSequenceVersion, Version intelScsVersion,
                                                         string rcsAdminUserName, SecureString secureRcsAdminUserPwd,
                                                         string rcsProfileName) {
            // Validate input arguments

            if (taskSequenceVersion < 1) {
                // Versions start at 1. A value of 0 is what the version lookups report when
                // nothing is found, and negative values are rejected as well.
                string errorString = $"Argument value must be greater than or equal to 1. " +
                                     $"Value is {taskSequenceVersion}";
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA01", $"Error: " + errorString);

                throw new ArgumentOutOfRangeException(nameof(taskSequenceVersion), errorString);
            }

            if (intelScsVersion == null) {
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA02", "Error: The \"intelScsVersion\" input argument is null.");

                throw new ArgumentNullException(nameof(intelScsVersion));
            }

            if (taskSequenceType == VProAmtConfigMgrTaskSequenceTypes.Discover) {
                // For discover task sequence, we're done, because the following arguments are not required
                return;
            }

            // A blank or whitespace-only name is also reported as ArgumentNullException, not only
            // a null one.
            if (string.IsNullOrWhiteSpace(rcsAdminUserName)) {
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA03", "Error: The \"rcsAdminUserName\" input argument is null or whitespace.");

                throw new ArgumentNullException(nameof(rcsAdminUserName));
            }

            // Only null and length are checked, because SecureString contents are not read here.
            if ((secureRcsAdminUserPwd == null) || (secureRcsAdminUserPwd.Length == 0)) {
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA04", "Error: The \"secureRcsAdminUserPwd\" input argument is null or empty.");

                throw new ArgumentNullException(nameof(secureRcsAdminUserPwd));
            }

            if (taskSequenceType == VProAmtConfigMgrTaskSequenceTypes.Unconfigure) {
                // For unconfigure task sequence, we're done, because the following argument is not required
                return;
            }

            if (string.IsNullOrWhiteSpace(rcsProfileName)) {
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA05", "Error: The \"rcsProfileName\" input argument is null or whitespace.");

                throw new ArgumentNullException(nameof(rcsProfileName));
            }
        }

        /// <summary>
        /// Performs an exact-name lookup against the local SMS provider with an empty user name and
        /// password, and returns the service's answer directly.
        /// </summary>
        private bool DoesTaskSequenceExist(string taskSequenceName) {
            SccmTaskSequenceData searchTaskSequenceData = new SccmTaskSequenceData() {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName
            };

            return this.ConfigMgrService.DoesTaskSequenceExist(searchTaskSequenceData);
        }

        /// <summary>
        /// Lists names by prefix, then counts only those that pass the naming convention check. A
        /// name that shares the prefix but fails the check does not count.
        /// </summary>
        private bool DoAnyTaskSequencesOfGivenBaseNameExist(string taskSequenceBaseName) {
            try {
                // Check the task sequence names in ConfigMgr
                List<string> matchingNames;
                // A non-success return code becomes GetTaskSequencePackageListException, which the
                // catch below logs and rethrows.
                if (this.ConfigMgrService.GetListOfTaskSequencePackagesByNameStartsWithSubstring(this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                                                                                                 taskSequenceBaseName, out matchingNames) != SccmReturnCodes.Success) {
                    string errorString = "Failed to get list of task sequence names starting with the following string: " + taskSequenceBaseName;
                    Log.Write(LogLevelEnum.Verbose, "VPACMTS-DATSOGBNE01", "Error: " + errorString);

                    throw new GetTaskSequencePackageListException(errorString);
                }

                // This runs only after the listing succeeded, so matchingNames is read only when
                // the service returned Success.
                if (matchingNames.Count == 0) {
                    Log.Write(LogLevelEnum.Verbose, "VPACMTS-DATSOGBNE02", $"No applicable \"" + taskSequenceBaseName + "\" task sequences exist.");

                    return false;
                }

                // Membership is decided entirely by the naming convention check. A list made up
                // only of non-conforming names returns false here.
                if (this.VProAmtConfigMgrObjectNames.DoAnyNamesMeetVProAmtObjectsNamingConvention(matchingNames, taskSequenceBaseName)) {
                    Log.Write(LogLevelEnum.Verbose, "VPACMTS-DATSOGBNE03", $"One or more applicable \"" + taskSequenceBaseName + "\" task sequences exist.");

                    return true;
                }

                Log.Write(LogLevelEnum.Verbose, "VPACMTS-DATSOGBNE04", $"No applicable \"" + taskSequenceBaseName + "\" task sequences exist.");

                return false;
            } catch (Exception ex) {
                Log.Write(LogLevelEnum.Error, "VPACMTS-DATSOGBNE05", $"Exception encountered while trying to check if any task sequences exist.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMTS-DATSOGBNE05");

                throw;
            }
        }

        /// <summary>
        /// Uses the same listing as above but has no catch of its own, so failures propagate to the
        /// caller. It returns false with an empty name and a version of 0 when no name passes the
        /// convention check.
        /// </summary>
        private bool GetNameAndVersionOfHighestLabeledTaskSequenceWithGivenBaseName(string taskSequenceBaseName, out string name, out int version) {
            name = string.Empty;
            version = 0;

            // Get the task sequence names in ConfigMgr
            List<string> matchingNames;
            // A failed listing throws GetTaskSequencePackageListException, which
            // GetHighestVersionOfVProAmtTaskSequences logs and rethrows.
            if (this.ConfigMgrService.GetListOfTaskSequencePackagesByNameStartsWithSubstring(this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                                                                                             taskSequenceBaseName, out matchingNames) != SccmReturnCodes.Success) {
                string errorString = "Failed to get list of task sequence names starting with the following string: " + taskSequenceBaseName;
                Log.Write(LogLevelEnum.Error, "VPACMTS-GNAVOHLTSWGBN01", "Error: " + errorString);

                throw new GetTaskSequencePackageListException(errorString);
            }

            if (matchingNames.Count == 0) {
                Log.Write(LogLevelEnum.Verbose, "VPACMTS-GNAVOHLTSWGBN02", $"No applicable \"" + taskSequenceBaseName + "\" task sequences exist.");

                return false;
            }

            // Filtering first means the version parser only sees names that passed the same
            // convention check.
            List<string> namesThatMeetVProAmtObjectsNamingConvention =
                this.VProAmtConfigMgrObjectNames.GetListOfNamesThatMeetVProAmtObjectsNamingConvention(matchingNames, taskSequenceBaseName);
            if (namesThatMeetVProAmtObjectsNamingConvention.Count == 0) {
                Log.Write(LogLevelEnum.Verbose, "VPACMTS-GNAVOHLTSWGBN03", $"No applicable \"" + taskSequenceBaseName + "\" task sequences exist.");

                return false;
            }

            // Find the highest numbered task sequence
            string highestLabeledName = string.Empty;
            // Starting at 0 with a strict greater-than test means ties keep the first name seen,
            // and a label of 0 or less never wins. If no label exceeds 0, the method still returns
            // true, with an empty name and a version of 0. For example, labels 2, 5 and 3 end with
            // 5.
            int highestLabeledNameVersion = 0;

            foreach (string taskSequenceName in namesThatMeetVProAmtObjectsNamingConvention) {
                int labelVersion = this.VProAmtConfigMgrObjectNames.ParseVersionNumberOutOfVProAmtObjectName(taskSequenceName, taskSequenceBaseName);

                if (labelVersion > highestLabeledNameVersion) {
                    highestLabeledName = taskSequenceName;
                    highestLabeledNameVersion = labelVersion;
                }
            }

            name = highestLabeledName;
            version = highestLabeledNameVersion;

            Log.Write(LogLevelEnum.Verbose, "VPACMTS-GNAVOHLTSWGBN04",
                      $"The name and version of the highest labeled task sequence are: " + $"{name}, {version}");

            return true;
        }

        private SccmTaskSequenceData SetupDiscoverTaskSequenceData(string taskSequenceName, string packageName, Version intelScsVersion) {
            SccmTaskSequenceData discoverTaskSequenceData = new SccmTaskSequenceData() {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName,
                TaskSequenceDescription =
                    string.Format(this._taskSequenceDescriptionFormats[VProAmtConfigMgrTaskSequenceTypes.Discover], intelScsVersion.ToString(3)),
                PackageName = packageName
            };

            return discoverTaskSequenceData;
        }

        private SccmConfigureTaskSequenceData SetupConfigureTaskSequenceData(string taskSequenceName, string packageName, Version intelScsVersion,
                                                                             string rcsAdminUserName, SecureString secureRcsAdminUserPwd, string rcsProfileName) {
            // Host and domain come from the local machine's network properties. For example, host
            // "srv01" in domain "corp.local" gives the address "srv01.corp.local" and the user
            // "corp.local\admin". An empty domain name gives "srv01." and "\admin".
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string rcsAddress = IPGlobalProperties.GetIPGlobalProperties().HostName + "." + domainName;
            string rcsUserName = domainName + "\\" + rcsAdminUserName;

            // The same address fills both RcsAddress and TrustedHost. The password field holds a
            // reference to the caller's SecureString object.
            SccmConfigureTaskSequenceData configureTaskSequenceData = new SccmConfigureTaskSequenceData() {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName,
                TaskSequenceDescription =
                    string.Format(this._taskSequenceDescriptionFormats[VProAmtConfigMgrTaskSequenceTypes.Configure], intelScsVersion.ToString(3)),
                PackageName = packageName,
                RcsAddress = rcsAddress,
                Profile = rcsProfileName,
                WMIUser = rcsUserName,
                WMIPassword = secureRcsAdminUserPwd,
                TrustedHost = rcsAddress
            };

            return configureTaskSequenceData;
        }

        private SccmUnconfigureTaskSequenceData SetupUnconfigureTaskSequenceData(string taskSequenceName, string packageName, Version intelScsVersion,
                                                                                 string rcsAdminUserName, SecureString secureRcsAdminUserPwd) {
            // Uses the same address and user derivation as Configure. The unconfigure data carries
            // no profile and no trusted host.
            string domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string rcsAddress = IPGlobalProperties.GetIPGlobalProperties().HostName + "." + domainName;
            string rcsUserName = domainName + "\\" + rcsAdminUserName;

            SccmUnconfigureTaskSequenceData unconfigureTaskSequenceData = new SccmUnconfigureTaskSequenceData() {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName,
                TaskSequenceDescription =
                    string.Format(this._taskSequenceDescriptionFormats[VProAmtConfigMgrTaskSequenceTypes.Unconfigure], intelScsVersion.ToString(3)),
                PackageName = packageName,
                RcsAddress = rcsAddress,
                WMIUser = rcsUserName,
                WMIPassword = secureRcsAdminUserPwd
            };

            return unconfigureTaskSequenceData;
        }

        /// <summary>
        /// Checks existence first, so deleting a name that was never created is a quiet no-op. A
        /// failed delete throws DeleteTaskSequenceException.
        /// </summary>
        private void DeleteTaskSequence(string taskSequenceName) {
            // If task sequence does not exist, there is nothing to do

            if (!this.DoesTaskSequenceExist(taskSequenceName)) {
                Log.Write(LogLevelEnum.Verbose, "VPACMTS-DTS01", "Task sequence '" + taskSequenceName + "' does not exist. No need to attempt to delete it.");

                return;
            }

            // Delete the task sequence

            SccmTaskSequenceData deleteThisTaskSequenceData = new SccmTaskSequenceData() {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName,
            };

            // Builds a fresh data object with the same server and empty credential values as the
            // existence check, and treats any non-success code as a failure.
            if (this.ConfigMgrService.DeleteTaskSequence(deleteThisTaskSequenceData) != SccmReturnCodes.Success) {
                string errorString = "The ConfigMgr service layer failed to delete the Task sequence '" + taskSequenceName + "'";
                Log.Write(LogLevelEnum.Error, "VPACMTS-DTS02", "Error: " + errorString);

                throw new DeleteTaskSequenceException(errorString);
            }

            return;
        }

        /// <summary>
        /// An empty name means the failure came before the name was built, or the name belonged to
        /// a sequence that already existed. In either case nothing is deleted.
        /// </summary>
        private void CleanUpAfterFailedAttemptToCreateTaskSequence(string taskSequenceName) {
            if (string.IsNullOrEmpty(taskSequenceName)) {
                return;
            }

            this.DeleteTaskSequence(taskSequenceName);
        }

        private void CreateTaskSequenceFolderAndPutInTaskSequence(string taskSequenceName) {
            // This method throws an exception on any error. The reason for this is that it was written for the task sequence creation
            // flow (not task sequence update flow). Even errors such as the server folder already existing should be handled as exceptions.

            SccmServerData sccmServerData = this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData();

            // Create the Torritix task sequence folder
            Log.Write(LogLevelEnum.Verbose, "VPACMTS-CTSFAPITS01", "Creating the Torritix task sequence folder 'Torritix vPro-AMT EMA Task Sequences' in ConfigMgr.");

            // Runs after the task sequence already exists in ConfigMgr. A failure here leads
            // CreateTaskSequence to delete the new task sequence in its finally block.
            if (this.ConfigMgrService.CreateObjectTypeRootFolder("Torritix vPro-AMT EMA Task Sequences", ObjectContainerType.TaskSequence, sccmServerData) != SccmReturnCodes.Success) {
                string errorString = "The ConfigMgr service layer failed to create the Torritix task sequence folder 'Torritix vPro-AMT EMA Task Sequences'";
                Log.Write(LogLevelEnum.Error, "VPACMTS-CTSFAPITS02", "Error: " + errorString);

                throw new CreateTaskSequenceException(errorString);
            }

            // Put task sequence in Torritix task sequence folder
            Log.Write(LogLevelEnum.Verbose, "VPACMTS-CTSFAPITS03", "Putting task sequence into the Torritix task sequence folder.");

            // The folder and the task sequence are both identified to the service by their name
            // strings.
            if (this.ConfigMgrService.PutTaskSequenceInTaskSequenceFolder("Torritix vPro-AMT EMA Task Sequences", taskSequenceName, sccmServerData) != SccmReturnCodes.Success) {
                string errorString = "The ConfigMgr service layer failed to put the task sequence '" + taskSequenceName + "' into the Torritix task sequence folder 'Torritix vPro-AMT EMA Task Sequences'";
                Log.Write(LogLevelEnum.Error, "VPACMTS-CTSFAPITS04", "Error: " + errorString);

                throw new CreateTaskSequenceException(errorString);
            }
        }

        /// <summary>
        /// Base name of each task sequence type; the Discover one is also the prefix the version
        /// lookups search on.
        /// </summary>
        private readonly Dictionary<VProAmtConfigMgrTaskSequenceTypes, string> _taskSequenceNames =
            new Dictionary<VProAmtConfigMgrTaskSequenceTypes, string> {
                {VProAmtConfigMgrTaskSequenceTypes.Discover, "vPro-AMT EMA Discover Client"},
                {VProAmtConfigMgrTaskSequenceTypes.Configure, "vPro-AMT Configure Client"},
                {VProAmtConfigMgrTaskSequenceTypes.Unconfigure, "vPro-AMT Unconfigure Client"}
            };

        /// <summary>
        /// Each entry's {0} placeholder takes the three-field SCS version. For example, 12.1.0
        /// gives "(This version corresponds to Intel SCS 12.1.0.)".
        /// </summary>
        private readonly Dictionary<VProAmtConfigMgrTaskSequenceTypes, string> _taskSequenceDescriptionFormats =
            new Dictionary<VProAmtConfigMgrTaskSequenceTypes, string> {
                {
                    VProAmtConfigMgrTaskSequenceTypes.Discover, "Task sequence used to discover AMT clients. (This version corresponds to " +
                                                                "Intel SCS {0}.)"
                },
                {
                    VProAmtConfigMgrTaskSequenceTypes.Configure, "Task sequence used to configure AMT clients. (This version corresponds to " +
                                                                 "Intel SCS {0}.)"
                },
                {VProAmtConfigMgrTaskSequenceTypes.Unconfigure, "Task sequence used to unconfigure AMT clients. (This version corresponds to " +
                                                                "Intel SCS {0}.)"}
            };
    }

    /// <summary>
    /// The folder and Discover names here hold the same text as the literals the class above passes
    /// to ConfigMgr.
    /// </summary>
    internal static class VProAmtConfigMgrEMATaskSequencesConstants {
        internal const string TorritixTaskSequenceFolderName = "Torritix vPro-AMT EMA Task Sequences";
        internal const string DiscoverTaskSequenceName = "vPro-AMT EMA Discover Client";
        internal const string ConfigureTaskSequenceName = "Configure";
        internal const string ConfigureTaskSequenceDescriptionFormat = "Task sequence used to configure AMT clients. ";
        internal const string UnconfigureTaskSequenceName = "Unconfigure";
        internal const string UnconfigureTaskSequenceDescriptionFormat = "Task sequence used to unconfigure AMT clients. ";
    }

    /// <summary>
    /// A two-member enum, separate from VProAmtConfigMgrTaskSequenceTypes and with no Discover
    /// member.
    /// </summary>
    public enum VProAmtConfigMgrEMATaskSequencesTypes {
        Configure,
        Unconfigure
    }
}
