namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    using Torritix.CommonFramework.Logging;

    /// <summary>
    ///     Contains static values and methods widely used across multiple IKU Editors and Assistants
    /// </summary>
    public partial class IntegrationKitUtilities
    {
        #region Public Fields

        /// <summary>
        /// Registry Root Handle.
        /// </summary>
        public static UIntPtr HKCR = (UIntPtr)0x80000000;

        /// <summary>
        /// Registry Current User Handle.
        /// </summary>
        public static UIntPtr HKCU = (UIntPtr)0x80000001;

        /// <summary>
        /// Registry Local Machine Handle.
        /// </summary>
        public static UIntPtr HKLM = (UIntPtr)0x80000002;

        /// <summary>
        /// Registry Users Handle.
        /// </summary>
        public static UIntPtr HKU = (UIntPtr)0x80000003;

        #endregion

        #region enums

        /// <summary>
        /// The ActionInProgress enum.
        /// </summary>
        public enum ActionInProgress
        {
            /// <summary>
            /// The NONE.
            /// </summary>
            NONE = 0, 

                      /// <summary>
                      /// The UPDATE.
                      /// </summary>
            UPDATE = 1, 

                      /// <summary>
                      /// The ADD.
                      /// </summary>
            ADD = 2, 

                     /// <summary>
                     /// The DELETE.
                     /// </summary>
            DELETE = 3
        }

        /// <summary>
        /// The AdvertisementFlag enum.
        /// </summary>
        public enum AdvertisementFlag
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The IMMEDIATE.
                       /// </summary>
            IMMEDIATE = 5,

            /// <summary>
            ///     The ONSYSTEMSTARTUP.
            /// </summary>
            ONSYSTEMSTARTUP = 8,

            /// <summary>
            ///     The ONUSERLOGON.
            /// </summary>
            ONUSERLOGON = 9,

            /// <summary>
            ///     The ONUSERLOGOFF.
            /// </summary>
            ONUSERLOGOFF = 10,

            /// <summary>
            ///     The WINDOWS_CE.
            /// </summary>
            WINDOWS_CE = 15,

            /// <summary>
            ///     The DONOT_FALLBACK.
            /// </summary>
            DONOT_FALLBACK = 17,

            /// <summary>
            ///     The ENABLE_TS_FROM_CD_AND_PXE.
            /// </summary>
            ENABLE_TS_FROM_CD_AND_PXE = 18,

            /// <summary>
            ///     The OVERRIDE_SERVICE_WINDOWS.
            /// </summary>
            OVERRIDE_SERVICE_WINDOWS = 20,

            /// <summary>
            ///     The REBOOT_OUTSIDE_OF_SERVICE_WINDOWS.
            /// </summary>
            REBOOT_OUTSIDE_OF_SERVICE_WINDOWS = 21,

            /// <summary>
            ///     The WAKE_ON_LAN_ENABLED.
            /// </summary>
            WAKE_ON_LAN_ENABLED = 22,

            /// <summary>
            ///     The SHOW_PROGRESS.
            /// </summary>
            SHOW_PROGRESS = 23,

            /// <summary>
            ///     The NO_DISPLAY.
            /// </summary>
            NO_DISPLAY = 25,

            /// <summary>
            ///     The ONSLOWNET.
            /// </summary>
            ONSLOWNET = 26
        }

        /// <summary>
        /// The CollectionStatus enum.
        /// </summary>
        public enum CollectionStatus
        {
            /// <summary>
            /// The NONE.
            /// </summary>
            NONE = 0, 

                      /// <summary>
                      /// The READY.
                      /// </summary>
                      READY = 1, 

                      /// <summary>
                      /// The REFRESHING.
                      /// </summary>
                      REFRESHING = 2,

            /// <summary>
            ///     The SAVING.
            /// </summary>
            SAVING = 3,

            /// <summary>
            ///     The EVALUATING.
            /// </summary>
            EVALUATING = 4,

            /// <summary>
            ///     The AWAITING_REFRESH.
            /// </summary>
            AWAITING_REFRESH = 5,

            /// <summary>
            ///     The DELETING.
            /// </summary>
            DELETING = 6,

            /// <summary>
            ///     The APPENDING_MEMBER.
            /// </summary>
            APPENDING_MEMBER = 7,

            /// <summary>
            ///     The QUERYING.
            /// </summary>
            QUERYING = 8
        }

        /// <summary>
        /// The ConstraintOperator enum.
        /// </summary>
        public enum ConstraintOperator
        {
            /// <summary>
            /// The None.
            /// </summary>
            None = 0, 

                      /// <summary>
                      /// The Equals.
                      /// </summary>
                      Equals = 1, 

                      /// <summary>
                      /// The NotEquals.
                      /// </summary>
                      NotEquals = 2,

            /// <summary>
            ///     The OneOf.
            /// </summary>
            OneOf = 3,

            /// <summary>
            ///     The GreaterThan.
            /// </summary>
            GreaterThan = 4,

            /// <summary>
            ///     The LessThan.
            /// </summary>
            LessThan = 5,

            /// <summary>
            ///     The Between.
            /// </summary>
            Between = 6,

            /// <summary>
            ///     The BeginsWith.
            /// </summary>
            BeginsWith = 7,

            /// <summary>
            ///     The EndsWith.
            /// </summary>
            EndsWith = 8,

            /// <summary>
            ///     The Contains.
            /// </summary>
            Contains = 9,

            /// <summary>
            ///     The Matches.
            /// </summary>
            Matches = 10,

            /// <summary>
            ///     The AllOf.
            /// </summary>
            AllOf = 11,

            /// <summary>
            ///     The NoneOf.
            /// </summary>
            NoneOf = 12,

            /// <summary>
            ///     The GreaterEquals.
            /// </summary>
            GreaterEquals = 13,

            /// <summary>
            ///     The LessEquals.
            /// </summary>
            LessEquals = 14,

            /// <summary>
            ///     The NotBeginsWith.
            /// </summary>
            NotBeginsWith = 15,

            /// <summary>
            ///     The NotEndsWith.
            /// </summary>
            NotEndsWith = 16,

            /// <summary>
            ///     The NotContains.
            /// </summary>
            NotContains = 17,

            /// <summary>
            ///     The NotMatches.
            /// </summary>
            NotMatches = 18,

            /// <summary>
            ///     The IsNull.
            /// </summary>
            IsNull = 19,

            /// <summary>
            ///     The AtLeast.
            /// </summary>
            AtLeast = 20,

            /// <summary>
            ///     The Exactly.
            /// </summary>
            Exactly = 21,

            /// <summary>
            ///     The Other.
            /// </summary>
            Other = 22
        }

        /// <summary>
        /// The ContainerItemType enum.
        /// </summary>
        public enum ContainerItemType
        {
            /// <summary>
            /// The None.
            /// </summary>
            None = 0, 

                      /// <summary>
                      /// The Package.
                      /// </summary>
                      Package = 2, 

                      /// <summary>
                      /// The Advertisement.
                      /// </summary>
                      Advertisement = 3,

            /// <summary>
            ///     The Query.
            /// </summary>
            Query = 7,

            /// <summary>
            ///     The Report.
            /// </summary>
            Report = 8,

            /// <summary>
            ///     The MeteredProductRule.
            /// </summary>
            MeteredProductRule = 9,

            /// <summary>
            ///     The ConfigurationItem.
            /// </summary>
            ConfigurationItem = 11,

            /// <summary>
            ///     The OperatingSystemInstallPackage.
            /// </summary>
            OperatingSystemInstallPackage = 14,

            /// <summary>
            ///     The StateMigration.
            /// </summary>
            StateMigration = 17,

            /// <summary>
            ///     The ImagePackage.
            /// </summary>
            ImagePackage = 18,

            /// <summary>
            ///     The BootImagePackage.
            /// </summary>
            BootImagePackage = 19,

            /// <summary>
            ///     The TaskSequencePackage.
            /// </summary>
            TaskSequencePackage = 20,

            /// <summary>
            ///     The DeviceSettingPackage.
            /// </summary>
            DeviceSettingPackage = 21,

            /// <summary>
            ///     The DriverPackage.
            /// </summary>
            DriverPackage = 23,

            /// <summary>
            ///     The Driver.
            /// </summary>
            Driver = 25,

            /// <summary>
            ///     The SoftwareUpdate.
            /// </summary>
            SoftwareUpdate = 1011,

            /// <summary>
            ///     The ConfigurationBaseline.
            /// </summary>
            ConfigurationBaseline = 2011
        }

        /// <summary>
        /// The DayOfWeek enum.
        /// </summary>
        public enum DayOfWeek
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The SUNDAY.
                       /// </summary>
            SUNDAY = 1, 

                       /// <summary>
                       /// The MONDAY.
                       /// </summary>
            MONDAY = 2, 

                       /// <summary>
                       /// The TUESDAY.
                       /// </summary>
            TUESDAY = 3,

            /// <summary>
            ///     The WEDNESDAY.
            /// </summary>
            WEDNESDAY = 4,

            /// <summary>
            ///     The THURSDAY.
            /// </summary>
            THURSDAY = 5,

            /// <summary>
            ///     The FRIDAY.
            /// </summary>
            FRIDAY = 6,

            /// <summary>
            ///     The SATURDAY.
            /// </summary>
            SATURDAY = 7
        }

        /// <summary>
        /// The DeviceFlag enum.
        /// </summary>
        public enum DeviceFlag
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The AlwaysAssign.
                       /// </summary>
            AlwaysAssign = 24, 

                       /// <summary>
                       /// The AssignWhenHighSpeed.
                       /// </summary>
            AssignWhenHighSpeed = 25, 

                       /// <summary>
                       /// The AssignWhenDocked.
                       /// </summary>
            AssignWhenDocked = 26
        }

        /// <summary>
        /// Maps exit code to DPInst exit codes.
        /// </summary>
        private enum ErrorCodeMapping : long
        {
            /// <summary>
            /// Success.
            /// </summary>
            Success = 0L,

            /// <summary>
            /// The can not access networkshare.
            /// </summary>
            CannotAccessNetworkshare = 2L,

            /// <summary>
            /// The invalid driver.
            /// </summary>
            InvalidDriver = 13L,

            /// <summary>
            /// The unsupported driver on machine.
            /// </summary>
            UnsupportedDriver = 1633L
        }

        /// <summary>
        /// The PackageFlag enum.
        /// </summary>
        public enum PackageFlag
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The DO_NOT_DOWNLOAD.
                       /// </summary>
            DO_NOT_DOWNLOAD = 24, 

                       /// <summary>
                       /// The PERSIST_IN_CACHE.
                       /// </summary>
            PERSIST_IN_CACHE = 25, 

                       /// <summary>
                       /// The USE_BINARY_DELTA_REP.
                       /// </summary>
            USE_BINARY_DELTA_REP = 26, 

                       /// <summary>
                       /// The NO_PACKAGE.
                       /// </summary>
            NO_PACKAGE = 28, 

                       /// <summary>
                       /// The USE_SPECIAL_MIF.
                       /// </summary>
            USE_SPECIAL_MIF = 29,

            /// <summary>
            ///     The DISTRIBUTE_ON_DEMAND.
            /// </summary>
            DISTRIBUTE_ON_DEMAND = 30
        }

        /// <summary>
        /// The PackageSourceFlag enum.
        /// </summary>
        public enum PackageSourceFlag
        {
            /// <summary>
            /// The StorageNeedsSpecifying.
            /// </summary>
            StorageNeedsSpecifying = 0, 

                       /// <summary>
                       /// The StorageNoSource.
                       /// </summary>
            StorageNoSource = 1, 

                       /// <summary>
                       /// The StorageDirect.
                       /// </summary>
            StorageDirect = 2, 

                       /// <summary>
                       /// The StorageCompress.
                       /// </summary>
            StorageCompress = 3,

            /// <summary>
            ///     The StorageLocal.
            /// </summary>
            StorageLocal = 4
        }

        /// <summary>
        /// The PackageType enum.
        /// </summary>
        public enum PackageType
        {
            /// <summary>
            /// The SWDPackage.
            /// </summary>
            SWDPackage = 0, 

                         /// <summary>
                         /// The DriverPackage.
                         /// </summary>
                         DriverPackage = 3, 

                         /// <summary>
                         /// The TaskSequencePackage.
                         /// </summary>
                         TaskSequencePackage = 4, 

                         /// <summary>
                         /// The SoftwareUpdatePackage.
                         /// </summary>
                         SoftwareUpdatePackage = 5, 

                         /// <summary>
                         /// The DeviceSettingPackage.
                         /// </summary>
                         DeviceSettingPackage = 6,

            /// <summary>
            ///     The OSImagePackage.
            /// </summary>
            OSImagePackage = 257,

            /// <summary>
            ///     The BootImagePackage.
            /// </summary>
            BootImagePackage = 258,

            /// <summary>
            ///     The OSInstallPackage.
            /// </summary>
            OSInstallPackage = 259,

            /// <summary>
            ///     The DriverCab_System: driver packages built from driver CABs for the full OS.
            /// </summary>
            DriverCab_System,

            /// <summary>
            ///     The DriverCab_WinPE: driver packages built from driver CABs for WinPE.
            /// </summary>
            DriverCab_WinPE,

            /// <summary>
            ///     The BootImage (a BootImagePackage).
            /// </summary>
            BootImage = BootImagePackage,

            /// <summary>
            ///     The SoftwarePackage, NORMAL and Program (an SWDPackage).
            /// </summary>
            SoftwarePackage = SWDPackage,
            NORMAL = SWDPackage,
            Program = SWDPackage
        }

        /// <summary>
        /// The ProgramFlag enum.
        /// </summary>
        public enum ProgramFlag
        {
            /// <summary>
            /// The AUTHORIZED_DYNAMIC_INSTALL.
            /// </summary>
            AUTHORIZED_DYNAMIC_INSTALL = 0, 

                       /// <summary>
                       /// The USECUSTOMPROGRESSMSG.
                       /// </summary>
            USECUSTOMPROGRESSMSG = 1, 

                       /// <summary>
                       /// The DEFAULT_PROGRAM.
                       /// </summary>
            DEFAULT_PROGRAM = 4, 

                       /// <summary>
                       /// The DISABLEMOMALERTONRUNNING.
                       /// </summary>
            DISABLEMOMALERTONRUNNING = 5, 

                       /// <summary>
                       /// The MOMALERTONFAIL.
                       /// </summary>
            MOMALERTONFAIL = 6, 

                       /// <summary>
                       /// The RUN_DEPENDANT_ALWAYS.
                       /// </summary>
            RUN_DEPENDANT_ALWAYS = 7, 

                       /// <summary>
                       /// The WINDOWS_CE.
                       /// </summary>
            WINDOWS_CE = 8, 

                       /// <summary>
                       /// The COUNTDOWN.
                       /// </summary>
            COUNTDOWN = 10, 

                       /// <summary>
                       /// The DISABLED.
                       /// </summary>
            DISABLED = 12, 

                       /// <summary>
                       /// The UNATTENDED.
                       /// </summary>
            UNATTENDED = 13,

            /// <summary>
            ///     The USERCONTEXT.
            /// </summary>
            USERCONTEXT = 14,

            /// <summary>
            ///     The ADMINRIGHTS.
            /// </summary>
            ADMINRIGHTS = 15,

            /// <summary>
            ///     The EVERYUSER.
            /// </summary>
            EVERYUSER = 16,

            /// <summary>
            ///     The NOUSERLOGGEDIN.
            /// </summary>
            NOUSERLOGGEDIN = 17,

            /// <summary>
            ///     The OKTOQUIT.
            /// </summary>
            OKTOQUIT = 18,

            /// <summary>
            ///     The OKTOREBOOT.
            /// </summary>
            OKTOREBOOT = 19,

            /// <summary>
            ///     The USEUNCPATH.
            /// </summary>
            USEUNCPATH = 20,

            /// <summary>
            ///     The PERSISTCONNECTION.
            /// </summary>
            PERSISTCONNECTION = 21,

            /// <summary>
            ///     The RUNMINIMIZED.
            /// </summary>
            RUNMINIMIZED = 22,

            /// <summary>
            ///     The RUNMAXIMIZED.
            /// </summary>
            RUNMAXIMIZED = 23,

            /// <summary>
            ///     The HIDEWINDOW.
            /// </summary>
            HIDEWINDOW = 24,

            /// <summary>
            ///     The OKTOLOGOFF.
            /// </summary>
            OKTOLOGOFF = 25,

            /// <summary>
            ///     The RUNACCOUNT.
            /// </summary>
            RUNACCOUNT = 26,

            /// <summary>
            ///     The ANY_PLATFORM.
            /// </summary>
            ANY_PLATFORM = 27,

            /// <summary>
            ///     The STILL_RUNNING.
            /// </summary>
            STILL_RUNNING = 28,

            /// <summary>
            ///     The SUPPORT_UNINSTALL.
            /// </summary>
            SUPPORT_UNINSTALL = 29
        }

        /// <summary>
        /// The RegistryKeyAccess enum.
        /// </summary>
        public enum RegistryKeyAccess : uint 
        {
            /// <summary>
            /// The None.
            /// </summary>
            None = 0, 

            /// <summary>
            /// The QueryValue.
            /// </summary>
            QueryValue = 0x0001, 

            /// <summary>
            /// The SetValue.
            /// </summary>
            SetValue = 0x0002, 

            /// <summary>
            /// The CreateSubKey.
            /// </summary>
            CreateSubKey = 0x0004, 

            /// <summary>
            /// The EnumerateSubKeys.
            /// </summary>
            EnumerateSubKeys = 0x0008, 

            /// <summary>
            /// The Notify.
            /// </summary>
            Notify = 0x0010, 

            /// <summary>
            /// The CreateLink.
            /// </summary>
            CreateLink = 0x0020, 

            /// <summary>
            /// The KEY_WOW64_64KEY.
            /// </summary>
            KEY_WOW64_64KEY = 0x0100, 

            /// <summary>
            /// The KEY_WOW64_32KEY.
            /// </summary>
            KEY_WOW64_32KEY = 0x0200, 

            /// <summary>
            /// The KEY_WOW64_RES.
            /// </summary>
            KEY_WOW64_RES = (KEY_WOW64_32KEY | KEY_WOW64_64KEY), 

            /// <summary>
            /// The AllAccess.
            /// </summary>
            AllAccess = 0xf003f
        }

        /// <summary>
        /// The RegistryKeyType enum.
        /// </summary>
        public enum RegistryKeyType : uint 
        {
            /// <summary>
            /// The None.
            /// </summary>
            None, 

            /// <summary>
            /// The String.
            /// </summary>
            String = 0x0001, 

            /// <summary>
            /// The Dword.
            /// </summary>
            Dword = 0x0004
        }

        /// <summary>
        /// The RegistryType enum.
        /// </summary>
        public enum RegistryType
        {
            /// <summary>
            /// The NONE.
            /// </summary>
            NONE = 0, 

                      /// <summary>
                      /// The REG_BINARY.
                      /// </summary>
            REG_BINARY = 1, 

                      /// <summary>
                      /// The REG_DWORD.
                      /// </summary>
            REG_DWORD = 2,

            /// <summary>
            ///     The REG_EXPAND_SZ.
            /// </summary>
            REG_EXPAND_SZ = 3,

            /// <summary>
            ///     The REG_MULTI_SZ.
            /// </summary>
            REG_MULTI_SZ = 4,

            /// <summary>
            ///     The REG_NONE.
            /// </summary>
            REG_NONE = 5,

            /// <summary>
            ///     The REG_QWORD.
            /// </summary>
            REG_QWORD = 6,

            /// <summary>
            ///     The REG_SZ.
            /// </summary>
            REG_SZ = 7
        }

        /// <summary>
        /// The SiteStatus enum.
        /// </summary>
        public enum SiteStatus
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The ACTIVE.
                       /// </summary>
            ACTIVE = 1, 

                       /// <summary>
                       /// The PENDING.
                       /// </summary>
            PENDING = 2, 

                       /// <summary>
                       /// The FAILED.
                       /// </summary>
            FAILED = 3, 

                       /// <summary>
                       /// The DELETED.
                       /// </summary>
            DELETED = 4,

            /// <summary>
            ///     The UPGRADE.
            /// </summary>
            UPGRADE = 5
        }

        /// <summary>
        /// The SiteType enum.
        /// </summary>
        public enum SiteType
        {
            /// <summary>
            /// The ERROR.
            /// </summary>
            ERROR = 0, 

                       /// <summary>
                       /// The SECONDARY.
                       /// </summary>
            SECONDARY = 1, 

                       /// <summary>
                       /// The PRIMARY.
                       /// </summary>
            PRIMARY = 2
        }

        /// <summary>
        /// The SoftwareUpdateScheduleType enum.
        /// </summary>
        public enum SoftwareUpdateScheduleType
        {
            /// <summary>
            /// The None.
            /// </summary>
            None = 0, 

                      /// <summary>
                      /// The Reboot.
                      /// </summary>
                      Reboot = 1, 

                      /// <summary>
                      /// The Recurrence.
                      /// </summary>
                      Recurrence = 2, 

                      /// <summary>
                      /// The Mandatory.
                      /// </summary>
                      Mandatory = 3,

            /// <summary>
            ///     The UserDefined.
            /// </summary>
            UserDefined = 4
        }

        /// <summary>
        /// The WeekOrder enum.
        /// </summary>
        public enum WeekOrder
        {
            /// <summary>
            /// The LAST.
            /// </summary>
            LAST = 0, 

                     /// <summary>
                     /// The FIRST.
                     /// </summary>
            FIRST = 1, 

                     /// <summary>
                     /// The SECOND.
                     /// </summary>
            SECOND = 2, 

                     /// <summary>
                     /// The THIRD.
                     /// </summary>
            THIRD = 3,

            /// <summary>
            ///     The FOURTH.
            /// </summary>
            FOURTH = 4
        }

        #endregion

        #region classes

        /// <summary>
        /// Row wrappers:
        /// These wrapper classes are for the SDK objects,
        /// they are used for XML serialization and deserialization
        /// because the actual SDK objects cannot be serialized.
        /// As a convention we will keep the class names as is so we
        /// can pass along info such as ClassID and PropertyID.
        /// </summary>
        public class SMS_TaskSequence_Reference
        {
            /// <summary>
            /// The Package.
            /// </summary>
            public string Package;

            /// <summary>
            /// The Program.
            /// </summary>
            public string Program;
        }

        /// <summary>
        /// This is a wrapper class that corresponds to the "SMS_TaskSequencePackage" SMS ClassID.
        /// </summary>
        public class SMS_TaskSequencePackage
        {
            /// <summary>
            /// The ActionInProgress.
            /// </summary>
            public int ActionInProgress;

            /// <summary>
            /// The AlternateContentProviders.
            /// </summary>
            public string AlternateContentProviders;

            /// <summary>
            /// The BootImageID.
            /// </summary>
            public string BootImageID;

            /// <summary>
            /// The Category.
            /// </summary>
            public string Category;

            /// <summary>
            /// The CustomProgressMsg.
            /// </summary>
            public string CustomProgressMsg;

            /// <summary>
            /// The DependentProgram.
            /// </summary>
            public string DependentProgram;

            /// <summary>
            /// The Description.
            /// </summary>
            public string Description;

            /// <summary>
            /// The Duration.
            /// </summary>
            public int Duration;

            /// <summary>
            /// The ExtendedData.
            /// </summary>
            public byte[] ExtendedData;

            /// <summary>
            /// The ExtendedDataSize.
            /// </summary>
            public int ExtendedDataSize;

            /// <summary>
            /// The ForcedDisconnectDelay.
            /// </summary>
            public int ForcedDisconnectDelay;

            /// <summary>
            /// The ForcedDisconnectEnabled.
            /// </summary>
            public bool ForcedDisconnectEnabled;

            /// <summary>
            /// The ForcedDisconnectNumRetries.
            /// </summary>
            public int ForcedDisconnectNumRetries;

            /// <summary>
            /// The Icon.
            /// </summary>
            public byte[] Icon;

            /// <summary>
            /// The IconSize.
            /// </summary>
            public int IconSize;

            /// <summary>
            /// The IgnoreAddressSchedule.
            /// </summary>
            public bool IgnoreAddressSchedule;

            /// <summary>
            /// The ISVData.
            /// </summary>
            public byte[] ISVData;

            /// <summary>
            /// The ISVDataSize.
            /// </summary>
            public int ISVDataSize;

            /// <summary>
            /// The Language.
            /// </summary>
            public string Language;

            /// <summary>
            /// The LastRefreshTime.
            /// </summary>
            public DateTime LastRefreshTime;

            /// <summary>
            /// The Manufacturer.
            /// </summary>
            public string Manufacturer;

            /// <summary>
            /// The MIFFilename.
            /// </summary>
            public string MIFFilename;

            /// <summary>
            /// The MIFName.
            /// </summary>
            public string MIFName;

            /// <summary>
            /// The MIFPublisher.
            /// </summary>
            public string MIFPublisher;

            /// <summary>
            /// The MIFVersion.
            /// </summary>
            public string MIFVersion;

            /// <summary>
            /// The Name.
            /// </summary>
            public string Name;

            /// <summary>
            /// The PackageID.
            /// </summary>
            public string PackageID;

            /// <summary>
            /// The PackageType.
            /// </summary>
            public int PackageType;

            /// <summary>
            /// The PkgFlags.
            /// </summary>
            public int PkgFlags;

            /// <summary>
            /// The PkgSourceFlag.
            /// </summary>
            public int PkgSourceFlag;

            /// <summary>
            /// The PkgSourcePath.
            /// </summary>
            public string PkgSourcePath;

            /// <summary>
            /// The PreferredAddressType.
            /// </summary>
            public string PreferredAddressType;

            /// <summary>
            /// The Priority.
            /// </summary>
            public int Priority;

            /// <summary>
            /// The ProgramFlags.
            /// </summary>
            public int ProgramFlags;

            /// <summary>
            /// The References.
            /// </summary>
            public SMS_TaskSequence_Reference[] References;

            /// <summary>
            /// The RefreshPkgSourceFlag.
            /// </summary>
            public bool RefreshPkgSourceFlag;

            /// <summary>
            /// The RefreshSchedule.
            /// </summary>
            public ScheduleToken[] RefreshSchedule;

            /// <summary>
            /// The Reserved.
            /// </summary>
            public string Reserved;

            /// <summary>
            /// The Sequence.
            /// </summary>
            public string Sequence;

            /// <summary>
            /// The ShareName.
            /// </summary>
            public string ShareName;

            /// <summary>
            /// The ShareType.
            /// </summary>
            public int ShareType;

            /// <summary>
            /// The SourceDate.
            /// </summary>
            public DateTime SourceDate;

            /// <summary>
            /// The SourceSite.
            /// </summary>
            public string SourceSite;

            /// <summary>
            /// The SourceVersion.
            /// </summary>
            public int SourceVersion;

            /// <summary>
            /// The StoredPkgPath.
            /// </summary>
            public string StoredPkgPath;

            /// <summary>
            /// The StoredPkgVersion.
            /// </summary>
            public int StoredPkgVersion;

            /// <summary>
            /// The SupportedOperatingSystems.
            /// </summary>
            public OSDetails[] SupportedOperatingSystems;

            /// <summary>
            /// The TaskSequenceFlags.
            /// </summary>
            public int TaskSequenceFlags;

            /// <summary>
            /// The Type.
            /// </summary>
            public int Type;

            /// <summary>
            /// The Version.
            /// </summary>
            public string Version;
        }

        /// <summary>
        /// A scheduletoken is used to define recurring events.
        /// </summary>
        public class ScheduleToken
        {
            /// <summary>
            /// The DayDuration.
            /// </summary>
            public int DayDuration;

            /// <summary>
            /// The HourDuration.
            /// </summary>
            public int HourDuration;

            /// <summary>
            /// The IsGMT.
            /// </summary>
            public bool IsGMT;

            /// <summary>
            /// The MinuteDuration.
            /// </summary>
            public int MinuteDuration;

            /// <summary>
            /// The StartTime.
            /// </summary>
            public DateTime StartTime;
        }

        /// <summary>
        /// The OSDetails.
        /// </summary>
        public class OSDetails
        {
            /// <summary>
            /// The MaxVersion.
            /// </summary>
            public string MaxVersion;

            /// <summary>
            /// The MinVersion.
            /// </summary>
            public string MinVersion;

            /// <summary>
            /// The Name.
            /// </summary>
            public string Name;

            /// <summary>
            /// The Platform.
            /// </summary>
            public string Platform;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets an attrbitue value for an XmlNode.
        /// </summary>
        /// <param name="node">XmlNode to add atrribute to.</param>
        /// <param name="propertyName">Name of the attribute to set.</param>
        /// <param name="propertyValue">Value of the attribute to set.</param>
        /// <returns>Returns the Xml Node containnig the updated attribute.</returns>
        public static XmlNode SetXmlAttribute(XmlNode node, string propertyName, string propertyValue)
        {
            try
            {
                if (node == null)
                {
                    throw new ArgumentNullException("node", Properties.Resources.Error_InvalidParameter);
                }

                if (string.IsNullOrEmpty(propertyName))
                {
                    throw new ArgumentNullException("propertyName", Properties.Resources.Error_InvalidParameter);
                }

                // An element with no attributes yet falls through to the create path below. A node
                // type whose Attributes is null, such as a text node, reaches
                // node.Attributes.Append there and throws the NullReferenceException handled
                // below.
                if (node.Attributes != null && node.Attributes.Count > 0)
                {
                    // verify if the node has the attribute specified                    
                    if (node.Attributes.GetNamedItem(propertyName) == null)
                    {
                        // add the new attribute and set it's value
                        XmlAttribute attribute = node.OwnerDocument.CreateAttribute(propertyName);
                        node.Attributes.Append(attribute);
                        // The value is set through the indexer after Append, so the attribute
                        // being written is the one now attached to the node.
                        node.Attributes[propertyName].Value = propertyValue;
                        return node;
                    }
                    node.Attributes[propertyName].Value = propertyValue;
                    return node;
                }

                // A document node has a null OwnerDocument, so this throws NullReferenceException
                // and the method returns null instead of the node.
                XmlAttribute newAttribute = node.OwnerDocument.CreateAttribute(propertyName);
                node.Attributes.Append(newAttribute);
                node.Attributes[propertyName].Value = propertyValue;
                return node;
            }
            catch (NullReferenceException ex)
            {
                // No torritix action, since this a none absolute error
                Log.Write(LogLevelEnum.ERROR, ex, "IKU-SXA01");
                // Callers must handle null as well as the node. Null here means the attribute
                // could not be set, while invalid arguments throw instead.
                return null;
            }
        }

        /// <summary>
        /// Retrieve the specified XmlNode from the specified XmlDoc.
        /// </summary>
        /// <param name="doc">XmlDocument to query against.</param>
        /// <param name="query">Xpath Query used to retrieve single XmlNode.</param>
        /// <returns>
        /// XmlNode object that will match the specified Xpath query - or
        ///     NULL if no matches found.
        /// </returns>
        public static XmlNode GetXmlNode(XmlDocument doc, string query)
        {
            if (doc == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "doc");
            }

            if (query == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "query");
            }

            return doc.SelectSingleNode(query);
        }

        /// <summary>
        /// Retrieve the specified XmlNode from the specified XmlNode.
        /// </summary>
        /// <param name="node">XmlDocument to query against.</param>
        /// <param name="query">Xpath Query used to retrieve single XmlNode.</param>
        /// <returns>
        /// XmlNode object that will match the specified Xpath query - or
        ///     NULL if no matches found.
        /// </returns>
        public static string GetXmlNodeValue(XmlNode node, string query)
        {
            if (node == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "node");
            }

            if (query == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "query");
            }

            XmlNode result = node.SelectSingleNode(query);
            if (result == null)
            {
                return null;
            }

            // An element that is present but empty returns null, the same as when no node matches,
            // so callers cannot tell the two apart. InnerXml keeps markup and entity escapes, so a
            // value of a&b comes back as a&amp;b.
            return string.IsNullOrEmpty(result.InnerXml) ? null : result.InnerXml;
        }

        /// <summary>
        /// Retrieve the specified XmlNode from the specified XmlNode.
        /// </summary>
        /// <param name="node">XmlDocument to query against.</param>
        /// <param name="query">Xpath Query used to retrieve single XmlNode.</param>
        /// <returns>
        /// XmlNode object that will match the specified Xpath query - or
        ///     NULL if no matches found.
        /// </returns>
        public static XmlNode GetXmlNode(XmlNode node, string query)
        {
            if (node == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "node");
            }

            if (query == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "query");
            }

            return node.SelectSingleNode(query);
        }

        /// <summary>
        /// Retrieve the specified XmlNode from the specified XmlDoc.
        /// </summary>
        /// <param name="doc">XmlDocument to query against.</param>
        /// <param name="query">Xpath Query used to retrieve single XmlNode.</param>
        /// <returns>
        /// XmlNode object that will match the specified Xpath query - or
        ///     NULL if no matches found.
        /// </returns>
        public static XmlNodeList GetXmlNodeList(XmlDocument doc, string query)
        {
            if (doc == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "doc");
            }

            if (query == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "query");
            }

            var nodes = doc.SelectNodes(query);
            // An empty match returns null, not an empty list, so callers must check for null
            // before they enumerate. A malformed XPath throws XPathException from SelectNodes; it
            // does not reach this branch.
            if (nodes == null || nodes.Count == 0)
            {
                // the query was invalid and resulted in no nodes being returned
                return null;
            }

            return nodes;
        }

        /// <summary>
        /// Retrieve the specified XmlNode from the specified XmlDoc.
        /// </summary>
        /// <param name="node">The XmlNode to query against.</param>
        /// <param name="query">Xpath Query used to retrieve single XmlNode.</param>
        /// <returns>
        /// XmlNode object that will match the specified Xpath query - or
        ///     NULL if no matches found.
        /// </returns>
        public static XmlNodeList GetXmlNodeList(XmlNode node, string query)
        {
            if (node == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "node");
            }

            if (query == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "query");
            }

            var nodes = node.SelectNodes(query);
            // As with the document overload, no match gives null rather than an empty list.
            if (nodes == null || nodes.Count == 0)
            {
                // the query was invalid and resulted in no nodes being returned
                return null;
            }

            return nodes;
        }

        /// <summary>
        /// Formats a specified DateTime object to the proper value 
        ///  so it can be parsed by an XPath during a Sort operation.
        /// </summary>
        /// <param name="date">DateTime to be converted.</param>
        /// <returns>The formated date string.</returns>
        public static string GetXsdDateTime(DateTime date)
        {
            // The zzz specifier appends the local UTC offset, for example
            // 2020-01-02T03:04:05+01:00. Because the culture's time separator replaces :, a
            // culture that uses another separator would produce text that is not a valid
            // xs:dateTime.
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Validate the specified XML file against the specified schema file.
        /// </summary>
        /// <param name="xmlFile">Full path to the XML file to validate.</param>
        /// <param name="schemaFile">Full path to the schema file to use for validation.</param>
        /// <returns>True if XML file is valid, false if not.</returns>
        public static bool IsValidSchema(string xmlFile, string schemaFile)
        {
            // A missing schema file makes the method return false without opening the XML file, so
            // the result cannot tell a missing schema from an invalid document.
            if (File.Exists(schemaFile))
            {
                var settings = new XmlReaderSettings();
                // The handler throws on every validation error or warning, so reading stops at the
                // first problem.
                settings.ValidationEventHandler += ValidationCallBack;
                settings.ValidationType = ValidationType.Schema;
                settings.IgnoreWhitespace = true;
                try
                {
                    // A schema that fails to compile throws XmlSchemaException, which is not
                    // caught here and reaches the caller.
                    settings.Schemas.Add(null, schemaFile);
                }
                catch (FileNotFoundException ex)
                {
                    // No torritix action, since this a none absolute error
                    Log.Write(LogLevelEnum.ERROR, ex, "IKU-IVS01");
                    return false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // No torritix action, since this a none absolute error
                    Log.Write(LogLevelEnum.ERROR, ex, "IKU-IVS02");
                    return false;
                }

                using (XmlTextReader txtreader = new XmlTextReader(xmlFile))
                {
                    // Turning off the resolver stops the reader from fetching external DTDs or
                    // entities while it validates.
                    txtreader.XmlResolver = null;
                    XmlReader reader = XmlReader.Create(txtreader, settings);
                    try
                    {
                        // The loop only pulls every node through the validating reader. An error
                        // shows up as an exception, not as a returned value.
                        while (reader.Read())
                        {
                        }
                    }
                    catch (XmlException ex)
                    {
                        // No torritix action, since this a none absolute error
                        Log.Write(LogLevelEnum.ERROR, ex, "IKU-IVS03");
                        return false;
                    }
                    catch (InvalidExpressionException ex)
                    {
                        // No torritix action, since this a none absolute error
                        Log.Write(LogLevelEnum.ERROR, ex, "IKU-IVS03");
                        return false;
                    }
                    finally
                    {
                        // The reader is closed in finally, so the outer XmlTextReader is closed
                        // even when a read throws.
                        reader.Close();
                    }
                }

                return true;
            }

            // No torritix action, since this a none absolute error
            return false;
        }

        /// <summary>
        /// Validate using an event handler.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="arg">Validation arguments.</param>
        private static void ValidationCallBack(object sender, ValidationEventArgs arg)
        {
            // The message is wrapped in an exception so that validation stops at once and the
            // error goes to the code that is reading.
            throw new InvalidExpressionException(arg.Message);
        }

        /// <summary>
        /// Returns a string that has been formatted in a readable fashion - with indents, new lines, etc.
        /// </summary>
        /// <param name="doc">
        /// The doc will be converted into a formatted string.
        /// </param>
        /// <returns>
        /// Returns the formated string.
        /// </returns>
        public static string FormatXml(XmlDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "doc");
            }

            using (var stringWriter = new StringWriter(CultureInfo.CurrentCulture))
            {
                using (var xmlTextWriter = new XmlTextWriter(stringWriter))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;
                    doc.WriteTo(xmlTextWriter);
                    // The writer is not flushed before the buffer is read, so trailing output
                    // still held by the XmlTextWriter could be missing. Writing to a StringWriter
                    // also puts utf-16 into any XML declaration the document has.
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// This method will overwrite the specified node in the destination XML doc with the specified node from the 
        /// source XML doc.
        /// </summary>
        /// <param name="sourceDoc">source XMLDoc</param>
        /// <param name="destDoc">destination XMLDoc</param>
        /// <param name="sourceQuery">xquery for source node</param>
        /// <param name="destQuery">xquery for destination node</param>
        /// <returns>destination XMLDoc with changes made</returns>
        public static XmlDocument CopyXmlNodeToXmlNode(XmlDocument sourceDoc, XmlDocument destDoc, string sourceQuery, string destQuery)
        {
            if (sourceDoc == null)
            {
                // Missing input gives null rather than an exception, so callers cannot tell bad
                // arguments from a failed copy.
                return null;
            }

            if (destDoc == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(sourceQuery))
            {
                return null;
            }

            if (string.IsNullOrEmpty(destQuery))
            {
                return null;
            }

            try
            {
                var sourceNode = GetXmlNode(sourceDoc, sourceQuery);
                var destNode = GetXmlNode(destDoc, destQuery);

                // Either query may match nothing. A null result is returned, and the destination
                // document is not changed.
                if (sourceNode == null || destNode == null)
                {
                    return null;
                }

                // The source node is deep-copied into the destination document, because a node
                // from another document cannot be inserted directly.
                var nodeToBeReplacedIn = destDoc.ImportNode(sourceNode, true);
                // Replacing the document element itself works because the document is its parent.
                // Replacing the document node gives a null ParentNode, which is caught below.
                destNode.ParentNode.ReplaceChild(nodeToBeReplacedIn, destNode);

                return destDoc;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad XPath, is shown to the user in a message box, which
                // needs a UI thread. The caller only gets null.
                System.Windows.Forms.MessageBox.Show("Exception encountered while copying XML node.\n" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Format the specified INF file as an XML string.
        /// </summary>
        /// <param name="infFilePath">The INF file to format - full directory path</param>
        /// <returns>XML formatted string representation of INF file.</returns>
        public static string ConvertInfToXml(string infFilePath)
        {
            if (!File.Exists(infFilePath))
            {
                throw new FileNotFoundException("ERROR: INF file does not exist", infFilePath);
            }

            // The reader detects the encoding from a byte order mark, so Unicode INF files are
            // read correctly.
            StreamReader reader = new StreamReader(infFilePath, true);
            XmlDocument outDoc = new XmlDocument();

            XmlElement iNFNode = outDoc.CreateElement("INF");
            // The Name attribute holds the full path that was passed in, not just the file name.
            iNFNode.SetAttribute("Name", infFilePath);
            outDoc.AppendChild(iNFNode);
            XmlElement newSection = null;
            string fileLine;

            while ((fileLine = reader.ReadLine()) != null)
            {
                fileLine = CleanLine(fileLine);
                if (fileLine == null)
                {
                    continue;
                }

                // A cleaned line that both starts with [ and ends with ] opens a new Section
                // element. All later keys go under it until the next header.
                if (fileLine.StartsWith("[", StringComparison.InvariantCulture) && fileLine.EndsWith("]", StringComparison.InvariantCulture))
                {
                    newSection = outDoc.CreateElement("Section");
                    newSection.SetAttribute("Name", RemoveQuotes(fileLine.Trim()));
                    iNFNode.AppendChild(newSection);
                }
                else
                {
                    // Key lines that come before the first section header have no section to
                    // belong to and are dropped.
                    if (newSection == null)
                    {
                        continue;
                    }

                    // The equals sign must be after the first character, so a line that begins
                    // with = is skipped. The check against a leading semicolon rarely matters,
                    // because CleanLine already returns null for lines that start with one outside
                    // quotes.
                    if (!fileLine.StartsWith(";", StringComparison.InvariantCulture) && fileLine.IndexOf("=", StringComparison.InvariantCulture) > 0)
                    {
                        XmlElement xmlKey = outDoc.CreateElement("Key");
                        // The key name is the text before the first equals sign only. Any later
                        // equals signs stay in the value.
                        xmlKey.SetAttribute("Name", fileLine.Substring(0, fileLine.IndexOf("=", StringComparison.InvariantCulture)).Trim());
                        fileLine = fileLine.Substring(fileLine.IndexOf("=", StringComparison.InvariantCulture) + 1);
                        // If the value holds a PCI\ hardware ID after some leading text,
                        // everything before that ID is cut off. For example, a value of
                        // %Dev%,PCI\VEN_1 becomes PCI\VEN_1. A value that already starts with PCI\
                        // gives an index of 0 and is left unchanged.
                        if (fileLine.IndexOf("PCI\\", StringComparison.InvariantCulture) > 0)
                        {
                            fileLine = fileLine.Substring(fileLine.IndexOf("PCI\\", StringComparison.InvariantCulture));                            
                        }

                        xmlKey.SetAttribute("Value", RemoveQuotes(fileLine));
                        newSection.AppendChild(xmlKey);
                    }
                }
            }

            // The reader is closed only on this path. An exception thrown inside the loop leaves
            // the file handle open until it is finalized.
            reader.Close();
            return outDoc.OuterXml.ToString();
        }

        /// <summary>
        /// Remove the quotes from the specified string and return it.
        /// </summary>
        /// <param name="myString">string that contains the quotes.</param>
        /// <returns>string without quotes in it.</returns>
        public static string RemoveQuotes(string myString)
        {
            // Only one leading and one trailing quote, bracket or percent sign is removed, and
            // they need not match. For example, "abc] becomes abc, and [[x]] becomes [x]. A null
            // argument throws at Trim.
            string buffer = myString.Trim();
            if (buffer.StartsWith("\"", StringComparison.InvariantCulture) || 
                buffer.StartsWith("[", StringComparison.InvariantCulture) || 
                buffer.StartsWith("%", StringComparison.InvariantCulture))
            {
                // A one-character string such as " becomes empty here, and the end check that
                // follows then leaves it empty.
                buffer = buffer.Substring(1);
            }

            if (buffer.EndsWith("\"", StringComparison.InvariantCulture) || 
                buffer.EndsWith("]", StringComparison.InvariantCulture) || 
                buffer.EndsWith("%", StringComparison.InvariantCulture))
            {
                buffer = buffer.Substring(0, buffer.Length - 1);
            }

            return buffer;
        }

        /// <summary>
        /// Removes unwanted line marks.
        /// </summary>
        /// <param name="INFLine">The line to clean.</param>
        /// <returns>Returns the cleaned string.</returns>
        public static string CleanLine(string INFLine)
        {
            // Removes whitespace from beginning and end of string.
            INFLine = INFLine.Trim();
            string outString = null;
            bool bound = false;
            bool insection = false;
            int precents = 0;
            
            // Walks the trimmed line one character at a time. Double quotes toggle a quoted span,
            // and inside it every character is kept as is. Outside quotes, tabs are dropped, a
            // semicolon ends the line as a comment, and spaces are kept only inside a bracketed
            // section name or after a percent sign has been seen since the last equals sign. For
            // example, Key = %Str Name% ;note becomes Key=%Str Name%.
            for (int i = 0; i < INFLine.Length; i++)
            {
                switch (INFLine.Substring(i, 1))
                {
                    // String bound
                    case "\"":
                        // Quote characters are kept in the output. Only their bounding effect is
                        // tracked here, and RemoveQuotes strips the outer pair later.
                        bound = !bound;
                        outString += INFLine.Substring(i, 1);
                        break;

                    // Section ending bound   
                    case "]":
                        if (!bound)
                        {
                            insection = false;
                        }

                        outString += INFLine.Substring(i, 1);
                        break;

                    // Section starting bound
                    case "[":
                        if (!bound)
                        {
                            insection = true;
                        }

                        outString += INFLine.Substring(i, 1);
                        break;

                    // Equal mark.
                    case "=":
                        if (bound || insection)
                        {
                            outString += INFLine.Substring(i, 1);
                        }
                        else
                        {
                            // An unquoted equals sign starts the value part of a key, so the
                            // percent count is reset. Spaces are then kept again only after a new
                            // percent sign on this side of the equals.
                            precents = 0;
                            outString += INFLine.Substring(i, 1);
                        }

                        break;

                    // Spacer
                    case " ":
                        if (bound || insection)
                        {
                            outString += INFLine.Substring(i, 1);
                        }
                        else
                        {
                            // Outside quotes and section names, spaces are dropped until a percent
                            // sign has opened a string token, so spaces inside %...% references
                            // survive. Spaces after the closing percent are also kept, because the
                            // count only ever increases until the next equals sign.
                            if (precents > 0)
                            {
                                outString += INFLine.Substring(i, 1);
                            }
                        }

                        break;

                    // Spacer
                    case "\t":
                        // Unlike a space, a tab is kept only inside quotes, even within a section
                        // name.
                        if (bound)
                        {
                            outString += INFLine.Substring(i, 1);
                        }

                        break;

                    // comment marker
                    case ";":
                        if (!bound)
                        {
                            // Returns whatever was built so far, which is null if the comment
                            // starts the line, so a comment-only line is skipped by
                            // ConvertInfToXml.
                            return outString;
                        }
                        else
                        {
                            outString += INFLine.Substring(i, 1);
                        }

                        break;

                    case "%":
                        precents++;
                        outString += INFLine.Substring(i, 1);
                        break;

                    default:
                        outString += INFLine.Substring(i, 1);
                        break;
                }
            }

            // A line that is empty, all whitespace, or begins with a semicolon outside quotes
            // leaves outString null. The caller treats null as a line to skip.
            if (outString == null)
            {
                return null;
            }

            return outString.Length == 0 ? null : outString;
        }

        #region DriverCI

        /// <summary>
        /// Will have list of ID of CI that has been added to program by the DriverCI
        /// </summary>
        public static List<int> DriverCI_IDsAddedx86 = new List<int>();

        /// <summary>
        /// Will have list of ID of CI that has been added to program by the DriverCI
        /// </summary>
        public static List<int> DriverCI_IDsAddedx64 = new List<int>();

        #endregion
        #endregion
    }
}
