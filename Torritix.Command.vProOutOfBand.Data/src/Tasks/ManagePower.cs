using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Represents a task to reboot, power on, power off, or respond to other power-related commands.
    /// </summary>
    public class ManagePower : Task
    {
        private PowerCommand _powerCommand;

        /// <summary>get/set requested power command (from enum)
        /// </summary>
        public PowerCommand PowerCommand
        {
            get { return _powerCommand; }
            set { _powerCommand = value; }
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public ManagePower()
        {
            // PowerCommand is left at its enum default until a caller assigns one.
            TaskType = TaskType.ManagePower;
        }

        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Adds the command to the base record and then closes it.
            return base.ToString() +
                mylog.Log.STR_DELIM +
                "powerCommand: " + PowerCommand.ToString() + mylog.Log.CLASS_END;
        }
    }
}
