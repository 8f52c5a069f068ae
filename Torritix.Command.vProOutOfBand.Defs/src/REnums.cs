/*
 * Declares the integer-backed enumerations shared by the report rows, the XML BIOS attribute
 * definitions and the provisioning code of this program. Many of them first list their members
 * with fixed or implicit values and then add alias names that reuse those values. An alias and its
 * target therefore compare equal and convert to the same integer. Enum.Parse accepts either name,
 * while Enum.ToString on a value with several names may return any of them. A member without an
 * initializer takes the previous member's value plus one, starting at zero, so inserting or
 * reordering such members renumbers every one after it.
 */
namespace Torritix.Command.vProOutOfBand.Defs
{
    // This is auto-generated C# class, enum, union types corresponding to R types.
    // Do not change or add definitions here. Write regular C# classes in Defs.cs.

    // Hand-edited types are special (not int or string based).
    public enum AppModeType
    {
        /// <summary>
        /// Every value here is set explicitly, so moving lines does not renumber them; an
        /// AppModeType field never assigned holds 0, which reads as DCIS.
        /// </summary>
        DCIS = 0,
        DCIV = 1,
        KACE = 2,
        Own = 3
    }

    /// <summary>
    /// Identifiers are explicit and sparse, with Unknown = 0 doubling as the value of an unset
    /// field; any code that stores or sends these numbers relies on them staying fixed.
    /// </summary>
    public enum AttributeIDMap
    {
        Unknown = 0,
        AdministratorPassword = 12,
        AdminPswdMaxLength = 13,
        AdminPswdMinLength = 14,
        BIOSConfigurations = 32,
        BootList = 37,
        RemoteWipeAllInternalDrives = 133,
        StrongPassword = 152,
        SysPswdMaxLength = 156,
        SysPswdMinLength = 157,
        SystemPassword = 158,
        PwdMinLen = 447,
        PwdLowerCaseRqd = 448,
        PwdUpperCaseRqd = 449,
        PwdDigitRqd = 450,
        PwdSpecialCharRqd = 451,
        AdminPasswordCurrent = 500,
        AdminPasswordNew = 501,
        SystemPasswordCurrent = 502,
        SystemPasswordNew = 503,
        DCIM_SD_Object = 504,
        SHARED_FQDN = 505,
        NEW_MEBX_PASSWORD = 506,
        EXTERNAL_CERTIFICATE = 507,
        /// <summary>
        /// From here on each name is a second name for an identifier above, so AdminPassword and
        /// SetupPwd both equal AdministratorPassword (12); a switch cannot list two such names as
        /// separate cases, because C# rejects duplicate case labels.
        /// </summary>
        AdminPassword = AdministratorPassword,
        SetupPwd = AdministratorPassword,
        NewAdminPassword = AdminPasswordNew,
        NewSystemPassword = SystemPasswordNew,
        MinAdminPasswordLength = AdminPswdMinLength,
        MaxAdminPasswordLength = AdminPswdMaxLength,
        MinSystemPasswordLength = SysPswdMinLength,
        MaxSystemPasswordLength = SysPswdMaxLength,
        /// <summary>
        /// Three separate minimum-length identifiers exist: MinimumPasswordLength is 447, while
        /// MinAdminPasswordLength is 14 and MinSystemPasswordLength is 157, so they are not
        /// interchangeable.
        /// </summary>
        MinimumPasswordLength = PwdMinLen,
        PwdMode = StrongPassword,
        WipeHddReadWrite = RemoteWipeAllInternalDrives,
        AttributeBootOrderView = BootList
    }

    /// <summary>
    /// Numbered 0 to 12 in its own sequence, so its values do not line up with AttributeIDMap:
    /// AdminPassword is 0 here but AttributeIDMap.AdministratorPassword is 12, and casting one
    /// enum's integer to the other picks an unrelated member; the two can only be matched member by
    /// member.
    /// </summary>
    public enum BIOSSettingsToNotDisplay
    {
        AdminPassword = 0,
        AdminPasswordMaxLen = 1,
        AdminPasswordMinLen = 2,
        SystemPassword = 3,
        SystemPasswordMaxLen = 4,
        SystemPasswordMinLen = 5,
        RemoteWipeInternalDrives = 6,
        StrongPassword = 7,
        PwdMinLen = 8,
        PwdLowerCaseRqd = 9,
        PwdUpperCaseRqd = 10,
        PwdDigitRqd = 11,
        PwdSpecialCharRqd = 12,
    }

    /// <summary>
    /// Values run implicitly from General = 0 to SecureBoot = 10. BiosAttribute.Category uses this
    /// type, and XmlSerializer reads and writes the member name as element text. Renaming a member
    /// therefore changes which XML is accepted, and text that matches no member makes
    /// deserialization throw.
    /// </summary>
    public enum BiosCategoryType
    {
        General,
        Password,
        SystemConfiguration,
        Performance,
        Security,
        Wireless,
        PowerManagement,
        SystemLogs,
        PostBehavior,
        VirtualizationSupport,
        SecureBoot
    }

    /// <summary>
    /// NoSelection is 0, the value a BiosAttribute keeps when its inputType element is absent; as
    /// with BiosCategoryType, the XML carries member names such as Integer, not numbers.
    /// </summary>
    public enum BiosInputType
    {
        NoSelection,
        SingleSelection,
        Integer,
        Password
    }

    /// <summary>
    /// No member has the value 0, so default(CpuType) is undefined, and so is any integer without a
    /// member, such as 22 or 190: Enum.IsDefined returns false and ToString prints the bare number.
    /// HardwareInventoryReportItem.ProcessorTypeList holds values of this type.
    /// </summary>
    public enum CpuType
    {
        Other = 1,
        Unknown = 2,
        x8086 = 3,
        x80286 = 4,
        x80386 = 5,
        x80486 = 6,
        x8087 = 7,
        x80287 = 8,
        x80387 = 9,
        x80487 = 10,
        Pentium = 11,
        PentiumPro = 12,
        Pentium2 = 13,
        PentiumMmx = 14,
        Celeron = 15,
        Pentium2Xeon = 16,
        Pentium3 = 17,
        M1Family = 18,
        M2Family = 19,
        CeleronM = 20,
        Pentium4Ht = 21,
        Duron = 24,
        K5Family = 25,
        K6Family = 26,
        K6_2 = 27,
        K6_3 = 28,
        AthlonFamily = 29,
        Amd2900Family = 30,
        K6_2Plus = 31,
        PowerPcFamily = 32,
        PowerPc601 = 33,
        PowerPc603 = 34,
        PowerPc603Plus = 35,
        PowerPc604 = 36,
        PowerPc620 = 37,
        PowerPcX704 = 38,
        PowerPc750 = 39,
        CoreDuo = 40,
        CoreDuoM = 41,
        CoreSoloM = 42,
        Atom = 43,
        M = 44,
        M3 = 45,
        M5 = 46,
        M7 = 47,
        AlphaFamily = 48,
        Alpha21064 = 49,
        Alpha21066 = 50,
        Alpha21164 = 51,
        Alpha21164Pc = 52,
        Alpha21164a = 53,
        Alpha21264 = 54,
        Alpha21364 = 55,
        Turion2UltraM = 56,
        Turion2DualM = 57,
        Athlon2DualM = 58,
        Opteron6100 = 59,
        Opteron4100 = 60,
        Opteron6200 = 61,
        Opteron4200 = 62,
        FX = 63,
        MipsFamily = 64,
        MipsR4000 = 65,
        MipsR4200 = 66,
        MipsR4400 = 67,
        MipsR4600 = 68,
        MipsR10000 = 69,
        CSeries = 70,
        ESeries = 71,
        ASeries = 72,
        GSeries = 73,
        ZSeries = 74,
        RSeries = 75,
        Opteron4300 = 76,
        Opteron6300 = 77,
        Opteron3300 = 78,
        FirePro = 79,
        SparkFamily = 80,
        SuperSPARC = 81,
        MicroSPARC2 = 82,
        MicroSPARC2ep = 83,
        UltraSPARC = 84,
        UltraSPARC2 = 85,
        UltraSPARC2i = 86,
        UltraSPARC3 = 87,
        UltraSPARC3i = 88,
        x68040Family = 96,
        x68xxx = 97,
        x68000 = 98,
        x68010 = 99,
        x68020 = 100,
        x68030 = 101,
        AthlonX4Family = 102,
        OpteronX1000 = 103,
        OpteronX2000 = 104,
        OpteronA = 105,
        OpteronX3000 = 106,
        Zen = 107,
        HobbitFamily = 112,
        TM5000Family = 120,
        TM3000Family = 121,
        TM8000Family = 122,
        Weitek = 128,
        Itanium = 130,
        Athlon64Family = 131,
        OpteronFamily = 132,
        SempronFamily = 133,
        Turion64 = 134,
        OpteronDualCoreFamily = 135,
        Athlon64X2DualCoreFamily = 136,
        Turion64X2M = 137,
        OpteronQuadCoreFamily = 138,
        Gen3OpteronFamily = 139,
        PhenomFxFamily = 140,
        PhenomX4Family = 141,
        PhenomX2Family = 142,
        AthlonX2Family = 143,
        PaRiscFamily = 144,
        PaRisc8500 = 145,
        PaRisc8000 = 146,
        PaRisc7300LC = 147,
        PaRisc7200 = 148,
        PaRisc7100LC = 149,
        PaRisc7100 = 150,
        V30Family = 160,
        Xeon3200 = 161,
        Xeon3000 = 162,
        Xeon5300 = 163,
        Xeon5100 = 164,
        Xeon5000 = 165,
        XeonLV = 166,
        XeonULV = 167,
        Xeon7100 = 168,
        Xeon5400 = 169,
        XeonQuadCore = 170,
        Xeon5200 = 171,
        Xeon7200 = 172,
        Xeon7300 = 173,
        Xeon7400 = 174,
        Xeon7400MultiCore = 175,
        Pentium3Xeon = 176,
        Pentium3Speedstep = 177,
        Pentium4 = 178,
        Xeon = 179,
        AS400 = 180,
        XeonMP = 181,
        AthlonXpFamily = 182,
        AthlonMpFamily = 183,
        Itanium2 = 184,
        PentiumM = 185,
        CeleronD = 186,
        PentiumD = 187,
        PentiumExtreme = 188,
        CoreSolo = 189,
        Core2Duo = 191,
        Core2Solo = 192,
        Core2Extreme = 193,
        Core2Quad = 194,
        Core2ExtremeM = 195,
        Core2DuoM = 196,
        Core2SoloM = 197,
        Corei7 = 198,
        CeleronDualCore = 199,
        IBM390Family = 200,
        Esa390G4 = 201,
        Esa390G5 = 202,
        Esa390G6 = 203,
        zArchBase = 204,
        Corei5 = 205,
        Corei3 = 206,
        Corei9 = 207,
        ViaC7MFamily = 210,
        ViaC7DFamily = 211,
        ViaC7Family = 212,
        ViaEdenFamily = 213,
        XeonMultiCore = 214,
        XeonDualCore3xxx = 215,
        XeonQuadCore3xxx = 216,
        ViaNanoFamily = 217,
        XeonDualCore5xxx = 218,
        XeonQuadCore5xxx = 219,
        XeonDualCore7xxx = 221,
        XeonQuadCore7xxx = 222,
        XeonMultiCore7xxx = 223,
        XeonMultiCore3400 = 224,
        Opteron3000 = 228,
        Sempron2 = 229,
        OpteronEmbedded = 230,
        PhenomTriCoreFamily = 231,
        TurionUltraDualCoreMFamily = 232,
        TurionDualCoreMFamily = 233,
        AthlonDualCoreFamily = 234,
        SempronSiFamily = 235,
        Phenom2Family = 236,
        Athlon2Family = 237,
        OpteronSixCoreFamily = 238,
        SempronMFamily = 239,
        i860 = 250,
        i960 = 251,
        ArmV7 = 256,
        ArmV8 = 257,
        SH3 = 260,
        SH4 = 261,
        Arm = 280,
        StrongArm = 281,
        Sixx86 = 300,
        MediaGX = 301,
        Mii = 302,
        WinChip = 320,
        DSP = 350,
        VideoProcessor = 500,
        RiscVrv32 = 512,
        RiscVrv64 = 513,
        RiscVrv128 = 514,
        // The names the callers use for the members above.
        Type83026 = x8086,
        /// <summary>
        /// Each name from here on reuses a value above instead of adding one, so
        /// (int)IntelCorei7Processor is 198 like Corei7, and comparing the two with == gives true.
        /// </summary>
        Type80286 = x80286,
        Intel386Processor = x80386,
        Intel486Processor = x80486,
        Type8087 = x8087,
        Type80287 = x80287,
        Type80387 = x80387,
        Type80487 = x80487,
        IntelPentiumProcessor = Pentium,
        PentiumProProcessor = PentiumPro,
        PentiumIIProcessor = Pentium2,
        PentiumProcessorWithMmxTechnology = PentiumMmx,
        IntelCeleronProcessor = Celeron,
        PentiumIIXeonProcessor = Pentium2Xeon,
        PentiumIIIProcessor = Pentium3,
        IntelCeleronMProcessor = CeleronM,
        IntelPentium4HTProcessor = Pentium4Ht,
        AmdDuronProcessorFamily = Duron,
        K62 = K6_2,
        K63 = K6_3,
        AmdAthlonProcessorFamily = AthlonFamily,
        Amd29000Family = Amd2900Family,
        K62Plus = K6_2Plus,
        /// <summary>
        /// PowerPCFamily and PowerPcFamily differ only in case. C# treats them as separate names,
        /// and Enum.Parse with ignoreCase set can match either, which does no harm because both are
        /// 32.
        /// </summary>
        PowerPCFamily = PowerPcFamily,
        PowerPC601 = PowerPc601,
        PowerPC603 = PowerPc603,
        PowerPC603Plus = PowerPc603Plus,
        PowerPC604 = PowerPc604,
        PowerPC620 = PowerPc620,
        PowerPCX704 = PowerPcX704,
        PowerPC750 = PowerPc750,
        IntelCoreDuoProcessor = CoreDuo,
        IntelCoreDuoMobileProcessor = CoreDuoM,
        IntelCoreSoloMobileProcessor = CoreSoloM,
        IntelAtomProcessor = Atom,
        IntelCoreMProcessor = M,
        IntelCorem3Processor = M3,
        IntelCorem5Processor = M5,
        IntelCorem7Processor = M7,
        AmdTurionIIUltraDualCoreMobileMProcessorFamily = Turion2UltraM,
        AmdTurionIIDualCoreMobileMProcessorFamily = Turion2DualM,
        AmdAthlonIIDualCoreMProcessorFamily = Athlon2DualM,
        AmdOpteron6100SeriesProcessor = Opteron6100,
        AmdOpteron4100SeriesProcessor = Opteron4100,
        AmdOpteron6200SeriesProcessor = Opteron6200,
        AmdOpteron4200SeriesProcessor = Opteron4200,
        AmdFxSeriesProcessor = FX,
        AmdCSeriesProcessor = CSeries,
        AmdESeriesProcessor = ESeries,
        AmdASeriesProcessor = ASeries,
        AmdGSeriesProcessor = GSeries,
        AmdZSeriesProcessor = ZSeries,
        AmdRSeriesProcessor = RSeries,
        AmdOpteron4300SeriesProcessor = Opteron4300,
        AmdOpteron6300SeriesProcessor = Opteron6300,
        AmdOpteron3300SeriesProcessor = Opteron3300,
        AmdFirePro = FirePro,
        SparcFamily = SparkFamily,
        SuperSparc = SuperSPARC,
        MicroSparcII = MicroSPARC2,
        MicroSparcIIep = MicroSPARC2ep,
        UltraSparc = UltraSPARC,
        UltraSparcII = UltraSPARC2,
        UltraSparcIIi = UltraSPARC2i,
        UltraSparcIII = UltraSPARC3,
        UltraSparcIIIi = UltraSPARC3i,
        Family68040 = x68040Family,
        Family68xxx = x68xxx,
        Family68000 = x68000,
        Family68010 = x68010,
        Family68020 = x68020,
        Family68030 = x68030,
        AmdAthlonThreeForward2 = AthlonX4Family,
        AmdOpteronOneThousand = OpteronX1000,
        AmdOpteronTwoThousand = OpteronX2000,
        AmdOpteronThreeThousand = OpteronX3000,
        AmdOpteronA = OpteronA,
        ZenProcessor = Zen,
        CrusoeTM5000 = TM5000Family,
        CrusoeTM3000 = TM3000Family,
        EfficeonTM8000 = TM8000Family,
        ItaniumProcessor = Itanium,
        AmdAthlon64Processor = Athlon64Family,
        AmdOpteronProcessorFamily = OpteronFamily,
        AmdSempronProcessorFamily = SempronFamily,
        AmdTurion64MobileTechnology = Turion64,
        DualCoreAMDOpteronProcessorFamily = OpteronDualCoreFamily,
        AmdAthlon64X2DualCoreProcessorFamily = Athlon64X2DualCoreFamily,
        AmdTurion64X2MobileTechnology = Turion64X2M,
        Quad_CoreAMDOpteronProcessorFamily = OpteronQuadCoreFamily,
        Third_GenerationAMDOpteronProcessorFamily = Gen3OpteronFamily,
        AmdPhenomFxQuadCoreProcessorFamily = PhenomFxFamily,
        AmdPhenomX4QuadCoreProcessorFamily = PhenomX4Family,
        AmdPhenomX2DualCoreProcessorFamily = PhenomX2Family,
        AmdAthlonX2DualCoreProcessorFamily = AthlonX2Family,
        QuadCoreIntelXeonProcessor3200Series = Xeon3200,
        DualCoreIntelXeonProcessor3000Series = Xeon3000,
        QuadCoreIntelXeonProcessor5300Series = Xeon5300,
        DualCoreIntelXeonProcessor5100Series = Xeon5100,
        DualCoreIntelXeonProcessor5000Series = Xeon5000,
        DualCoreIntelXeonProcessorLv = XeonLV,
        DualCoreIntelXeonProcessorUlv = XeonULV,
        DualCoreIntelXeonProcessor7100Series = Xeon7100,
        QuadCoreIntelXeonProcessor5400Series = Xeon5400,
        QuadCoreIntelXeonProcessor = XeonQuadCore,
        DualCoreIntelXeonProcessor5200Series = Xeon5200,
        DualCoreIntelXeonProcessor7200Series = Xeon7200,
        QuadCoreIntelXeonProcessor7300Series = Xeon7300,
        QuadCoreIntelXeonProcessor7400Series = Xeon7400,
        MultiCoreIntelXeonProcessor7400Series = Xeon7400MultiCore,
        PentiumIiiXeonProcessor = Pentium3Xeon,
        PentiumIiiProcessorWithIntelSpeedStepTechnology = Pentium3Speedstep,
        Pentium4Processor = Pentium4,
        IntelXeonProcessor = Xeon,
        AS400Family = AS400,
        IntelXeonProcessorMP = XeonMP,
        AmdAthlonXpProcessorFamily = AthlonXpFamily,
        AmdAthlonMpProcessorFamily = AthlonMpFamily,
        IntelItanium2Processor = Itanium2,
        IntelPentiumMProcessor = PentiumM,
        IntelCeleronDProcessor = CeleronD,
        IntelPentiumDProcessor = PentiumD,
        IntelPentiumProcessorExtremeEdition = PentiumExtreme,
        IntelCoreSoloProcessor = CoreSolo,
        IntelCore2DuoProcessor = Core2Duo,
        IntelCore2SoloProcessor = Core2Solo,
        IntelCore2ExtremeProcessor = Core2Extreme,
        IntelCore2QuadProcessor = Core2Quad,
        IntelCore2ExtremeMobileProcessor = Core2ExtremeM,
        IntelCore2DuoMobileProcessor = Core2DuoM,
        IntelCore2SoloMobileProcessor = Core2SoloM,
        IntelCorei7Processor = Corei7,
        DualCoreIntelCeleronProcessor = CeleronDualCore,
        G4 = Esa390G4,
        G5 = Esa390G5,
        ZArchitectureBase = zArchBase,
        IntelCorei5Processor = Corei5,
        IntelCorei3Processor = Corei3,
        IntelCorei9Processor = Corei9,
        ViaC7mProcessorFamily = ViaC7MFamily,
        ViaC7DProcessorFamily = ViaC7DFamily,
        ViaC7ProcessorFamily = ViaC7Family,
        ViaEdenProcessorFamily = ViaEdenFamily,
        MultiCoreIntelXeonProcessor = XeonMultiCore,
        DualCoreIntelXeonProcessor3xxxSeries = XeonDualCore3xxx,
        QuadCoreIntelXeonProcessor3xxxSeries = XeonQuadCore3xxx,
        ViaNanoProcessorFamily = ViaNanoFamily,
        DualCoreIntelXeonProcessor5xxxSeries = XeonDualCore5xxx,
        QuadCoreIntelXeonProcessor5xxxSeries = XeonQuadCore5xxx,
        DualCoreIntelXeonProcessor7xxxSeries = XeonDualCore7xxx,
        QuadCoreIntelXeonProcessor7xxxSeries = XeonQuadCore7xxx,
        MultiCoreIntelXeonProcessor7xxxSeries = XeonMultiCore7xxx,
        MultiCoreIntelXeonProcessor3400Series = XeonMultiCore3400,
        AmdOpteron3000SeriesProcessor = Opteron3000,
        AmdSemproniiProcessor = Sempron2,
        EmbeddedAmdOpteronQuadCoreProcessorFamily = OpteronEmbedded,
        AmdPhenomTripleCoreProcessorFamily = PhenomTriCoreFamily,
        AmdTurionUltraDualCoreMobileProcessorFamily = TurionUltraDualCoreMFamily,
        AmdTurionDualCoreMobileProcessorFamily = TurionDualCoreMFamily,
        AmdAthlonDualCoreProcessorFamily = AthlonDualCoreFamily,
        AmdSemproniSiProcessorFamily = SempronSiFamily,
        AmdPhenomiiProcessorFamily = Phenom2Family,
        AmdAthloniiProcessorFamily = Athlon2Family,
        SixCoreAmdOpteronProcessorFamily = OpteronSixCoreFamily,
        AmdSemproniiMProcessorFamily = SempronMFamily,
        Sh3 = SH3,
        Sh4 = SH4,
        ARMv7 = ArmV7,
        ARMv8 = ArmV8,
        ARM = Arm,
        Type83026_9012 = Sixx86,
        MII = Mii,
        RiscVRV32 = RiscVrv32,
        RiscVRV64 = RiscVrv64,
        RiscVRV128 = RiscVrv128
    }

    /// <summary>
    /// Success is 0, so a status variable left at its default reads as success; the aliases after
    /// the list give each code a second, longer name with the same value.
    /// </summary>
    public enum DatabaseConnectionStatus
    {
        Success,
        GeneralError,
        StringIsNullOrEmpty,
        InvalidDbConnectionString,
        SqlConnectionFailed,
        PermissionsFailed,
        // The names the callers use for the members above.
        NoIssues = Success,
        UnknownError = GeneralError,
        DatabaseConnectionStringIsNullOrEmpty = StringIsNullOrEmpty,
        DatabaseConnectionStringBuilderInvalidFormatException = InvalidDbConnectionString,
        SqlConnectionCannotConnectToDbError = SqlConnectionFailed,
        SqlConnectionAccessDeniedDueToPermissionsIssueError = PermissionsFailed
    }

    /// <summary>
    /// Explicit values 0 to 3; Unknown is what an unset field holds.
    /// </summary>
    public enum FileSystemType
    {
        Unknown = 0,
        Fat16 = 1,
        Fat32 = 2,
        Fat32SkipDriveFormat = 3
    }

    /// <summary>
    /// There are no initializers: Success is 0 and each later member adds one, up to UnknownError =
    /// 18 and UnDefined = 19, so inserting a member shifts every value after it.
    /// </summary>
    public enum FormatDriveErrorType
    {
        Success,
        UnsupportedFileSystem,
        IncompatibleMediaInDrive,
        AccessDenied,
        CallCanceled,
        CallCancellationRequestTooLate,
        VolumeWriteProtected,
        VolumeLockFailed,
        UnableToQuickFormat,
        InputOutputError,
        InvalidVolumeLabel,
        NoMediaInDrive,
        VolumeIsTooSmall,
        VolumeIsTooLarge,
        VolumeIsNotMounted,
        ClusterSizeIsTooSmall,
        ClusterSizeIsTooLarge,
        ClusterSizeIsBeyond32Bits,
        UnknownError,
        UnDefined
    }

    /// <summary>
    /// Unknown is 0, and SHA1, SHA256 and SHA384 follow as 1, 2 and 3. Because of the mixed-case
    /// aliases, both "SHA256" and "Sha256" parse to 2 with the default case-sensitive Enum.Parse,
    /// while "sha256" needs ignoreCase. ProvisioningReportItem prints this value through ToString.
    /// </summary>
    public enum HashAlgorithmType
    {
        Unknown,
        SHA1,
        SHA256,
        SHA384,
        // The names the callers use for the members above.
        UNDEFINED = Unknown,
        Sha1 = SHA1,
        Sha256 = SHA256,
        Sha384 = SHA384
    }

    /// <summary>
    /// KaceServerName, KaceUserName and KacePassword are 0, 1 and 2, and Server, Username and
    /// Password are the same three values under shorter names.
    /// </summary>
    public enum KACESettingsName
    {
        KaceServerName,
        KaceUserName,
        KacePassword,
        // The names the callers use for the members above.
        Server = KaceServerName,
        Username = KaceUserName,
        Password = KacePassword
    }

    /// <summary>
    /// Values are explicit, and several aliases collapse distinct names onto one number: NOTEBOOK
    /// and SUBNOTEBOOK both equal Notebook (3), and PORTABLE and MOBILE both equal Laptop (9). Once
    /// a value is converted, the original name cannot be recovered, and ReportItem.ToString may
    /// print any of the names that share the stored value.
    /// </summary>
    public enum MachineType
    {
        Unknown = 0,
        Desktop = 1,
        Workstation = 2,
        Notebook = 3,
        Tower = 4,
        AllinOne = 5,
        Tablet = 6,
        Convertible = 7,
        Detachable = 8,
        Laptop = 9,
        // The names the callers use for the members above, and chassis kinds not listed above.
        AllInOne = AllinOne,
        DESKTOP = Desktop,
        ALL_IN_ONE = AllinOne,
        NOTEBOOK = Notebook,
        SUBNOTEBOOK = Notebook,
        PORTABLE = Laptop,
        MOBILE = Laptop,
        TABLET = Tablet,
        DETACHABLEPC = Detachable,
        /// <summary>
        /// These chassis kinds have no name above, so they take new values 10 to 14, continuing
        /// from Laptop = 9; DOCKING_INTERFACE is a second name for DOCKING (11).
        /// </summary>
        EMBEDDED = 10,
        DOCKING = 11,
        DOCKING_INTERFACE = DOCKING,
        ALLINONEDOCK = 12,
        HANDHELD_DEVICE = 13,
        NOTEBOOK_ALL_IN_ONE = 14
    }

    /// <summary>
    /// Unknown, Standard and AMT are 0, 1 and 2; ENTERPRISE and LAN both equal AMT, so a value of 2
    /// does not tell which of those names a caller used.
    /// </summary>
    public enum ManagementType
    {
        Unknown,
        Standard,
        AMT,
        // The names the callers use for the members above.
        NONE = Unknown,
        STANDARD = Standard,
        ENTERPRISE = AMT,
        LAN = AMT
    }

    /// <summary>
    /// Like CpuType, it starts at Other = 1 with no 0 member, and it skips 21, 23 and 31; the
    /// aliases after the list are case variants with the same values.
    /// </summary>
    public enum MemoryType
    {
        Other = 1,
        Unknown = 2,
        DRAM = 3,
        EDRAM = 4,
        VRAM = 5,
        SRAM = 6,
        RAM = 7,
        ROM = 8,
        Flash = 9,
        EEPROM = 10,
        FEPROM = 11,
        EPROM = 12,
        CDRAM = 13,
        ThreeDRAM = 14,
        SDRAM = 15,
        SGRAM = 16,
        RDRAM = 17,
        DDR = 18,
        DDR2 = 19,
        DDR2_FBDIMM = 20,
        BRAM = 22,
        DDR3 = 24,
        FBD2 = 25,
        DDR4 = 26,
        LPDDR = 27,
        LPDDR2 = 28,
        LPDDR3 = 29,
        LPDDR4 = 30,
        HBM = 32,
        HBM2 = 33,
        DDR5 = 34,
        LPDDR5 = 35,
        // The names the callers use for the members above.
        Bram = BRAM,
        Cdram = CDRAM,
        Ddr = DDR,
        Ddr2 = DDR2,
        Ddr3 = DDR3,
        Ddr4 = DDR4,
        Ddr5 = DDR5,
        Dram = DRAM,
        Edram = EDRAM,
        Eeprom = EEPROM,
        Eprom = EPROM,
        Fbd2 = FBD2,
        FbDimm = DDR2_FBDIMM,
        Feprom = FEPROM,
        Hbm = HBM,
        Hbm2 = HBM2,
        Ram = RAM,
        Rdram = RDRAM,
        Rom = ROM,
        Sgram = SGRAM,
        Sdram = SDRAM,
        Sram = SRAM,
        ThreeDram = ThreeDRAM,
        Vram = VRAM,
        LpDdr = LPDDR,
        LpDdr2 = LPDDR2,
        LpDdr3 = LPDDR3,
        LpDdr4 = LPDDR4,
        LpDdr5 = LPDDR5
    }

    /// <summary>
    /// Here Unknown is 0 and Other is 1, the reverse of MemoryType and CpuType, where Other is 1
    /// and Unknown is 2. The raw number 2 therefore means Ethernet in this enum but Unknown in
    /// those.
    /// </summary>
    public enum NetworkLinkTech
    {
        Unknown = 0,
        Other = 1,
        Ethernet = 2,
        IB = 3,
        FC = 4,
        FDDI = 5,
        ATM = 6,
        TokenRing = 7,
        FrameRelay = 8,
        Infrared = 9,
        Bluetooth = 10,
        Wifi = 11,
        // The names the callers use for the members above.
        AsynchTransferMode = ATM,
        FcFiberChannel = FC,
        FddiFiberDistributedDataInterface = FDDI,
        InfinibandLink = IB,
        TokenRingNetwork = TokenRing
    }

    /// <summary>
    /// There is no member with value 1: Unknown is 0 and PowerOn starts at 2, so (PowerState)1 is
    /// undefined and prints as "1".
    /// </summary>
    public enum PowerState
    {
        Unknown = 0,
        PowerOn = 2,
        SleepLight = 3,
        SleepDeep = 4,
        PowerCycleSoft = 5,
        PowerOffHard = 6,
        Hibernate = 7,
        PowerOffSoft = 8,
        PowerCycleHard = 9,
        MasterBusReset = 10, 
        DiagnosticInterrupt = 11,
        PowerOffSoftGraceful = 12,
        PowerOffHardGraceful = 13,
        MasterBusResetGraceful = 14,
        PowerCycleSoftGraceful = 15,
        PowerCycleHardGraceful = 16
    }

    /// <summary>
    /// Unknown through Admin are 0 to 5. TLS shares PKI's 3 and TLSPSK shares PSK's 2, while
    /// ManualConfig, ClientConfig and AdminControl map onto Manual (1), HostBased (4) and Admin
    /// (5).
    /// </summary>
    public enum ProvisioningMode
    {
        Unknown,
        Manual,
        PSK,
        PKI,
        HostBased,
        Admin,
        // The names the callers use for the members above.
        Pki = PKI,
        Psk = PSK,
        HostBasedSetupAccessControl = HostBased,
        TLS = PKI,
        TLSPSK = PSK,
        ManualConfig = Manual,
        ClientConfig = HostBased,
        AdminControl = Admin
    }

    /// <summary>
    /// Success is 0 and the five failure codes follow as 1 to 5, each with two further names;
    /// CreateObjectsException and GeneralFailure both stand for ExceptionEncountered (1).
    /// </summary>
    public enum BelreLiaCreateConfigMgrObjectsReturnCodes
    {
        Success,
        ExceptionEncountered,
        CreatePackageError,
        CreateDiscoverTaskSequenceError,
        CreateConfigureTaskSequenceError,
        CreateUnconfigureTaskSequenceError,
        // The names the callers use for the members above.
        CreateObjectsException = ExceptionEncountered,
        GeneralFailure = ExceptionEncountered,
        CreateAcuConfigPackageFailed = CreatePackageError,
        PackageCreationFailure = CreatePackageError,
        CreateDiscoverClientTaskSequenceFailed = CreateDiscoverTaskSequenceError,
        DiscoverTaskSequenceCreationFailure = CreateDiscoverTaskSequenceError,
        CreateConfigureClientFailed = CreateConfigureTaskSequenceError,
        ConfigureTaskSequenceCreationFailure = CreateConfigureTaskSequenceError,
        CreateUnconfigureClientFailed = CreateUnconfigureTaskSequenceError,
        UnconfigureTaskSequenceCreationFailure = CreateUnconfigureTaskSequenceError
    }

    /// <summary>
    /// Success, GeneralError and BadPassword are 0, 1 and 2; the aliases add Failure-suffixed names
    /// for the two error codes.
    /// </summary>
    public enum BelreLiaUpgradeIntelScsSoftwareReturnCodes
    {
        Success,
        GeneralError,
        BadPassword,
        // The names the callers use for the members above.
        GeneralFailure = GeneralError,
        BadPasswordFailure = BadPassword
    }

    /// <summary>
    /// DemoModeDisabled is 0 and has two aliases, so a field left unset means demo mode is off;
    /// ForceBothToSucceed (1) is the only mode without a second name.
    /// </summary>
    public enum BelreLiaUpgradeScsDemoModeTypes
    {
        DemoModeDisabled,
        ForceBothToSucceed,
        ForceUpgradeScsToFail,
        ForceCreateConfigMgrObjectsToFail,
        // The names the callers use for the members above.
        NoDemoMode = DemoModeDisabled,
        Disabled = DemoModeDisabled,
        DemoUpgradeScsFailureBadPassword = ForceUpgradeScsToFail,
        DemoUpgradeScsSuccessCreateObjectsFailureDemo = ForceCreateConfigMgrObjectsToFail
    }

    /// <summary>
    /// Success is 0 and Error is 1, with GeneralFailure as a second name for Error.
    /// </summary>
    public enum RemoteProvisioningApiReturnCodes
    {
        Success,
        Error,
        // The names the callers use for the members above.
        GeneralFailure = Error
    }

    /// <summary>
    /// Here success is SuccessfullyApplied = 1, with NotApplied at 0, so a test that treats 0 as
    /// success reads NotApplied as success. A member added after the Success alias without an
    /// initializer would take 2 and collide with GeneralError, because it follows an alias whose
    /// value is 1.
    /// </summary>
    public enum RemoteProvisioningApplyStatus
    {
        NotApplied,
        SuccessfullyApplied,
        GeneralError,
        SectionError,
        // The names the callers use for the members above.
        Success = SuccessfullyApplied
    }

    /// <summary>
    /// Success is 0 and the failures run from ZipPathIsEmpty = 1 to UnableToCopyToOutputFolder =
    /// 14; GeneralException shares 5 with ZipExtractionFailed, so the two cannot be told apart by
    /// value.
    /// </summary>
    public enum RemoteProvisioningSCSZipProcessingReturnCodes
    {
        Success,
        ZipPathIsEmpty,
        ZipPathNotFound,
        ExtractFolderPathInvalid,
        OutputFolderPathInvalid,
        ZipExtractionFailed,
        MissingFileInZip,
        MissingACUConfigInstallerMsiFileInZip,
        MsiFileExtractionFailed,
        MissingACUConfigExeFileInMsi,
        CannotCreateOutputFolder,
        UnableToParseProductVersion,
        InvalidVersion,
        BinaryFileNotSigned,
        UnableToCopyToOutputFolder,
        // The names the callers use for the members above.
        ScsZipPathIsNull = ZipPathIsEmpty,
        ScsZipFileDoesNotExist = ZipPathNotFound,
        TempExtractFolderIsNull = ExtractFolderPathInvalid,
        OutputFolderPathIsNull = OutputFolderPathInvalid,
        GeneralException = ZipExtractionFailed,
        NotAllRequiredFilesFound = MissingFileInZip,
        ConfiguratorMsiNotFoundInScsZip = MissingACUConfigInstallerMsiFileInZip,
        ErrorExtractingFilesFromtheConfiguratorMsi = MsiFileExtractionFailed,
        ConfiguratorExeFileNotFoundInScsZip = MissingACUConfigExeFileInMsi,
        ErrorEncounteredWhileTryingToCreateOutputDir = CannotCreateOutputFolder,
        ErrorEncounteredWhileTryingToParseMsiProdVer = UnableToParseProductVersion,
        ScsBinaryFileProdVerAreOlderThanMsiScsFile = InvalidVersion,
        MSIFileSignatureVerificationFailed = BinaryFileNotSigned,
        ErrorEncounteredWhileTryingToCopyFileToOutputDir = UnableToCopyToOutputFolder
    }

    /// <summary>
    /// Undefined is 0, then AdIntegration through ConfigMgrIntegration take 1 to 6; each
    /// Section-suffixed alias equals the member it names.
    /// </summary>
    public enum RemoteProvisioningSection
    {
        Undefined,
        AdIntegration,
        CaIntegration,
        RcsInstallation,
        AmtProvCertImport,
        AmtProfileCreation,
        ConfigMgrIntegration,
        // The names the callers use for the members above.
        AdIntegrationSection = AdIntegration,
        CaIntegrationSection = CaIntegration,
        RcsInstallationSection = RcsInstallation,
        AmtProvCertImportSection = AmtProvCertImport,
        AmtProfileCreationSection = AmtProfileCreation,
        ConfigMgrIntegrationSection = ConfigMgrIntegration
    }

    /// <summary>
    /// Executing is 0, so an unset state reads as Executing (also named Starting) rather than
    /// Completed (1).
    /// </summary>
    public enum RemoteProvisioningSectionState
    {
        Executing,
        Completed,
        // The names the callers use for the members above.
        Starting = Executing,
        Finished = Completed
    }

    /// <summary>
    /// Applied and Enabled are both SuccessfullyApplied (1), and Error is GeneralError (2);
    /// StepError (3) has no alias. A member appended after Error without an initializer would also
    /// get 3.
    /// </summary>
    public enum RemoteProvisioningSectionStatus
    {
        NotApplied,
        SuccessfullyApplied,
        GeneralError,
        StepError,
        // The names the callers use for the members above.
        Applied = SuccessfullyApplied,
        Enabled = SuccessfullyApplied,
        Error = GeneralError
    }

    /// <summary>
    /// Undefined is 0 and the steps take 1 to 15 in the listed order;
    /// AddPermissionsForRcsAdminOnRcsWmiNamespace and AddPermissionsForRscAdminOnRcsWmiNamespace
    /// are two spellings of 8. A member appended after ImportCertificates (10) without an
    /// initializer would get 11, the value of AddTrustedAmtProvisioningCertificate.
    /// </summary>
    public enum RemoteProvisioningStep
    {
        Undefined,
        CreateRcsAdminUser,
        CreateAmtAdminsSecurityGroup,
        CreateAmtComputersOrganizationalUnit,
        AddAmtAdministratorsToLocalAdmins,
        AddGroupPermissionsToOu,
        CaWebCertificateCreationStep,
        InstallIntelScsSoftware,
        AddPermissionsForRscAdminOnRcsWmiNamespace,
        CreatePackageAndTaskSequenceIfNecessary,
        ImportCertificatesStep,
        AddTrustedAmtProvisioningCertificate,
        AddSelfSignedAmtProvisioningCertificate,
        AddRcsProfile,
        UpdateAmtConnectionCredentials,
        CreateTaskSequences,
        // The names the callers use for the members above.
        CreateAmtComputersOuStep = CreateAmtComputersOrganizationalUnit,
        AddAmtAdministratorsToLocalAdministrators = AddAmtAdministratorsToLocalAdmins,
        CreateWebServerCertificateTemplateInCa = CaWebCertificateCreationStep,
        AddPermissionsForRcsAdminOnRcsWmiNamespace = AddPermissionsForRscAdminOnRcsWmiNamespace,
        CreatePackageAndTaskSequencesIfNecessary = CreatePackageAndTaskSequenceIfNecessary,
        ImportCertificates = ImportCertificatesStep
    }

    /// <summary>
    /// Numbering starts at IntelManageability = 1, so Provisioning, BattHealth and
    /// HardwareInventory are 2, 3 and 4, and default(ReportType) is 0, which has no member.
    /// </summary>
    public enum ReportType
    {
        IntelManageability = 1,
        Provisioning,
        BattHealth,
        HardwareInventory,
        // The names the callers use for the members above.
        BatteryHealth = BattHealth,
        OobManageability = IntelManageability
    }

    /// <summary>
    /// Values are implicit 0 to 3 and differ from the version each name spells: (int)Three is 2 and
    /// (int)Four is 3, so the number cannot stand in for the version.
    /// </summary>
    public enum SetupFileVersionType
    {
        Two,
        TwoDotOne,
        Three,
        Four
    }

    /// <summary>
    /// Success through UnknownError are 0 to 3. A member appended after the last alias without an
    /// initializer would take 3 and equal UnknownError, because that alias is 2.
    /// </summary>
    public enum SystemDiscoveryAddResultType
    {
        Success,
        ClientConnectionError,
        ClientUnavailable,
        UnknownError,
        // The names the callers use for the members above.
        CheckClientConnectionError = ClientConnectionError,
        CheckClientAvailabilityError = ClientUnavailable
    }

    /// <summary>
    /// Create, Update and Clone are 0, 1 and 2, so an unset TaskMode is Create.
    /// </summary>
    public enum TaskMode
    {
        Create,
        Update,
        Clone
    }

    /// <summary>
    /// Explicit values 0 to 5, with Unknown = 0 as the unset value.
    /// </summary>
    public enum ValueIDMapRemoteWipe
    {
        Unknown = 0,
        Unarmed = 1,
        Armed = 2,
        Complete = 3,
        Error = 4,
        Disabled = 5
    }

}
