using RalvaVik.DataAccess;

namespace RalvaVik
{
    /// <summary>
    /// The platform data every output reads, gathered once when the class is first used. The ME
    /// driver data comes first: OsData looks up the ME wired MAC address and WsmanData signs in with
    /// the ME local system account.
    /// </summary>
    static class VproData
    {
        public static readonly MeDriverData MeDriver;
        public static readonly DataAccess.SmbiosData.SmbiosData Smbios;
        public static readonly WsmanData Wsman;
        public static readonly EmaAgentData EmaAgent;

        /// <summary>
        /// Indexed by IntelManageabilitySku.
        /// </summary>
        public static readonly string[] IntelManageabilitySkuFullNames =
        {
            "Unknown",
            "Intel(R) Full AMT Manageability",
            "Intel(R) Standard Manageability",
            "Intel(R) Small Business Advantage",
            "Intel(R) Level III Manageability Upgrade",
            "Consumer"
        };

        /// <summary>
        /// Indexed by HeciMeInfo.ProvisioningStateEnum + 1.
        /// </summary>
        public static readonly string[] ProvisioningStrings =
        {
            "Unknown",
            "Not Provisioned",
            "In Provisioning",
            "Provisioned"
        };

        static VproData()
        {
            MeDriver = new MeDriverData();
            new OsData();
            Smbios = new DataAccess.SmbiosData.SmbiosData();
            Wsman = new WsmanData();
            EmaAgent = new EmaAgentData();
        }
    }
}
