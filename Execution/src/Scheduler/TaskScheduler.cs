/*
 * Runs queued out-of-band management tasks against their client machines and records per-client
 * results and an overall status in storage. StartTasks loads a shared connection template, then
 * repeatedly takes one due, not-started task, dispatches it by type to an Execute method and calls
 * ManageTaskHistory, ending when no due task with clients is found. The per-client Execute methods
 * claim their task through UpdateTaskStatus and walk its clients, checking storage for
 * cancellation and skipping clients already Successful. For each remaining client they build a
 * connection from the template, refresh system info and call the matching executor operation,
 * storing one result per client. Errors are counted with IsErrorLevelCode and turned into an end
 * status by SetCompletionStatus, followed by the elapsed seconds. ExecuteStatus instead exchanges
 * XML files with another process through folders under the working directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Settings.Power;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Execution.Executor;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Execution.Scheduler
{

    /// <summary>
    /// This class defines the responsibilities and capabilities of a scheduler
    /// for the vPro OOB system. The scheduler retrieves tasks from storage, and
    /// begins execution
    /// </summary>
    internal partial class TaskScheduler
    {
        // Private data objects
        // 
        private IStorage storage;

        /// <summary>
        /// Performs the system-info query and every per-client operation; created once in the
        /// constructor and shared by all Execute methods.
        /// </summary>
        private ITaskExecutor executor;

        /// <summary>
        /// Template connection read from storage at the start of StartTasks; GetConnection copies
        /// it for each client, so it must be set before any Execute method runs.
        /// </summary>
        private Connection connection;

        #region Private Methods

        /// <summary>
        /// Executes a specific retrieve HDD Status task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteRetrieveHddStatus(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ERH1", "Task: " + task);
            // Work only starts if UpdateTaskStatus confirms that Executing held; on false nothing
            // is recorded for the task, not even an end status or execution time.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The cast throws InvalidCastException unless the dispatched task really is a
                // RetrieveHdd.
                RetrieveHdd rHddTask = (RetrieveHdd)task;
                var clients = rHddTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    // Cancellation is re-read from storage before each client, so a cancel takes
                    // effect between clients, not during one; clients after the break keep
                    // whatever results storage already held.
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    // Clients whose stored result is already Successful are neither contacted nor
                    // rewritten, so running the same task again retries only the others.
                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client); 
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            // System info is refreshed first; the HDD status query runs only when
                            // that refresh is Successful, otherwise the refresh result is what
                            // gets stored for this client.
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    results = executor.RetrieveStatusHDD(connectionTemp, systemInfo, rHddTask);
                                }
                                catch (Exception e)
                                {
                                    // If the executor throws, results still holds the refresh
                                    // outcome, which is overwritten here with UnknownError and the
                                    // exception message.
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-ERH2 ");
                                }
                            }
                        }
                        else
                        {
                            // Without a stored system info record the client is not contacted; the
                            // result fetched from storage is reused and marked UnknownError.
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-ERH3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        // Warnings, NotApplicable and the two wipe progress codes do not add to
                        // errorCount; see IsErrorLevelCode.
                        if (IsErrorLevelCode(results.ResultCode))
                        { 
                            errorCount++; 
                        }
                        UpdateTaskResults(task.TaskID, results);
                    }
                }
                // continueOnError is passed as true, so any errors here end as
                // CompletedWithErrors, never as CompletedWithFatalErrors.
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                // Whole seconds, truncated: a run of 95.8 seconds is stored as 95.
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ERH4", "Exiting ExecuteRetrieveHddStatus (no return value)");
        }

        /// <summary>
        /// Executes a specific ExecuteStatus
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteStatus(Task task, bool forSimulator)
        {
            // addded for status report task n simulator.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a RetrieveHdd or the cast throws. With forSimulator false no
                // files are touched and the task goes straight to its end status. errorCount is
                // never incremented in this method, so a run that is not canceled ends as
                // Completed.
                var clients = ((RetrieveHdd)task).Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                // Cancellation is checked once, before any file work; it is not checked again once
                // the exchange starts.
                if (IsCanceled(task.TaskID))
                {
                    canceled = true;
                }
                else
                {
                    if (forSimulator)
                    {
                        DateTime lastrunfileDate;
                        // Both folders are resolved against the process's current working
                        // directory, so the exchange depends on where the process was started.
                        string tempDir = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "StatusReport");
                        if (!System.IO.Directory.Exists(tempDir))
                            System.IO.Directory.CreateDirectory(tempDir);

                        // The last-write time of the existing StatusReport.xml is remembered so
                        // the wait below can tell when a new report has arrived; if there is no
                        // report yet, the current time is used instead.
                        if (System.IO.File.Exists(System.IO.Path.Combine(tempDir, "StatusReport.xml")))
                            lastrunfileDate = System.IO.File.GetLastWriteTime(System.IO.Path.Combine(tempDir, "StatusReport.xml"));
                        else
                            lastrunfileDate = System.DateTime.Now;
                        // The pattern uses a 12-hour clock with an AM/PM designator and second
                        // precision, so two runs within the same second produce the same file
                        // name.
                        string tstr = string.Format("text-{0:yyyy-MM-dd_hh-mm-ss-tt}", System.DateTime.Now);
                        string ftpDir = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Status");

                        if (!System.IO.Directory.Exists(ftpDir))
                            System.IO.Directory.CreateDirectory(ftpDir);

                        // The request file is Status-text-<timestamp>.xml in the Status folder,
                        // joined with a literal backslash rather than Path.Combine.
                        System.Xml.XmlTextWriter textWriter = new System.Xml.XmlTextWriter(ftpDir + "\\Status-" + tstr + ".xml", System.Text.Encoding.UTF8);
                        textWriter.WriteStartDocument(true);
                        textWriter.Formatting = System.Xml.Formatting.Indented;
                        textWriter.Indentation = 2;
                        // The request is a Clients root with one empty Client element per client,
                        // carrying only its ip attribute.
                        textWriter.WriteStartElement("Clients");
                        TaskResults results = new TaskResults();
                        foreach (var client in clients)
                        {
                            results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                            // An exception while writing one Client element is caught and logged
                            // so the remaining clients are still written; it only changes the
                            // local results object, which is not stored at this point.
                            try
                            {
                                textWriter.WriteStartElement("Client");
                                textWriter.WriteAttributeString("ip", client.NetworkAddress);
                                textWriter.WriteEndElement();
                            }
                            catch (Exception e)
                            {
                                results.ResultCode = TaskResultCode.UnknownError;
                                results.ResultDescription = e.Message;
                                Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-EXS1");
                            }
                        }
                        textWriter.WriteEndElement();
                        textWriter.WriteEndDocument();
                        // Closing the writer flushes the request to disk before the wait for a
                        // reply begins.
                        textWriter.Close();

                        // Spins with no delay and no timeout until StatusReport.xml has a
                        // last-write time different from the one recorded earlier and the
                        // StatusReport folder holds at least one file.
                        do
                        {
                        } while (lastrunfileDate == System.IO.File.GetLastWriteTime(System.IO.Path.Combine(tempDir, "StatusReport.xml")) || System.IO.Directory.GetFiles(tempDir).Length == 0);

                        FileInfo fileInfo = new FileInfo(System.IO.Path.Combine(tempDir, "StatusReport.xml"));
                        // A second spin lasts until the report can be opened for exclusive read,
                        // which IsFileLocked takes to mean its writer has finished.
                        do
                        {
                        } while (IsFileLocked(fileInfo));
                        System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(tempDir + "\\StatusReport.xml");
                        // With no resolver, the reader does not fetch external entities or DTD
                        // references while the report loads.
                        reader.XmlResolver = null;
                        XmlDocument doc = new XmlDocument();
                        doc.Load(reader);
                        // The report must contain a Clients element; each Client child under it
                        // produces one stored result for the task.
                        foreach (XmlNode child in doc.SelectSingleNode("//" + "Clients").SelectNodes("Client"))
                        {
                            for (int i = 0; i < child.Attributes.Count; i++)
                            {
                                string value;
                                // Only the ip and HDDStatus attributes are read; any other
                                // attribute is ignored.
                                switch (child.Attributes[i].Name)
                                {
                                    case "ip":
                                        results.NetworkAddress = child.Attributes[i].Value;
                                        break;
                                    case "HDDStatus":
                                        value = child.Attributes[i].Value;
                                        // Matching is case-insensitive through ToUpper, so "armed"
                                        // maps to WipeInProgress. UNARMED maps to WipeComplete,
                                        // ERROR to UnknownError, COMPLETE to Successful, and any
                                        // other value, including an empty one, to TaskNotStarted.
                                        if (value.ToUpper() == "ARMED")
                                        {
                                            results.ResultCode = TaskResultCode.WipeInProgress;
                                            results.ResultDescription = "Remote wipe in-progress";
                                        }
                                        else if(value.ToUpper()=="UNARMED")
                                        {
                                            results.ResultCode = TaskResultCode.WipeComplete;
                                            results.ResultDescription = "System Completed Remote Wipe process";
                                        }
                                        else if (value.ToUpper() == "ERROR")
                                        {
                                            results.ResultCode = TaskResultCode.UnknownError;
                                            results.ResultDescription = "Error While Remote Wipe";
                                        }
                                        else if (value.ToUpper() == "COMPLETE")
                                        {
                                            results.ResultCode = TaskResultCode.Successful;
                                            results.ResultDescription = "Remote wipe Successful";
                                        }
                                        else 
                                        {
                                            results.ResultCode = TaskResultCode.TaskNotStarted;
                                            results.ResultDescription = "Remote wipe not started";
                                        }
                                        break;
                                }
                            }
                            // ResultUnavailableAttributes is cleared before each result is written
                            // to storage.
                            results.ResultUnavailableAttributes = "";
                            UpdateTaskResults(task.TaskID, results);
                        }
                        reader.Close();
                    }
                }
                // canceled can only be true if cancellation was seen before the file work; in that
                // case SetCompletionStatus leaves the stored status alone.
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);


            }
        }

        protected bool IsFileLocked(FileInfo file)
        {
            // Probes by opening for read with FileShare.None: success means no other handle is
            // open, and finally closes the probe stream at once. Any IOException, including
            // FileNotFoundException for a missing file, counts as locked. Other exceptions, such
            // as UnauthorizedAccessException, are not caught and reach the caller.
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Executes a specific ConfigureBIOS task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteConfigureBIOS(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECB1", "Task: " + task);
            // Same claim-and-loop flow as ExecuteRetrieveHddStatus, except that ContinueOnError
            // can end the run at the first failing client.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a ConfigureBIOS or the cast throws.
                ConfigureBIOS cfgTask = (ConfigureBIOS)task;
                var clients = cfgTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    // Only clients not yet Successful are processed, so a rerun does not reapply
                    // settings to clients that already succeeded.
                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    // The executor receives the whole task, so the settings to
                                    // apply come from cfgTask, not from this loop.
                                    results = executor.ConfigureBIOS(connectionTemp, systemInfo, cfgTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-ECB2");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-ECB3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        { 
                            errorCount++; 
                        }
                        UpdateTaskResults(task.TaskID, results);
                        
                        // With ContinueOnError false, the first client that ends in an error stops
                        // the run. For clients A, B and C where B fails, the loop ends after B
                        // with errorCount 1, and C keeps its stored result.
                        if ((errorCount > 0) && (!cfgTask.ContinueOnError))
                        { 
                            break; 
                        }
                    }
                }
                // Passing ContinueOnError through means that a stop like the one above ends as
                // CompletedWithFatalErrors; with ContinueOnError true, the same single error gives
                // CompletedWithErrors.
                SetCompletionStatus(task.TaskID, canceled, errorCount, cfgTask.ContinueOnError);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECB4", "Exiting ExecuteConfigureBIOS (no return value)");
        }

        /// <summary>
        /// Executes a specific ConfigureBIOSPassword task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteConfigureBIOSPassword(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECP1", "Task: " + task);
            // Claim-and-loop flow identical to ExecuteConfigureBIOS, including the ContinueOnError
            // stop, with ConfigureBIOSPassword as the executor call.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a ConfigureBIOSPassword or the cast throws.
                ConfigureBIOSPassword cfgTask = (ConfigureBIOSPassword)task;
                var clients = cfgTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    // The password settings travel inside cfgTask; this method
                                    // only handles looping, error counting and result storage.
                                    results = executor.ConfigureBIOSPassword(connectionTemp, systemInfo, cfgTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-ECP2");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-ECP3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        { 
                            errorCount++; 
                        }
                        UpdateTaskResults(task.TaskID, results);

                        // The first error stops the remaining clients unless ContinueOnError is
                        // set.
                        if ((errorCount > 0) && (!cfgTask.ContinueOnError))
                        { 
                            break; 
                        }
                    }
                }
                // The end status is CompletedWithFatalErrors only when an error occurred and
                // ContinueOnError is false.
                SetCompletionStatus(task.TaskID, canceled, errorCount, cfgTask.ContinueOnError);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECP4", "Exiting (no return value)");
        }

        /// <summary>
        /// Executes a specific ConfigureBoot task.
        /// </summary>
        /// <param name="task">The Task to execute.</param>
        private void ExecuteConfigureBoot(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECT1", "Task: " + task);
            // Claim-and-loop flow identical to ExecuteConfigureBIOS, with ConfigureBoot as the
            // executor call.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a ConfigureBoot or the cast throws.
                ConfigureBoot cfgTask = (ConfigureBoot)task;
                var clients = cfgTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    results = executor.ConfigureBoot(connectionTemp, systemInfo, cfgTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-ECT2 ");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-ECT3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        { 
                            errorCount++; 
                        }
                        UpdateTaskResults(task.TaskID, results);

                        // Stops after the first error unless ContinueOnError is set; a canceled
                        // run breaks earlier and gets no end status.
                        if ((errorCount > 0) && (!cfgTask.ContinueOnError))
                        { 
                            break; 
                        }
                    }
                }
                SetCompletionStatus(task.TaskID, canceled, errorCount, cfgTask.ContinueOnError);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-ECT4", "Exiting  (no return value)");
        }

        /// <summary>
        /// Executes a specific ConfigureIntelManageability task.
        /// </summary>
        /// <param name="task">The Task to execute.</param>
        private void ExecuteConfigureIntelManageability(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EIM1", "Task: " + task);
            // Claim-and-loop flow without ContinueOnError: every client is attempted unless the
            // task is canceled.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a ConfigureIntelManageability or the cast throws.
                ConfigureIntelManageability cfgTask = (ConfigureIntelManageability)task;
                var clients = cfgTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        
                        Connection connectionTemp = GetConnection(client);

                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    // Reached only after a Successful system info refresh for this
                                    // client.
                                    results = executor.ConfigureIntelManageability(connectionTemp, systemInfo, cfgTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-EIM2 ");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-EIM3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        { 
                            errorCount++; 
                        }
                        UpdateTaskResults(task.TaskID, results);
                    }
                }
                // continueOnError is fixed at true, so errors here end as CompletedWithErrors.
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EIM4", "Exiting (no return value)");
        }

        #endregion

        #region Internal/Protected Methods

        /// <summary>
        /// Constructor for the TaskScheduler class.
        /// </summary>
        internal TaskScheduler()
        {
            // This single storage instance and executor serve every task the scheduler runs.
            storage = new Torritix.Command.vProOutOfBand.Data.Storage.Storage(true, false);
            executor = new TaskExecutor();
        }

        /// <summary>
        /// StartTasks defines all of the steps that need to occur in order to
        /// start the execution of all tasks.
        /// </summary>
        internal void StartTasks()
        {
            bool fatalError = false;

            // Get the connection information from storage
            connection = storage.GetConnection();
            // Without connection information no client can be reached, so fatalError skips the
            // task loop entirely.
            if (connection == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SCHEDL-STS2", "Error encountered while attempting to access connection information");
                fatalError = true;
            }
            else
            {
                Log.Write(LogLevelEnum.ERROR, "SCHEDL-STS1", "GetConnection success");
            }

            // Start executing tasks
            while (!fatalError)
            {
                // The filter is rebuilt on each pass with the current time, so tasks that become
                // due while earlier ones run are picked up on a later pass.
                TaskFilter f = new TaskFilter();
                f.AddFilter(FilterType.DisplayStatus, TaskStatus.NotStarted);
                f.AddFilter(FilterType.DueDateTime, DateTime.Now);
                // Only the first returned task is used; FirstOrDefault yields null when none is
                // due, which ends the loop.
                Task t = storage.GetTasks(f, 1).FirstOrDefault();
                // A due task with no clients is marked Canceled; it also fails the Clients.Count >
                // 0 test below, so it ends the loop as well.
                if (t != null && t.Clients.Count < 1)
                    UpdateTaskStatus(t.TaskID, TaskStatus.Canceled);

                if (t != null && t.Clients.Count > 0)
                {
                    if (Log.LogLevel == LogLevelEnum.ERROR)
                        Log.Write(LogLevelEnum.ERROR, "SCHEDL-STS3", "TaskID: " + t.TaskID + Log.STR_DELIM + "Task: " + t);
                    // Dispatch is by TaskType; an unlisted type is only logged, and its status is
                    // not changed here.
                    switch (t.TaskType)
                    {
                        case TaskType.ConfigureIntelManageability:
                            ExecuteConfigureIntelManageability(t);
                            break;
                        case TaskType.ConfigureBoot:
                            ExecuteConfigureBoot(t);
                            break;
                        case TaskType.ConfigureBIOS:
                            ExecuteConfigureBIOS(t);
                            break;
                        case TaskType.ConfigureBIOSPassword:
                            ExecuteConfigureBIOSPassword(t);
                            break;
                        case TaskType.ManagePower:
                            ExecuteManagePower(t);
                            break;
                        case TaskType.WipeHDD:
                            ExecuteWipeHdd(t);
                            break;
                        case TaskType.QueryIntelManageability:
                            ExecuteQueryIntelManageability(t);
                            break;
                        case TaskType.QueryProvisioning:
                            ExecuteQueryProvisioning(t);
                            break;
                        case TaskType.QueryBatteryHealth:
                            ExecuteQueryBatteryHealth(t);
                            break;
                        case TaskType.QueryHardwareInventory:
                            ExecuteQueryHardwareInventory(t);
                            break;
                        case TaskType.RetrieveHddStatus:
                            ExecuteRetrieveHddStatus(t);
                            break;
                        default:
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-STS4", "Unsupported task type: " + t.TaskType);
                            break;
                    }
                    // Called after every dispatched task, whatever its outcome.
                    storage.ManageTaskHistory();
                }
                else
                { 
                    // fatalError also serves as the normal stop flag when no due task with clients
                    // remains.
                    fatalError = true; 
                }
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-STS5", "Exiting (no return value)");
        }

        /// <summary>
        /// Generates a Connection object by combining the global connection
        /// data in "connection" with the network information from the 
        /// "system" Client object
        /// </summary>
        /// <param name="client">The client.</param>
        /// <returns></returns>
        private Connection GetConnection(Client client)
        {
            // Builds a new Connection from the shared template and sets the client's address on
            // it; the template field must already be non-null, which StartTasks ensures before any
            // dispatch.
            Connection conn = new Connection(connection);
            conn.NetworkAddress = client.NetworkAddress;
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-GCT2", "Connection: " + conn);
            return conn;
        }

        /// <summary>
        /// Populates system information.
        /// </summary>
        /// <param name="connection">The connection object containing connectivity details.</param>
        /// <param name="systemInfo">The object that will store system information data.</param>
        /// <returns></returns>
        private TaskResults PopulateSystemInfo(Connection connection, SystemInfo systemInfo)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-PSI1", "Connection: " + connection);
            TaskResults results;
            try
            {
                // The executor fills systemInfo from the client. Any exception becomes a fresh
                // UnknownError result carrying the exception message and the client's address.
                results = executor.QuerySystemInfo(connection, systemInfo);
            }
            catch (Exception e)
            {
                results = new TaskResults(connection.NetworkAddress, TaskResultCode.UnknownError, e.Message);
                Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-PSI2: ");
            }

            if (results.ResultCode == TaskResultCode.Successful)
            {
                // Grab the storage version of systemInfo and copy the OS version
                // of the agent that was installed on the system
                SystemInfo storageSystemInfo = storage.GetSystemInfo(systemInfo.NetworkAddress.ToString());
                // The OS version from the stored record replaces the queried one before
                // SetSystemInfo writes the record back; with no stored record, the queried value
                // is kept.
                if (storageSystemInfo != null)
                {
                    systemInfo.OsVersion = storageSystemInfo.OsVersion;
                }
                // Only a successful query is saved; failed queries leave the stored record as it
                // was.
                storage.SetSystemInfo(systemInfo);
            }
            else if (IsErrorLevelCode(results.ResultCode))
            {
                Log.Write(LogLevelEnum.ERROR, "SCHEDL-PSI3", "Error retrieving system information for: " + connection.NetworkAddress);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-PSI3", "TaskResults: " + results);
            return results;
        }

        /// <summary>
        /// Returns TRUE if the current task has been canceled.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <returns>The result.</returns>
        private bool IsCanceled(int taskID)
        {
            // Reads the status fresh from storage on every call, so a cancel written by another
            // party is seen at the next check.
            return (storage.GetTaskStatus(taskID) == TaskStatus.Canceled);
        }

        /// <summary>
        /// Determines whether [is error level code] [the specified result code].
        /// </summary>
        /// <param name="resultCode">The result code.</param>
        /// <returns>The result.</returns>
        private bool IsErrorLevelCode(TaskResultCode resultCode)
        {
            // Five codes count as non-errors: Successful, SuccessfulWithWarnings, NotApplicable,
            // WipeInProgress and WipeComplete. Every other code, including TaskNotStarted and
            // UnknownError, counts as an error.
            return ((resultCode != TaskResultCode.Successful) && (resultCode != TaskResultCode.SuccessfulWithWarnings) && (resultCode != TaskResultCode.NotApplicable) && (resultCode != TaskResultCode.WipeInProgress) && (resultCode != TaskResultCode.WipeComplete));
        }

        /// <summary>
        /// Update the task results for this task.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <param name="taskResults">The task results.</param>
        private void UpdateTaskResults(int taskID, TaskResults taskResults)
        {
            // Stores one client's result under the task; the client is identified by the address
            // inside taskResults.
            storage.SetTaskResults(taskID, taskResults);
        }

        /// <summary>
        /// Updates the completion status.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <param name="canceled">if set to <c>true</c> [canceled].</param>
        /// <param name="errorCount">The error count.</param>
        /// <param name="continueOnError">if set to <c>true</c> [continue on error].</param>
        private void SetCompletionStatus(int taskID, bool canceled, int errorCount, bool continueOnError)
        {
            // A canceled run writes no end status, so the Canceled status set elsewhere stays in
            // place.
            if (!canceled)
            {
                TaskStatus endStatus;
                // Three clients with one UnknownError give CompletedWithErrors if continueOnError
                // is true and CompletedWithFatalErrors if it is false; zero errors give Completed.
                if (errorCount > 0)
                {
                    if (continueOnError)
                        endStatus = TaskStatus.CompletedWithErrors;
                    else
                        endStatus = TaskStatus.CompletedWithFatalErrors;
                }
                else
                    endStatus = TaskStatus.Completed;
                UpdateTaskStatus(taskID, endStatus);
            }
        }

        /// <summary>
        /// Updates the task status.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <param name="newStatus">The new status.</param>
        /// <returns>The result.</returns>
        private bool UpdateTaskStatus(int taskID, TaskStatus newStatus)
        {
            bool result = true;
            // The prior status is read first because it decides how to react if the write does not
            // hold.
            TaskStatus oldTaskStatus = storage.GetTaskStatus(taskID);
            storage.SetTaskStatus(taskID, newStatus);
            // Waits 100 ms, then reads back; a different value means another writer changed the
            // status in between.
            System.Threading.Thread.Sleep(100);
            if (storage.GetTaskStatus(taskID) != newStatus)
            {
                // For a NotStarted task this returns false, and the caller skips the task. For any
                // other prior status, the new value is written again and true is returned without
                // a second check. For example, NotStarted written as Executing but read back as
                // Canceled returns false.
                if (oldTaskStatus == TaskStatus.NotStarted)
                    result = false;
                else
                    storage.SetTaskStatus(taskID, newStatus);
            }

            return result;
        }

        /// <summary>
        /// Updates the task execution time.
        /// </summary>
        /// <param name="taskID">The task identifier.</param>
        /// <param name="executionTime">The execution time.</param>
        private void UpdateTaskExecutionTime(int taskID, int executionTime)
        {
            // Stores elapsed whole seconds as computed by the caller.
            storage.SetTaskExecutionTime(taskID, executionTime);
        }

        /// <summary>
        /// Executes a specific ManagePowerTask task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteManagePower(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EMP01", "Task: " + task);
            // Claim-and-loop flow without ContinueOnError; every client is attempted unless the
            // task is canceled.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a ManagePower or the cast throws.
                ManagePower cfgTask = (ManagePower)task;
                var clients = cfgTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    // Clients already Successful are skipped, so a rerun does not repeat the power
                    // action on them.
                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    // The requested power action is carried by cfgTask and applied
                                    // to one client per call.
                                    results = executor.ManagePower(connectionTemp, systemInfo, cfgTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-EMP2");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-EMP3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        {
                            errorCount++;
                        }
                        UpdateTaskResults(task.TaskID, results);
                    }
                }
                // continueOnError is fixed at true, so errors end as CompletedWithErrors.
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EMP04", "Exiting (no return value)");
        }

        /// <summary>
        /// Executes a specific WipeHDD task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteWipeHdd(Task task)
        {
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EWH1", "Task: " + task);
            // Claim-and-loop flow without ContinueOnError; every client is attempted unless the
            // task is canceled.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                // The task must be a WipeHdd or the cast throws.
                WipeHdd wipeTask = (WipeHdd)task;
                var clients = wipeTask.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    // Clients whose stored result is Successful are not wiped again on a rerun;
                    // any other stored code, including the wipe progress codes, leads to a new
                    // attempt.
                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    // Runs only after a Successful system info refresh;
                                    // WipeInProgress or WipeComplete results from the executor do
                                    // not count as errors.
                                    results = executor.WipeHdd(connectionTemp, systemInfo, wipeTask);
                                }
                                catch (Exception e)
                                {
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, "SCHEDL-EWH4");
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.ERROR, "SCHEDL-EWH5: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        if (IsErrorLevelCode(results.ResultCode))
                        {
                            errorCount++;
                        }
                        UpdateTaskResults(task.TaskID, results);
                    }
                }
                // continueOnError is fixed at true, so failed clients give CompletedWithErrors
                // rather than a fatal status.
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, "SCHEDL-EWH6", "Exiting (no return value)");
        }

        #endregion
    }
}
