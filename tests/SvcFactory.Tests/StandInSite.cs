using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;

namespace SvcFactory.Tests
{
    /// <summary>
    /// A ConfigMgr site on the stand-in provider: a repository file with this machine as the SMS
    /// provider of site ABC, named by WMI_REPOSITORY, and a working folder for the site share.
    /// </summary>
    internal sealed class StandInSite : IDisposable
    {
        private readonly string _previousDirectory = Environment.CurrentDirectory;

        public StandInSite(string primarySiteServer = null, bool withProvider = true)
        {
            Folder = Path.Combine(Path.GetTempPath(), "svcfactory-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            RepositoryFile = Path.Combine(Folder, "repository.json");
            var provider = new JObject { ["Machine"] = Environment.MachineName, ["SiteCode"] = "ABC", ["ProviderForLocalSite"] = true };
            var site = new JObject { ["SiteCode"] = "ABC", ["SiteName"] = "Test site", ["Type"] = 2, ["ServerName"] = primarySiteServer ?? LocalFqdn };
            var repository = new JObject
            {
                ["namespaces"] = new JObject
                {
                    ["root\\sms"] = new JObject { ["SMS_ProviderLocation"] = new JObject { ["instances"] = new JArray(withProvider ? new[] { provider } : new JObject[0]) } },
                    ["root\\sms\\site_ABC"] = new JObject { ["SMS_Site"] = new JObject { ["instances"] = new JArray(site) } }
                }
            };
            File.WriteAllText(RepositoryFile, repository.ToString());
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", RepositoryFile);
            // The site share \\server\SMS_ABC is a relative path here, so it lands in this folder.
            Environment.CurrentDirectory = Folder;
            // The site server's install folder, with the hardware-inventory configuration.mof.
            string hinv = Path.Combine(Folder, "SMS", "inboxes\\clifiles.src\\hinv");
            Directory.CreateDirectory(hinv);
            File.WriteAllText(Path.Combine(hinv, "configuration.mof"), "// Added extensions start\r\n//========================\r\n// Added extensions end\r\n");
            using (RegistryKey setup = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(@"Software\Microsoft\SMS\Setup"))
            {
                setup.SetValue("Installation Directory", Path.Combine(Folder, "SMS"));
            }
            Torritix.CommonFramework.Logging.Log.LogLocation = Folder;
            Torritix.CommonFramework.Logging.Log.LogFileName = "test.log";
            Torritix.CommonFramework.Logging.Log.LogLevel = Torritix.CommonFramework.Logging.LogLevelEnum.DEBUG;
        }

        public string Folder { get; }

        public string RepositoryFile { get; }

        /// <summary>This machine's name as the primary-site check builds it.</summary>
        public static string LocalFqdn
        {
            get
            {
                string domain = "." + IPGlobalProperties.GetIPGlobalProperties().DomainName;
                string host = Dns.GetHostName();
                return host.EndsWith(domain) ? host : host + domain;
            }
        }

        /// <summary>Names of the instances of a class in the site namespace.</summary>
        public string[] Names(string className)
        {
            JToken instances = JObject.Parse(File.ReadAllText(RepositoryFile)).SelectToken($"namespaces['root\\\\sms\\\\site_abc'].{className}.instances")
                               ?? JObject.Parse(File.ReadAllText(RepositoryFile)).SelectToken($"namespaces['root\\\\sms\\\\site_ABC'].{className}.instances");
            return instances?.Select(i => (string)(i["Name"] ?? i["ClassName"])).OrderBy(n => n).ToArray() ?? new string[0];
        }

        /// <summary>Writes the EMAConfigTool.exe the application carries, with the given product version.</summary>
        public static void PutEmaConfigToolBesideApp(string version)
        {
            string folder = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(VProAmtConfigMgrPackage).Assembly).Location);
            var name = new AssemblyName("EMAConfigTool") { Version = new Version(version) };
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyInformationalVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { version }));
            builder.DefineDynamicModule("EMAConfigTool.exe", "EMAConfigTool.exe");
            builder.DefineVersionInfoResource();
            builder.Save("EMAConfigTool.exe");
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
        }
    }
}
