using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The screens of the application. The values are single bits: a <see cref="NavigationViewModel"/>
    /// holds the sum of the screens it offers.
    /// </summary>
    [Flags]
    public enum NavigationItemType
    {
        None = 0,
        RemoteProvisioning = 1 << 0,
        UsbProvisioning = 1 << 1,
        SystemDiscovery = 1 << 2,
        OobIndications = 1 << 3,
        ClientConfiguration = 1 << 4,
        Operations = 1 << 5,
        Reports = 1 << 6,
        TaskQueue = 1 << 7,
        RpLicensing = 1 << 8,
        RpCertificateSetup = 1 << 9,
        RpConfiguration = 1 << 10,
        RpEMAConfiguration = 1 << 11,
        OobiPolicies = 1 << 12,
        OobiConfigureSubscriptions = 1 << 13,
        OobiSubscriptionsStatus = 1 << 14,
        OobiEvents = 1 << 15,
        KvmConnect = 1 << 16,
        PowerManagement = 1 << 17,
        RemoteDiskWipe = 1 << 18,
        PowerProfile = 1 << 19,
        BootOrder = 1 << 20,
        BiosSettings = 1 << 21,
        BiosPasswords = 1 << 22,
    }

    /// <summary>How bad an error reported through <see cref="MainViewModel.ApplicationError"/> is.</summary>
    public enum ApplicationErrorType
    {
        Error,
        FatalError,
    }

    /// <summary>Whether the application is busy (<see cref="ActivityStateEventArgs"/>).</summary>
    public enum ActivityState
    {
        Idle,
    }

    /// <summary>The tabs of the settings window.</summary>
    public enum SettingsTab
    {
        AccountSetup,
        KACESettings,
        IndicationsSettings,
    }

    /// <summary>The kind of task a wizard builds (category and task shown in the queue and the summaries).</summary>
    public enum TaskWizardType
    {
        ClientConfigPowerProfile,
        ClientConfigBootOrder,
        ClientConfigBiosSettings,
        ClientConfigBiosPasswords,
        OperationsPowerManagement,
        OperationsRemoteDiskWipe,
        ReportsBatteryHealth,
        ReportsHardwareInventory,
        ReportsOobManageability,
        ReportsProvisioning,
    }

    /// <summary>The steps of a task wizard.</summary>
    public enum TaskWizardStep
    {
        Start,
        SelectClients,
        ScheduleTask,
        Summary,
        ViewReport,
    }

    /// <summary>What a report or disk wizard does: schedule a task, or retrieve (at once / the disk).</summary>
    public enum TaskType
    {
        Schedule,
        Retrieve,
    }

    /// <summary>The state of a queued task, by the numbers of the stored task status.</summary>
    public enum TaskStatusType
    {
        Unknown = 0,
        OnHold = 1,
        Pending = 2,
        Running = 3,
        Completed = 10,
        CompletedWithErrors = 11,
        Cancelled = 12,
        Aborted = 13,
    }

    /// <summary>The report a report wizard shows or schedules.</summary>
    public enum ReportType
    {
        BatteryHealth,
        HardwareInventory,
        OobManageability,
        Provisioning,
    }

    /// <summary>What the BIOS password wizard does.</summary>
    public enum BiosPasswordTaskType
    {
        ClearPassword,
        SetPassword,
        SetLength,
        ConfigureRules,
    }

    /// <summary>The BIOS password a task sets or clears.</summary>
    public enum PasswordType
    {
        Administrator,
        System,
    }

    /// <summary>How the password rules are configured: the strong password rule, or each rule.</summary>
    public enum ConfigureRulesOptionType
    {
        StrongPassword,
        Customize,
    }

    public enum EnabledDisabledItemType
    {
        Enabled,
        Disabled,
    }

    public enum RequireItemType
    {
        NoChange,
        Enabled,
        Disabled,
    }

    /// <summary>The boot devices of the boot order wizard.</summary>
    public enum BootOrderDeviceType
    {
        InternalHdd,
        CdDvdDrive,
        OnboardNic,
        UsbStorageDevice,
        FloppyDiskDrive,
    }

    /// <summary>Desktop power packages, by their index in <c>ConfigureIntelManageability.DesktopPowerPackages</c>.</summary>
    public enum DesktopPowerPolicyType
    {
        NoChange = 0,
        OnInS0 = 1,
        OnInS0_S3 = 2,
        OnInS0_S3_S4_S5 = 3,
        OnInS0_MeWakeInS3 = 4,
        OnInS0_MeWakeInS3_S4_S5 = 5,
        OnInS0_S3_S4_S5_OffAfterPowerLoss = 6,
        OnInS0_MeWakeInS3_S4_S5_OffAfterPowerLoss = 7,
    }

    /// <summary>Mobile power packages, by their index in <c>ConfigureIntelManageability.MobilePowerPackages</c>.</summary>
    public enum MobilePowerPolicyType
    {
        NoChange = 0,
        OnInS0 = 1,
        OnInS0_S3_AC = 2,
        OnInS0_S3_AC_S4_S5_AC = 3,
        OnInS0_MeWakeInS3_AC = 4,
        OnInS0_MeWakeInS3_AC_S4_S5_AC = 5,
    }

    /// <summary>The power actions of the power management wizard.</summary>
    public enum PowerManagementActionType
    {
        AmtOn,
        AmtOff,
        OsShutdown,
        OsRestart,
        GetPowerState,
    }

    /// <summary>How system discovery finds clients.</summary>
    public enum DiscoveryMethodType
    {
        DNS,
        IpRange,
        KACEAll,
    }

    /// <summary>The discovery input that is wrong.</summary>
    public enum DiscoveryMethodProblemType
    {
        IpRangeStart,
        IpRangeEnd,
        KACEDiscovery,
    }

    /// <summary>What system discovery does with the chosen systems.</summary>
    public enum SystemDiscoveryActionType
    {
        OnlyAddNew,
        AddUpdate,
        Clear,
    }

    /// <summary>The client field a client search looks at.</summary>
    public enum ClientSearchParameter
    {
        HostName,
        DomainName,
        Model,
        ServiceTag,
        OsName,
    }

    /// <summary>How a client search compares.</summary>
    public enum ClientSearchCondition
    {
        Contains,
        BeginsWith,
        EndsWith,
        Matches,
    }

    /// <summary>The filter of the event list.</summary>
    public enum EventFilterTypes
    {
        None,
        Client,
        MessageId,
        ClientAndMessageId,
    }

    /// <summary>The indication filters a policy may hold.</summary>
    [Flags]
    public enum IndicationFiltersFlags
    {
        None = 0,
        IntelAmtCorePlatform = 1 << 0,
        IntelAmtPlatform = 1 << 1,
        IntelAmtMePresence = 1 << 2,
        IntelAmtFeatures = 1 << 3,
        IntelAmtUser = 1 << 4,
        IntelAmtFwProgressEvents = 1 << 5,
        IntelAmtAll = 1 << 6,
    }

    /// <summary>What saving an indications object did.</summary>
    [Flags]
    public enum IndicationsUpdateObjectResultFlags
    {
        None = 0,
        Saved = 1 << 0,
        Deleted = 1 << 1,
    }

    /// <summary>The state of a subscription over all its clients.</summary>
    public enum SubscriptionStatusRollupTypes
    {
        None,
        Unknown,
        Pending,
        Running,
        Completed,
        CompletedWithErrors,
        PendingStop,
        Stopping,
        Stopped,
        StoppedCompletely,
    }

    /// <summary>The operation of a subscription over all its clients.</summary>
    public enum SubscriptionOperationRollupTypes
    {
        None,
        Unknown,
        Subscribe,
        Unsubscribe,
    }

    /// <summary>The modifier of a subscription over all its clients.</summary>
    public enum SubscriptionModifierRollupTypes
    {
        None,
        Unknown,
        Stop,
    }

    /// <summary>The pages of the SCS upgrade wizard.</summary>
    public enum UpgradeScsWizardPage
    {
        Page1,
        Page2,
        Page3,
    }

    /// <summary>The steps of the SCS upgrade wizard.</summary>
    public enum UpgradeScsWizardStep
    {
        Step1,
        Step2,
        Step3,
        Step4,
    }
}

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>How <see cref="IEnumerableExtensions.ToDataTable"/> names its columns.</summary>
    [Flags]
    public enum ToDataTableOptions
    {
        None = 0,
        LoadColumnNameFromResource = 1 << 0,
    }
}
