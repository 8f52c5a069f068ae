/*
 * Builds the battery health report for one network address. It holds the system's details and a
 * collection of per-battery records. It renders both as one log string, with each battery's own
 * text placed after the base report text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.CommonFramework.Logging;


namespace Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth
{
    /// <summary>
    /// Defines BatteryHealth object which contains the SystemInfo and BatteryInfo objects.
    /// </summary>
    public class BatteryHealth : Report
    {
        #region Properties

        public SystemInfo SystemInfo { get; set; }
        /// <summary>
        /// Must be non-null before ToString runs, because ToStringBatteryInfo counts it first. An
        /// empty collection gives an empty battery section.
        /// </summary>
        public ICollection<BatteryInfo> ColBatteryInfo { get; set; }

        #endregion Properties

        public BatteryHealth(string networkAddress) : base()
        {
            reportType = ReportType.BatteryHealth;
            NetworkAddress = networkAddress;
        }

        public override String ToString()
        {
            return base.ToString() +
                Log.STR_DELIM + "systemInfo: " + SystemInfo.ToString() +
                Log.STR_DELIM + "batteryInfo: " + ToStringBatteryInfo() +
                Log.CLASS_END;
        }

        private string ToStringBatteryInfo()
        {
            string batteryInfoStr = string.Empty;

            // Brackets are added only for two or more batteries. A single BatteryInfo already
            // opens and closes with CLASS_BEGIN and CLASS_END, so one battery is not wrapped
            // twice.
            if (ColBatteryInfo.Count() > 1)
            {
                batteryInfoStr += Log.CLASS_BEGIN;
            }

            for (int batIndex = 0; batIndex < ColBatteryInfo.Count; batIndex++)
            {
                if (batIndex > 0)
                {
                    batteryInfoStr += ", ";
                }

                batteryInfoStr += ColBatteryInfo.ElementAt(batIndex).ToString();
            }

            if (ColBatteryInfo.Count > 1)
            {
                batteryInfoStr += Log.CLASS_END;
            }

            return batteryInfoStr;
        }


    }
}
