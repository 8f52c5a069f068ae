using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to retrieve detailed Hardware Inventory from remote system
    /// </summary>
    public class QueryHardwareInventory : Task
    {
        /// <summary>
        /// QueryHardwareInventory Constructor
        /// </summary>
        public QueryHardwareInventory()
        {
            // TaskType alone selects the inventory query; there are no parameters.
            TaskType = TaskType.QueryHardwareInventory;
        }
        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Closes the record that Task.ToString leaves open.
            return base.ToString() +
                mylog.Log.CLASS_END;
        }
    }
}
