/*
 * Runs the four query task kinds through one shared per-client loop. Each wrapper hands
 * ExecuteQuery a lambda that builds an empty report for one client, keyed by its network address,
 * lets the executor fill it in place, stamps the update times and returns the results paired with
 * the report. ExecuteQuery marks the task as executing, checks for cancellation before each
 * client, skips clients whose stored result is already successful, refreshes system information
 * before querying, and saves the report unless the result code is error-level. Completion status
 * and the run time in seconds are recorded at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Execution.Scheduler
{
    /// <summary>
    /// The query tasks: each client's report is read by the executor and kept in storage.
    /// </summary>
    internal partial class TaskScheduler
    {
        #region Private Methods

        /// <summary>
        /// Executes a specific QueryIntelManageability task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteQueryIntelManageability(Task task)
        {
            ExecuteQuery(task, "SCHEDL-EQM", (connection, systemInfo) =>
            {
                // The report holds this same info object, so whatever the executor writes into it
                // ends up in the saved report. LastUpdated is set before the query runs.
                IntelManageabilityInfo info = new IntelManageabilityInfo { LastUpdated = DateTime.Now };
                IntelManageability report = new IntelManageability(connection.NetworkAddress) { SystemInfo = systemInfo, IntelManageabilityInfo = info };
                return new KeyValuePair<TaskResults, Report>(executor.QueryIntelManageability(connection, systemInfo, info), report);
            });
        }

        /// <summary>
        /// Executes a specific QueryProvisioning task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteQueryProvisioning(Task task)
        {
            ExecuteQuery(task, "SCHEDL-EQP", (connection, systemInfo) =>
            {
                // As above, the executor fills this object in place through the report's reference
                // to it.
                ProvisioningInfo info = new ProvisioningInfo { LastUpdated = DateTime.Now };
                Provisioning report = new Provisioning(connection.NetworkAddress) { SystemInfo = systemInfo, ProvisioningInfo = info };
                return new KeyValuePair<TaskResults, Report>(executor.QueryProvisioning(connection, systemInfo, info), report);
            });
        }

        /// <summary>
        /// Executes a specific QueryBatteryHealth task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteQueryBatteryHealth(Task task)
        {
            ExecuteQuery(task, "SCHEDL-EQB", (connection, systemInfo) =>
            {
                // The executor adds batteries to this list. Timestamps are applied afterwards, so
                // every battery it added gets one, and an empty list yields a report with no
                // batteries.
                List<BatteryInfo> batteries = new List<BatteryInfo>();
                TaskResults results = executor.QueryBatteryHealth(connection, systemInfo, batteries);
                batteries.ForEach(b => b.LastUpdated = DateTime.Now);
                return new KeyValuePair<TaskResults, Report>(results, new BatteryHealth(connection.NetworkAddress) { SystemInfo = systemInfo, ColBatteryInfo = batteries });
            });
        }

        /// <summary>
        /// Executes a specific QueryHardwareInventory task.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        private void ExecuteQueryHardwareInventory(Task task)
        {
            ExecuteQuery(task, "SCHEDL-EQH", (connection, systemInfo) =>
            {
                // The lists start empty so the executor can fill them directly; the report keeps
                // the same list instances.
                HardwareInventory report = new HardwareInventory(connection.NetworkAddress)
                {
                    SystemInfo = systemInfo,
                    ColCdDvdInfo = new List<CdDvdInfo>(),
                    ColHddInfo = new List<HddInfo>(),
                    ColMemoryInfo = new List<MemoryInfo>(),
                    ColNetworkDeviceInfo = new List<NetworkDeviceInfo>(),
                    ColProcessorInfo = new List<ProcessorInfo>()
                };
                TaskResults results = executor.QueryHardwareInventory(connection, systemInfo, report.ColCdDvdInfo, report.ColHddInfo,
                    report.ColMemoryInfo, report.ColNetworkDeviceInfo, report.ColProcessorInfo);
                // One timestamp is taken so that every hardware item in the report carries the
                // same time.
                DateTime now = DateTime.Now;
                // Copying the first list into a List<HwInfo> gives the chain the common element
                // type, so the other lists can be concatenated to it.
                foreach (HwInfo item in new List<HwInfo>(report.ColCdDvdInfo).Concat(report.ColHddInfo).Concat(report.ColMemoryInfo).Concat(report.ColNetworkDeviceInfo).Concat(report.ColProcessorInfo))
                {
                    item.LastUpdated = now;
                }
                return new KeyValuePair<TaskResults, Report>(results, report);
            });
        }

        /// <summary>
        /// Runs a query task on each client that has no successful result yet, as the other tasks
        /// run: system information first, then the query; a query that ends without an error-level
        /// code has its report saved.
        /// </summary>
        /// <param name="task">The task to execute.</param>
        /// <param name="logCode">The prefix of the log codes.</param>
        /// <param name="query">Queries one client and gives its results and report.</param>
        private void ExecuteQuery(Task task, string logCode, Func<Connection, SystemInfo, KeyValuePair<TaskResults, Report>> query)
        {
            Log.Write(LogLevelEnum.DEBUG, logCode + "1", "Task: " + task);
            // If the status update fails, no client is touched, but the exit log line below is
            // still written.
            if (UpdateTaskStatus(task.TaskID, TaskStatus.Executing))
            {
                var clients = task.Clients;
                DateTime startTime = System.DateTime.Now;
                bool canceled = false;
                int errorCount = 0;
                foreach (var client in clients)
                {
                    // Clients after the cancel point keep whatever results they already have. The
                    // canceled flag is passed on to SetCompletionStatus.
                    if (IsCanceled(task.TaskID))
                    {
                        canceled = true;
                        break;
                    }
                    TaskResults results = storage.GetTaskResults(task.TaskID, client.NetworkAddress);

                    // Clients that already succeeded are neither re-queried nor counted, so
                    // running the task again only retries unfinished or failed clients.
                    if (results.ResultCode != TaskResultCode.Successful)
                    {
                        Connection connectionTemp = GetConnection(client);
                        SystemInfo systemInfo = storage.GetSystemInfo(client.NetworkAddress);
                        if (systemInfo != null)
                        {
                            // A failed refresh replaces the stored result. In that case the query
                            // is skipped and the refresh result is what gets recorded for the
                            // client.
                            results = PopulateSystemInfo(connectionTemp, systemInfo);
                            if (results.ResultCode == TaskResultCode.Successful)
                            {
                                try
                                {
                                    KeyValuePair<TaskResults, Report> queried = query(connectionTemp, systemInfo);
                                    results = queried.Key;
                                    // Any code that IsErrorLevelCode does not class as an error
                                    // still saves the report.
                                    if (!IsErrorLevelCode(results.ResultCode))
                                    {
                                        storage.SetReportContent(queried.Value);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Whatever results object was current is overwritten here: the
                                    // refresh result if the query threw, or the query result if
                                    // saving threw.
                                    results.ResultCode = TaskResultCode.UnknownError;
                                    results.ResultDescription = e.Message;
                                    Log.Write(LogLevelEnum.ERROR, e, logCode + "2");
                                }
                            }
                        }
                        else
                        {
                            // Without a system information record, no query is attempted for this
                            // client.
                            Log.Write(LogLevelEnum.ERROR, logCode + "3: [SYSTEM ERROR] Unable to locate system information record for client: {0}", client.NetworkAddress);
                            results.ResultCode = TaskResultCode.UnknownError;
                            results.ResultDescription = ResultDescription.Default.NO_SYSTEMINFO_RECORD;
                        }

                        // This count decides, together with the canceled flag, the final status
                        // set below.
                        if (IsErrorLevelCode(results.ResultCode))
                        {
                            errorCount++;
                        }
                        UpdateTaskResults(task.TaskID, results);
                    }
                }
                SetCompletionStatus(task.TaskID, canceled, errorCount, true);
                // The elapsed time is truncated to whole seconds (59.9 s becomes 59) and is
                // recorded for canceled runs too.
                int executionTime = (int)System.DateTime.Now.Subtract(startTime).TotalSeconds;
                UpdateTaskExecutionTime(task.TaskID, executionTime);
            }
            Log.Write(LogLevelEnum.DEBUG, logCode + "4", "Exiting (no return value)");
        }

        #endregion
    }
}
