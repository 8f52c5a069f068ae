/*
 * Describes one network adapter in a hardware inventory: prints its fields after the HwInfo
 * timestamp and builds a short Wired/Wireless label from the adapter's device ID.
 */
using System;
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class NetworkDeviceInfo : HwInfo
    {
        private const string PORT_WIRED = "Wired";
        private const string PORT_WIRELESS = "Wireless";

        private const int LINK_WIRED = 2;
        private const int LINK_WIRELESS = 11;
        #region Public Properties
        /// <summary>
        /// Maps link-technology codes 0 to 11 to names; codes 2 and 11 are the same values as
        /// LINK_WIRED and LINK_WIRELESS.
        /// </summary>
        public static IDictionary<int,string> LinkTechnologyDict = new Dictionary<int,string>() {{ 0, "Unknown" },{ 1, "Other" },{ 2, "Ethernet" },{ 3, "IB" },{ 4, "FC" }, 
                        { 5, "FDDI" },{ 6, "ATM" },{ 7, "Token Ring" },{ 8, "Frame Relay" },{ 9, "Infrared" },{ 10, "Blue Tooth" }, { 11, "Wireless LAN" }};
        public string DeviceID { get; set; }
        public int LinkTechnology { get; set; }
        public int MaxSpeed { get; set; }
        public string MacAddress { get; set; }
        public string IpAddress { get; set; }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "deviceID: " + DeviceID + Log.STR_DELIM +
                "linkTechnology: " + LinkTechnology + Log.STR_DELIM +
                "maxSpeed: " + MaxSpeed + Log.STR_DELIM +
                "macAddress: " + MacAddress + Log.STR_DELIM +
                "ipAddress: " + IpAddress + Log.CLASS_END;
        }

        /// <summary>
        /// Takes the text after the last space in DeviceID as the instance number, and
        /// Int32.TryParse accepts its leading space. "Adapter 3" with LinkTechnology 11 gives
        /// "Wireless 3", and with any other code gives "Wired 3". No space, or a trailing space,
        /// gives an empty string, and a non-numeric tail gives instance 0. DeviceID must be
        /// non-null.
        /// </summary>
        public string GetDeviceLabel()
        {
            string label = string.Empty;
            int index = this.DeviceID.LastIndexOf(' ');
            if (index >= 0 && index < this.DeviceID.Length - 1)
            {
                int deviceInstance = 0;
                Int32.TryParse(this.DeviceID.Substring(index), out deviceInstance);
                label = (this.LinkTechnology == LINK_WIRELESS ? PORT_WIRELESS : PORT_WIRED) + " " + deviceInstance;
            }

            return label;
        }
        #endregion
    }
}
