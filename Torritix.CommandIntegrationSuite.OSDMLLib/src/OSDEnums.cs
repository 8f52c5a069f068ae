namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>What a driver library holds: drivers for the full OS (System) or for WinPE.</summary>
    public enum OSDPackageType
    {
        Unknown,
        System,
        WinPE,
        Driver = System,
        Winpe = WinPE
    }

    /// <summary>Why a WinPE driver library can't be used for the selected boot images.</summary>
    public enum WinPECABValidationErrors
    {
        None,
        InvalidPackageType,
        InvalidCABManifest,
        OSInfoNotFound,
        IncompatibleWinPECABVersion,
        InvalidDriverLibraryManifestVersion,
        SameDriverVersion,
        OlderDriverVersion,
        BootImageExistsForCAB,
        BootImageRecreation,
        DisplayModelMetadataFailed,
        NoError = None,
        ValidatedSuccessfully = None,
        InvalidWinPEDriverLibrary = InvalidPackageType,
        InvalidCabManifest = InvalidCABManifest,
        OSInformationMissingInManifest = OSInfoNotFound,
        UnsupportedWinPECABVersion = IncompatibleWinPECABVersion,
        BootImageSelectionSameDriverVersion = SameDriverVersion,
        BootImageSelectionOlderDriverVersion = OlderDriverVersion,
        ExistingBootImages = BootImageExistsForCAB
    }

    /// <summary>Outcome of a step of a driver package import.</summary>
    public enum DLMImportStatus
    {
        Processing,
        Success,
        Failure,
        Error = Failure
    }

    /// <summary>Step of a driver package import.</summary>
    public enum DLMImportStages
    {
        ExtractingLibrary,
        CopyingDrivers,
        CreatingPackage,
        ExtractingDrivers,
        Distribution,
        Package,
        Complete,
        ExtractingLocalFiles = ExtractingLibrary,
        CreatingDriverPackage = CreatingPackage,
        ImportingPackage = ExtractingDrivers,
        DistributingContent = Distribution
    }
}
