/*
 * Describes one hard disk in a hardware inventory by appending model and size to the HwInfo
 * timestamp string and closing the bracket HwInfo leaves open.
 */
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class HddInfo : HwInfo
    {
        #region Public Properties
        public string HddModel { get; set; }
        public int HddSize { get; set; }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "hddModel: " + HddModel + Log.STR_DELIM +
                "hddSize: " + HddSize + Log.CLASS_END;
        }
        #endregion
    }
}
