namespace ServiceContracts.Sccm {
    /// <summary>
    /// State of a ConfigMgr application; IsSuperseding is null when unknown.
    /// </summary>
    public class SccmAppStatus {
        public bool AppExists { get; set; }
        public bool IsExpired { get; set; }
        public bool? IsSuperseding { get; set; }
        public bool IsInstallable { get; set; }
    }
}
