/*
 * Starts RalvaVik.exe under Mono in the test output folder with the given switches. It uses
 * environment variables to point the tool at the data files beside it, and returns the exit code
 * along with everything the tool printed.
 */
using System.Diagnostics;
using System.IO;

namespace Ema.Tests
{
    /// <summary>
    /// Runs RalvaVik.exe under Mono as the tool is started, with the stand-ins named by the
    /// environment.
    /// </summary>
    static class ToolRun
    {
        public static string Dir => System.AppDomain.CurrentDomain.BaseDirectory;

        public static (int ExitCode, string Output) Run(string arguments, bool meDevice = true)
        {
            // The path is quoted so a folder name with spaces stays one argument.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "RalvaVik.exe") + "\" " + arguments)
            {
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // An empty value gives the tool no ME device file, which is how
            // WithoutAnMeDeviceTheScanKeepsToWmiData runs.
            start.EnvironmentVariables["HECI_DEVICE_FILE"] = meDevice ? Path.Combine(Dir, "heci-device.txt") : "";
            start.EnvironmentVariables["WMI_REPOSITORY"] = Path.Combine(Dir, "wmi.json");
            start.EnvironmentVariables["AMT_DEVICES_FILE"] = Path.Combine(Dir, "amt-devices.json");
            using (Process process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEndAsync().Result;
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Standard error is appended after standard output, so the order in which lines
                // were printed across the two streams is lost.
                return (process.ExitCode, output + error);
            }
        }
    }
}
