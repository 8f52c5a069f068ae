/*
 * Stores out-of-band tasks in the database and reads them back. Each task is a row in
 * Torritix_OOBTasks, plus client rows and setting rows for its type, all keyed by fk_task_id.
 * Create and update write the task row, and then the clients and settings through InsertTaskRows,
 * in one transaction. Only after the commit do they register the clients and pass the task to the
 * scheduler. Reads go through ReadTask, which picks the subclass from task_type with NewTask and
 * then fills in clients and settings with more queries on the same connection. The run-state
 * methods move the status and the start and end times that the editor and the executor share, and
 * ManageTaskHistory prunes finished tasks through DeleteTask.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Utils.Scheduler;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// Tasks: a row in Torritix_OOBTasks, one row per client in Torritix_OOBClients (holding that
    /// client's results), and the settings of the task type in their own tables.
    /// </summary>
    public partial class Storage
    {
        #region SQL

        /// <summary>
        /// execution_time always starts at 0. pk_id is not given here; CreateTask reads it with
        /// LastIdentity right after this insert.
        /// </summary>
        private const string SQL_INSERT_TASK = "INSERT INTO Torritix_OOBTasks (task_type, description, status, scheduled_time, run_now, client_name, execution_time) VALUES (@TaskType, @Description, @Status, @ScheduledTime, @RunNow, @ClientName, 0)";
        /// <summary>
        /// Besides replacing the columns, this resets start_time to NULL. SQL_UPDATE_TASK_END
        /// depends on that: a NULL start_time makes it keep the status this statement wrote.
        /// </summary>
        private const string SQL_UPDATE_TASK = "UPDATE Torritix_OOBTasks SET task_type = @TaskType, description = @Description, scheduled_time = @ScheduledTime, run_now = @RunNow, client_name = @ClientName, status = @Status, start_time = NULL WHERE pk_id = @TaskId";
        private const string SQL_SELECT_TASK = "SELECT pk_id, task_type, description, status, scheduled_time, run_now, client_name, execution_time FROM Torritix_OOBTasks WHERE pk_id = @TaskId";
        private const string SQL_SELECT_TASK_IDS = "SELECT {0}pk_id FROM Torritix_OOBTasks WHERE 1 = 1{1} ORDER BY {2}";
        private const string SQL_TOP = "TOP (@Maximum) ";
        private const string SQL_FILTER_TASK_TYPE = " AND task_type = @TaskType";
        private const string SQL_FILTER_STATUS = " AND status = @Status";
        /// <summary>
        /// Matches tasks that have a client row with exactly this network address.
        /// </summary>
        private const string SQL_FILTER_CLIENT = " AND pk_id IN (SELECT fk_task_id FROM Torritix_OOBClients WHERE network_address = @Client)";
        /// <summary>
        /// A task with no scheduled time counts as due at any time.
        /// </summary>
        private const string SQL_FILTER_DUE = " AND (scheduled_time IS NULL OR scheduled_time <= @ScheduledTime)";
        private const string SQL_ORDER_NEWEST_FIRST = "pk_id DESC";
        /// <summary>
        /// Earliest scheduled time first; pk_id breaks ties between equal times.
        /// </summary>
        private const string SQL_ORDER_DUE_FIRST = "scheduled_time, pk_id";
        /// <summary>
        /// These are the candidates for duplicate detection: same type and still NotStarted.
        /// Running or finished tasks are never treated as identical.
        /// </summary>
        private const string SQL_SELECT_SAME_TASKS = "SELECT pk_id FROM Torritix_OOBTasks WHERE task_type = @TaskType AND status = @Status";
        private const string SQL_SELECT_STATUS = "SELECT status FROM Torritix_OOBTasks WHERE pk_id = @TaskId";
        private const string SQL_UPDATE_STATUS = "UPDATE Torritix_OOBTasks SET status = @Status WHERE pk_id = @TaskId";
        private const string SQL_SELECT_EXECUTION_TIME = "SELECT execution_time FROM Torritix_OOBTasks WHERE pk_id = @TaskId";
        private const string SQL_UPDATE_EXECUTION_TIME = "UPDATE Torritix_OOBTasks SET execution_time = @ExecutionTime WHERE pk_id = @TaskId";
        /// <summary>
        /// A non-NULL start_time marks a task held by an editor. SQL_UPDATE_TASK_END checks it.
        /// </summary>
        private const string SQL_UPDATE_TASK_BEGIN = "UPDATE Torritix_OOBTasks SET start_time = @Now, status = @Status WHERE pk_id = @TaskId";
        // An edit not saved (its start time still set) gives the task back pending; a status the executor set stays.
        private const string SQL_UPDATE_TASK_END = "UPDATE Torritix_OOBTasks SET status = CASE WHEN start_time IS NULL THEN status ELSE @Status END, start_time = NULL, end_time = @Now WHERE pk_id = @TaskId";
        private const string SQL_CANCEL_TASK = "UPDATE Torritix_OOBTasks SET status = @Status, end_time = @Now WHERE pk_id = @TaskId AND status < @Finished";
        /// <summary>
        /// Clears the run history of the task row: the time counter goes back to 0 and the start
        /// and end times to NULL, so the task looks never run.
        /// </summary>
        private const string SQL_RERUN_TASK = "UPDATE Torritix_OOBTasks SET status = @Status, scheduled_time = @ScheduledTime, execution_time = 0, start_time = NULL, end_time = NULL WHERE pk_id = @TaskId";
        /// <summary>
        /// Resets every client of the task, successful ones included.
        /// </summary>
        private const string SQL_RESET_ALL_RESULTS = "UPDATE Torritix_OOBClients SET result_code = @NotRun, result_description = NULL, result_unavailable_attributes = NULL WHERE fk_task_id = @TaskId";
        /// <summary>
        /// Leaves Successful clients as they are. Only the other clients are contacted again.
        /// </summary>
        private const string SQL_RESET_FAILED_RESULTS = "UPDATE Torritix_OOBClients SET result_code = @NotRun, result_description = NULL, result_unavailable_attributes = NULL WHERE fk_task_id = @TaskId AND result_code <> @Successful";
        /// <summary>
        /// Uses the same numeric status order as SQL_CANCEL_TASK. A NULL scheduled_time never
        /// satisfies the comparison, so unscheduled tasks are never pruned.
        /// </summary>
        private const string SQL_SELECT_OLD_TASKS = "SELECT pk_id FROM Torritix_OOBTasks WHERE status >= @Finished AND scheduled_time < @Before";
        private const string SQL_DELETE_TASK = "DELETE FROM Torritix_OOBTasks WHERE pk_id = @TaskId";
        /// <summary>
        /// {0} is only ever filled from TASK_TABLES, in DeleteTaskRows.
        /// </summary>
        private const string SQL_DELETE_TASK_ROWS = "DELETE FROM {0} WHERE fk_task_id = @TaskId";

        /// <summary>
        /// Used both for the initial client rows and as the fallback insert in SetTaskResults.
        /// </summary>
        private const string SQL_INSERT_CLIENT = "INSERT INTO Torritix_OOBClients (fk_task_id, network_address, result_code, result_description, result_unavailable_attributes) VALUES (@TaskId, @NetworkAddress, @ResultCode, @ResultDescription, @ResultUnavailableAttributes)";
        /// <summary>
        /// ORDER BY pk_id returns clients in the order they were inserted, which is the order of
        /// task.Clients when it was stored.
        /// </summary>
        private const string SQL_SELECT_CLIENTS = "SELECT network_address, result_code, result_description, result_unavailable_attributes FROM Torritix_OOBClients WHERE fk_task_id = @TaskId ORDER BY pk_id";
        private const string SQL_SELECT_CLIENT = "SELECT network_address, result_code, result_description, result_unavailable_attributes FROM Torritix_OOBClients WHERE fk_task_id = @TaskId AND network_address = @NetworkAddress";
        private const string SQL_UPDATE_CLIENT = "UPDATE Torritix_OOBClients SET result_code = @ResultCode, result_description = @ResultDescription, result_unavailable_attributes = @ResultUnavailableAttributes WHERE fk_task_id = @TaskId AND network_address = @NetworkAddress";

        private const string SQL_INSERT_POWER_COMMAND = "INSERT INTO Torritix_OOBPowerCommands (fk_task_id, power_command) VALUES (@TaskId, @PowerCommand)";
        private const string SQL_SELECT_POWER_COMMAND = "SELECT power_command FROM Torritix_OOBPowerCommands WHERE fk_task_id = @TaskId";
        private const string SQL_INSERT_BOOT_CONFIG = "INSERT INTO Torritix_OOBBootConfigs (fk_task_id, persistence, continue_on_error, reboot) VALUES (@TaskId, @Persistence, @ContinueOnError, @Reboot)";
        private const string SQL_SELECT_BOOT_CONFIG = "SELECT persistence, continue_on_error, reboot FROM Torritix_OOBBootConfigs WHERE fk_task_id = @TaskId";
        private const string SQL_INSERT_BOOT_DEVICE = "INSERT INTO Torritix_OOBBootDevices (fk_task_id, boot_device, boot_order) VALUES (@TaskId, @BootDevice, @BootOrder)";
        /// <summary>
        /// Rows come back sorted by position, not by device.
        /// </summary>
        private const string SQL_SELECT_BOOT_DEVICES = "SELECT boot_device, boot_order FROM Torritix_OOBBootDevices WHERE fk_task_id = @TaskId ORDER BY boot_order";
        private const string SQL_INSERT_BIOS_CONFIG = "INSERT INTO Torritix_OOBBIOSConfigs (fk_task_id, continue_on_error, continue_on_unavailable_attribute, reboot) VALUES (@TaskId, @ContinueOnError, @ContinueOnUnavailable, @Reboot)";
        private const string SQL_SELECT_BIOS_CONFIG = "SELECT continue_on_error, continue_on_unavailable_attribute, reboot FROM Torritix_OOBBIOSConfigs WHERE fk_task_id = @TaskId";
        private const string SQL_INSERT_BIOS_ATTRIBUTE = "INSERT INTO Torritix_OOBBIOSAttributes (fk_task_id, attribute_name, attribute_value) VALUES (@TaskId, @Name, @Value)";
        private const string SQL_SELECT_BIOS_ATTRIBUTES = "SELECT attribute_name, attribute_value FROM Torritix_OOBBIOSAttributes WHERE fk_task_id = @TaskId ORDER BY pk_id";
        private const string SQL_INSERT_MANAGEABILITY_CONFIG = "INSERT INTO Torritix_OOBIntelManageabilityConfigs (fk_task_id, desktop_power_package, mobile_power_package) VALUES (@TaskId, @Desktop, @Mobile)";
        private const string SQL_SELECT_MANAGEABILITY_CONFIG = "SELECT desktop_power_package, mobile_power_package FROM Torritix_OOBIntelManageabilityConfigs WHERE fk_task_id = @TaskId";
        private const string SQL_INSERT_BIOS_PASSWORDS = "INSERT INTO Torritix_OOBBIOSConfigPasswords (fk_task_id, admin_password_set, admin_password, admin_password_length_set, admin_password_min, admin_password_max, admin_password_clear, " +
            "system_password_set, system_password, system_password_length_set, system_password_min, system_password_max, system_password_clear, continue_on_error, reboot, strong_password_set, strong_password, " +
            "password_min_length_set, password_min_length, password_lower_case_required_set, password_lower_case_required, password_upper_case_required_set, password_upper_case_required, " +
            "password_digit_required_set, password_digit_required, password_special_character_required_set, password_special_character_required) VALUES (@TaskId, @AdminPasswordSet, @AdminPassword, " +
            "@AdminPasswordLengthSet, @AdminPasswordMin, @AdminPasswordMax, @AdminPasswordClear, @SystemPasswordSet, @SystemPassword, @SystemPasswordLengthSet, @SystemPasswordMin, @SystemPasswordMax, " +
            "@SystemPasswordClear, @ContinueOnError, @Reboot, @StrongPasswordSet, @StrongPassword, @PasswordMinLengthSet, @PasswordMinLength, @LowerCaseSet, @LowerCase, @UpperCaseSet, @UpperCase, " +
            "@DigitSet, @Digit, @SpecialCharacterSet, @SpecialCharacter)";
        /// <summary>
        /// ReadTaskSettings reads this row by column name, so the column order of the table does
        /// not matter.
        /// </summary>
        private const string SQL_SELECT_BIOS_PASSWORDS = "SELECT * FROM Torritix_OOBBIOSConfigPasswords WHERE fk_task_id = @TaskId";

        /// <summary>
        /// Tables holding rows of one task, besides Torritix_OOBTasks.
        /// </summary>
        private static readonly string[] TASK_TABLES = { "Torritix_OOBClients", "Torritix_OOBPowerCommands", "Torritix_OOBBootConfigs", "Torritix_OOBBootDevices",
            "Torritix_OOBBIOSConfigs", "Torritix_OOBBIOSAttributes", "Torritix_OOBBIOSConfigPasswords", "Torritix_OOBIntelManageabilityConfigs" };

        #endregion

        #region Create, update, delete

        /// <summary>
        /// Stores a new task with its clients (results NotRun) and has it scheduled. A pending task
        /// identical to it (same type, settings, schedule and clients) is not stored twice: its ID
        /// is returned. Returns 0 on failure.
        /// </summary>
        public int CreateTask(Task task)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-CTK01", "Task: {0}", task);
            int taskID = 0;

            try
            {
                // Runs on its own connection before the insert transaction. A match returns the
                // existing ID without writing or rescheduling anything.
                taskID = FindIdenticalTask(task);
                if (taskID != 0)
                {
                    WriteLog(LogLevelEnum.Normal, "STORE-CTK02", "An identical task exists: {0}", taskID);
                    return taskID;
                }

                // The task row, clients and settings are committed together. If anything throws
                // before Commit, the transaction is disposed uncommitted and nothing is kept.
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // The stored status is NotStarted, whatever task.Status held.
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_TASK, TaskParameters(task, "@Status", (int)TaskStatus.NotStarted));
                    // Read inside the same transaction, right after the insert, because
                    // InsertTaskRows needs the new ID as fk_task_id.
                    taskID = LastIdentity(connection, transaction);
                    InsertTaskRows(connection, transaction, taskID, task);
                    transaction.Commit();
                }

                // The caller's object is updated only once the rows are committed.
                task.TaskID = taskID;
                task.Status = TaskStatus.NotStarted;
                // Registration and scheduling happen only after the commit. If scheduling fails,
                // ScheduleTask only logs a warning, and the stored task's ID is still returned.
                AddSystems(task.Clients);
                ScheduleTask(taskID, task.RunNow, task.ScheduledTime, task);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-CTK03", "Unable to create the task: {0}", ex.Message);
                // Any exception makes the result 0, which callers read as failure.
                taskID = 0;
            }

            return taskID;
        }

        /// <summary>
        /// Stores the changed properties, clients and settings of an existing task, pending again
        /// (an edit that UpdateTaskBegin held back ends here). The clients' results start again from NotRun.
        /// </summary>
        public bool UpdateTask(Task task)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-UTK01", "Task: {0}", task);
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Zero rows means no task has this ID. Returning here disposes the transaction
                    // without committing.
                    if (ExecuteNonQuery(connection, transaction, SQL_UPDATE_TASK, TaskParameters(task, "@TaskId", task.TaskID, "@Status", (int)TaskStatus.NotStarted)) == 0)
                    {
                        return false;
                    }
                    // Settings are replaced whole. Every row in TASK_TABLES is deleted before the
                    // insert, otherwise the old rows would remain beside the new ones. Deleting
                    // the client rows also drops their results, which is why results restart at
                    // NotRun.
                    DeleteTaskRows(connection, transaction, task.TaskID);
                    InsertTaskRows(connection, transaction, task.TaskID, task);
                    transaction.Commit();
                }

                // Runs only after a successful commit, as in CreateTask.
                AddSystems(task.Clients);
                ScheduleTask(task.TaskID, task.RunNow, task.ScheduledTime, task);
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-UTK02", "Unable to update task {0}: {1}", task.TaskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the task's rows in every table of TASK_TABLES, and then the task row, in one
        /// transaction. The result is true only if the task row existed. On an exception it logs
        /// and returns false, with nothing committed.
        /// </summary>
        public bool DeleteTask(int taskID)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    DeleteTaskRows(connection, transaction, taskID);
                    int deleted = ExecuteNonQuery(connection, transaction, SQL_DELETE_TASK, "@TaskId", taskID);
                    transaction.Commit();
                    return deleted > 0;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-DTK01", "Unable to delete task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the finished tasks scheduled longer ago than the task history limit (in days);
        /// a limit of zero keeps them all.
        /// </summary>
        public void ManageTaskHistory()
        {
            try
            {
                int days = ProgramConfigData.TaskHistoryLimit;
                // A limit of zero or below turns pruning off.
                if (days <= 0)
                {
                    return;
                }

                // IDs are gathered and the connection closed first, because each DeleteTask opens
                // its own connection and transaction. Example: with a limit of 30, a Completed
                // task scheduled 31 days ago is deleted, and one scheduled 29 days ago stays.
                List<int> oldTasks = new List<int>();
                using (DbConnection connection = OpenConnection())
                {
                    ReadRows(connection, SQL_SELECT_OLD_TASKS, r => oldTasks.Add(ReadInt(r, "pk_id")),
                        "@Finished", (int)TaskStatus.Completed, "@Before", DateTime.Now.AddDays(-days));
                }

                foreach (int taskID in oldTasks)
                {
                    // The result is not checked. A failed delete is logged inside DeleteTask and
                    // the loop goes on.
                    DeleteTask(taskID);
                }
                // The count logged is the number of candidates found, whether or not each delete
                // succeeded.
                WriteLog(LogLevelEnum.Debug, "STORE-MTH01", "{0} tasks older than {1} days deleted", oldTasks.Count, days);
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-MTH02", "Unable to manage the task history: {0}", ex.Message);
            }
        }

        #endregion

        #region Run state

        /// <summary>
        /// Resets the results of all clients, as rerunAll true.
        /// </summary>
        public bool RerunTask(int taskID, DateTime? scheduledTime)
        {
            return RerunTask(taskID, scheduledTime, true);
        }

        /// <summary>
        /// Queues the task again (NotStarted, at scheduledTime or now). The results of all clients,
        /// or with rerunAll false of the clients that did not succeed, go back to NotRun, so the
        /// engine contacts those clients again.
        /// </summary>
        public bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll)
        {
            // With no time given, the task is due at once.
            DateTime startTime = scheduledTime ?? DateTime.Now;
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // Zero rows means no such task. The client results are not touched in that
                    // case.
                    if (ExecuteNonQuery(connection, transaction, SQL_RERUN_TASK, "@Status", (int)TaskStatus.NotStarted, "@ScheduledTime", startTime, "@TaskId", taskID) == 0)
                    {
                        return false;
                    }
                    // One parameter list serves both statements; only the failed-results statement
                    // uses @Successful.
                    ExecuteNonQuery(connection, transaction, rerunAll ? SQL_RESET_ALL_RESULTS : SQL_RESET_FAILED_RESULTS,
                        "@NotRun", (int)TaskResultCode.NotRun, "@TaskId", taskID, "@Successful", (int)TaskResultCode.Successful);
                    transaction.Commit();
                }

                // Read again after the commit so the scheduler gets the current client count and
                // description. If the task vanished in between, ScheduleTask copes with a null.
                Task task = GetTask(taskID);
                // Example: RerunTask(5, null) stores now as the time and schedules it to run now.
                // RerunTask(5, t) stores t and schedules it for t, not to run now.
                ScheduleTask(taskID, !scheduledTime.HasValue, startTime, task);
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-RRT01", "Unable to rerun task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the start time to now and the status to running: the task is held back from the
        /// executor while it is edited.
        /// </summary>
        public bool UpdateTaskBegin(int taskID)
        {
            // start_time now holds a value, which is what UpdateTaskEnd later tests. The status
            // becomes Running.
            return UpdateTaskTime(SQL_UPDATE_TASK_BEGIN, taskID, TaskStatus.Running);
        }

        /// <summary>
        /// Sets the end time to now. An edit begun and not saved gives the task back pending, as
        /// the executor takes it; a saved edit (UpdateTask) already did.
        /// </summary>
        public bool UpdateTaskEnd(int taskID)
        {
            // Trace: Begin sets start_time and Running. If UpdateTask then saves, start_time
            // becomes NULL and the status NotStarted, so this call keeps NotStarted and only sets
            // end_time. Without a save, start_time is still set, so this call writes NotStarted
            // itself. Either way start_time ends NULL.
            return UpdateTaskTime(SQL_UPDATE_TASK_END, taskID, TaskStatus.NotStarted);
        }

        /// <summary>
        /// Sets a task that has not finished to Canceled; the engine stops before its next client.
        /// </summary>
        public bool CancelTask(int taskID)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // Runs outside a transaction. False when the task is missing or already
                    // finished.
                    return ExecuteNonQuery(connection, null, SQL_CANCEL_TASK, "@Status", (int)TaskStatus.Canceled, "@Now", DateTime.Now,
                        "@TaskId", taskID, "@Finished", (int)TaskStatus.Completed) > 0;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-CNT01", "Unable to cancel task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the stored status. A null read gives Unknown. Unlike the setters, read errors are
        /// not caught here and reach the caller.
        /// </summary>
        public TaskStatus GetTaskStatus(int taskID)
        {
            object status = ReadTaskValue(SQL_SELECT_STATUS, taskID);
            return status == null ? TaskStatus.Unknown : (TaskStatus)Convert.ToInt32(status);
        }

        /// <summary>
        /// Writes any status without checking the current one. False when no row matched or the
        /// update threw.
        /// </summary>
        public bool SetTaskStatus(int taskID, TaskStatus status)
        {
            return WriteTaskValue(SQL_UPDATE_STATUS, taskID, "@Status", (int)status);
        }

        /// <summary>
        /// Seconds, minutes or other unit are whatever the writer stored. A null read gives 0, and
        /// read errors reach the caller.
        /// </summary>
        public int GetTaskExecutionTime(int taskID)
        {
            object executionTime = ReadTaskValue(SQL_SELECT_EXECUTION_TIME, taskID);
            return executionTime == null ? 0 : Convert.ToInt32(executionTime);
        }

        /// <summary>
        /// False when no row matched or the update threw.
        /// </summary>
        public bool SetTaskExecutionTime(int taskID, int executionTime)
        {
            return WriteTaskValue(SQL_UPDATE_EXECUTION_TIME, taskID, "@ExecutionTime", executionTime);
        }

        #endregion

        #region Read

        /// <summary>
        /// The task, as the class of its type, with its clients and settings; null when not found.
        /// </summary>
        public Task GetTask(int taskID)
        {
            // Database errors are not caught here and reach the caller.
            using (DbConnection connection = OpenConnection())
            {
                return ReadTask(connection, taskID);
            }
        }

        /// <summary>
        /// A maximum of 0 means no limit.
        /// </summary>
        public ICollection<Task> GetTasks(TaskFilter taskFilter)
        {
            return GetTasks(taskFilter, 0, false);
        }

        public ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum)
        {
            return GetTasks(taskFilter, maximum, false);
        }

        /// <summary>
        /// The tasks matching every pair of the filter (all tasks for a null filter), newest first;
        /// with a due time (ScheduledTime/DueDateTime) in the filter, the tasks due by then,
        /// earliest first. A maximum above zero limits the count. The tasks read are copies either
        /// way, so readOnly changes nothing.
        /// </summary>
        public ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum, bool readOnly)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-GTS01", "Filter: {0}, maximum: {1}", taskFilter, maximum);
            List<Task> tasks = new List<Task>();
            // A null filter leaves no clauses, which gives every task, newest first.
            IDictionary<FilterType, object> filter = taskFilter == null ? new Dictionary<FilterType, object>() : taskFilter.Filter;

            StringBuilder where = new StringBuilder();
            List<object> parameters = new List<object>();
            // Each recognised key adds one clause and one parameter pair. Other keys are ignored.
            // Dictionary keys are unique, so no parameter name repeats.
            foreach (KeyValuePair<FilterType, object> pair in filter)
            {
                switch (pair.Key)
                {
                    case FilterType.TaskType:
                        where.Append(SQL_FILTER_TASK_TYPE);
                        parameters.AddRange(new object[] { "@TaskType", Convert.ToInt32(pair.Value) });
                        break;
                    case FilterType.Status:
                        where.Append(SQL_FILTER_STATUS);
                        parameters.AddRange(new object[] { "@Status", Convert.ToInt32(pair.Value) });
                        break;
                    case FilterType.Client:
                        where.Append(SQL_FILTER_CLIENT);
                        // Accepts either a Client object or any value whose string form is the
                        // address.
                        parameters.AddRange(new object[] { "@Client", pair.Value is Client ? ((Client)pair.Value).NetworkAddress : Convert.ToString(pair.Value) });
                        break;
                    case FilterType.ScheduledTime:
                        where.Append(SQL_FILTER_DUE);
                        parameters.AddRange(new object[] { "@ScheduledTime", Convert.ToDateTime(pair.Value) });
                        break;
                }
            }
            // @Maximum is bound only when the TOP clause that uses it is added.
            if (maximum > 0)
            {
                parameters.AddRange(new object[] { "@Maximum", maximum });
            }
            // A ScheduledTime key switches the order to due-first. Without it, the newest IDs come
            // first.
            string sql = string.Format(SQL_SELECT_TASK_IDS, maximum > 0 ? SQL_TOP : string.Empty, where,
                filter.ContainsKey(FilterType.ScheduledTime) ? SQL_ORDER_DUE_FIRST : SQL_ORDER_NEWEST_FIRST);

            using (DbConnection connection = OpenConnection())
            {
                List<int> taskIDs = new List<int>();
                // All IDs are read before any task is loaded, so the ID query has finished before
                // ReadTask's queries run on the same connection.
                ReadRows(connection, sql, r => taskIDs.Add(ReadInt(r, "pk_id")), parameters.ToArray());

                foreach (int taskID in taskIDs)
                {
                    Task task = ReadTask(connection, taskID);
                    // A task deleted between the two steps reads as null and is skipped.
                    if (task != null)
                    {
                        tasks.Add(task);
                    }
                }
            }

            return tasks;
        }

        /// <summary>
        /// The results of every client of the task.
        /// </summary>
        public ICollection<TaskResults> GetTaskResults(int taskID)
        {
            using (DbConnection connection = OpenConnection())
            {
                // Clients come back in insertion order. A task with no clients, or no such task,
                // gives an empty collection.
                return ReadClientResults(connection, SQL_SELECT_CLIENTS, taskID, null);
            }
        }

        /// <summary>
        /// The results of one client of the task; NotRun results when none are stored.
        /// </summary>
        public TaskResults GetTaskResults(int taskID, string networkAddress)
        {
            using (DbConnection connection = OpenConnection())
            {
                // The SQL_SELECT_CLIENT query matches on both task and address. Only the first
                // match is used.
                return ReadClientResults(connection, SQL_SELECT_CLIENT, taskID, networkAddress).FirstOrDefault() ?? new TaskResults(networkAddress);
            }
        }

        /// <summary>
        /// Replaces the stored results of the client named by taskResults.NetworkAddress.
        /// </summary>
        public bool SetTaskResults(int taskID, TaskResults taskResults)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-STR01", "TaskID: {0}, results: {1}", taskID, taskResults);
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // One parameter array serves both the update and the insert, since both
                    // statements use the same names.
                    object[] values = ResultParameters(taskID, taskResults);
                    // Zero rows means the client has no row under this task. The insert then adds
                    // one, so results can be set for a client the task was not stored with.
                    if (ExecuteNonQuery(connection, null, SQL_UPDATE_CLIENT, values) == 0)
                    {
                        ExecuteNonQuery(connection, null, SQL_INSERT_CLIENT, values);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-STR02", "Unable to save the results of task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Has the engine run the task: at once, or through the Task Scheduler at its time.
        /// </summary>
        private void ScheduleTask(int taskID, bool runNow, DateTime? startTime, Task task)
        {
            // A null task or client list counts as 0 clients, with an empty description.
            int clientCount = task == null || task.Clients == null ? 0 : task.Clients.Count;
            // A scheduling failure is only logged. Callers still report success, since the rows
            // are already stored.
            if (!Scheduler.ScheduleTask(taskID, runNow, startTime, clientCount, task == null ? string.Empty : task.Description))
            {
                WriteLog(LogLevelEnum.Warning, "STORE-SCT01", "Task {0} is stored but was not scheduled", taskID);
            }
        }

        /// <summary>
        /// The ID of a pending task identical to the given one, or 0.
        /// </summary>
        private int FindIdenticalTask(Task task)
        {
            List<int> candidates = new List<int>();
            using (DbConnection connection = OpenConnection())
            {
                ReadRows(connection, SQL_SELECT_SAME_TASKS, r => candidates.Add(ReadInt(r, "pk_id")),
                    "@TaskType", (int)task.TaskType, "@Status", (int)TaskStatus.NotStarted);

                // The task text is compared along with the sorted client addresses and the
                // passwords. The comment on SamePasswords says the text leaves the passwords out.
                string text = task.ToString();
                List<string> clients = ClientAddresses(task);
                foreach (int candidate in candidates)
                {
                    // Each candidate is loaded in full, so the cost grows with the number of
                    // pending tasks of this type.
                    Task stored = ReadTask(connection, candidate);
                    if (stored != null && stored.ToString() == text && ClientAddresses(stored).SequenceEqual(clients) && SamePasswords(stored, task))
                    {
                        // The first match in the order the query returned wins.
                        return candidate;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The passwords of two BIOS password tasks (which their text leaves out) are the same.
        /// </summary>
        private static bool SamePasswords(Task stored, Task task)
        {
            ConfigureBIOSPassword storedPasswords = stored as ConfigureBIOSPassword;
            ConfigureBIOSPassword taskPasswords = task as ConfigureBIOSPassword;
            // For any pair that is not both password tasks this is true, so only the text and
            // clients decide. For password tasks, the admin and system passwords are compared as
            // plain strings.
            return storedPasswords == null || taskPasswords == null ||
                (storedPasswords.SecureAdminPassword.ToUnsecureString() == taskPasswords.SecureAdminPassword.ToUnsecureString() &&
                 storedPasswords.SecureSystemPassword.ToUnsecureString() == taskPasswords.SecureSystemPassword.ToUnsecureString());
        }

        private static List<string> ClientAddresses(Task task)
        {
            // Sorting makes client order irrelevant: ["pc2","pc1"] and ["pc1","pc2"] both become
            // ["pc1","pc2"]. A null list becomes empty.
            return task.Clients == null ? new List<string>() : task.Clients.Select(c => c.NetworkAddress).OrderBy(a => a, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The task's column values as name/value pairs, followed by the given pairs.
        /// </summary>
        private static object[] TaskParameters(Task task, params object[] namesAndValues)
        {
            // Builds the flat alternating name/value array the execute helpers take. Callers
            // append their own pairs, for example @TaskId and @Status in UpdateTask.
            return new object[] { "@TaskType", (int)task.TaskType, "@Description", task.Description, "@ScheduledTime", task.ScheduledTime,
                "@RunNow", task.RunNow, "@ClientName", task.ClientName }.Concat(namesAndValues).ToArray();
        }

        private static object[] ResultParameters(int taskID, TaskResults taskResults)
        {
            // Used both for results written by the executor and, with fresh results, for the
            // initial client rows.
            return new object[] { "@TaskId", taskID, "@NetworkAddress", taskResults.NetworkAddress, "@ResultCode", (int)taskResults.ResultCode,
                "@ResultDescription", taskResults.ResultDescription, "@ResultUnavailableAttributes", taskResults.ResultUnavailableAttributes };
        }

        private bool UpdateTaskTime(string sql, int taskID, TaskStatus status)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    return ExecuteNonQuery(connection, null, sql, "@Now", DateTime.Now, "@Status", (int)status, "@TaskId", taskID) > 0;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-UTT01", "Unable to update task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Not wrapped in try/catch; exceptions reach the getters' callers.
        /// </summary>
        private object ReadTaskValue(string sql, int taskID)
        {
            using (DbConnection connection = OpenConnection())
            {
                return ExecuteScalar(connection, null, sql, "@TaskId", taskID);
            }
        }

        private bool WriteTaskValue(string sql, int taskID, string name, object value)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    return ExecuteNonQuery(connection, null, sql, name, value, "@TaskId", taskID) > 0;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-WTV01", "Unable to update task {0}: {1}", taskID, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Issues one DELETE per table in TASK_TABLES, so a table missing from that array would
        /// keep rows of deleted or edited tasks. Torritix_OOBTasks itself is not touched.
        /// </summary>
        private static void DeleteTaskRows(DbConnection connection, DbTransaction transaction, int taskID)
        {
            foreach (string table in TASK_TABLES)
            {
                ExecuteNonQuery(connection, transaction, string.Format(SQL_DELETE_TASK_ROWS, table), "@TaskId", taskID);
            }
        }

        /// <summary>
        /// Writes the clients (results NotRun) and the settings of the task's type.
        /// </summary>
        private static void InsertTaskRows(DbConnection connection, DbTransaction transaction, int taskID, Task task)
        {
            // A null client list writes no client rows.
            foreach (Client client in task.Clients ?? new List<Client>())
            {
                // Each client gets a fresh results row built from its address alone.
                ExecuteNonQuery(connection, transaction, SQL_INSERT_CLIENT, ResultParameters(taskID, new TaskResults(client.NetworkAddress)));
            }

            // Only one branch can run. Types without a branch here store no settings rows, only
            // the task and client rows.
            if (task is ManagePower)
            {
                Execute(connection, transaction, SQL_INSERT_POWER_COMMAND, taskID, "@PowerCommand", (int)((ManagePower)task).PowerCommand);
            }
            else if (task is ConfigureBoot)
            {
                ConfigureBoot boot = (ConfigureBoot)task;
                Execute(connection, transaction, SQL_INSERT_BOOT_CONFIG, taskID, "@Persistence", (int)boot.Persistence,
                    "@ContinueOnError", Flag(boot.ContinueOnError), "@Reboot", Flag(boot.Reboot));
                // One row per dictionary entry: the device and its position.
                foreach (KeyValuePair<BootDevice, int> device in boot.BootOrder)
                {
                    Execute(connection, transaction, SQL_INSERT_BOOT_DEVICE, taskID, "@BootDevice", (int)device.Key, "@BootOrder", device.Value);
                }
            }
            else if (task is ConfigureBIOS)
            {
                ConfigureBIOS bios = (ConfigureBIOS)task;
                Execute(connection, transaction, SQL_INSERT_BIOS_CONFIG, taskID, "@ContinueOnError", Flag(bios.ContinueOnError),
                    "@ContinueOnUnavailable", Flag(bios.ContinueOnUnavailableBiosAttribute), "@Reboot", Flag(bios.Reboot));
                // One row per selected attribute, stored as name and value strings.
                foreach (KeyValuePair<string, string> attribute in bios.SelectedBIOSAttributes)
                {
                    Execute(connection, transaction, SQL_INSERT_BIOS_ATTRIBUTE, taskID, "@Name", attribute.Key, "@Value", attribute.Value);
                }
            }
            else if (task is ConfigureBIOSPassword)
            {
                ConfigureBIOSPassword passwords = (ConfigureBIOSPassword)task;
                // A null encrypted password is stored as a database null. ReadTaskSettings reads
                // it back as an empty string.
                Execute(connection, transaction, SQL_INSERT_BIOS_PASSWORDS, taskID,
                    "@AdminPasswordSet", Flag(passwords.AdminPasswordSet),
                    "@AdminPassword", passwords.AdminPasswordEncrypted == null ? null : passwords.AdminPasswordEncrypted.ToUnsecureString(),
                    "@AdminPasswordLengthSet", Flag(passwords.AdminPasswordLengthSet),
                    "@AdminPasswordMin", passwords.AdminPasswordMin,
                    "@AdminPasswordMax", passwords.AdminPasswordMax,
                    "@AdminPasswordClear", Flag(passwords.AdminPasswordClear),
                    "@SystemPasswordSet", Flag(passwords.SystemPasswordSet),
                    "@SystemPassword", passwords.SystemPasswordEncrypted == null ? null : passwords.SystemPasswordEncrypted.ToUnsecureString(),
                    "@SystemPasswordLengthSet", Flag(passwords.SystemPasswordLengthSet),
                    "@SystemPasswordMin", passwords.SystemPasswordMin,
                    "@SystemPasswordMax", passwords.SystemPasswordMax,
                    "@SystemPasswordClear", Flag(passwords.SystemPasswordClear),
                    "@ContinueOnError", Flag(passwords.ContinueOnError),
                    "@Reboot", Flag(passwords.Reboot),
                    "@StrongPasswordSet", Flag(passwords.StrongPasswordSet),
                    "@StrongPassword", Flag(passwords.StrongPassword),
                    "@PasswordMinLengthSet", Flag(passwords.PasswordMinLengthSet),
                    "@PasswordMinLength", passwords.PasswordMinLength,
                    "@LowerCaseSet", Flag(passwords.PasswordLowerCaseRequiredSet),
                    "@LowerCase", Flag(passwords.PasswordLowerCaseRequired),
                    "@UpperCaseSet", Flag(passwords.PasswordUpperCaseRequiredSet),
                    "@UpperCase", Flag(passwords.PasswordUpperCaseRequired),
                    "@DigitSet", Flag(passwords.PasswordDigitRequiredSet),
                    "@Digit", Flag(passwords.PasswordDigitRequired),
                    "@SpecialCharacterSet", Flag(passwords.PasswordSpecialCharacterRequiredSet),
                    "@SpecialCharacter", Flag(passwords.PasswordSpecialCharacterRequired));
            }
            else if (task is ConfigureIntelManageability)
            {
                ConfigureIntelManageability manageability = (ConfigureIntelManageability)task;
                // Both package values are written as they stand.
                Execute(connection, transaction, SQL_INSERT_MANAGEABILITY_CONFIG, taskID,
                    "@Desktop", manageability.DesktopPowerPackage, "@Mobile", manageability.MobilePowerPackage);
            }
        }

        /// <summary>
        /// Runs sql with @TaskId and the given name/value pairs as parameters.
        /// </summary>
        private static void Execute(DbConnection connection, DbTransaction transaction, string sql, int taskID, params object[] namesAndValues)
        {
            // Puts @TaskId first, then the caller's pairs.
            ExecuteNonQuery(connection, transaction, sql, new object[] { "@TaskId", taskID }.Concat(namesAndValues).ToArray());
        }

        /// <summary>
        /// A new task object of the class that belongs to the type.
        /// </summary>
        private static Task NewTask(TaskType taskType)
        {
            // Must match InsertTaskRows and ReadTaskSettings, since the class chosen here decides
            // which settings get read.
            switch (taskType)
            {
                case TaskType.ConfigureIntelManageability: return new ConfigureIntelManageability();
                case TaskType.ConfigureBoot: return new ConfigureBoot();
                case TaskType.ConfigureBIOS: return new ConfigureBIOS();
                case TaskType.ConfigureBIOSPassword: return new ConfigureBIOSPassword();
                case TaskType.ManagePower: return new ManagePower();
                case TaskType.WipeHDD: return new WipeHdd();
                case TaskType.QueryIntelManageability: return new QueryIntelManageability();
                case TaskType.QueryProvisioning: return new QueryProvisioning();
                case TaskType.QueryBatteryHealth: return new QueryBatteryHealth();
                case TaskType.QueryHardwareInventory: return new QueryHardwareInventory();
                case TaskType.RetrieveHDD: return new RetrieveHdd();
                // An unlisted type still yields a task that keeps its type code, with no settings.
                default: return new Task { TaskType = taskType };
            }
        }

        private static Task ReadTask(DbConnection connection, int taskID)
        {
            Task task = null;
            // The query selects by primary key, so it gives at most one row. task stays null if
            // there is none.
            ReadTaskRows(connection, SQL_SELECT_TASK, taskID, r =>
            {
                // The type is read first because NewTask decides the object's class before the
                // other columns are copied onto it.
                task = NewTask((TaskType)ReadInt(r, "task_type"));
                task.TaskID = ReadInt(r, "pk_id");
                task.Description = ReadString(r, "description");
                task.Status = (TaskStatus)ReadInt(r, "status");
                task.ScheduledTime = ReadDate(r, "scheduled_time");
                task.RunNow = ReadBool(r, "run_now");
                task.ClientName = ReadString(r, "client_name");
                task.ExecutionTime = ReadInt(r, "execution_time");
            });
            if (task == null)
            {
                return null;
            }

            // Clients are rebuilt from the client rows, keeping only addresses; stored results are
            // not carried into the task.
            task.Clients = ReadClientResults(connection, SQL_SELECT_CLIENTS, taskID, null).Select(r => new Client(r.NetworkAddress)).ToList();
            // Reads the settings of the task's subclass from its own table.
            ReadTaskSettings(connection, task);
            return task;
        }

        /// <summary>
        /// Mirrors InsertTaskRows branch for branch, so a settings table added there needs a
        /// matching read here.
        /// </summary>
        private static void ReadTaskSettings(DbConnection connection, Task task)
        {
            if (task is ManagePower)
            {
                // No row leaves PowerCommand at the default of a new ManagePower.
                ReadTaskRows(connection, SQL_SELECT_POWER_COMMAND, task.TaskID, r => ((ManagePower)task).PowerCommand = (PowerCommand)ReadInt(r, "power_command"));
            }
            else if (task is ConfigureBoot)
            {
                ConfigureBoot boot = (ConfigureBoot)task;
                ReadTaskRows(connection, SQL_SELECT_BOOT_CONFIG, task.TaskID, r =>
                {
                    boot.Persistence = (Persistence)ReadInt(r, "persistence");
                    boot.ContinueOnError = ReadBool(r, "continue_on_error");
                    boot.Reboot = ReadBool(r, "reboot");
                });
                // Each row sets the position of one device. A repeated device keeps the last row's
                // position.
                ReadTaskRows(connection, SQL_SELECT_BOOT_DEVICES, task.TaskID, r => boot.BootOrder[(BootDevice)ReadInt(r, "boot_device")] = ReadInt(r, "boot_order"));
            }
            else if (task is ConfigureBIOS)
            {
                ConfigureBIOS bios = (ConfigureBIOS)task;
                ReadTaskRows(connection, SQL_SELECT_BIOS_CONFIG, task.TaskID, r =>
                {
                    bios.ContinueOnError = ReadBool(r, "continue_on_error");
                    bios.ContinueOnUnavailableBiosAttribute = ReadBool(r, "continue_on_unavailable_attribute");
                    bios.Reboot = ReadBool(r, "reboot");
                });
                // Keyed by attribute name; a later row with the same name overwrites an earlier
                // one.
                ReadTaskRows(connection, SQL_SELECT_BIOS_ATTRIBUTES, task.TaskID, r => bios.SelectedBIOSAttributes[ReadString(r, "attribute_name")] = ReadString(r, "attribute_value"));
            }
            else if (task is ConfigureBIOSPassword)
            {
                ConfigureBIOSPassword passwords = (ConfigureBIOSPassword)task;
                ReadTaskRows(connection, SQL_SELECT_BIOS_PASSWORDS, task.TaskID, r =>
                {
                    passwords.AdminPasswordSet = ReadBool(r, "admin_password_set");
                    // Null becomes an empty string before conversion, so a null stored password
                    // round-trips as empty.
                    passwords.AdminPasswordEncrypted = (ReadString(r, "admin_password") ?? string.Empty).ToSecureString();
                    passwords.AdminPasswordLengthSet = ReadBool(r, "admin_password_length_set");
                    passwords.AdminPasswordMin = ReadInt(r, "admin_password_min");
                    passwords.AdminPasswordMax = ReadInt(r, "admin_password_max");
                    passwords.AdminPasswordClear = ReadBool(r, "admin_password_clear");
                    passwords.SystemPasswordSet = ReadBool(r, "system_password_set");
                    // Same null-to-empty rule as the admin password.
                    passwords.SystemPasswordEncrypted = (ReadString(r, "system_password") ?? string.Empty).ToSecureString();
                    passwords.SystemPasswordLengthSet = ReadBool(r, "system_password_length_set");
                    passwords.SystemPasswordMin = ReadInt(r, "system_password_min");
                    passwords.SystemPasswordMax = ReadInt(r, "system_password_max");
                    passwords.SystemPasswordClear = ReadBool(r, "system_password_clear");
                    passwords.ContinueOnError = ReadBool(r, "continue_on_error");
                    passwords.Reboot = ReadBool(r, "reboot");
                    passwords.StrongPasswordSet = ReadBool(r, "strong_password_set");
                    passwords.StrongPassword = ReadBool(r, "strong_password");
                    passwords.PasswordMinLengthSet = ReadBool(r, "password_min_length_set");
                    passwords.PasswordMinLength = ReadInt(r, "password_min_length");
                    passwords.PasswordLowerCaseRequiredSet = ReadBool(r, "password_lower_case_required_set");
                    passwords.PasswordLowerCaseRequired = ReadBool(r, "password_lower_case_required");
                    passwords.PasswordUpperCaseRequiredSet = ReadBool(r, "password_upper_case_required_set");
                    passwords.PasswordUpperCaseRequired = ReadBool(r, "password_upper_case_required");
                    passwords.PasswordDigitRequiredSet = ReadBool(r, "password_digit_required_set");
                    passwords.PasswordDigitRequired = ReadBool(r, "password_digit_required");
                    passwords.PasswordSpecialCharacterRequiredSet = ReadBool(r, "password_special_character_required_set");
                    passwords.PasswordSpecialCharacterRequired = ReadBool(r, "password_special_character_required");
                });
            }
            else if (task is ConfigureIntelManageability)
            {
                ConfigureIntelManageability manageability = (ConfigureIntelManageability)task;
                ReadTaskRows(connection, SQL_SELECT_MANAGEABILITY_CONFIG, task.TaskID, r =>
                {
                    // No row leaves both values at their defaults.
                    manageability.DesktopPowerPackage = ReadInt(r, "desktop_power_package");
                    manageability.MobilePowerPackage = ReadInt(r, "mobile_power_package");
                });
            }
        }

        private static void ReadTaskRows(DbConnection connection, string sql, int taskID, Action<DbDataReader> read)
        {
            ReadRows(connection, sql, read, "@TaskId", taskID);
        }

        private static List<TaskResults> ReadClientResults(DbConnection connection, string sql, int taskID, string networkAddress)
        {
            List<TaskResults> results = new List<TaskResults>();
            // A null description or list of unavailable attributes becomes an empty string in the
            // result.
            ReadRows(connection, sql, r => results.Add(new TaskResults(ReadString(r, "network_address"), (TaskResultCode)ReadInt(r, "result_code"),
                    ReadString(r, "result_description") ?? string.Empty, ReadString(r, "result_unavailable_attributes") ?? string.Empty)),
                networkAddress == null ? new object[] { "@TaskId", taskID } : new object[] { "@TaskId", taskID, "@NetworkAddress", networkAddress });
            return results;
        }

        #endregion
    }
}
