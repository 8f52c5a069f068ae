using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using System;
using System.IO;

using TaskScheduler;

namespace Torritix.Command.vProOutOfBand.Utils.Scheduler
{
    /// <summary>
    /// Scheduler
    /// </summary>
    public class Scheduler
    {
        #region Constants

        /// <summary>
        /// A task name is this base plus the start time's ticks, so two tasks for the same instant
        /// share a name and the second replaces the first under create-or-update.
        /// </summary>
        private const string TASK_BASE_NAME = "Task";                   // Base name of the Tasks to create in the 
                                                                        // Torritix Task Scheduler folder
        private const string TASK_FOLDER_NAME = @"Torritix\Command Intel vPro Out of Band"; // Name of the folder to use in the Task Scheduler
        private const string TASK_AUTHOR = "Torritix | Command Intel vPro Out of Band";      // Name to use as Task author
        private const string TASK_EXECUTION_MODULE = "Execution.exe";   // Name of the Execution module
        /// <summary>
        /// One extra allowance is added on top of the per-client time; for example, 5 clients give
        /// 60 + 60 * 5 = 360 seconds, a 6-minute window.
        /// </summary>
        private const int SECONDS_PER_CLIENT_TIMEOUT = 60;              // Seconds to allow each client for processing

        #endregion

        /// <summary>
        /// Schedules the task.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <param name="runNow">if set to <c>true</c> [run now].</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="clientCount">The client count.</param>
        /// <param name="taskDescription">The Task Description</param>
        /// <returns>True for success otherwise false</returns>
        public static bool ScheduleTask(int taskID, bool runNow, DateTime? startTime, int clientCount, string taskDescription)
        {
            bool scheduled = false;

            // A missing start time means now, which IsStartTimeImminent then treats as imminent,
            // so the module runs at once.
            if (startTime == null)
            {
                startTime = DateTime.Now;
            }

            // If enabled, schedule task to execute

            if (ProgramConfigData.TaskSchedulingEnabled)
            {
                string taskExecutionModule = Path.Combine(ProgramConfigData.ExecutionPath, TASK_EXECUTION_MODULE);

                // If Task is scheduled to be run immediately, call Execution Module directly. otherwise
                // schedule the Task.

                if (runNow || IsStartTimeImminent(startTime))
                {
                    Log.Write(LogLevelEnum.Verbose, "USCHED-STS1", "Task {0} scheduled to run now", taskID);

                    // Call the Execution module directly. This allows immediate execution.

                    CmdRunner cmdRunner = new CmdRunner();
                    // The module gets no arguments, so taskID is used only in the log here.
                    scheduled = cmdRunner.RunAsync(taskExecutionModule, string.Empty);
                }
                else
                {
                    Log.Write(LogLevelEnum.Verbose, "USCHED-STS2",
                        "Scheduling task {0} with Windows Task Scheduler at {1}",
                        taskID, startTime);

                    // Add the Task to Windows Task Scheduler

                    scheduled = ScheduleWithTaskScheduler(string.Format("{0} {1}", TASK_BASE_NAME, startTime.Value.Ticks), startTime, clientCount, taskDescription);
                }

                Log.Write(LogLevelEnum.Verbose, "USCHED-STS4", "Execution Module: {0}", taskExecutionModule);

                if (!scheduled)
                {
                    Log.Write(LogLevelEnum.Error, "USCHED-STS5", "Scheduling failed for task: {0}", taskID);
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "USCHED-STS6", "Scheduling succeeded for task: {0}", taskID);
                }
            }

            // This stays false when task scheduling is disabled, the same as a failure.
            return scheduled;
        }

        /// <summary>
        /// Schedules the with task scheduler.
        /// </summary>
        /// <param name="taskName">Name of the task.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="clientCount">The client count.</param>
        /// <param name="taskDescription">The Task Description.</param>
        /// <returns>True for success otherwise false</returns>
        private static bool ScheduleWithTaskScheduler(String taskName, DateTime? startTime, int clientCount, string taskDescription = "")
        {
            Log.Write(LogLevelEnum.Verbose, "USCHED-SRS1", " taskName: {0} | startTime: {1}", taskName, startTime);

            bool success = false;

            // COM object for Windows Task Scheduler

            TaskScheduler.TaskScheduler scheduler =
                new TaskScheduler.TaskScheduler();

            // Null arguments connect to the local Task Scheduler as the current user.
            scheduler.Connect(null, null, null, null);

            // Access the Task folder, will create if it does not already exist

            ITaskFolder folder = null;

            try
            {
                // GetFolder throws when the folder is missing; that case is logged, and the folder
                // is created below.
                folder = scheduler.GetFolder(string.Format(@"\{0}", TASK_FOLDER_NAME));
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, ex, "USCHED-SRS4");
                Log.Write(LogLevelEnum.Verbose, "USCHED-SRS4", "Task scheduler folder not found.");
            }

            var sddl = string.Empty;

            if (folder == null)
            {
                var rootFolder = scheduler.GetFolder(@"\");

                try
                {
                    // An empty security descriptor leaves the folder with default access.
                    folder = rootFolder.CreateFolder(TASK_FOLDER_NAME, sddl);
                }
                catch (Exception ex)
                {
                    folder = null;
                    Log.Write(LogLevelEnum.Verbose, ex, "USCHED-SRS2");
                    Log.Write(LogLevelEnum.Verbose, "USCHED-SRS2", "Failed to create task scheduler folder.");
                }

                if (folder == null)
                {
                    // If creating the folder failed, the task is registered in the root folder
                    // instead.
                    folder = rootFolder;
                }
            }

            // Create a new Task
            ITaskDefinition task = scheduler.NewTask(0);

            task.RegistrationInfo.Author = TASK_AUTHOR;
            task.RegistrationInfo.Description = taskDescription;

            task.Settings.RunOnlyIfNetworkAvailable = true;

            if (clientCount > 0)
            {
                // This is an ISO 8601 duration of one minute. It takes effect only after
                // EndBoundary, which is set under the same condition below.
                task.Settings.DeleteExpiredTaskAfter = "PT1M";
            }

            task.Settings.DisallowStartIfOnBatteries = false;
            task.Settings.WakeToRun = true;

            // Create a time trigger

            ITimeTrigger trigger =
                    (ITimeTrigger)task.Triggers.Create(_TASK_TRIGGER_TYPE2.TASK_TRIGGER_TIME);

            trigger.Id = taskName;

            // Determine length of time required to process clients
            // timeout/allow + (timeout * N)

            TimeSpan clientMaxProcessingTime =
                new TimeSpan(0, 0, SECONDS_PER_CLIENT_TIMEOUT + (SECONDS_PER_CLIENT_TIMEOUT * clientCount));

            // Local time is written without an offset, so the trigger fires at that wall-clock
            // time on the machine.
            trigger.StartBoundary = startTime.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");

            if (clientCount > 0)
            {
                // With 5 clients and a start of 10:00:00, the end is 10:06:00.
                trigger.EndBoundary = (startTime.Value + clientMaxProcessingTime).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
            }

            try
            {
                // Create an Execution action

                IExecAction action =
                    (IExecAction)task.Actions.Create(_TASK_ACTION_TYPE.TASK_ACTION_EXEC);

                action.Id = TASK_EXECUTION_MODULE;
                // The bare module name is used together with the WorkingDirectory set below.
                action.Path = TASK_EXECUTION_MODULE;
                action.Arguments = string.Empty;
                action.WorkingDirectory = ProgramConfigData.ExecutionPath;

                // TASK_CREATE_OR_UPDATE

                int TASK_CREATE_OR_UPDATE = 6;

                // 6 combines the create and update flags. The interactive-token logon runs the
                // task only while the user is logged on.
                if (folder.RegisterTaskDefinition(
                    taskName,
                    task,
                    TASK_CREATE_OR_UPDATE,
                    null,
                    null,
                    _TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN,
                    sddl) != null)
                {
                    success = true;
                }

                // Output
                Log.Write(LogLevelEnum.Verbose, "USCHED-SRS3", " result: {0}", success);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return success;
        }

        /// <summary>
        /// Determine if scheduled time is imminent or in the past
        /// </summary>
        /// <param name="scheduledTime"></param>
        /// <returns>True or False</returns>
        private static bool IsStartTimeImminent(DateTime? scheduledTime)
        {
            // Times up to 90 seconds from now, and any time in the past, count as imminent.
            return ((DateTime)scheduledTime).CompareTo(DateTime.Now.Add(new TimeSpan(0, 1, 30))) <= 0;
        }
    }
}
