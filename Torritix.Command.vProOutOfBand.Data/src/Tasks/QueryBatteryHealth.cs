using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to retrieve battery health from remote system
    /// </summary>
    public class QueryBatteryHealth : Task
    {
        /// <summary>
        /// QueryBatteryHealth Constructor
        /// </summary>
        public QueryBatteryHealth()
        {
            // Query tasks carry no parameters; TaskType alone selects the work.
            TaskType = TaskType.QueryBatteryHealth;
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
