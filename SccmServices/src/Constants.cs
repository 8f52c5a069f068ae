namespace SccmServices
{
    /// <summary>
    /// OOBNotReady is 0, so a field that is never set reads as not ready.
    /// </summary>
    internal enum OobCollectionType
    {
        /// <summary>
        /// Default value if nothing is set
        /// </summary>
        OOBNotReady = 0,

        /// <summary>
        /// OOBReady
        /// </summary>
        OOBReady = 1,

        /// <summary>
        /// Unsupported configuration
        /// </summary>
        OOBUnsupportedConfiguration = 2,
    }

    /// <summary>
    /// BothClassAndReport is 3, which is ClassOnly and ReportOnly combined bitwise, though the enum
    /// is not marked Flags.
    /// </summary>
    public enum InventoryImportType
    {
        /// <summary>
        /// Class only
        /// </summary>
        ClassOnly = 1,

        /// <summary>
        /// Report only
        /// </summary>
        ReportOnly = 2,
        /// <summary>
        /// Class and report
        /// </summary>
        BothClassAndReport = 3,
    }
}
