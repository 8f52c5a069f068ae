/*
 * Describes one optical drive in a hardware inventory by appending its model to the HwInfo
 * timestamp string and closing the bracket HwInfo leaves open.
 */
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class CdDvdInfo : HwInfo
    {
        #region Public Properties
        public string CdDvdModel { get; set; }

        #endregion

        #region Public Methods
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                                     "cdDvdModel: " + CdDvdModel + Log.CLASS_END;
        }
        #endregion
    }
}
