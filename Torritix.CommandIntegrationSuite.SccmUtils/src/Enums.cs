using System;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Privileges found missing by the runtime permission checks.
    /// </summary>
    [Flags]
    public enum PermissionsError
    {
        None = 0,
        OSAdminCheckFailed = 1,
        SCCMAdminCheckFailed = 2,
        OsAdministratorCheckFailed = OSAdminCheckFailed,
        SccmAdministratorCheckFailed = SCCMAdminCheckFailed
    }

    /// <summary>
    /// Where a setting of the suite is kept: the application key (local machine) or the user's key.
    /// </summary>
    public enum RegSettingType
    {
        AppSetting,
        UserSetting,
        UserSettings = UserSetting,
        User = UserSetting,
        HKCU = UserSetting,
        Default = UserSetting,
        Application = AppSetting,
        HKeyLocalMachine = AppSetting,
        LocalMachineSCCM = AppSetting,
        CmdLineGlobalSettings = AppSetting,
        Node32Bit = AppSetting
    }

    /// <summary>
    /// Outcome of a boot image creation as it is reported to the console.
    /// </summary>
    public enum OSDStatus
    {
        Unknown,
        InProgress,
        Success,
        Error,
        Warning,
        SiteCodeUnAvailable,
        SiteServerUnAvailable,
        Failure = Error
    }

    /// <summary>
    /// Stage of a boot image creation; the first member is the default.
    /// </summary>
    public enum OSDProgressStates
    {
        Unknown,
        Started,
        Preparing,
        Extracting,
        Copying,
        CreatingBootImage,
        InjectingDrivers,
        DistributingContent,
        GatherInfo = Started,
        SetUpBootImage = Preparing,
        ExtractingFiles = Extracting,
        CopyingFiles = Copying,
        CreatingWinPEBootImage = CreatingBootImage,
        DriverInjection = InjectingDrivers,
        DistributingBootImage = DistributingContent
    }

    public enum BootImageProcessingStatus
    {
        Unknown,
        Activity,
        Success,
        Error,
        ServerUnavailable,
        SiteCodeUnavailable,
        Failed = Error
    }

    public enum BootImageProcessingStage
    {
        Unknown,
        DownloadingCabs,
        ValidatingDriverPackages,
        CreatingBootImage,
        Packaging = DownloadingCabs,
        Importing = ValidatingDriverPackages,
        Package = CreatingBootImage
    }

    public enum DLMCatalogProcessingStatus
    {
        Unknown,
        Activity,
        Success,
        Error,
        Failure = Error
    }

    public enum DLMCatalogProcessingStage
    {
        Unknown,
        DownloadingCabs,
        CreatingDriverPackages,
        Importing = DownloadingCabs,
        Packaging = CreatingDriverPackages
    }

    public enum DLMDownloadStatus
    {
        Download,
        Success,
        Error,
        STARTED = Download,
        SUCCESS = Success,
        FAILED = Error
    }
}
