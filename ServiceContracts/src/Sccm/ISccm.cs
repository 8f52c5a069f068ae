/*
 * Declares the contract for a service that creates, lists, checks and deletes packages,
 * collections, task sequences, applications, folders and hardware-inventory classes, together with
 * the constants and enums its callers pass in. Most operations report an SccmReturnCodes value and
 * hand results back through out parameters, while the existence checks return a bare bool.
 * Connection details travel in an SccmServerData argument or inside the per-object data types.
 */
using System;
using System.Collections.Generic;

namespace ServiceContracts.Sccm
{
    /// <summary>
    /// Pairs each operating-system identifier, the ...Name constant, with a readable label, the
    /// ...Annotation constant. Every label ends in ", " so labels can be appended one after another
    /// into a list, which leaves a trailing separator after the last one. These are const, so their
    /// values are compiled into each caller and a change only reaches callers that are rebuilt.
    /// </summary>
    public static class WindowsOperatingSystemConstantNames
    {
        public const string AllX86Windows2000Name = "All_x86_Windows_2000";
        public const string AllX86Windows2000Annotation = "All Windows 2000(32-bit), ";

        public const string AllX86WindowsXpName = "All_x86_Windows_XP";
        public const string AllX86WindowsXpAnnotation = "All Windows XP (32-bit), ";

        public const string X86WindowsXpProfessionalServicePack3Name = "x86_Windows_XP_Professional_Service_Pack_3";
        public const string X86WindowsXpProfessionalServicePack3Annotation = "Windows XP SP3 (32-bit), ";

        public const string AllX64WindowsXpProfessionalName = "All_x64_Windows_XP_Professional";
        public const string AllX64WindowsXpProfessionalNameAnnotation = "All Windows XP (64-bit), ";

        public const string X64WindowsXpProfessionalSp2Name = "x64_Windows_XP_Professional_SP2";
        public const string X64WindowsXpProfessionalSp2Annotation = "Windows XP SP2 (64-bit), ";

        public const string AllX64WindowsVistaName = "All_x64_Windows_Vista";
        public const string AllX64WindowsVistaAnnotation = "All Windows Vista (64-bit), ";

        public const string AllX86WindowsVistaName = "All_x86_Windows_Vista";
        public const string AllX86WindowsVistaAnnotation = "All Windows Vista (86-bit), ";

        public const string X64WindowsVistaSp2Name = "x64_Windows_Vista_SP2";
        public const string X64WindowsVistaSp2Annotation = "Windows Vista SP2 (64-bit), ";

        public const string X86WindowsVistaSp2Name = "x86_Windows_Vista_SP2";
        public const string X86WindowsVistaSp2Annotation = "Windows Vista SP2 (86-bit), ";

        public const string AllX64Windows7ClientName = "All_x64_Windows_7_Client";
        public const string AllX64Windows7ClientAnnotation = "All Windows 7 (64-bit), ";

        public const string AllX86Windows7ClientName = "All_x86_Windows_7_Client";
        public const string AllX86Windows7ClientAnnotation = "All Windows 7 (86-bit), ";

        public const string X64Windows7ClientName = "x64_Windows_7_Client";
        public const string X64Windows7ClientAnnotation = "Windows 7 (64-bit), ";

        public const string X64Windows7Sp1Name = "x64_Windows_7_SP1";
        public const string X64Windows7Sp1Annotation = "Windows 7 SP1 (64-bit), ";

        public const string X86Windows7ClientName = "x86_Windows_7_Client";
        public const string X86Windows7ClientAnnotation = "Windows 7 (86-bit), ";

        public const string X86Windows7Sp1Name = "x86_Windows_7_SP1";
        public const string X86Windows7Sp1Annotation = "Windows 7 SP1 (86-bit), ";

        public const string AllX64Windows8ClientName = "All_x64_Windows_8_Client";
        public const string AllX64Windows8ClientAnnotation = "All Windows 8 (64-bit), ";

        public const string AllX86Windows8ClientName = "All_x86_Windows_8_Client";
        public const string AllX86Windows8ClientAnnotation = "All Windows 8 (86-bit), ";

        public const string AllX64Windows81ClientName = "All_x64_Windows_8.1_Client";
        public const string AllX64Windows81ClientAnnotation = "All Windows 8.1 (64-bit), ";

        public const string AllX86Windows81ClientName = "All_x86_Windows_8.1_Client";
        public const string AllX86Windows81ClientAnnotation = "All Windows 8.1 (86-bit), ";

        public const string AllX64Windows10AndHigherClientsName = "All_x64_Windows_10_and_higher_Clients";
        public const string AllX64Windows10AndHigherClientsAnnotation = "All Windows 10 (64-bit), ";

        public const string AllX86Windows10AndHigherClientsName = "All_x86_Windows_10_and_higher_Clients";
        public const string AllX86Windows10AndHigherClientsAnnotation = "All Windows 10 (86-bit), ";
    }

    /// <summary>
    /// There are three distinct values: Success is 0, Error is 1 and NotImplemented is 2. Every
    /// other member is an alias, so SccmReturnCodes.OK == SccmReturnCodes.Success is true,
    /// default(SccmReturnCodes) is Success, and ToString may print any name sharing a value;
    /// compare values, not names.
    /// </summary>
    public enum SccmReturnCodes
    {
        Success,
        Error,
        NotImplemented,
        SUCCESS = Success,
        OK = Success,
        Failure = Error,
        FAILED = Error,
        InvalidArgumentError = Error
    }

    /// <summary>
    /// The Does... methods and IsConfigurationMofFileAlreadyUpdated return only bool, so their
    /// result carries no error code, unlike the rest.
    /// </summary>
    public interface ISccmService
    {
        SccmReturnCodes GetSmsUncShare(SccmServerData serverData, out string uncShare);

        SccmReturnCodes GetTorritixSmsUncShare(SccmServerData serverData, out string torritixUncShare);

        SccmReturnCodes GetSmsSiteCode(SccmServerData serverData, out string siteCode);

        SccmReturnCodes GetPrimarySite(SccmServerData serverData, out string serverName);

        /// <summary>
        /// EditConfigurationMof and UndoConfigurationMof take no arguments, so the file they act on
        /// is chosen by the implementation, not the caller.
        /// </summary>
        SccmReturnCodes EditConfigurationMof();

        SccmReturnCodes UndoConfigurationMof();

        bool IsConfigurationMofFileAlreadyUpdated();

        /// <summary>
        /// Unlike IsConfigurationMofFileAlreadyUpdated, the answer comes back in isFileUpToDate
        /// apart from the return code, so a failed check can be told apart from a false answer.
        /// </summary>
        SccmReturnCodes IsConfigurationMofFileUpToDate(out bool isFileUpToDate);

        SccmReturnCodes CreatePackage(SccmPackageData sccmPackageData);

        /// <summary>
        /// Deletion identifies the package by name with separate credentials, while CreatePackage
        /// and DoesPackageExist take a whole SccmPackageData.
        /// </summary>
        SccmReturnCodes DeletePackage(string packageName, SccmServerData smsCreds);

        bool DoesPackageExist(SccmPackageData packageData);

        SccmReturnCodes GetPackageData(SccmServerData smsCreds, string packageName, out SccmPackageObjectData packageObjectData);

        SccmReturnCodes GetListOfPackagesByNameStartsWithSubstring(SccmServerData smsCreds, string packageBaseName, out List<string> packageNamesList);

        /// <summary>
        /// The folder is made for the one object kind given by ObjectContainerType;
        /// DoesTypeRootFolderExists takes the same name and kind, and the Put...In...Folder methods
        /// place items by folder name.
        /// </summary>
        SccmReturnCodes CreateObjectTypeRootFolder(string name, ObjectContainerType objectType, SccmServerData credentials);

        SccmReturnCodes PutPackageInPackageFolder(string torritixPackageFolderName, string oobAcuConfigPackageName, SccmServerData smsCreds);

        /// <summary>
        /// The three collection builders, DeleteCollection and DoesCollectionExist all take
        /// SccmCollectionData, so one data object can describe a collection through creation, check
        /// and deletion.
        /// </summary>
        SccmReturnCodes CreateOOBReadyCollection(SccmCollectionData sccmCollectionData);

        SccmReturnCodes CreateOOBNotReadyCollection(SccmCollectionData sccmCollectionData);

        SccmReturnCodes CreateOOBUnsupportedConfigurationCollection(SccmCollectionData sccmCollectionData);

        SccmReturnCodes DeleteCollection(SccmCollectionData sccmCollectionData);

        bool DoesCollectionExist(SccmCollectionData collectionData);

        SccmReturnCodes GetListOfCollectionsByNameStartsWithSubstring(SccmServerData smsCreds, string collectionBaseName, out List<string> collectionNamesList);

        SccmReturnCodes GetFirstRuleOfCollection(SccmServerData smsCreds, string collectionName, out string ruleText);

        /// <summary>
        /// TaskSequenceType has one member per task-sequence builder in this interface: Discovery,
        /// Configuration, Unconfiguration, and the EMA configure and unconfigure variants declared
        /// at the end.
        /// </summary>
        SccmReturnCodes CreateDiscoverTaskSequence(SccmTaskSequenceData sccmTaskSequenceData);

        SccmReturnCodes CreateConfigureTaskSequence(SccmConfigureTaskSequenceData sccmConfigureTaskSequenceData);

        SccmReturnCodes CreateUnconfigureTaskSequence(SccmUnconfigureTaskSequenceData sccmUnconfigureTaskSequenceData);

        SccmReturnCodes DeleteTaskSequence(SccmTaskSequenceData sccmTaskSequenceData);

        bool DoesTaskSequenceExist(SccmTaskSequenceData sccmTaskSequenceData);

        SccmReturnCodes GetListOfTaskSequencePackagesByNameStartsWithSubstring(SccmServerData smsCreds, string taskSequencePackageBaseName, out List<string> taskSequencePackageNamesList);

        SccmReturnCodes PutTaskSequenceInTaskSequenceFolder(string torritixTaskSequenceFolderName, string discoverTaskSequenceName, SccmServerData smsCreds);

        /// <summary>
        /// Application identifiers are strings in SupersedeApplication, RetireReInstateApplication
        /// and GetSccmApplicationStatus but Guid in DistributeApplication and
        /// PutApplicationInApplicationFolder, so callers convert between the two forms.
        /// </summary>
        SccmReturnCodes CreateApplication(SccmServerData connection, SystemsManagementCatalogApplication applicationData);

        SccmReturnCodes SupersedeApplication(SccmServerData connection, string applicationId, string supersedingApplicationId);

        /// <summary>
        /// One method covers both directions; the ApplicationPublicationState argument has only two
        /// distinct values to choose between.
        /// </summary>
        SccmReturnCodes RetireReInstateApplication(SccmServerData connection, string applicationId, ApplicationPublicationState appState);

        SccmReturnCodes DistributeApplication(SccmServerData connection, Guid applicationId, List<string> distributionPoints);

        SccmReturnCodes GetDistributionPoints(SccmServerData connection, out List<string> distributionPoints);

        SccmReturnCodes PutApplicationInApplicationFolder(SccmServerData connection, string folderName, Guid applicationId);

        SccmReturnCodes GetSccmApplicationStatus (SccmServerData connection, string appId, out SccmAppStatus appStatus);

        bool DoesTypeRootFolderExists(string folderName, ObjectContainerType objectType, SccmServerData serverData);

        SccmReturnCodes GetHWInventoryClassNameFromMofFile(string mofFile, out string className);

        SccmReturnCodes ImportHWInventoryClass(MofFileData addMofFileData);

        SccmReturnCodes RemoveHWInventoryClass(MofFileData removeMofFileData);

        bool DoesHWInventoryClassInMofExists(MofFileData mofFileData);

        /// <summary>
        /// Overload of ImportHWInventoryClass that also takes a siteCode string, such as one
        /// returned by GetSmsSiteCode.
        /// </summary>
        SccmReturnCodes ImportHWInventoryClass(MofFileData addMofFileData, string siteCode);

        SccmReturnCodes CreateEMAConfigureTaskSequence(SccmConfigureTaskSequenceData configureTaskSequenceData);

        SccmReturnCodes CreateEMAUnConfigureTaskSequence(SccmUnconfigureTaskSequenceData unconfigureTaskSequenceData);
    }

    /// <summary>
    /// Values are explicit: KB 0, MB 1, GB 2, so default(DiskSpaceUnits) is KB.
    /// </summary>
    public enum DiskSpaceUnits
    {
        KB = 0,
        MB = 1,
        GB = 2
    };

    public enum TaskSequenceType
    {
        Configuration,
        Discovery,
        Unconfiguration,
        EMAConfiguration,
        EMAUnconfiguration
    }

    /// <summary>
    /// Values are implicit, 0 to 2 in declaration order, so reordering the members changes the
    /// number each name maps to.
    /// </summary>
    public enum PrestagedDistributionPointSetting
    {
        DownloadContentChanges,
        AutoDownload,
        ManuallyCopy
    }

    /// <summary>
    /// Published is 0 and Expired is 1; Unretired, Retired and EXPIRED are aliases, so
    /// default(ApplicationPublicationState) is Published.
    /// </summary>
    public enum ApplicationPublicationState
    {
        Published,
        Expired,
        Unretired = Published,
        Retired = Expired,
        EXPIRED = Expired
    }

    /// <summary>
    /// Values are explicit and non-contiguous, from 2 up to 6000, and casting any other integer
    /// yields an unnamed value with no error. The last eight members are aliases: Package,
    /// PackagePackage and SmsPackage equal 2, the three task-sequence names equal 20, and
    /// ConfigMgrApplication and APPLICATION_OBJECTS equal 6000, so ToString may print any of the
    /// names sharing a value.
    /// </summary>
    public enum ObjectContainerType
    {
        SMS_Package = 2,
        SMS_Advertisement = 3,
        SMS_Query = 7,
        SMS_Report = 8,
        SMS_MeteredProductRule = 9,
        SMS_ConfigurationItem = 11,
        SMS_OperatingSystemInstallPackage =	14,
        SMS_StateMigration = 17,
        SMS_ImagePackage = 18,
        SMS_BootImagePackage = 19,
        SMS_TaskSequencePackage = 20,
        SMS_DeviceSettingPackage = 21,
        SMS_DriverPackage = 23,
        SMS_Driver = 25,
        SMS_SoftwareUpdate = 1011,
        SMS_ConfigurationItemBaseLine = 2011,
        SMS_Application = 6000,
        Package = SMS_Package,
        PackagePackage = SMS_Package,
        SmsPackage = SMS_Package,
        TaskSequence = SMS_TaskSequencePackage,
        TaskSequences = SMS_TaskSequencePackage,
        SmsTaskSequencePackage = SMS_TaskSequencePackage,
        ConfigMgrApplication = SMS_Application,
        APPLICATION_OBJECTS = SMS_Application
    }
}
