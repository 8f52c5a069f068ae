using System;
using System.IO;
using System.Net;
using Registry = Microsoft.Win32.Registry;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Osd.Tests
{
    /// <summary>
    /// A ConfigMgr site on the stand-ins: a repository file whose site TST has this machine as its
    /// provider, the console's registry values, the suite's log folder, and a working folder that
    /// holds the expand.exe stand-in: the suite looks for expand.exe in the system folder, which
    /// under Mono is the working folder, and starts it by that bare name, which Mono looks up on the
    /// PATH (an executable file).
    /// </summary>
    public class StandInSite : IDisposable
    {
        private const string ConfigMgrKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\ConfigMgr10";
        private const string SuiteKey = @"Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions";
        private readonly object _previousLogLocation = Registry.CurrentUser.OpenSubKey(SuiteKey)?.GetValue("LogLocation");
        private readonly string _previousDirectory = Environment.CurrentDirectory;
        private readonly string _previousPath = Environment.GetEnvironmentVariable("PATH");

        public StandInSite(string instances = "")
        {
            Directory = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "osd-" + Guid.NewGuid().ToString("N"))).FullName;
            Repository = Path.Combine(Directory, "repository.json");
            File.WriteAllText(Repository, @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Dns.GetHostName() + @""", ""SiteCode"": ""TST"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_TST"": { ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""TST"", ""SiteName"": ""Test site"", ""ServerName"": """ + Dns.GetHostName() + @""", ""Type"": 2, ""Version"": ""5.00.8968.1000"" } ] }" + instances + @" } } }");
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", Repository);
            Registry.SetValue(ConfigMgrKey + @"\AdminUI\Connection", "Server", Dns.GetHostName());
            Registry.SetValue(ConfigMgrKey + @"\Setup", "UI Installation Directory", Directory);
            ProgramConfigData.LogLocation = Path.Combine(Directory, "logs");
            ProgramConfigData.LocalCabCatalogFile = string.Empty;
            ProgramConfigData.InitProgramConfigData(false);
            string expand = Path.Combine(Directory, "expand.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "expand.exe"), expand);
            System.Diagnostics.Process.Start("chmod", "+x " + expand).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", Directory + Path.PathSeparator + _previousPath);
            Environment.CurrentDirectory = Directory;
        }

        public string Directory { get; }

        public string Repository { get; }

        /// <summary>The site share; with MONO_IOMAP=all (as CI runs) Mono maps \\host\share to /host/share.</summary>
        public static string SiteShare => @"\\" + Dns.GetHostName() + @"\SMS_TST";

        public static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Environment.SetEnvironmentVariable("PATH", _previousPath);
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            ProgramConfigData.LocalCabCatalogFile = string.Empty;
            using (var key = Registry.CurrentUser.CreateSubKey(SuiteKey))
            {
                if (_previousLogLocation == null)
                {
                    key.DeleteValue("LogLocation", false);
                }
                else
                {
                    key.SetValue("LogLocation", _previousLogLocation);
                }
            }
            ProgramConfigData.InitProgramConfigData(false);
            if (System.IO.Directory.Exists(SiteShare))
            {
                System.IO.Directory.Delete(SiteShare, true);
            }
            System.IO.Directory.Delete(Directory, true);
        }
    }
}
