using System;
using System.Collections.Generic;
using System.Security;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Settings.KVM;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// The interface to Storage.
    /// </summary>
    public interface IStorage
    {
        /// <summary>
        /// Returns true if the Storage is properly initialized.
        /// </summary>
        bool InitSuccessful { get; }

        /// <summary>
        /// Enable/disable logging to the TaskQueue file.
        /// </summary>
        bool EnableLogging { get; set; }

        /// <summary>
        /// If an identical task already exists, that taskId will be returned.
        /// </summary>
        /// <param name="task">the task to create</param>
        /// <returns>task id</returns>
        int CreateTask(Task task);

        /// <summary>
        /// Rerun all of the tasks for a given taskID.
        /// If the targeted task is a OneTime task, this method has no effect. 
        /// </summary>
        /// <param name="taskID">the task to rerun.</param>
        /// <param name="scheduledTime">
        /// The time to execute the task. For ASAP, use null or DateTime.Now.
        /// </param>
        bool RerunTask(int taskID, DateTime? scheduledTime);

        /// <summary>
        /// Rerun the tasks for a given taskID and only reruns targets that are not Completed - No Errors
        /// If the targeted task is a OneTime task, this method has no effect. 
        /// </summary>
        /// <param name="taskID">the task to rerun.</param>
        /// <param name="scheduledTime">
        /// The time to execute the task. For ASAP, use null or DateTime.Now.
        /// </param>
        ///  <param name="rerunAll">
        /// If set to True it will rerun all targets
        /// </param>
        bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll);

        /// <summary>
        /// Removes any scheduled tasks marked OneTime whose ScheduledTime
        /// is longer ago (earlier) than the configured interval.
        /// If the configured interval is zero, any scheduled tasks marked 
        /// OneTime get kept forever.
        /// </summary>
        void ManageTaskHistory();

        /// <summary>
        /// Update the task with a starttime of now and set the task status to running
        /// </summary>
        /// <param name="taskID">the task to rerun.</param>
        bool UpdateTaskBegin(int taskID);

        /// <summary>
        /// Update the task with a endtime of now
        /// </summary>
        /// <param name="taskID">the task to stop.</param>
        bool UpdateTaskEnd(int taskID);

        /// <summary>
        /// Update the task
        /// </summary>
        /// <param name="task">task containing updated properties</param>
        bool UpdateTask(Task task);

        /// <summary>
        /// Cancel the task. When finished, the task status will be set to Canceled.
        /// </summary>
        /// <param name="taskID">the task to rerun.</param>
        bool CancelTask(int taskID);

        /// <summary>
        /// Delete a task.
        /// </summary>
        /// <param name="taskID">the task to delete.</param>
        bool DeleteTask(int taskID);

        /// <summary>
        /// Returns a single task for the given the taskID.
        /// </summary>
        /// <param name="taskID">the task to fetch </param>
        /// <returns>task (<see cref="Task"/>)</returns>
        Task GetTask(int taskID);

        /// <summary>
        /// Returns a collection of Task structs based on the taskFilter
        /// </summary>
        /// <param name="taskFilter">criterion to be used in the query</param>
        /// <returns>collection of tasks (<see cref="Task"/>)</returns>
        ICollection<Task> GetTasks(TaskFilter taskFilter);

        /// <summary>
        /// Returns a collection of Task structs based on the taskFilter
        /// </summary>
        /// <param name="taskFilter">criterion to be used in the query</param>
        /// <param name="maximum">limit the number retrieved to the maximum</param>
        /// <returns>collection of tasks (<see cref="Task"/>)</returns>
        ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum);

        /// <summary>
        /// Returns a collection of Task structs based on the taskFilter in the desired ReadOnly Mode
        /// </summary>
        /// <param name="taskFilter">criterion to be used in the query</param>
        /// <param name="maximum">limit the number retrieved to the maximum</param>
        /// <param name="readOnly">true to set as read only</param>
        /// <returns>collection of tasks (<see cref="Task"/>)</returns>
        ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum, bool readOnly);

        /// <summary>
        /// Returns a collection of TaskResults structs for the given the taskID.
        /// </summary>
        /// <param name="taskID">the task to fetch</param>
        /// <returns>collection of task results (<see cref="TaskResults"/>)</returns>
        ICollection<TaskResults> GetTaskResults(int taskID);

        /// <summary>
        /// Gets a singe TaskResults struct for the give the taskID and networkAddress.
        /// </summary>
        /// <param name="taskID">the task to fetch</param>
        /// <param name="networkAddress"></param>
        /// <returns>(<see cref="TaskResults"/>)</returns>
        TaskResults GetTaskResults(int taskID, string networkAddress);

        /// <summary>
        /// Update the task with the TaskResults structs. Any pre-existing taskResults
        /// for a given networkAddress will be replaced.
        /// </summary>
        /// <param name="taskID">the target task</param>
        /// <param name="taskResults">the taskResults to save</param>
        bool SetTaskResults(int taskID, TaskResults taskResults);

        /// <summary>
        /// Gets the TaskStatus for the given taskID.
        /// </summary>
        /// <param name="taskID">the target task</param>
        TaskStatus GetTaskStatus(int taskID);

        /// <summary>
        /// Set the TaskStatus for the given taskID.
        /// </summary>
        /// <param name="taskID">the target task</param>
        /// <param name="status">the new status</param>
        bool SetTaskStatus(int taskID, TaskStatus status);

        /// <summary>
        /// Gets the ExecutionTime for the given taskID.
        /// </summary>
        /// <param name="taskID">the target task</param>
        int GetTaskExecutionTime(int taskID);

        /// <summary>
        /// Sets the ExecutionTime for the given taskID.
        /// </summary>
        /// <param name="taskID">the target task</param>
        /// <param name="executionTime">the new executionTime value</param>
        bool SetTaskExecutionTime(int taskID, int executionTime);

        /// <summary>
        /// Reads the stored SystemInfo for one network address.
        /// </summary>
        SystemInfo GetSystemInfo(string networkAddress);

        /// <summary>
        /// Saves a SystemInfo record; the result is true on success.
        /// </summary>
        bool SetSystemInfo(SystemInfo systemInfo);

        /// <summary>
        /// Gets report content for for the given reportType and network addresses. If no
        /// networkAddresses are given (null or count == 0), then all content for the given
        /// reportType is returned.
        /// </summary>
        /// <param name="reportType">the type of report to fetch</param>
        /// <param name="networkAddresss">a list of network addresses</param>
        /// <returns>collection of reports (<see cref="Report"/>)</returns>
        ICollection<Report> GetReportContent(Report.ReportType reportType, ICollection<string> networkAddresss);

        /// <summary>
        /// Saves a report's content; Report carries its own type and network address.
        /// </summary>
        bool SetReportContent(Report report);

        /// <summary>
        /// Establish KVM session. 
        /// According to the IntelÂ® AMT Implementation and Reference Guide,
        /// an incoming KVM session must begin with a 172-byte ASCII connection initialization header
        /// followed by the RFB negotiation header.
        /// 
        /// The connection header specifies the session type - redirection, kvm only, or kvm alert (USB only).
        /// It also contains a pass-through password which is a "one-time-only" password you can use to establish
        /// an outbound session on a system that requires authentication for all pass-through connections.
        /// 
        /// </summary>
        /// <returns>True if successful</returns>
        bool EstablishKVMSession(Client client);

        /// <summary>
        /// Gets the KVMSettings struct.
        /// </summary>
        KVMSettings GetKVMSettings();

        /// <summary>
        /// Sets the KVMSettings struct.
        /// </summary>
        /// <param name="kvmSettings">the desired settings</param>
        /// <returns>true when successful</returns>
        bool SetKVMSettings(KVMSettings kvmSettings);

        /// <summary>
        /// Gets the Connection struct.
        /// </summary>
        Connection GetConnection();

        /// <summary>
        /// Set the new Admin credentials for the given password.
        /// Saves to App.Config file and cached in Storage struct. Encrypted using proper Key
        /// as indicated by conPwdUsesNewKey.  By default, all Admin passwords in System Info & Connection Objects are
        /// encrypted with the Encrypter.NEW_KEY_ID Key.  Only a Windows Service migth use the OLD_KEY to keep Windows Service
        /// backwards compatible to 4.0 release.
        /// Performs a byte-wise copy of the secure string to avoid creating a String instance.  But the base 
        /// class does create a String instance, so this assures it doesn't use the String instance.
        /// </summary>
        bool SetCredentials(string username, SecureString securePassword, string winUsername, SecureString secureWinPassword);

        /// <summary>
        /// This method gets the SCCM system information from database.
        /// </summary>
        /// <returns></returns>
        IEnumerable<SccmSystem> GetSccmSystems();

        /// <summary>
        /// This method add SCCM and SBS clients to SCCM list 
        /// </summary>
        /// <param name="DiscoveredClients">DiscoveredClients</param>
        /// <returns></returns>
        IEnumerable<SccmSystem> SetSbsSystems(List<DiscoveredSystem> DiscoveredClients);

        /// <summary>
        /// Removes systems from the systems list; returns the list.
        /// </summary>
        IEnumerable<SccmSystem> RemoveSbsSystems(List<DiscoveredSystem> DiscoveredClients);

        /// <summary>
        /// This method exports the hash of server certificate to USB drive 
        /// </summary>
        /// <param name="secureCurrentPassword">password secure string</param>
        /// <param name="secureNewPassword">password secure string</param>
        /// <param name="usbDrive">USB Drive letter</param>
        /// <param name="startOOBProv">True to start AMT OOB provisioning</param>
        /// <param name=" maxSystems">number of supported systems</param>
        /// <param name=" enableUnconfigure">True to enable unconfigure policy</param>
        /// <param name="certificates">Certificates</param>
        /// <returns>file export result</returns>
        bool ExportCertificateHash(SecureString secureCurrentPassword, SecureString secureNewPassword, string usbDrive, string setupVersion, FileSystemType? fileSystem, bool startOOBProv, int maxSystems, bool enableUCPolicyConfig, Certificate certificates);

        /// <summary>
        /// Format the Drive
        /// </summary>
        /// <param name="usbDrive">USB Drive letter</param>
        /// <returns>Formatdrive result</returns>
        FormatDriveErrorType FormatDrive(string usbDrive, FileSystemType? fileSystem);

        /// <summary>
        /// Read KACE settings from KACESettings table
        /// </summary>
        /// <returns> (<see cref="KACESettings"/>)</returns>
        KACESettings GetKACESettings();

        /// <summary>
        /// Save KACE settings KACESettings table
        /// </summary>
        /// <param name="kaceSettings">Key-Value Pair of KACE settings </param>
        /// <returns>true when successful</returns>
        bool SetKACESettings(Dictionary<string, object> kaceSettings);


    }
}
