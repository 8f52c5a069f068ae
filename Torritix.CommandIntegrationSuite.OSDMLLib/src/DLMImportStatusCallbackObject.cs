namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>Progress of a driver package import, as the import dialog shows it.</summary>
    public class DLMImportStatusCallbackObject
    {
        /// <summary>
        /// The counts default to 0, so a status sent without them reports no totals; all properties
        /// are set only here, so the object never changes after construction.
        /// </summary>
        public DLMImportStatusCallbackObject(DLMImportStatus status, DLMImportStages stage, string driverPackageName,
            int totalPackageCount = 0, int packageCreationIndex = 0, int packageDistributionIndex = 0)
        {
            Status = status;
            Stage = stage;
            DriverPackageName = driverPackageName;
            TotalPackageCount = totalPackageCount;
            PackageCreationIndex = packageCreationIndex;
            PackageDistributionIndex = packageDistributionIndex;
        }

        public DLMImportStatus Status { get; private set; }

        public DLMImportStages Stage { get; private set; }

        public string DriverPackageName { get; private set; }

        public int TotalPackageCount { get; private set; }

        public int PackageCreationIndex { get; private set; }

        public int PackageDistributionIndex { get; private set; }
    }
}
