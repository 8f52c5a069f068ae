/*
 * Builds one machine's hardware inventory report from the Report header, a SystemInfo, and
 * collections of drive, disk, memory, network and processor records. ToString chains the header,
 * SystemInfo and one string per collection. A private helper builds each collection's string by
 * joining its items' own ToString output. The caller assigns every property after construction.
 * All of them must be non-null before ToString is called, because each one is dereferenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Tasks;

namespace Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory
{
    public class HardwareInventory : Report
    {
        #region Public Properties

        public SystemInfo SystemInfo { get; set; }
        public ICollection<CdDvdInfo> ColCdDvdInfo { get; set; }
        public ICollection<HddInfo> ColHddInfo { get; set; }
        public ICollection<MemoryInfo> ColMemoryInfo { get; set; }
        public ICollection<NetworkDeviceInfo> ColNetworkDeviceInfo { get; set; }
        public ICollection<ProcessorInfo> ColProcessorInfo { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Fixes the report type to HardwareInventory and records the address; SystemInfo and the
        /// collections stay null until the caller assigns them.
        /// </summary>
        public HardwareInventory(string networkAddress)
        {
            reportType = ReportType.HardwareInventory;
            NetworkAddress = networkAddress;
        }

        #endregion

        #region Public Overrides
        /// <summary>
        /// Closes with CLASS_END the bracket that Report.ToString opens; the sections follow in a
        /// fixed order, each labelled and separated by STR_DELIM.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                   "systemInfo: " + SystemInfo.ToString() + Log.STR_DELIM +
                   "cdDvdInfo: " + ToStringCdDvdInfo() + Log.STR_DELIM +
                   "hddInfo: " + ToStringHddInfo() + Log.STR_DELIM +
                   "memoryInfo: " + ToStringMemoryInfo() + Log.STR_DELIM +
                   "networkDeviceInfo: " + ToStringNetworkDeviceInfo() + Log.STR_DELIM +
                   "processorInfo: " + ToStringProcessorInfo() + Log.CLASS_END;
        }

        /// <summary>
        /// Joins the drive records with ", " and wraps them in CLASS_BEGIN/CLASS_END only when
        /// there are two or more. No drives give an empty string and one drive gives its own string
        /// bare. Drives A and B give CLASS_BEGIN + A + ", " + B + CLASS_END. Items appear in the
        /// collection's enumeration order, read through ElementAt.
        /// </summary>
        private string ToStringCdDvdInfo()
        {
            string retVal = string.Empty;
            if (ColCdDvdInfo.Count() > 1)
            {
                retVal += Log.CLASS_BEGIN;
            }

            for (int i = 0; i < this.ColCdDvdInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += ColCdDvdInfo.ElementAt(i).ToString();

            }

            if (this.ColCdDvdInfo.Count > 1)
            {
                retVal += Log.CLASS_END;
            }
            
            return retVal;
        }

        /// <summary>
        /// Same join-and-wrap rule as ToStringCdDvdInfo, applied to the disk records.
        /// </summary>
        private string ToStringHddInfo()
        {
            string retVal = string.Empty;
            if (ColHddInfo.Count() > 1)
            {
                retVal += Log.CLASS_BEGIN;
            }

            for (int i = 0; i < this.ColHddInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += ColHddInfo.ElementAt(i).ToString();

            }

            if (this.ColHddInfo.Count > 1)
            {
                retVal += Log.CLASS_END;
            }

            return retVal;
        }

        /// <summary>
        /// Same join-and-wrap rule, applied to the memory records.
        /// </summary>
        private string ToStringMemoryInfo()
        {
            string retVal = string.Empty;
            if (ColMemoryInfo.Count() > 1)
            {
                retVal += Log.CLASS_BEGIN;
            }

            for (int i = 0; i < this.ColMemoryInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += ColMemoryInfo.ElementAt(i).ToString();

            }

            if (this.ColMemoryInfo.Count > 1)
            {
                retVal += Log.CLASS_END;
            }

            return retVal;
        }

        /// <summary>
        /// Same join-and-wrap rule, applied to the network device records.
        /// </summary>
        private string ToStringNetworkDeviceInfo()
        {
            string retVal = string.Empty;
            if (ColNetworkDeviceInfo.Count() > 1)
            {
                retVal += Log.CLASS_BEGIN;
            }

            for (int i = 0; i < this.ColNetworkDeviceInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += ColNetworkDeviceInfo.ElementAt(i).ToString();

            }

            if (this.ColNetworkDeviceInfo.Count > 1)
            {
                retVal += Log.CLASS_END;
            }

            return retVal;
        }

        /// <summary>
        /// Same join-and-wrap rule, applied to the processor records.
        /// </summary>
        private string ToStringProcessorInfo()
        {
            string retVal = string.Empty;
            if (ColProcessorInfo.Count() > 1)
            {
                retVal += Log.CLASS_BEGIN;
            }

            for (int i = 0; i < this.ColProcessorInfo.Count; i++)
            {
                if (i > 0)
                {
                    retVal += ", ";
                }
                retVal += ColProcessorInfo.ElementAt(i).ToString();

            }

            if (this.ColProcessorInfo.Count > 1)
            {
                retVal += Log.CLASS_END;
            }

            return retVal;
        }
        #endregion
    }
}
