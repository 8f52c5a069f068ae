using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to wipe HDD clean on remote system
    /// </summary>
    public class WipeHdd : Task
    {
        /// <summary>
        /// WipeHdd Constructor
        /// </summary>
        public WipeHdd()
        {
            // The wipe takes no parameters; TaskType alone selects the work.
            TaskType = TaskType.WipeHDD;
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
