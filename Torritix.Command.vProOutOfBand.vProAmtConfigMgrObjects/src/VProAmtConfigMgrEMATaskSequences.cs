/*
 * Creates EMA task sequences in ConfigMgr that configure or unconfigure AMT clients. Both public
 * Create methods go through CreateTaskSequence. It validates the arguments, deletes any task
 * sequence with the same name, checks that the matching EMA package exists, and passes a data
 * object for the chosen type to the SCCM service. It then files the new sequence into a fixed
 * folder. Every ConfigMgr request targets the local SMS provider with an empty user name and
 * password. If any step throws, the finally block deletes the task sequence by name before the
 * exception propagates.
 */
using System;
using System.Collections.Generic;
using System.Security;

using Torritix.CommonFramework.Logging;

using AdminToolkit;

using Torritix.Common.ConfigMgrEnvironment;

using ServiceContracts.Sccm;
using ServiceContracts.Security;
using System.Net.NetworkInformation;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    public class VProAmtConfigMgrEMATaskSequences
    {
        /// <summary>
        /// Maps each task sequence type to the last dash-separated part of its name. A type missing
        /// here makes the lookup in ConstructVProAmtTaskSequenceName throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<VProAmtConfigMgrEMATaskSequencesTypes, string> _taskSequenceNames = new Dictionary<VProAmtConfigMgrEMATaskSequencesTypes, string>
        {
            {VProAmtConfigMgrEMATaskSequencesTypes.Configure, "Configure"},
            {VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure, "Unconfigure"}
        };

        /// <summary>
        /// Description text for each type, passed to string.Format when the Setup methods build the
        /// service data.
        /// </summary>
        private readonly Dictionary<VProAmtConfigMgrEMATaskSequencesTypes, string> _taskSequenceDescriptionFormats = new Dictionary<VProAmtConfigMgrEMATaskSequencesTypes, string>
        {
            {VProAmtConfigMgrEMATaskSequencesTypes.Configure, "Task sequence used to configure AMT clients. "},
            {VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure, "Task sequence used to unconfigure AMT clients. "}
        };

        /// <summary>
        /// Backing fields for the private properties below. Each stays null until its property is
        /// first read, and after that the same instance is reused.
        /// </summary>
        private AdminToolkit.ServiceFactory _serviceFactory;
        private ServiceContracts.Sccm.ISccmService _configMgrService;
        private VProAmtConfigMgrObjectNames _vProAmtConfigMgrObjectNames;
        private VProAmtConfigMgrObjectUtilities _vProAmtConfigMgrObjectUtilities;
        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;
        private VProAmtConfigMgrEMAPackage _vProAmtConfigMgrEMAPackage;

        /// <summary>
        /// Created on first read, so ConfigMgrService is always built from this one factory
        /// instance.
        /// </summary>
        private AdminToolkit.ServiceFactory ServiceFactory
        {
            get
            {
                if (_serviceFactory == null)
                {
                    _serviceFactory = new AdminToolkit.ServiceFactory();
                }
                return _serviceFactory;
            }
        }

        /// <summary>
        /// Obtained once from the factory and shared by every ConfigMgr call this instance makes:
        /// the existence check, create, delete and folder calls.
        /// </summary>
        private ServiceContracts.Sccm.ISccmService ConfigMgrService
        {
            get
            {
                if (_configMgrService == null)
                {
                    _configMgrService = ServiceFactory.CreateSccmService();
                }
                return _configMgrService;
            }
        }

        private VProAmtConfigMgrObjectNames VProAmtConfigMgrObjectNames
        {
            get
            {
                if (_vProAmtConfigMgrObjectNames == null)
                {
                    _vProAmtConfigMgrObjectNames = new VProAmtConfigMgrObjectNames();
                }
                return _vProAmtConfigMgrObjectNames;
            }
        }

        private VProAmtConfigMgrObjectUtilities VProAmtConfigMgrObjectUtilities
        {
            get
            {
                if (_vProAmtConfigMgrObjectUtilities == null)
                {
                    _vProAmtConfigMgrObjectUtilities = new VProAmtConfigMgrObjectUtilities();
                }
                return _vProAmtConfigMgrObjectUtilities;
            }
        }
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
        private VProAmtConfigMgrEMAPackage VProAmtConfigMgrEMAPackage
        {

            get
            {
                if (_vProAmtConfigMgrEMAPackage == null)
                {
                    _vProAmtConfigMgrEMAPackage = new VProAmtConfigMgrEMAPackage();
                }
                return _vProAmtConfigMgrEMAPackage;
            }

        }
        /// <summary>
        /// Builds "EMA-{EndPointName}-{OSType}-{type}" and lets ConstructVProObjectName add the
        /// version suffix. For example, Configure, version 2, "HOST1" and "Win" give
        /// "EMA-HOST1-Win-Configure v2", and version 1 gives "EMA-HOST1-Win-Configure".
        /// </summary>
        public string ConstructVProAmtTaskSequenceName(VProAmtConfigMgrEMATaskSequencesTypes taskSequenceType, int taskSequenceVersion,
                                                    string EndPointName, string OSType, string EndpointID)
        {
            string baseName = "EMA-" + EndPointName + "-" + OSType + "-" + _taskSequenceNames[taskSequenceType];

            return VProAmtConfigMgrObjectNames.ConstructVProObjectName(baseName, taskSequenceVersion);
        }


        /// <summary>
        /// No RCS user, password or profile is passed, so those optional parameters of
        /// CreateTaskSequence stay null. The name must follow the layout from
        /// ConstructVProAmtTaskSequenceName, because the package name is derived from it.
        /// </summary>
        public void CreateVProAmtConfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion,
                                                    string tasksequencename)
        {
            CreateTaskSequence(VProAmtConfigMgrEMATaskSequencesTypes.Configure, taskSequenceVersion, intelScsVersion, tasksequencename);
        }

        /// <summary>
        /// Same path as the configure variant, with the RCS user and password left null.
        /// </summary>
        public void CreateVProAmtUnConfigureTaskSequence(int taskSequenceVersion, Version intelScsVersion,
                                                        string tasksequencename)
        {
            CreateTaskSequence(VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure, taskSequenceVersion, intelScsVersion,tasksequencename);
        }

        /// <summary>
        /// taskSequenceSuccessfullyCreated becomes true only after the folder step succeeds. The
        /// finally block therefore runs its cleanup on every exception path, including a failure in
        /// argument validation before anything was created.
        /// </summary>
        private void CreateTaskSequence(VProAmtConfigMgrEMATaskSequencesTypes taskSequenceType, int taskSequenceVersion,
                                        Version intelScsVersion, string taskSequenceName, string rcsAdminUserName = null,
                                        SecureString secureRcsAdminUserPwd = null, string rcsProfileName = null)
        {
            bool taskSequenceSuccessfullyCreated = false;

            try
            {
                Log.Write(LogLevelEnum.Info, "VPACMTS-CTS01", string.Format("Creating a {0} task sequence in ConfigMgr.", taskSequenceType));

                ValidateCreateTaskSequenceArguments(taskSequenceType, taskSequenceVersion, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd, rcsProfileName);

                // A same-named sequence is replaced rather than treated as a failure. It is logged
                // and deleted before the new one is created, and if that delete fails,
                // DeleteTaskSequenceException aborts the whole creation.
                if (DoesTaskSequenceExist(taskSequenceName))
                {
                    string errorMsg = "The following task sequence already exists in ConfigMgr: " + taskSequenceName +
                                        " , hence deleteing the tasksequence and creating the new";

                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS02", "Error: " + errorMsg);

                    DeleteTaskSequence(taskSequenceName);
                }

                // The package name comes from the dash-separated parts between the first and the
                // last part of the sequence name. Example: "EMA-HOST1-Win-Configure v2" gives
                // "EMA-HOST1-Win-Package v2". A name with fewer than two parts throws
                // ArgumentOutOfRangeException.
                string[] tasksequenneparts = taskSequenceName.Split('-');

                string emapackagename;

                // The middle parts are joined back with dashes, so an endpoint name that itself
                // contains dashes keeps them. The " vN" suffix is added only when
                // taskSequenceVersion is not 1, so a sequence built with the same version gets a
                // package name with the same suffix.
                emapackagename = VProAmtConfigMgrObjectNames.ConstructVProObjectName("EMA-" + string.Join("-", tasksequenneparts, 1, tasksequenneparts.Length - 2) + "-" + "Package", taskSequenceVersion);

                // A missing package is fatal. The throw lands in the catch, which logs and
                // rethrows, and the finally block then runs the delete-by-name cleanup.
                if (!(VProAmtConfigMgrEMAPackage.DoesPackageExist(emapackagename)))
                {
                    string errorMsg = "An EMA package with a version of " + string.Format("{0} (with a name of ", taskSequenceVersion) + "'" + emapackagename + "') must exist in ConfigMrg in order" +
                                        " to create task sequence '" + taskSequenceName + "'. However, such a package does not exist. So the task sequence cannot be created.";

                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS03", "Error: " + errorMsg);

                    throw new CreateTaskSequenceException(errorMsg);
                }

                // Each case that reaches the result check below assigns this. The default case
                // throws before the check.
                SccmReturnCodes configMdrResult = SccmReturnCodes.Success;

                switch (taskSequenceType)
                {
                    case VProAmtConfigMgrEMATaskSequencesTypes.Configure:
                        // The configure data carries the derived package name and the local
                        // machine's fully qualified name as the trusted host.
                        SccmConfigureTaskSequenceData setupConfigureTaskSequenceData = SetupConfigureTaskSequenceData(
                            taskSequenceName, emapackagename, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd, rcsProfileName);

                        configMdrResult = ConfigMgrService.CreateEMAConfigureTaskSequence(setupConfigureTaskSequenceData);
                        break;

                    case VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure:
                        // The unconfigure data also carries WMI credentials built from the RCS
                        // admin user name and password, which are null when called through
                        // CreateVProAmtUnConfigureTaskSequence.
                        SccmUnconfigureTaskSequenceData setupUnconfigureTaskSequenceData = SetupUnconfigureTaskSequenceData(
                            taskSequenceName, emapackagename, intelScsVersion, rcsAdminUserName, secureRcsAdminUserPwd);

                        configMdrResult = ConfigMgrService.CreateEMAUnConfigureTaskSequence(setupUnconfigureTaskSequenceData);
                        break;

                    default:
                        string unsupportedMsg = "Encountered unsupported task sequence type of " + string.Format("'{0}'. Cannot create task ", taskSequenceType) +
                                                "sequence '" + taskSequenceName + "'.";

                        Log.Write(LogLevelEnum.Error, "VPACMTS-CTS04", "Error: " + unsupportedMsg);

                        throw new CreateTaskSequenceException(unsupportedMsg);
                }

                // A non-Success return code does not throw by itself, so it is turned into
                // CreateTaskSequenceException here. The finally block then deletes whatever the
                // service may have created.
                if (configMdrResult != SccmReturnCodes.Success)
                {
                    string errorMsg = "The ConfigMgr service layer failed to create the task sequence '" +
                                        taskSequenceName + "'.";

                    Log.Write(LogLevelEnum.Error, "VPACMTS-CTS05", "Error: " + errorMsg);

                    throw new CreateTaskSequenceException(errorMsg);
                }

                // Filing into the folder comes last. If it fails, the sequence already exists in
                // ConfigMgr, and the finally block deletes it.
                CreateTaskSequenceFolderAndPutInTaskSequence(taskSequenceName);

                taskSequenceSuccessfullyCreated = true;
            }
            catch (Exception e)
            {
                // Logs the type and the exception. The bare throw below rethrows the original
                // exception with its stack trace unchanged.
                Log.Write(LogLevelEnum.Error, "VPACMTS-CTS06", "Error encountered while trying to create " +
                                                string.Format("{0} task sequence in ConfigMgr.", taskSequenceType));
                Log.Write(LogLevelEnum.Error, e, "VPACMTS-CTS06");

                throw;

            }
            finally
            {
                // On a failure before anything was created, DeleteTaskSequence finds no sequence,
                // logs that, and returns.
                if (!taskSequenceSuccessfullyCreated)
                {
                    CleanUpAfterFailedAttemptToCreateTaskSequence(taskSequenceName);
                }
            }
        }

        /// <summary>
        /// Only the version and intelScsVersion are checked, and the RCS arguments may be null. For
        /// example, version 0 throws ArgumentOutOfRangeException, while version 1 with a non-null
        /// Version passes.
        /// </summary>
        private void ValidateCreateTaskSequenceArguments(VProAmtConfigMgrEMATaskSequencesTypes taskSequenceType, int taskSequenceVersion,
                                                        Version intelScsVersion, string rcsAdminUserName, SecureString secureRcsAdminUserPwd,
                                                        string rcsProfileName)
        {
            if (taskSequenceVersion < 1)
            {
                string errorMsg = "Argument value must be greater than or equal to 1. " +
                                    String.Format("Value is {0}", taskSequenceVersion);

                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA01", "Error: " + errorMsg);

                throw new ArgumentOutOfRangeException("taskSequenceVersion", errorMsg);
            }

            if (intelScsVersion == null)
            {
                Log.Write(LogLevelEnum.Error, "VPACMTS-VCTSA02", "Error: The \"intelScsVersion\" input argument is null.");

                throw new ArgumentNullException("intelScsVersion");
            }

        }

        /// <summary>
        /// Builds the lookup for the local SMS provider with an empty user name and password. The
        /// SCCM service decides existence from the task sequence name alone.
        /// </summary>
        private bool DoesTaskSequenceExist(string taskSequenceName)
        {
            SccmTaskSequenceData sccmTaskSequenceData = new SccmTaskSequenceData()
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = String.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName
            };

            return ConfigMgrService.DoesTaskSequenceExist(sccmTaskSequenceData);
        }

        /// <summary>
        /// The domain and host name come from the local machine's IP global properties, so fqdn is
        /// "host.domain". For example, host "srv01" and domain "corp.local" give
        /// "srv01.corp.local", and an empty domain gives "srv01.".
        /// </summary>
        private SccmConfigureTaskSequenceData SetupConfigureTaskSequenceData(string taskSequenceName, string packageName,
                                            Version intelScsVersion, string rcsAdminUserName,
                                            SecureString secureRcsAdminUserPwd, string rcsProfileName)
        {
            string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string fullyQualifiedRcsAdminUserName = domain + "\\" + rcsAdminUserName;
            string fqdn = IPGlobalProperties.GetIPGlobalProperties().HostName + "." + domain;

            return new SccmConfigureTaskSequenceData()
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = String.Empty.ToSecureString(),

                TaskSequenceName = taskSequenceName,
                TaskSequenceDescription = string.Format(_taskSequenceDescriptionFormats[VProAmtConfigMgrEMATaskSequencesTypes.Configure], intelScsVersion.ToString(3)),

                PackageName = packageName,

                TrustedHost = fqdn
            };
        }

        private SccmUnconfigureTaskSequenceData SetupUnconfigureTaskSequenceData(string taskSequenceName, string packageName,
                                            Version intelScsVersion, string rcsAdminUserName,
                                            SecureString secureRcsAdminUserPwd)
        {
            string domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string fullyQualifiedRcsAdminUserName = domain + "\\" + rcsAdminUserName;
            string fqdn = IPGlobalProperties.GetIPGlobalProperties().HostName + "." + domain;

            return new SccmUnconfigureTaskSequenceData()
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = String.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName,
                TaskSequenceDescription = string.Format(_taskSequenceDescriptionFormats[VProAmtConfigMgrEMATaskSequencesTypes.Unconfigure], intelScsVersion.ToString(3)),

                PackageName = packageName,

                RcsAddress = fqdn,
                WMIUser = fullyQualifiedRcsAdminUserName,
                WMIPassword = secureRcsAdminUserPwd
            };
        }

        /// <summary>
        /// Checks existence first, so deleting an absent sequence is a logged no-op. Only a failed
        /// delete of an existing sequence throws DeleteTaskSequenceException, and this also applies
        /// when it is called from the finally block of CreateTaskSequence.
        /// </summary>
        private void DeleteTaskSequence(string taskSequenceName)
        {
            if (!DoesTaskSequenceExist(taskSequenceName))
            {
                Log.Write(LogLevelEnum.Info, "VPACMTS-DTS01", "Task sequence '" + taskSequenceName + "' does not exist. No need to " +
                                                                "attempt to delete it.");

                return;
            }

            SccmTaskSequenceData sccmTaskSequenceData = new SccmTaskSequenceData()
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = String.Empty.ToSecureString(),
                TaskSequenceName = taskSequenceName
            };

            SccmReturnCodes configMgrResult = ConfigMgrService.DeleteTaskSequence(sccmTaskSequenceData);

            if (configMgrResult != SccmReturnCodes.Success)
            {
                string errorMsg = "The ConfigMgr service layer failed to delete the Task sequence '" + taskSequenceName + "'";

                Log.Write(LogLevelEnum.Error, "VPACMTS-DTS02", "Error: " + errorMsg);

                throw new DeleteTaskSequenceException(errorMsg);
            }
        }

        /// <summary>
        /// A null or empty name returns without querying ConfigMgr. Any other name goes through the
        /// existence check in DeleteTaskSequence.
        /// </summary>
        private void CleanUpAfterFailedAttemptToCreateTaskSequence(string taskSequenceName)
        {
            if (String.IsNullOrEmpty(taskSequenceName))
            {
                return;
            }

            DeleteTaskSequence(taskSequenceName);
        }

        /// <summary>
        /// The root folder is requested before every move, using the server data from the utilities
        /// object. A non-Success return from either step throws CreateTaskSequenceException, which
        /// CreateTaskSequence logs and answers by deleting the sequence.
        /// </summary>
        private void CreateTaskSequenceFolderAndPutInTaskSequence(string taskSequenceName)
        {
            String torritixFolderName = "Torritix vPro-AMT EMA Task Sequences";

            SccmServerData sccmServerData = VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData();

            Log.Write(LogLevelEnum.Info, "VPACMTS-CTSFAPITS01", "Creating the Torritix task sequence folder " + "'" + torritixFolderName + "'" + " in ConfigMgr.");

            SccmReturnCodes configMgrResult = ConfigMgrService.CreateObjectTypeRootFolder(torritixFolderName, ObjectContainerType.TaskSequences, sccmServerData);

            if (configMgrResult != SccmReturnCodes.Success)
            {
                string errorMsg = "The ConfigMgr service layer failed to create the Torritix task sequence folder " + "'" + torritixFolderName + "'";

                Log.Write(LogLevelEnum.Error, "VPACMTS-CTSFAPITS02", "Error: " + errorMsg);

                throw new CreateTaskSequenceException(errorMsg);
            }

            Log.Write(LogLevelEnum.Info, "VPACMTS-CTSFAPITS03", "Putting task sequence into the Torritix task sequence folder.");

            configMgrResult = ConfigMgrService.PutTaskSequenceInTaskSequenceFolder(torritixFolderName, taskSequenceName, sccmServerData);

            if (configMgrResult != SccmReturnCodes.Success)
            {
                string errorMsg = "The ConfigMgr service layer failed to put the task sequence '" + taskSequenceName + "' into the Torritix task " +
                                    "sequence folder " + "'" + torritixFolderName + "'";

                Log.Write(LogLevelEnum.Error, "VPACMTS-CTSFAPITS04", "Error: " + errorMsg);

                throw new CreateTaskSequenceException(errorMsg);
            }
        }
    }
}
