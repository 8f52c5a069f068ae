using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to retrieve detailed Intel Manageability information from remote system
    /// </summary>
    public class QueryIntelManageability : Task
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public QueryIntelManageability()
        {
            // TaskType alone selects this query; there are no parameters.
            TaskType = TaskType.QueryIntelManageability;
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
