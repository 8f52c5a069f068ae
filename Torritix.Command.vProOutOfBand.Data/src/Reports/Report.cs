/*
 * Base for the per-machine reports: carries the report type and network address and opens the log
 * string that subclasses extend and close.
 */
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports
{
    public class Report
    {
        #region ReportType
        /// <summary>
        /// Values start at 1, so Provisioning is 2, BatteryHealth 3 and HardwareInventory 4.
        /// IntelManageabilityGeneralData shares value 1, and Enum.ToString does not guarantee which
        /// name it returns.
        /// </summary>
        public enum ReportType
        {
            IntelManageability = 1,
            Provisioning,
            BatteryHealth,
            HardwareInventory,
            IntelManageabilityGeneralData = IntelManageability
        };

        #endregion

        protected Report()
        { }

        public ReportType reportType { get; set; }

        public string NetworkAddress { get; set; }

        #region Public Methods

        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "reportType: " + reportType.ToString() + Log.STR_DELIM +
                "networkAddress: " + NetworkAddress;
        }
        #endregion

    }
}
