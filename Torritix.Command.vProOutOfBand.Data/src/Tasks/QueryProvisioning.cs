using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to retrieve provisioning status from remote system
    /// </summary>
    public class QueryProvisioning : Task
    {
        /// <summary>
        /// QueryProvisioning Constructor
        /// </summary>
        public QueryProvisioning()
        {
            // TaskType alone selects the provisioning query.
            TaskType = TaskType.QueryProvisioning;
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
