/*
 * Report on a machine's Intel manageability settings that pairs a SystemInfo with an
 * IntelManageabilityInfo under the Report header.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Tasks;

namespace Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability
{
    public class IntelManageability : Report
    {
        #region Public Properties

        public SystemInfo SystemInfo { get; set; }
        public IntelManageabilityInfo IntelManageabilityInfo { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Sets only the type and address; both detail properties stay null until assigned, and
        /// ToString dereferences both.
        /// </summary>
        public IntelManageability(string networkAddress)
        {
            reportType = ReportType.IntelManageability;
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
                "intelManageabilityInfo: " + this.IntelManageabilityInfo.ToString()
                + Log.CLASS_END;
        }
        #endregion
    }
}
