using System;
using System.Collections.Generic;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Static entry point for task operations; each call gets its own storage instance from
    /// StorageFacade and writes a log entry before touching it.
    /// </summary>
    public static class TaskFacade
    {
        /// <summary>
        /// Gets a specific number of most recent tasks.
        /// </summary>
        /// <param name="recsPerPage">Number of tasks to return</param>
        /// <param name="log">true if the calls makes log entries</param>
        /// <returns>Tasks</returns>
        public static ICollection<Task> GetTasks(int recsPerPage, bool log)
        {
            ICollection<Task> tasks = new List<Task>();

            IStorage storage = StorageFacade.GetStorage(log);
            // Logging on the storage follows the caller's flag, so reading tasks for a log view
            // can run without adding entries of its own.
            storage.EnableLogging = log; // hack - to avoid logging of 'logging' (inception)
            Log.Write(LogLevelEnum.Normal, "RPOSIT-GTS1", "Logging tasks {0}",log.ToString());
            try
            {
                // Null selects no particular task; the result holds at most recsPerPage tasks,
                // most recent first.
                tasks = storage.GetTasks(null, recsPerPage, true);
            }
            catch (Exception ex)
            {
                Log.Write( LogLevelEnum.Error, "RPOSIT-GTS02", string.Format("An exception occurred: {0}", ex.Message));
                // Rethrowing with "throw ex" resets the stack trace, so the log entry above is the
                // only place the original message is kept.
                throw ex;
            }
            return tasks;
        }

        /// <summary>
        /// Create a new task in the repository
        /// </summary>
        /// <param name="task">An instance of a task object, to create</param>
        /// <returns></returns>
        public static int CreateTask(Task task)
        {
            // Stays 0 only if an exception is thrown; otherwise it holds the new ID from storage
            // or the existing TaskID.
            int ret = 0;
            IStorage storage = StorageFacade.GetStorage();

            Log.Write(LogLevelEnum.Normal, "RPOSIT-CTS1", "Working on task {0}", task.TaskID);
            try
            {
                if (task.RunNow == true)
                {
                    // A run-now task is stamped with the current local time before it is saved, so
                    // it is due at once instead of at its old schedule.
                    task.ScheduledTime = DateTime.Now;
                }
                // TaskID 0 marks a task not yet stored; any other value is treated as an update of
                // an existing row.
                if (task.TaskID == 0) //new task
                {
                    ret = storage.CreateTask(task);
                }
                else
                {
                    // On update the existing ID is returned even when UpdateTask fails; the
                    // failure only shows in the log.
                    ret = task.TaskID;
                    // update existing task
                    if (storage.UpdateTask(task))
                    {
                        // UpdateTaskEnd runs only after a successful update, closing the edit that
                        // BeginOrEndUpdateTask(id, true) may have opened.
                        storage.UpdateTaskEnd(task.TaskID);
                    }
                    else
                    {
                        // The format string uses the placeholders in the order {0} {2} {1}, so the
                        // description is written before the task type.
                        Log.Write(LogLevelEnum.Normal, "RPOSIT-CTS2", "Failed updateTask for Task #{0} {2} {1}", task.TaskID, task.TaskType, task.Description);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "RPOSIT-CTS3");
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Gets the tasks and all of the clients associated with the task
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static ICollection<TaskResults> GetTaskResults(int taskID)
        {
            IStorage storage = StorageFacade.GetStorage();
            return storage.GetTaskResults(taskID);
        }

        /// <summary>
        /// Cancels a task.  This method will set the TaskStatus to cancelled and will set the TaskEndTime to
        /// <c>DateTime.Now</c>
        /// </summary>
        /// <param name="taskID">The task ID.  This value must correspond to an existing task</param>
        /// <param name="updatedTask">
        /// An out parameter that will be populated with the updated 
        /// <c>Task</c> values if the call was successful 
        /// </param>
        /// <returns>True if the call succeeded; otherwise false</returns>
        public static bool CancelTask(int taskID, out Task updatedTask)
        {
            Log.Write(LogLevelEnum.Normal, "RPOSIT-CNT1", "taskID: {0}", taskID);

            bool retVal = true;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                // updatedTask is assigned on both branches because an out parameter must be set
                // before a normal return; it is null when the cancel fails.
                retVal = storage.CancelTask(taskID);
                if (retVal)
                    updatedTask = storage.GetTask(taskID);
                else
                    updatedTask = null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "RPOSIT-CNT02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return retVal;
        }

        /// <summary>
        /// Reruns a task.  This method will set the <c>TaskStatus</c> to 
        /// <c>Scheduled</c>. Clients that exist in the discovered systems table will
        /// be deleted, but the relationship between TaskID and the clients that existed
        /// in the discovered systems table will remain the same.
        /// </summary>
        /// <param name="task">The task to rerun.  It must correspond to an existing task</param>
        /// <param name="updatedTask">
        /// An out parameter that will be populated with the updated 
        /// <c>Task</c> values if the call was successful 
        /// </param>
        /// <returns>True if the call succeeded; otherwise false</returns>
        public static bool ReRunTask(Task task, out Task updatedTask)
        {
            Log.Write(LogLevelEnum.Normal, "RPOSIT-RRT1", "Task: " + task.ToString());

            bool retVal = false;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                // A task that ended with PowerStateFailed is rerun as a retry; every other status
                // is rerun with retry false.
                bool retry = task.Status == TaskStatus.PowerStateFailed;
                // The rerun is scheduled for the current local time.
                retVal = storage.RerunTask(task.TaskID, DateTime.Now, retry);
                if (retVal)
                    updatedTask = storage.GetTask(task.TaskID);
                else
                    updatedTask = null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "RPOSIT-RRT02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return retVal;
        }

        /// <summary>
        /// Marks the task begin or end updating
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static bool BeginOrEndUpdateTask(int taskID, bool beginUpdate)
        {
            Log.Write(LogLevelEnum.Normal, "RPOSIT-BET1", "TaskID:" + taskID.ToString());

            bool retVal = true;
            // ID 0 is a task that has never been stored, so there is nothing to mark and the call
            // reports success without opening storage.
            if (taskID == 0)
                return retVal;

            IStorage storage = StorageFacade.GetStorage();
            try
            {
                if (beginUpdate)
                {
                    retVal = storage.UpdateTaskBegin(taskID);
                }
                else
                {
                    retVal = storage.UpdateTaskEnd(taskID);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "RPOSIT-BET02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return retVal;
        }
    }
}
