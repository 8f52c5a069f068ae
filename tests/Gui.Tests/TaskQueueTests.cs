using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Xunit;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;

namespace Gui.Tests
{
    /// <summary>
    /// The task wizards' and the task queue's calls to the Core task facade, each test on a SQL CE
    /// product database of its own.
    /// </summary>
    public class TaskQueueTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "gui-tasks-" + Guid.NewGuid().ToString("N"));

        static TaskQueueTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("TASKSCHEDULER_STORE", Path.Combine(Root, "TaskScheduler"));
        }

        private static void UseOwnDatabase()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, Guid.NewGuid().ToString("N")));
            ProgramConfigData.DBConnString = new SqlConnectionStringBuilder { ["Data Source"] = ProgramConfigData.SqlCeFilePath, ["PersistSecurityInfo"] = false }.ConnectionString;
            ProgramConfigData.TaskSchedulingEnabled = true;
        }

        private static Task Queued(int id)
        {
            return TaskFacade.GetTasks(10, false).Single(t => t.TaskID == id);
        }

        /// <summary>
        /// The GUI as installed: its assemblies loaded from the GUI's output folder, in a domain of
        /// their own, as a wizard stores a task to run now.
        /// </summary>
        public class InstalledGui : MarshalByRefObject
        {
            /// <returns>The folder the scheduler took Execution.exe from, and the task's status once it left Pending (or the last one read).</returns>
            public string[] RunNow(string client)
            {
                UseOwnDatabase();
                int id = TaskFacade.CreateTask(new QueryProvisioning { Description = "query now", RunNow = true, Clients = new List<Client> { new Client(client) } });
                TaskStatus status = Queued(id).Status;
                for (DateTime end = DateTime.Now.AddSeconds(60); status < TaskStatus.Completed && DateTime.Now < end; status = Queued(id).Status)
                {
                    Thread.Sleep(500);
                }
                return new[] { ProgramConfigData.ExecutionPath, status.ToString() };
            }
        }

        [Fact]
        public void ATaskToRunNowIsRunByTheExecutionExeBesideTheGui()
        {
            string gui = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "Torritix.Command.vProOutOfBand.GUI", "bin", "Debug"));
            AppDomain domain = AppDomain.CreateDomain("GUI", null, new AppDomainSetup
            {
                ApplicationBase = gui,
                ConfigurationFile = Path.Combine(gui, "Torritix.Command.vProOutOfBand.GUI.exe.config")
            });
            try
            {
                var installed = (InstalledGui)domain.CreateInstanceFromAndUnwrap(new Uri(typeof(InstalledGui).Assembly.CodeBase).LocalPath, typeof(InstalledGui).FullName);
                string[] run = installed.RunNow("amt-gone.lab.test");

                Assert.Equal(gui.TrimEnd(Path.DirectorySeparatorChar), run[0].TrimEnd(Path.DirectorySeparatorChar));
                Assert.True(Enum.TryParse(run[1], out TaskStatus status) && status >= TaskStatus.Completed, "The task is still " + run[1]);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void AnEditEndedSavedOrNotLeavesTheTaskPendingWithTheScheduleItWasGiven()
        {
            UseOwnDatabase();
            DateTime later = DateTime.Now.AddHours(1);
            int id = TaskFacade.CreateTask(new QueryProvisioning { Description = "query", RunNow = false, ScheduledTime = later, Clients = new List<Client> { new Client("pc1.test") } });

            // Task queue -> Edit, the wizard closed without saving.
            Assert.True(TaskFacade.BeginOrEndUpdateTask(id, true));
            Assert.Equal(TaskStatus.Running, Queued(id).Status);
            TaskFacade.BeginOrEndUpdateTask(id, false);
            Assert.Equal(TaskStatus.NotStarted, Queued(id).Status);
            Assert.Equal(later.ToString("s"), Queued(id).ScheduledTime.Value.ToString("s"));

            // Task queue -> Edit, the wizard saved with a new description and schedule.
            TaskFacade.BeginOrEndUpdateTask(id, true);
            Task edited = Queued(id);
            edited.Description = "query later";
            edited.ScheduledTime = later.AddHours(1);
            Assert.Equal(id, TaskFacade.CreateTask(edited));
            TaskFacade.BeginOrEndUpdateTask(id, false);

            Task queued = Queued(id);
            Assert.Equal((TaskStatus.NotStarted, "query later"), (queued.Status, queued.Description));
            Assert.Equal(later.AddHours(1).ToString("s"), queued.ScheduledTime.Value.ToString("s"));
        }
    }
}
