/*
 * Base record for inventory items: ToString opens a CLASS_BEGIN bracket with the last-updated time
 * and leaves it open, so subclasses append their fields and the closing CLASS_END.
 */
using System;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class HwInfo
    {
        #region Public Properties
        public DateTime LastUpdated { get; set; }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated.ToString();
        }
        #endregion
    }
}
