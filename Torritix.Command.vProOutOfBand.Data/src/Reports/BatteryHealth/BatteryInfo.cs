/*
 * Holds one battery's readings (identity, chemistry, capacities, charge remaining and several
 * state enums) and renders them as one bracketed log record.
 */
using System;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Defs.Battery;


namespace Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth
{
    /// <summary>
    /// Defines BatteryInfo object which contains all of the information about the battery.
    /// </summary>
    public class BatteryInfo : HwInfo
    {
        /// <summary>
        /// Properties that make up the BatteryInfo object.
        /// </summary>
        #region Properties

        public string DeviceID { get; set; }
        public string ElementName { get; set; }
        public Chemistry chemistry { get; set; }
        /// <summary>
        /// DesignCapacity, FullChargeCapacity and ChargeRemaining are stored as given. Nothing here
        /// checks their range or relates them to each other.
        /// </summary>
        public int DesignCapacity { get; set; }
        public int FullChargeCapacity { get; set; }
        public OperationalStatus OpStatus { get; set; }
        public HealthState healthState { get; set; }
        public EnabledState enabledState { get; set; }
        public RequestedState requestedState { get; set; }
        public BatteryStatus batteryStatus { get; set; }
        public ChargingStatus chargingStatus { get; set; }
        public int ChargeRemaining { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Opens with CLASS_BEGIN itself instead of starting from base.ToString(). LastUpdated,
        /// inherited from HwInfo, is written first, and the rest follow in declaration order,
        /// separated by STR_DELIM.
        /// </summary>
        public override String ToString()
        {
            // Enum values print by member name, or as a bare number when the value has no named
            // member. A null DeviceID or ElementName prints as nothing, since string concatenation
            // treats null as empty.
            return Log.CLASS_BEGIN +
            "lastUpdated: " + LastUpdated +
            Log.STR_DELIM + "deviceID: " + DeviceID +
            Log.STR_DELIM + "elementName: " + ElementName +
            Log.STR_DELIM + "chemistry: " + chemistry +
            Log.STR_DELIM + "designCapacity: " + DesignCapacity +
            Log.STR_DELIM + "fullChargeCapacity: " + FullChargeCapacity +
            Log.STR_DELIM + "opStatus: " + OpStatus +
            Log.STR_DELIM + "healthState: " + healthState +
            Log.STR_DELIM + "enabledState: " + enabledState +
            Log.STR_DELIM + "requestedState: " + requestedState +
            Log.STR_DELIM + "batteryStatus: " + batteryStatus +
            Log.STR_DELIM + "chargingStatus: " + chargingStatus +
            Log.STR_DELIM + "chargeRemaining: " + ChargeRemaining +
            Log.CLASS_END;
        }
        #endregion Public Methods

    }
}
