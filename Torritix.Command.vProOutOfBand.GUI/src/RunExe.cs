/*
 * Runs the GUI as a single-instance program on the Visual Basic application framework. Main builds
 * the host and calls Run. OnStartup creates the App, sets up logging and runs it. A later launch
 * activates that same App instead.
 */
using System;
using Microsoft.VisualBasic.ApplicationServices;
using Torritix.CommonFramework.Logging;
using Utils = Torritix.Command.vProOutOfBand.Utils;

namespace Torritix.Command.vProOutOfBand.GUI
{
    /// <summary>
    /// Entry point
    /// </summary>
    public sealed class RunExe : WindowsFormsApplicationBase
    {
        App _application;

        [STAThread]
        public static void Main(string[] args)
        {
            RunExe instance = new RunExe();
            instance.Run(args);
        }

        public RunExe()
        {
            // Set before Run, so that later launches raise OnStartupNextInstance in the running
            // process instead of starting their own.
            IsSingleInstance = true;
        }

        protected override bool OnStartup(StartupEventArgs eventArgs)
        {
            _application = new App();

            Utils.Logging.Setup(true);

            Torritix.CommonFramework.Logging.Log.Write(LogLevelEnum.INTERNAL, "GUI-RE1", "Application instance created");

            try
            {
                _application.Run();
            }
            catch (Exception ex) 
            {
                Torritix.CommonFramework.Logging.Log.Write(LogLevelEnum.ERROR, ex, "GUI-RE2");
            }

            Torritix.CommonFramework.Logging.Log.Write(LogLevelEnum.INTERNAL, "GUI-RE3", "Exit startup");
            // Returning false makes the framework skip its own main-form run, since the App
            // already ran above.
            return false;
        }

        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            Torritix.CommonFramework.Logging.Log.Write(LogLevelEnum.INTERNAL, "GUI-RE4", "Activate existing application instance");
            _application.Activate();
        }
    }
}
