/*
 * Describes one memory module in a hardware inventory by adding size, speed and type to the HwInfo
 * timestamp string, and offers a shared lookup from numeric memory-type codes to display names.
 */
using System;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Defs;
using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class MemoryInfo : HwInfo
    {
        /// <summary>
        /// Keys run from 0 to 25. For any other code the indexer throws KeyNotFoundException and
        /// TryGetValue returns false. ToString below prints the memoryType enum instead of reading
        /// this table.
        /// </summary>
        public static Dictionary<int,string> MemoryTypeString = new Dictionary<int, string>() 
        {
            {0, "Unknown"},
            {1, "Other"},
            {2, "DRAM"},
            {3, "Synchronous DRAM"},
            {4, "Cache DRAM"},
            {5, "EDO"},
            {6, "EDRAM"},
            {7, "VRAM"},
            {8, "SRAM"},
            {9, "RAM"},
            {10, "ROM"},
            {11, "Flash"},
            {12, "EEPROM"},
            {13, "FEPROM"},
            {14, "EPROM"},
            {15, "CDRAM"},
            {16, "3DRAM"},
            {17, "SDRAM"},
            {18, "SGRAM"},
            {19, "RDRAM"},
            {20, "DDR"},
            {21, "DDR-2"},
            {22, "BRAM"},
            {23, "FB-DIMM"},
            {24, "DDR3"},
            {25, "FBD2"}
        };
        #region Public Properties
        public Int32 MemorySize { get; set; }
        public Int32 MemorySpeed { get; set; }
        public MemoryType memoryType { get; set; }
        #endregion

        #region Public Methods

        public override string ToString()
        {
            // memoryType prints through Enum.ToString, which gives the member name, or the number
            // when the value matches no member.
            return base.ToString() + Log.STR_DELIM +                
                "memorySize: " + MemorySize + Log.STR_DELIM +
                "memorySpeed: " + MemorySpeed + Log.STR_DELIM +
                "memoryType: " + memoryType.ToString() + Log.CLASS_END;
        }
        #endregion

    }
}
