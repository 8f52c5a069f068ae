using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to retrieve HDD from remote system
    /// </summary>
    public class RetrieveHdd : Task
    {
        /// <summary>
        /// RetrieveHdd Constructor
        /// </summary>
        public RetrieveHdd()
        {
            // The engine dispatches on TaskType, so this subclass adds no fields of its own.
            TaskType = TaskType.RetrieveHDD;
        }

        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Task.ToString leaves the record open, so each subclass appends CLASS_END.
            return base.ToString() +
                mylog.Log.CLASS_END;
        }
    }
}
