// Stands in for the Task Scheduler 2.0 service object (TaskScheduler coclass, taskschd.dll): folders
// are directories under a store folder, and a registered task is written there as Task Scheduler
// XML, so a run can read what was scheduled. The store folder is named by the environment variable
// TASKSCHEDULER_STORE (default: TaskScheduler under the temp folder). Nothing is started at the
// trigger time.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TaskScheduler
{
    public class TaskScheduler
    {
        private const string StoreVariable = "TASKSCHEDULER_STORE";

        private string _store;

        /// <summary>
        /// Connects to the local service (the store folder).
        /// </summary>
        public void Connect(object serverName, object user, object domain, object password)
        {
            _store = Environment.GetEnvironmentVariable(StoreVariable);
            if (string.IsNullOrEmpty(_store))
            {
                _store = Path.Combine(Path.GetTempPath(), "TaskScheduler");
            }
            Directory.CreateDirectory(_store);
        }

        /// <summary>
        /// The folder at path ("\" is the root); a missing folder throws, as the service does.
        /// </summary>
        public ITaskFolder GetFolder(string path)
        {
            TaskFolder folder = new TaskFolder(Store, path);
            if (!Directory.Exists(folder.Directory))
            {
                throw new FileNotFoundException("The system cannot find the file specified.", path);
            }
            return folder;
        }

        public ITaskDefinition NewTask(uint flags)
        {
            return new TaskDefinition();
        }

        private string Store
        {
            get
            {
                if (_store == null)
                {
                    throw new InvalidOperationException("Connect must be called first.");
                }
                return _store;
            }
        }
    }

    internal sealed class TaskFolder : ITaskFolder
    {
        private readonly string _store;

        public TaskFolder(string store, string path)
        {
            _store = store;
            Path = @"\" + (path ?? string.Empty).Trim('\\');
        }

        public string Path { get; private set; }

        public string Directory
        {
            get { return System.IO.Path.Combine(new[] { _store }.Concat(Path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)).ToArray()); }
        }

        public ITaskFolder CreateFolder(string subFolderName, object sddl)
        {
            TaskFolder folder = new TaskFolder(_store, Path.TrimEnd('\\') + @"\" + subFolderName);
            if (System.IO.Directory.Exists(folder.Directory))
            {
                throw new IOException("Cannot create a file when that file already exists.");
            }
            System.IO.Directory.CreateDirectory(folder.Directory);
            return folder;
        }

        /// <summary>
        /// Writes the definition to "name.xml" in this folder (create or update).
        /// </summary>
        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            XNamespace ns = "http://schemas.microsoft.com/windows/2004/02/mit/task";
            XElement task = new XElement(ns + "Task",
                new XElement(ns + "RegistrationInfo",
                    new XElement(ns + "Author", definition.RegistrationInfo.Author),
                    new XElement(ns + "Description", definition.RegistrationInfo.Description)),
                new XElement(ns + "Triggers", definition.Triggers.Select(t =>
                    new XElement(ns + "TimeTrigger", new XAttribute("id", t.Id ?? string.Empty),
                        new XElement(ns + "StartBoundary", t.StartBoundary),
                        t.EndBoundary == null ? null : new XElement(ns + "EndBoundary", t.EndBoundary)))),
                new XElement(ns + "Principals",
                    new XElement(ns + "Principal", new XElement(ns + "LogonType", logonType.ToString()))),
                new XElement(ns + "Settings",
                    new XElement(ns + "RunOnlyIfNetworkAvailable", definition.Settings.RunOnlyIfNetworkAvailable),
                    definition.Settings.DeleteExpiredTaskAfter == null ? null : new XElement(ns + "DeleteExpiredTaskAfter", definition.Settings.DeleteExpiredTaskAfter),
                    new XElement(ns + "DisallowStartIfOnBatteries", definition.Settings.DisallowStartIfOnBatteries),
                    new XElement(ns + "WakeToRun", definition.Settings.WakeToRun)),
                new XElement(ns + "Actions", definition.Actions.OfType<IExecAction>().Select(a =>
                    new XElement(ns + "Exec", new XAttribute("id", a.Id ?? string.Empty),
                        new XElement(ns + "Command", a.Path),
                        new XElement(ns + "Arguments", a.Arguments),
                        new XElement(ns + "WorkingDirectory", a.WorkingDirectory)))));
            new XDocument(task).Save(System.IO.Path.Combine(Directory, path + ".xml"));
            return new RegisteredTask();
        }
    }

    internal sealed class RegisteredTask : IRegisteredTask
    {
    }
}
