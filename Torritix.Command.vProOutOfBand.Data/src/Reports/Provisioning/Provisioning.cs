/*
 * Report on how a machine was provisioned that pairs a SystemInfo with a ProvisioningInfo under
 * the Report header.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Tasks;

namespace Torritix.Command.vProOutOfBand.Data.Reports.Provisioning
{
    public class Provisioning : Report
    {
        #region Public Properties

        public SystemInfo SystemInfo { get; set; }
        public ProvisioningInfo ProvisioningInfo { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Sets only the type and address; SystemInfo and ProvisioningInfo must be assigned before
        /// ToString, which dereferences both.
        /// </summary>
        public Provisioning(string networkAddress)
        {
            reportType = ReportType.Provisioning;
            NetworkAddress = networkAddress;
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Closes with CLASS_END the bracket opened by Report.ToString.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "systemInfo: " + SystemInfo.ToString() + Log.STR_DELIM +
                "provisioningInfo: " + this.ProvisioningInfo.ToString()
                + Log.CLASS_END;
        }
        #endregion
    }
}
