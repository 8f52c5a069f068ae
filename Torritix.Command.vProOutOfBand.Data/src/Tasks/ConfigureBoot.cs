using System.Collections.Generic;
using System.Linq;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Represents a task to configure the system boot order.
    /// </summary>
    public class ConfigureBoot : Task
    {
        private Persistence _persistence;
        private bool _continueOnError;
        private bool _reboot;

        /// <summary>get/set ordinal boot device position list
        /// </summary>
        public IDictionary<BootDevice, int> BootOrder{get;set;}

        /// <summary> desired task boot persistence
        /// </summary>
        public Persistence Persistence
        {
            get { return _persistence; }
            set { _persistence = value; }
        }

        /// <summary>whether or not to continue on error
        /// </summary>
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; }
        }

        /// <summary>
        /// whether or not to reboot after setting boot order
        /// </summary>
        public bool Reboot
        {
            get { return _reboot; }
            set { _reboot = value; }
        }

        /// <summary>
        /// Construct a boot task
        /// </summary>
        public ConfigureBoot()
        {
            // By default a boot task has no devices, an Undefined persistence, continues on error
            // and reboots.
            TaskType = TaskType.ConfigureBoot;
            BootOrder = new Dictionary<BootDevice, int>();
            Persistence = Persistence.Undefined;
            ContinueOnError = true;
            Reboot = true;
        }

        /// <summary>
        /// Constructor for convenient usages.
        /// When <c>true</c>, fills in recommended boot order. 
        /// </summary>
        /// <param name="addBootOrderList">Whether or not to add the boot order list.</param>
        public ConfigureBoot(bool addBootOrderList) 
            : this()
        {
            // Fills the recommended order as ranks 1 to 5, with the internal disk first and the
            // diskette drive last. Each device can appear only once, because Add throws on a
            // duplicate key.
            if (addBootOrderList)
            {
                BootOrder.Add(BootDevice.InternalHDD, 1);
                BootOrder.Add(BootDevice.CdDvdDrive, 2);
                BootOrder.Add(BootDevice.OnboardNIC, 3);
                BootOrder.Add(BootDevice.USBDevice, 4);
                BootOrder.Add(BootDevice.DisketteDrive, 5);
            }
        }
        
       /// <summary>
        /// Serialize task
       /// </summary>
       /// <returns>serialized background task</returns>
        public override string ToString()
        {
            // Devices are listed in the dictionary's enumeration order, not sorted by rank. For
            // example, "InternalHDD[1] CdDvdDrive[2] ", with a trailing space.
            string bootOrder = BootOrder.Keys.Aggregate(string.Empty, (current, bootDevice) => current + bootDevice.ToString() + "[" + BootOrder[bootDevice] + "] ");
            return base.ToString() +
                mylog.Log.STR_DELIM +
                "bootOrder: " + bootOrder + mylog.Log.STR_DELIM +
                "persistence: " + Persistence.ToString() + mylog.Log.STR_DELIM +
                "continueOnError: " + ContinueOnError.ToString() + mylog.Log.STR_DELIM +
                "reboot: " + Reboot.ToString() + mylog.Log.CLASS_END;
        }
    }
}
