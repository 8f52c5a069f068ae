using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Console.Tests
{
    /// <summary>
    /// A console machine and its site: a folder holding the SMS provider repository (site TST on
    /// this machine, one distribution point), the site share (a UNC path is a folder under Mono),
    /// the machine's registry and the user's home. The console host runs in it as its own process.
    /// </summary>
    public sealed class ConsoleSite : IDisposable
    {
        public static readonly string Server = Dns.GetHostName();
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "console-" + Guid.NewGuid().ToString("N"));
        public string Repository => Path.Combine(Dir, "repository.json");
        public string Share => Path.Combine(Dir, @"\\" + Server + @"\SMS_TST\OSD\lib\Packages\Deployment\Torritix\Client");
        public string Output { get; private set; }

        public ConsoleSite(string extraClasses = "")
        {
            Directory.CreateDirectory(Share);
            Directory.CreateDirectory(Path.Combine(Dir, "logs"));
            File.WriteAllText(Repository, @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Server + @""", ""SiteCode"": ""TST"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_TST"": {
    ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""TST"", ""SiteName"": ""Test Site"", ""ServerName"": """ + Server + @""", ""Type"": 2 } ] },
    ""SMS_SystemResourceList"": { ""instances"": [ { ""RoleName"": ""SMS Distribution Point"", ""SiteCode"": ""TST"", ""ServerName"": ""dp1"", ""NALPath"": ""[\""Display=\\\\dp1\\\""]MSWNET:[\""SMS_SITE=TST\""]\\\\dp1\\"" } ] }" + extraClasses + @"
  } } }");
        }

        /// <summary>Writes a zip under an .exe name, as update packages and SCE files are.</summary>
        public string Exe(string name, params (string entry, string text)[] files)
        {
            string path = Path.Combine(Dir, name);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(file.entry).Open()))
                    {
                        writer.Write(file.text);
                    }
                }
            }
            return path;
        }

        /// <summary>Runs the console host on a dialog class of an assembly beside the tests.</summary>
        public int RunConsole(string assembly, string dialogClass, params string[] options)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono")
            {
                Arguments = string.Join(" ", new[] { Path.Combine(bin, "AdminConsole.exe"), Path.Combine(bin, assembly), dialogClass }
                    .Concat(new[] { "--timeout", "60", "--reg", @"HKEY_CURRENT_USER\Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions\LogLocation=" + Path.Combine(Dir, "logs") })
                    .Concat(options).Select(arg => "\"" + arg + "\"")),
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["WMI_REPOSITORY"] = Repository;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Dir, "registry");
            start.EnvironmentVariables["HOME"] = Path.Combine(Dir, "home");
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                Output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>The instances of a class in the site's namespace after the run.</summary>
        public JArray Instances(string className)
        {
            JToken instances = JObject.Parse(File.ReadAllText(Repository))["namespaces"]["root\\sms\\site_TST"][className]?["instances"];
            return (JArray)instances ?? new JArray();
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
