/*
 * Builds, for each test, a database and a device file of its own under a fresh folder, then runs
 * Execution.exe against them. A static constructor sets the Mono registry path and writes
 * Execution.exe.config with short power waits, once per process. Each instance then sets
 * ProgramData, builds Storage with the AMT credentials, and writes a device file cloned from
 * devices.json. Tests call Create and Change before Run, then use Instances, PowerState and
 * Storage to read what the run left.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;

namespace Exec.Tests
{
    /// <summary>
    /// A product installation of its own: a fresh database under its own %ProgramData% with the AMT
    /// account, and stand-in AMT devices made from devices.json. Tasks are created through Storage as
    /// the GUI creates them; Execution.exe runs under Mono as the scheduler starts it (no arguments,
    /// in its own folder).
    /// </summary>
    sealed class Site
    {
        /// <summary>
        /// Stored as the AMT credentials and used as each device's password unless its entry names
        /// another, so by default a device accepts the stored account.
        /// </summary>
        public const string User = "admin", Password = "P@ssw0rd";
        /// <summary>
        /// One folder per test process, since the field is static; each Site takes its own
        /// subfolder.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "exec-" + Guid.NewGuid().ToString("N"));
        static string Dir => AppDomain.CurrentDomain.BaseDirectory;

        static Site()
        {
            // Set before any Site exists; Execution.exe inherits it, since its start info starts
            // from this process's environment.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            ProgramConfigData.TaskSchedulingEnabled = false;
            // The waits for a power transition, in seconds, short for the stand-in devices.
            File.WriteAllText(Path.Combine(Dir, "Execution.exe.config"),
                "<configuration><configSections><sectionGroup name=\"applicationSettings\">" +
                "<section name=\"Torritix.Command.vProOutOfBand.Execution.Properties.Settings\" type=\"System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" />" +
                "</sectionGroup></configSections><applicationSettings><Torritix.Command.vProOutOfBand.Execution.Properties.Settings>" +
                string.Concat(new[] { "WaitForPowerOffSleepPeriodPerAttempt", "WaitForPowerOnSleepPeriodPerAttempt", "WaitForResumeSleepPeriod" }.Select(n => Setting(n, "1"))) +
                Setting("WaitForPowerOffTimeoutPeriod", "5") + Setting("WaitForPowerOnTimeoutPeriod", "5") +
                "</Torritix.Command.vProOutOfBand.Execution.Properties.Settings></applicationSettings></configuration>");
        }

        /// <summary>
        /// Builds one applicationSettings entry, with the name and value placed into the XML as
        /// given.
        /// </summary>
        static string Setting(string name, string value) => "<setting name=\"" + name + "\" serializeAs=\"String\"><value>" + value + "</value></setting>";

        /// <summary>
        /// A fresh subfolder of Root for each Site, so each test gets its own database and device
        /// file.
        /// </summary>
        readonly string programData = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        public readonly string DevicesFile;
        public readonly IStorage Storage;
        /// <summary>
        /// Counts the tasks made by this Site, numbering their descriptions from 1.
        /// </summary>
        int created;

        /// <param name="devices">The host of each device and the password it takes.</param>
        public Site(params string[] hostAndPassword)
        {
            // Set before the connection string and Storage are built, and passed again to
            // Execution.exe in Run, so both work under the same folder.
            Environment.SetEnvironmentVariable("ProgramData", programData);
            ProgramConfigData.DBConnString = new SqlConnectionStringBuilder { ["Data Source"] = ProgramConfigData.SqlCeFilePath, ["PersistSecurityInfo"] = false }.ConnectionString;
            Storage = new Storage(true, true);
            Storage.SetCredentials(User, Password.ToSecureString(), string.Empty, string.Empty.ToSecureString());

            JObject doc = JObject.Parse(File.ReadAllText(Path.Combine(Dir, "devices.json")));
            JArray list = (JArray)doc["devices"];
            JObject template = (JObject)list[0];
            // The first device is kept as a template and the list is emptied, so the file holds
            // exactly one device per argument, in order.
            list.Clear();
            foreach (string entry in hostAndPassword)
            {
                JObject device = (JObject)template.DeepClone();
                // For example, "amt-pc2.lab.test/another" gives the host amt-pc2.lab.test and the
                // password another; an entry without a slash gets Password.
                device["host"] = entry.Split('/')[0];
                device["password"] = entry.Contains("/") ? entry.Split('/')[1] : Password;
                list.Add(device);
            }
            DevicesFile = Path.Combine(programData, "devices.json");
            File.WriteAllText(DevicesFile, doc.ToString());
        }

        /// <summary>Creates the task, due now, for the clients.</summary>
        public int Create(Task task, params string[] clients)
        {
            // For example, the second task of a Site gets its TaskType followed by " 2".
            task.Description = task.TaskType + " " + (++created);
            // A minute in the past, so the task is already due when Run starts Execution.exe.
            task.ScheduledTime = DateTime.Now.AddMinutes(-1);
            task.Clients = clients.Select(c => new Client(c)).ToList();
            return Storage.CreateTask(task);
        }

        /// <summary>Runs Execution.exe; gives its output.</summary>
        public string Run()
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "Execution.exe") + "\"")
            {
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["ProgramData"] = programData;
            start.EnvironmentVariables["AMT_DEVICES_FILE"] = DevicesFile;
            // Empty, so the run is pointed at no WMI repository file.
            start.EnvironmentVariables["WMI_REPOSITORY"] = string.Empty;
            using (Process process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEndAsync().Result;
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error;
            }
        }

        /// <summary>The instances of a class on the device, as the device file holds them after the run.</summary>
        public IList<JObject> Instances(string host, string className)
        {
            // Read again on each call, so it shows what the last run wrote; First throws when the
            // host is not in the file.
            JObject doc = JObject.Parse(File.ReadAllText(DevicesFile));
            return doc["devices"].First(d => (string)d["host"] == host)["instances"]
                .Where(i => (string)i["class"] == className).Select(i => (JObject)i["properties"]).ToList();
        }

        /// <summary>Sets a property of the instances of a class on the device that match.</summary>
        public void Change(string host, string className, Func<JObject, bool> where, string property, JToken value)
        {
            JObject doc = JObject.Parse(File.ReadAllText(DevicesFile));
            // Only the matching instances of the class on that host are changed, and then the
            // whole file is written back. Call it before Run so the run sees the change.
            foreach (JObject instance in doc["devices"].First(d => (string)d["host"] == host)["instances"].Where(i => (string)i["class"] == className).Select(i => (JObject)i["properties"]).Where(where))
            {
                instance[property] = value;
            }
            File.WriteAllText(DevicesFile, doc.ToString());
        }

        /// <summary>
        /// Single fails unless the device has exactly one such instance.
        /// </summary>
        public string PowerState(string host) => (string)Instances(host, "CIM_AssociatedPowerManagementService").Single()["PowerState"];
    }
}
