using System;
using System.IO;
using System.Threading;
using Torritix.Command.vProOutOfBand.Utils;
using Torritix.Command.vProOutOfBand.Execution.Scheduler;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.CommonFramework.Logging;

namespace Execution
{
  class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      // Point data dir to the configured subfolder of the common application data folder
      // instead of the default per-application, per-version data folder

      string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Settings.Default.AppDataSubDir);

      // Must be set before logging and the scheduler start, so that anything resolving the
      // DataDirectory path sees the shared folder.
      AppDomain.CurrentDomain.SetData("DataDirectory", dataDir);


      if (Logging.Setup(false))
      {
        // Ensure only one instance can execute tasks
        bool mutexCreatedNew;
        // Creating it with initial ownership means a second instance gets false here and exits
        // without running tasks.
        Mutex mutex = new Mutex(true, "ExecutionMutex", out mutexCreatedNew);
        // Only start tasks if this instance created the mutex
        if (mutexCreatedNew)
        {
          // Create task scheduler manager and request it to start processing
          Log.Write(LogLevelEnum.Info, "EXECUT-MAN1", "[Starting task(s) execution]");
          TaskScheduler scheduler = new TaskScheduler();
          scheduler.StartTasks();
          Log.Write(LogLevelEnum.Info, "EXECUT-MAN2", "[Ending task(s) execution]");
          mutex.Close();
          // Keeps the mutex reachable until the tasks have finished, so it cannot be collected and
          // released early while another instance checks for it.
          GC.KeepAlive(mutex);
        }
      }
    }
  }
}
