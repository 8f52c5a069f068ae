using System;
using System.Collections.Generic;
using System.ComponentModel;
using log = Torritix.CommonFramework.Logging.Log;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Represents a task to be performed; i.e. queue a job to the engine.
    /// 
    /// A Task object encapsulates the work to be done, determines when it should be performed, 
    /// contains whatever information was collected after performing the work, and retains a reference 
    /// to the client objects to be acted upon.
    /// </summary>
    public class Task
    {
        /// <summary>Task record number on queue
        /// </summary>
        public int TaskID { get; set; }

        /// <summary>Task Enumeration -- initiated when each task instance created
        /// </summary>
        public TaskType TaskType { get; set; }

        /// <summary>Task status enum
        /// </summary>
        public TaskStatus Status { get; internal set; }

        /// <summary>Expected task execution time, in minutes
        /// </summary>
        public int ExecutionTime { get; internal set; }

        /// <summary>Heuristic value for post-run processing, in minutes
        /// </summary>
        public static int PostrunMin = 10;
        private String _description;

        /// <summary>get/set task description, up to 64 chars.
        /// </summary>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>get/set Can be set when task is created, or explicitly calcalculated prior creation/queueing.
        /// </summary>
        public DateTime? ScheduledTime { get; set; }

        private bool _runNow;

        /// <summary>get/set whether the engine should execute the tasks as soon
        /// </summary>
        public bool RunNow
        {
            get { return _runNow; }
            set { _runNow = value; }
        }

        private String _tempTime;

        /// <summary>get/set Interim time string
        /// </summary>
        public String TempTime
        {
            get { return _tempTime; }
            set { _tempTime = value; }
        }

        private String _clientName;

        /// <summary>get/set name of client -- really a task group name
        /// </summary>
        public String ClientName
        {
            get { return _clientName; }
            set { _clientName = value; }
        }

        private ICollection<Client> _clients;

        /// <summary>get/set potential list of client systems
        /// </summary>
        public ICollection<Client> Clients
        {
            get { return _clients; }
            set { _clients = value; }
        }

        /// <summary>
        /// Initializes a new task object.
        /// </summary>
        public Task()
        {
            // Tasks run immediately by default, whether or not a ScheduledTime is given.
            RunNow = true;
        }

        /// <summary>
        /// Returns the description attribute if possible 
        /// </summary>
        /// <param name="value">description to be decorated</param>
        /// <returns>a string representaion of the decorated enum</returns>
        public static String GetDescription(Enum value)
        {
            // The value must be a named member of its enum. For a value such as a cast number with
            // no member, GetField returns null and the call chain throws.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.
                                                 GetType().GetField(value.ToString()).
                                                 GetCustomAttributes(typeof(DescriptionAttribute), false);
            log.Write(mylog.LogLevelEnum.TRACE, "TASKS-GDM1", "returning task attributes"); 
            
            // Falls back to the member name when no Description attribute is present.
            if (attributes.Length == 0) return value.ToString(); else return attributes[0].Description;
        }     
        
         /// <summary>
        /// Prepare the cloned instance to be flushed
        /// </summary>
        public void PrepareForClone()
         {
            log.Write(mylog.LogLevelEnum.TRACE, "TASKS-PFC1", " Initializing Clone");
            // Clears the queue identity and timing so the copy is queued as a new task. Type,
            // description, clients and status are kept.
            this.TaskID = 0;
            this.ExecutionTime = 0;
            this.ScheduledTime = null;
         }

        #region Serialize
        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // The record is left open without CLASS_END; every subclass appends its own fields and
            // then closes it.
            return mylog.Log.CLASS_BEGIN +
                        "taskType: " + TaskType.ToString() + mylog.Log.STR_DELIM +
                        "description: " + Description + mylog.Log.STR_DELIM +
                        "scheduledTime: " + ScheduledTime.ToString() + mylog.Log.STR_DELIM +
                        "runNow: " + RunNow.ToString() + mylog.Log.STR_DELIM +
                        "clientName: " + ClientName;
        }
        #endregion
    }
}
