/*
 * Sets up client discovery in ConfigMgr in three stages: it extends hardware inventory by editing
 * configuration.mof and importing a MOF class, creates three versioned device collections, then
 * creates a versioned package and a Discover task sequence with the same version. The work in each
 * stage runs inside try/catch blocks that log and turn exceptions into ClientDiscoveryReturnCodes
 * values instead of rethrowing. SetUpClientDiscovery merges the stage results through
 * UpdateReturnCode, so the caller gets Success, the single failing code, or MultipleErrors. The
 * collections depend on the inventory stage and the task sequence depends on the package stage,
 * but the package stage runs whatever happened before it. Service and helper objects are built
 * lazily through private properties and cached in fields for the life of the instance.
 */
using AdminToolkit;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.VersionUtilities;
using Torritix.Common.ConfigMgrEnvironment;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;
using ServiceContracts.Sccm;
using ServiceContracts.Security;
using System;
namespace Torritix.Command.vProOutOfBand.ClientDiscovery
{
    // Return codes
    public enum ClientDiscoveryReturnCodes
    {
        /// <summary>
        /// Success is pinned to 0 and the following members count up from it, so GenericError is 1
        /// and FailedToCreateDiscoverClientTaskSequence is 9.
        /// </summary>
        Success = 0,
        GenericError,
        NotImplemented,
        /// <summary>
        /// Never returned by a single stage; UpdateReturnCode produces it once a second failure is
        /// merged into an already failed result.
        /// </summary>
        MultipleErrors,
        FailedToExtendHardwareInventory,
        FailedToCreateCapableCollection,
        FailedToCreateProvisionedCompliantCollection,
        FailedToCreateProvisionedNotCompliantCollection,
        FailedToCreateAcuConfigPackage,
        FailedToCreateDiscoverClientTaskSequence,
        /// <summary>
        /// These aliases share the numeric values of the members they name, so NoErrors == Success
        /// and CreateConfigMgrPackageFailed == FailedToCreateAcuConfigPackage. Comparing against
        /// either name gives the same outcome, and ToString on such a value may print either name.
        /// </summary>
        NoErrors = Success,
        UnknownError = GenericError,
        ConfigMgrExtendHardwareInventoryFailed = FailedToExtendHardwareInventory,
        CreateConfigMgrCollection2KvmFailed = FailedToCreateCapableCollection,
        CreateConfigMgrCollection3KvmFailed = FailedToCreateProvisionedCompliantCollection,
        CreateConfigMgrCollection23EdgeFailed = FailedToCreateProvisionedNotCompliantCollection,
        CreateConfigMgrPackageFailed = FailedToCreateAcuConfigPackage,
        CreateConfigMgrTaskSequenceFailed = FailedToCreateDiscoverClientTaskSequence,
    }

    // Interface for the Client Discovery API
    public interface IClientDiscovery
    {
        /// <summary>
        /// Both methods report problems through the returned code rather than by throwing, which
        /// lets callers combine or compare outcomes without exception handling.
        /// </summary>
        ClientDiscoveryReturnCodes SetUpClientDiscovery(string discoverytype="");
        ClientDiscoveryReturnCodes UndoClientDiscoverySetup();
    }

    /// <summary>
    /// Holds no state apart from the lazily created helper objects. Every ConfigMgr call goes
    /// through those cached instances, so one ClientDiscovery object reuses the same service and
    /// helpers across all stages of a run.
    /// </summary>
    public class ClientDiscovery : IClientDiscovery
    {
        /// <summary>
        /// Each of these fields stays null until its matching property below is first read; code in
        /// this class reaches them only through those properties.
        /// </summary>
        private ServiceFactory _serviceFactory;
        private ISccmService _iSccmService;
        private VProAmtConfigMgrObjects _vProAmtConfigMgrObjects;
        private VProAmtConfigMgrPackage _vProAmtConfigMgrPackage;
        private VProAmtConfigMgrTaskSequences _vProAmtConfigMgrTaskSequences;
        private VProAmtConfigMgrCollections _vProAmtConfigMgrCollections;

        // Create the collections in ConfigMgr
        private ClientDiscoveryReturnCodes CreateCollections()
        {
            // Handles the collection types in a fixed order (Capable, ProvisionedCompliant,
            // ProvisionedNotCompliant) and stops at the first failure. If ProvisionedCompliant
            // fails, ProvisionedNotCompliant is never attempted and the caller gets only
            // FailedToCreateProvisionedCompliantCollection.
            Log.Write(LogLevelEnum.Verbose, "CDC-CCS01", "Setting up device collections in ConfigMgr.");

            // Handle Capable collection
            if (CreateCollection(VProAmtConfigMgrCollectionTypes.Capable) == false)
            {
                Log.Write(LogLevelEnum.Warning, "CDC-CCS02", "Error: Failed while processing a device collection of type " +
                          string.Format("\"{0}\"", VProAmtConfigMgrCollectionTypes.Capable));

                return ClientDiscoveryReturnCodes.FailedToCreateCapableCollection;
            }

            // Handle ProvisionedCompliant collection
            if (CreateCollection(VProAmtConfigMgrCollectionTypes.ProvisionedCompliant) == false)
            {
                Log.Write(LogLevelEnum.Warning, "CDC-CCS03", "Error: Failed while processing a device collection of type " +
                          string.Format("\"{0}\"", VProAmtConfigMgrCollectionTypes.ProvisionedCompliant));

                return ClientDiscoveryReturnCodes.FailedToCreateProvisionedCompliantCollection;
            }

            // Handle ProvisionedNotCompliant collection
            if (CreateCollection(VProAmtConfigMgrCollectionTypes.ProvisionedNotCompliant) == false)
            {
                Log.Write(LogLevelEnum.Warning, "CDC-CCS03", "Error: Failed while processing a device collection of type " +
                          string.Format("\"{0}\"", VProAmtConfigMgrCollectionTypes.ProvisionedNotCompliant));

                return ClientDiscoveryReturnCodes.FailedToCreateProvisionedNotCompliantCollection;
            }

            // Success
            return ClientDiscoveryReturnCodes.Success;
        }

        // Create a device collection
        private bool CreateCollection(VProAmtConfigMgrCollectionTypes collectionType)
        {
            // Creates a new collection only when none of this type exists or when the newest one
            // has an outdated query. Any exception along the way is logged and becomes false,
            // which CreateCollections maps to a type-specific return code.
            try
            {
                string baseName = VProAmtConfigMgrCollections.GetBaseNameOfCollection(collectionType);

                Log.Write(LogLevelEnum.Verbose, "CDC-CC01", "Checking if a version of the following device collection needs to be created in ConfigMgr: " + baseName);

                string currentName;
                int newCollectionVersion;

                // A true result means a collection of this type already exists. The out version is
                // the highest existing version, which is incremented below when a replacement is
                // needed.
                if (VProAmtConfigMgrCollections.GetNameAndVersionOfHighestLabeledCollection(collectionType, out currentName,
                                                                                            out newCollectionVersion) == true)
                {
                    // Device collections exists, need to verify if query is up to date
                    if (VProAmtConfigMgrCollections.IsCollectionQueryUpToDate(collectionType, currentName) == true)
                    {
                        // An existing collection with a current query counts as success, and
                        // nothing is created. Reruns therefore do not pile up duplicate
                        // collections.
                        Log.Write(LogLevelEnum.Warning, "CDC-CC02", "The following device collection is up to date: " + "\"" + currentName + "\"" +
                                                        ". " + string.Format("No need to create a new collection of type \"{0}\".", collectionType));
                        return true;
                    }

                    Log.Write(LogLevelEnum.Warning, "CDC-CC03", "The query of following device collection is out of date: " + "\"" + currentName + "\"" +
                                                    ". " + string.Format("A new collection of type \"{0}\" will be created with an updated query.", collectionType));

                    // Increment the collection version for the new collection
                    ++newCollectionVersion;
                }
                else
                {
                    // No device collections exists, need to creeate one
                    newCollectionVersion = 1;
                }

                // The constructed name is used only for the log line. The create call below
                // receives the type and version rather than this string.
                string newCollectionName = VProAmtConfigMgrCollections.ConstructCollectionName(collectionType, newCollectionVersion);

                Log.Write(LogLevelEnum.Warning, "CDC-CC04", "Creating the following device collection in ConfigMgr: " + newCollectionName);

                VProAmtConfigMgrCollections.CreateCollection(collectionType, newCollectionVersion);

                Log.Write(LogLevelEnum.Verbose, "CDC-CC05", "Successfully created the device collection.");

                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDC-CC06", "Error encountered while trying to analyze or create a " + string.Format("device collection of type \"{0}\"", collectionType));
                Log.Write(LogLevelEnum.Warning, ex, "CDC-C06");
                return false;
            }
        }

        // Extend hardware inventory to be able to report the names of the DCIS
        // applications that are installed on the remote machine
        private ClientDiscoveryReturnCodes ExtendHardwareInventory()
        {
            // The steps below must run in this order. MOF data needs the SMS Provider machine and
            // site code, the class name is read from that data, configuration.mof is brought up to
            // date, and only then is the class imported. The up-to-date flag from the
            // configuration.mof step decides whether an existing class must be re-imported.
            Log.Write(LogLevelEnum.Warning, "CDHI-EHI01", "Extending hardware inventory in ConfigMgr");

            try
            {
                // Set up the MOF file data
                MofFileData mofFileData = new MofFileData();
                // mofFileData is passed by ref so the helper can fill in server, credentials, MOF
                // content and site code on the same object that is later handed to the import
                // step.
                if (SetUpMofFileData(ref mofFileData) == false)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-EHI02", "Error: Failed to extend hardware inventory in ConfigMgr");
                    return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                }

                // Get the hardware inventory class name from the MOF file
                string newHardwareInventoryClassName;
                // Receives the MofFile value exactly as SetUpMofFileData left it; the class name
                // it yields is used for logging in the two later steps.
                if (GetHardwareInventoryClassName(mofFileData.MofFile, out newHardwareInventoryClassName) == false)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-EHI03", "Error: Failed to extend hardware inventory in ConfigMgr");
                    return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                }

                // Append the hardware inventory class definition to the site's configuration.mof file
                bool isConfigurationMofFileUpToDate;
                // A non-Success result here ends the stage, so the import is never attempted on
                // top of a configuration.mof that could not be checked or edited.
                ClientDiscoveryReturnCodes result = AppendClassToConfigurationMofFile(newHardwareInventoryClassName, out isConfigurationMofFileUpToDate);
                if (result != ClientDiscoveryReturnCodes.Success)
                {
                    return result;
                }

                // Import the hardware inventory MOF file into ConfigMgr
                return ImportHardwareInventoryMofFile(mofFileData, newHardwareInventoryClassName, isConfigurationMofFileUpToDate);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-EHI04", "Error encountered while trying to extend hardware inventory in ConfigMgr");
                Log.Write(LogLevelEnum.Warning, ex, "CDHI-EHI04");
                return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
            }
        }

        // Get the name of the hardware inventory class from the hardware inventory MOF file
        private bool GetHardwareInventoryClassName(string mofFile, out string className)
        {
            // The out parameter is set to empty before the try, so className has a defined value
            // on every path, including an exception. The method returns false whenever the service
            // call fails, the name comes back blank, or anything throws.
            bool result = true;

            Log.Write(LogLevelEnum.Verbose, "CDHI-GHICN01", "Getting the hardware inventory class name");

            className = string.Empty;

            try
            {
                if (ISccmService.GetHWInventoryClassNameFromMofFile(mofFile, out className) != SccmReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-GHICN02", "Error: Failed to get hardware inventory class name");
                    return false;
                }

                // A blank name is rejected even when the service reports Success, so later steps
                // never run with an empty class name.
                if (string.IsNullOrWhiteSpace(className) == true)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-GHICN03", "Error: SMS site code value is null or white space. Unable to get hardware inventory class name");
                    return false;
                }

                Log.Write(LogLevelEnum.Verbose, "CDHI-GHICN04", "Hardware inventory class name is: {0}", className);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-GHICN05", "Error encountered while trying to get hardware inventory class name");
                Log.Write(LogLevelEnum.Warning, ex, "CDHI-GHICN05");

                return false;
            }

            return result;
        }

        // Append the hardware inventory class definition to the site's configuration.mof file
        private ClientDiscoveryReturnCodes AppendClassToConfigurationMofFile(string className, out bool isConfigurationMofFileUpToDate)
        {
            // Starts as false, so any early failure reports the file as not up to date. It becomes
            // true only when the service confirms that the existing extensions are current.
            isConfigurationMofFileUpToDate = false;

            try
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF01", "Checking if the following hardware inventory class needs to be appended to the configuration.mof file of ConfigMgr: " + className);

                // Check if ACU extensions to configuration.mof file already exists
                if (ISccmService.IsConfigurationMofFileAlreadyUpdated() == true)
                {
                    // Check if extensions text in configuration.mof file is up to date
                    bool isCurrent;
                    // If the check itself fails, the stage fails rather than guessing. Appending
                    // without knowing the current state could leave two copies of the extensions
                    // in the file.
                    if (ISccmService.IsConfigurationMofFileUpToDate(out isCurrent) != SccmReturnCodes.Success)
                    {
                        Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF02", "Error: Unable to determine if the configuration.mof file of ConfigMgr is up to date or not");
                        return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                    }

                    isConfigurationMofFileUpToDate = isCurrent;

                    if (isCurrent == true)
                    {
                        Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF03", "The configuration.mof file of ConfigMgr has previously been extended and is up to date. " +
                                                            "Leaving the current extensions in place and continuing");
                        return ClientDiscoveryReturnCodes.Success;
                    }

                    Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF04", "The configuration.mof file of ConfigMgr has previously been extended but is out-of-date. The current extensions text in the file " +
                                                     "will be replaced with the latest extensions text");

                    // Undo the current ACU extensions, since they are out of data
                    if (ISccmService.UndoConfigurationMof() != SccmReturnCodes.Success)
                    {
                        Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF05", "Error: Failed to remove the current DCIS extensions from the configuration.mof file of ConfigMgr");
                        return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                    }

                    Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF06", "Successfully removed the current DCIS extensions from the configuration.mof file of ConfigMgr");
                }

                Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF07", "Appending the hardware inventory class to the configuration.mof file of ConfigMgr");
                // Reached both on a first-time setup and after stale extensions were undone; both
                // paths finish with the same append call.
                if (ISccmService.EditConfigurationMof() != SccmReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF08", "Error: Failed to edit the configuration.mof file of ConfigMgr");
                    return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                }

                Log.Write(LogLevelEnum.Verbose, "CDHI-ACTCMF09", "Successfully edited the configuration.mof file of ConfigMgr");

                return ClientDiscoveryReturnCodes.Success;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-ACTCMF10", "Error encountered while trying to edit the configuration.mof file of ConfigMgr");
                Log.Write(LogLevelEnum.Warning, ex, "CDHI-ACTCMF10");

                return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
            }
        }

        // Import hardware inventory MOF file into ConfigMgr to extend hardware inventory
        private ClientDiscoveryReturnCodes ImportHardwareInventoryMofFile(MofFileData mofFileData, string className, bool isConfigurationMofFileUpToDate)
        {
            // The decision uses the flag from the configuration.mof step. If the class exists and
            // configuration.mof was already current, the import is skipped. If the class exists
            // but configuration.mof was stale, it is imported again. If the class is absent, it is
            // imported whatever the flag says.
            try
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF01", "Checking if the following hardware inventory class needs to be imported into ConfigMgr: " + className);

                // Check if the hardware inventory class in the MOF file has previously been imported into ConfigMgr
                if (ISccmService.DoesHWInventoryClassInMofExists(mofFileData) == true)
                {
                    // Check if the configuration.mof file was up to date
                    if (isConfigurationMofFileUpToDate == true)
                    {
                        Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF02", "The hardware inventory class has previously been imported and is up to date. " +
                                                            "Leaving the current class in place and continuing");
                        return ClientDiscoveryReturnCodes.Success;
                    }

                    // Class was previously imported, but is out-of-date (because the configuration.mof file was out-of-date). 
                    Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF03", "The hardware inventory class has previously been imported, but it is out-of-date. " +
                                                    "The latest version of the class will be imported (and will effectively replace the current version of the class)");
                }

                Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF04", "Importing the hardware inventory class MOF file into ConfigMgr");
                // Any non-Success code from the import maps to FailedToExtendHardwareInventory,
                // the same code every failure in this stage returns.
                if (ISccmService.ImportHWInventoryClass(mofFileData) != SccmReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF05", "Error: Failed to import MOF file");
                    return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
                }

                Log.Write(LogLevelEnum.Verbose, "CDHI-IHIMF06", "Successfully imported MOF file");
                return ClientDiscoveryReturnCodes.Success;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDHI-IHIMF07", "Error encountered while trying to import MOF file");
                Log.Write(LogLevelEnum.Warning, ex, "CDHI-IHIMF07");

                return ClientDiscoveryReturnCodes.FailedToExtendHardwareInventory;
            }
        }

        // Set up the MOF file data
        private bool SetUpMofFileData(ref MofFileData mofFileData)
        {
            // Writes into the caller's MofFileData in place. On a failed site-code lookup the
            // server and credential fields stay set while SiteCode stays unset, and the caller
            // must rely on the false result rather than inspect the object.
            bool result = true;

            try
            {
                // Get the ConfigMgr SMS Provider machine name
                string smsProviderMachine = EnvironmentConfig.GetLocalSmsProviderMachineName();

                // In the MOF file data, pass along the ConfigMgr SMS Provider machine name, a user name (empty), and a password (empty).
                mofFileData.ServerName = smsProviderMachine;
                mofFileData.ServerUserName = string.Empty;
                // Both credential fields are empty, with the password supplied as a secure string
                // built from an empty string.
                mofFileData.ServerPassword = string.Empty.ToSecureString();

                // Attach a placeholder for MOF file content
                mofFileData.MofFile = string.Empty;

                // Get the SMS site code
                SccmServerData serverData = new SccmServerData
                {
                    ServerName = smsProviderMachine,
                    ServerUserName = string.Empty,
                    ServerPassword = string.Empty.ToSecureString()
                };

                string smsSiteCode;
                // A separate SccmServerData with the same machine and empty credentials is built
                // just for the site-code lookup. MofFileData is not passed here.
                if (ISccmService.GetSmsSiteCode(serverData, out smsSiteCode) != SccmReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-SUMFD01", "Error: Failed to get SMS site code. Unable to set up MOF file data");
                    return false;
                }

                // As with the class name, a blank site code is rejected even when the service call
                // reports Success.
                if (string.IsNullOrWhiteSpace(smsSiteCode) == true)
                {
                    Log.Write(LogLevelEnum.Warning, "CDHI-SUMFD02", "Error: SMS site code value is null or white space. Unable to set up MOF file data");
                    return false;
                }

                // Attach the SMS site code
                mofFileData.SiteCode = smsSiteCode;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDP-SUMFD03", "Error encountered while trying to set up MOF file data");
                Log.Write(LogLevelEnum.Warning, ex, "CDP-SUMFD03");
                result = false;
            }

            return result;
        }

        // Create a package in ConfigMgr
        private ClientDiscoveryReturnCodes CreatePackage(out int packageVersion,
                                                        out Version intelEMAConfigToolVersion)
        {

            // Initialize output parameters
            packageVersion = 1;
            // Both outputs get defaults before the try, version 1 and an empty Version, so they
            // are always assigned, even when an exception is caught and
            // FailedToCreateAcuConfigPackage is returned.
            intelEMAConfigToolVersion = new Version();
            try
            {
                Log.Write(LogLevelEnum.Verbose, "CDP-CP01", "Setting up an EMAConfig package in ConfigMgr.");

                // Check if any VProAMT ConfigMgr packages already exist
                Version version = null;


                if (VProAmtConfigMgrPackage.DoAnyVProAmtPackagesExist() == false)
                {

                    // If no ACU packages exist, check if any ACU task sequences already exist
                    if (VProAmtConfigMgrTaskSequences.DoAnyVProAmtTaskSequencesExist() == true)
                    {
                        // If ACU task sequences exist, but no packages exist, create a package with a version
                        // that is one larger than the highest version that exists
                        int taskSequenceVersion;
                        VProAmtConfigMgrTaskSequences.GetHighestVersionOfVProAmtTaskSequences(out taskSequenceVersion);
                        // Example: the highest existing task sequence is version 3, so the package
                        // becomes version 4, and CreateDiscoverTaskSequence then looks for and
                        // creates Discover version 4.
                        packageVersion = taskSequenceVersion + 1;
                    }
                }
                else
                {

                    Version latestEMAConfigToolVersion;
                    VProAmtConfigMgrPackage.GetVersionOfMostRecentEMAConfigExeFile(out latestEMAConfigToolVersion);

                    version = VProAmtConfigMgrPackage.GetVersionOfEMAConfigExeFileCarriedByApp();

                    // When packages exist, the newest tool version already in ConfigMgr is
                    // compared with the one the app carries. Example: if ConfigMgr holds 2.2.0 and
                    // the app carries 2.1.0, the existing package is reused and nothing is
                    // created.
                    if (VersionOperators.GreaterThanOrEqual(latestEMAConfigToolVersion, version, 3) == true)
                    {
                        // Packages exists, double check that EMAConfigTool.exe in version passed to app is the same or greater
                        // than the latest version
                        Log.Write(LogLevelEnum.Warning, "CDP-CP02", "An EMAConfig package with an EMAConfigTool.exe file with a version of " +
                                                        latestEMAConfigToolVersion.ToString(3) + " exists in ConfigMgr. The version is greater " +
                                                        "than or equal to the version (" + version.ToString(3) + ") of the EMAConfigTool.exe file carried by the app. No need to create a new package.");

                        // Set up output key packageVersion to latest version
                        int latestPackageVersion;
                        // Reusing the highest package version means the task sequence step checks
                        // for a Discover sequence of that version and creates one only if it is
                        // missing.
                        VProAmtConfigMgrPackage.GetHighestVersionOfVProAmtPackage(out latestPackageVersion);
                        packageVersion = latestPackageVersion;

                        // Set up output VersionTfs to EMAConfigTool version of latest VProAmt packages in ConfigMgr
                        intelEMAConfigToolVersion = latestEMAConfigToolVersion;
                        return ClientDiscoveryReturnCodes.Success;
                    }

                    // Get the highest version of any ACU ConfigMgr objects. Create a new package with a version
                    // that is one larger than that
                    int latestObjectsVersion;
                    // The app carries a newer tool than any package, so the new version is one
                    // above the highest version across all the object kinds. Example: if the
                    // highest object is version 5, package 6 is created with the app's tool
                    // version.
                    VProAmtConfigMgrObjects.GetHighestVersionOfVProAmtObjects(out latestObjectsVersion);
                    packageVersion = latestObjectsVersion + 1;
                }

                // Since we are creating a new package, get the EMAConfigTool version that the app ships with
                intelEMAConfigToolVersion = (version != null) ? version : VProAmtConfigMgrPackage.GetVersionOfEMAConfigExeFileCarriedByApp();

                Log.Write(LogLevelEnum.Warning, "CDP-CP03", string.Format("Creating version {0} of the EMAConfig package in ConfigMgr. ", packageVersion) +
                                                "The version corresponds to Intel SCS version " + intelEMAConfigToolVersion.ToString(3) + ".");

                // Reached on both creation paths: no packages at all, or existing packages with an
                // older tool. Both log version and tool version first.
                VProAmtConfigMgrPackage.CreateVProAmtPackage(packageVersion, intelEMAConfigToolVersion, true, null);

                Log.Write(LogLevelEnum.Verbose, "CDP-CP04", string.Format("Successfully created version {0} of the package.", packageVersion));

                return ClientDiscoveryReturnCodes.Success;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDP-CP05", "Error encountered while trying to analyze or create an EMAConfig package in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, ex, "CDP-CP05");
                return ClientDiscoveryReturnCodes.FailedToCreateAcuConfigPackage;
            }
        }

        // Set up client discovery
        public ClientDiscoveryReturnCodes SetUpClientDiscovery(string discoverytype="")
        {
            // Extend the hardware inventory
            ClientDiscoveryReturnCodes result = ExtendHardwareInventory();
            // Example traces: if inventory fails and everything else succeeds, collections are
            // skipped and the result is FailedToExtendHardwareInventory. If inventory and the
            // package both fail, the result is MultipleErrors and no task sequence is attempted.
            ClientDiscoveryReturnCodes newResult;

            if (result == ClientDiscoveryReturnCodes.Success)
            {
                // Create the device collections
                newResult = CreateCollections();
                // A collection failure is only possible when inventory succeeded, so result is
                // still Success here and takes the collection code unchanged.
                UpdateReturnCode(ref result, newResult);
            }
            else
            {
                Log.Write(LogLevelEnum.Warning, "CDS-SUCD01", "Skipping creation of collections because extending " +
                                                              "of hardware inventory failed.");
            }

            // Create an EMAConfig Tool package
            int packageVersion;
            Version intelEMAConfigToolVersion;
            // Runs whatever the inventory and collection stages returned; only the task sequence
            // depends on it. The out values carry the chosen version and tool version into that
            // next step.
            newResult = CreatePackage(out packageVersion, out intelEMAConfigToolVersion);
            UpdateReturnCode(ref result, newResult);

            // Create a corresponding task sequence
            if (newResult == ClientDiscoveryReturnCodes.Success)
            {
                newResult = CreateDiscoverTaskSequence(packageVersion, intelEMAConfigToolVersion);
                UpdateReturnCode(ref result, newResult);
            }
            else
            {
                Log.Write(LogLevelEnum.Warning, "CDS-SUCD02", "Skipping creation of Discover task sequence because creation " +
                                                                "of package failed.");
            }

            return result;
        }

        // Update return code to be returned to the calling method depending on the new result value
        private void UpdateReturnCode(ref ClientDiscoveryReturnCodes returnCode,
                                       ClientDiscoveryReturnCodes newResult)
        {
            // If new result is success, there is nothing in the return code to be updated
            if (newResult == ClientDiscoveryReturnCodes.Success)
            {
                return;
            }

            // If this is the first failure encountered so far, return the new result as the return code value
            if (returnCode == ClientDiscoveryReturnCodes.Success)
            {
                returnCode = newResult;
                return;
            }

            // If multiple failures have been encountered so far, return a generic "MultipleErrors" return code
            returnCode = ClientDiscoveryReturnCodes.MultipleErrors;
        }

        // Create a Discover task sequence
        private ClientDiscoveryReturnCodes CreateDiscoverTaskSequence(int packageVersion,
                                                                      Version intelEMAConfigToolVersion)
        {
            // The task sequence version always equals the package version chosen by CreatePackage,
            // which keeps each Discover sequence paired with the package of the same number.
            int packageVersionTfs = packageVersion;
            try
            {
                Log.Write(LogLevelEnum.Verbose, "CDTS-CDTS01", "Setting up a Discover task sequence in ConfigMgr.");

                // Check if task sequence already exists
                if (VProAmtConfigMgrTaskSequences.DoesVProAmtTaskSequenceExist(VProAmtConfigMgrTaskSequenceTypes.Discover, packageVersionTfs) == true)
                {
                    Log.Write(LogLevelEnum.Warning, "CDTS-CDTS02", string.Format("Version {0} of the Discover task ", packageVersion) +
                                                    "sequence already exists in ConfigMgr. Leaving the existing task sequence alone and continuing.");
                    return ClientDiscoveryReturnCodes.Success;
                }

                Log.Write(LogLevelEnum.Warning, "CDTS-CDTS03", string.Format("Creating version {0} of the Discover ", packageVersion) +
                                                "task sequence in ConfigMgr.");

                // Passes the tool version from CreatePackage along with the version, so the
                // sequence matches the tool in the package it pairs with. Any exception becomes
                // FailedToCreateDiscoverClientTaskSequence.
                VProAmtConfigMgrTaskSequences.CreateVProAmtDiscoverTaskSequence(packageVersionTfs, intelEMAConfigToolVersion);

                Log.Write(LogLevelEnum.Verbose, "CDTS-CDTS04", string.Format("Successfully created version {0} of ", packageVersion) +
                                                "the Discover task sequence.");

                return ClientDiscoveryReturnCodes.Success;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "CDTS-CDTS05", "Error encountered while trying to create a Discover task sequence in ConfigMgr.");
                Log.Write(LogLevelEnum.Warning, ex, "CDTS-CDTS05");
                return ClientDiscoveryReturnCodes.FailedToCreateDiscoverClientTaskSequence;
            }
        }

        // Unset up client discovery
        public ClientDiscoveryReturnCodes UndoClientDiscoverySetup()
        {
            return ClientDiscoveryReturnCodes.NotImplemented;
        }

        // Get service factory instance
        private ServiceFactory ServiceFactory
        {
            get
            {
                // Created on first read and cached, so the one factory instance serves every later
                // service request made through this object.
                if (_serviceFactory == null)
                {
                    _serviceFactory = new ServiceFactory();
                }

                return _serviceFactory;
            }
        }

        // Get ConfigMgr service instance
        private ISccmService ISccmService
        {
            get
            {
                if (_iSccmService == null)
                {
                    // The SCCM service is obtained from the factory only once. Every MOF,
                    // configuration.mof and site-code call in this class then goes through this
                    // single cached instance.
                    _iSccmService = ServiceFactory.CreateSccmService();
                }

                return _iSccmService;
            }
        }

        // Get VProAmtConfigMgrObjects instance
        private VProAmtConfigMgrObjects VProAmtConfigMgrObjects
        {
            get
            {
                // Created on first use and then reused. CreatePackage is the only method that
                // reads it, to find the highest version across object kinds.
                if (_vProAmtConfigMgrObjects == null)
                {
                    _vProAmtConfigMgrObjects = new VProAmtConfigMgrObjects();
                }

                return _vProAmtConfigMgrObjects;
            }
        }

        // Get VProAmtConfigMgrPackage instance
        private VProAmtConfigMgrPackage VProAmtConfigMgrPackage
        {
            get
            {
                // Each of these properties shares its type's name. A call written as
                // VProAmtConfigMgrPackage.Something binds to this cached instance when Something
                // is an instance member, and to the type itself when it is static, following the
                // C# rule for a member whose name equals its type's name.
                if (_vProAmtConfigMgrPackage == null)
                {
                    _vProAmtConfigMgrPackage = new VProAmtConfigMgrPackage();
                }

                return _vProAmtConfigMgrPackage;
            }
        }

        // Get VProAmtConfigMgrTaskSequences instance
        private VProAmtConfigMgrTaskSequences VProAmtConfigMgrTaskSequences
        {
            get
            {
                // Lazily created and shared by CreatePackage, which reads existing task sequence
                // versions, and CreateDiscoverTaskSequence, which checks for and creates the
                // Discover sequence.
                if (_vProAmtConfigMgrTaskSequences == null)
                {
                    _vProAmtConfigMgrTaskSequences = new VProAmtConfigMgrTaskSequences();
                }

                return _vProAmtConfigMgrTaskSequences;
            }
        }

        // Get VProAmtConfigMgrCollections instance
        private VProAmtConfigMgrCollections VProAmtConfigMgrCollections
        {
            get
            {
                // Lazily created on first use by CreateCollection, and reused for the base-name,
                // version, query-check, naming and creation calls of all three collection types.
                if (_vProAmtConfigMgrCollections == null)
                {
                    _vProAmtConfigMgrCollections = new VProAmtConfigMgrCollections();
                }

                return _vProAmtConfigMgrCollections;
            }
        }
    }
}
