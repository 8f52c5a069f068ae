/*
 * For one test, sets up ConfigMgr site ABC in a JSON repository file whose path goes into
 * WMI_REPOSITORY. It also creates an SMS folder whose configuration.mof is found through the HKLM
 * SMS Setup key, and moves the process working folder. Dispose restores the working folder, clears
 * the variable and the registry value, and deletes the folder. Constructor options drop the
 * provider instance, change the site server name or leave out the registry value. Names rereads
 * the repository on each call, so it sees what the code under test wrote. PutEmaConfigTool writes
 * into the application folder, which Dispose does not touch.
 */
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
    /// A ConfigMgr site ABC on the stand-in provider: a repository file (named by WMI_REPOSITORY)
    /// with this machine as the site's SMS provider, the site server's configuration.mof (found
    /// through the registry) and a working folder in which the site share \\host\sms_ABC lands,
    /// since a UNC path is a relative path here.
    /// </summary>
    internal sealed class StandInSite : IDisposable
    {
        private const string SetupKey = @"Software\Microsoft\SMS\Setup";
        /// <summary>
        /// This is captured as a field initializer, before the constructor moves the working
        /// folder, so Dispose can restore it.
        /// </summary>
        private readonly string _previousDirectory = Environment.CurrentDirectory;

        public StandInSite(string primarySiteServer = null, bool withProvider = true, bool withConfigurationMof = true)
        {
            Folder = Path.Combine(Path.GetTempPath(), "svcfactory-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            RepositoryFile = Path.Combine(Folder, "repository.json");
            // This provider instance ties this machine to site ABC as the provider for the local
            // site. withProvider false writes an empty instance list instead.
            var provider = new JObject { ["Machine"] = Environment.MachineName, ["SiteCode"] = "ABC", ["ProviderForLocalSite"] = true };
            // ServerName defaults to LocalFqdn, so without an argument the primary-site check
            // finds this machine.
            var site = new JObject { ["SiteCode"] = "ABC", ["SiteName"] = "Test site", ["Type"] = 2, ["ServerName"] = primarySiteServer ?? LocalFqdn };
            File.WriteAllText(RepositoryFile, new JObject
            {
                ["namespaces"] = new JObject
                {
                    ["root\\sms"] = new JObject { ["SMS_ProviderLocation"] = new JObject { ["instances"] = new JArray(withProvider ? new[] { provider } : new JObject[0]) } },
                    ["root\\sms\\site_ABC"] = new JObject { ["SMS_Site"] = new JObject { ["instances"] = new JArray(site) } }
                }
            }.ToString());
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", RepositoryFile);
            // This must follow the folder's creation. From here until Dispose, every relative path
            // the code under test writes lands under Folder.
            Environment.CurrentDirectory = Folder;

            string hinv = Path.Combine(Folder, "SMS", "inboxes\\clifiles.src\\hinv");
            Directory.CreateDirectory(hinv);
            ConfigurationMof = Path.Combine(hinv, "configuration.mof");
            // The mof starts with only the empty added-extensions markers, so its text can be
            // compared across runs.
            File.WriteAllText(ConfigurationMof, "// Added extensions start\r\n//========================\r\n// Added extensions end\r\n");
            // CreateSubKey also opens an existing key. The value is set or removed on every
            // construction, so a value left by an earlier site never carries over.
            using (RegistryKey setup = Hklm.CreateSubKey(SetupKey))
            {
                if (withConfigurationMof)
                {
                    setup.SetValue("Installation Directory", Path.Combine(Folder, "SMS"));
                }
                else
                {
                    setup.DeleteValue("Installation Directory", false);
                }
            }
        }

        public string Folder { get; }

        public string RepositoryFile { get; }

        public string ConfigurationMof { get; }

        /// <summary>
        /// The same 64-bit view is used here and in Dispose, so both work on the same key.
        /// </summary>
        private static RegistryKey Hklm => RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        /// <summary>This machine's name as the primary-site check builds it.</summary>
        public static string LocalFqdn
        {
            get
            {
                // For example, host "pc1" in domain "corp.example" gives "pc1.corp.example", and
                // "pc1.corp.example" comes back unchanged. With an empty domain name the suffix is
                // a lone dot, so "pc1" becomes "pc1.".
                string domain = "." + IPGlobalProperties.GetIPGlobalProperties().DomainName;
                string host = Dns.GetHostName();
                return host.EndsWith(domain) ? host : host + domain;
            }
        }

        /// <summary>The sorted names of the instances of a class in the site's namespace.</summary>
        public string[] Names(string className)
        {
            // A class never written to the site namespace yields null here, which the next line
            // turns into an empty array.
            JToken instances = JObject.Parse(File.ReadAllText(RepositoryFile))["namespaces"]["root\\sms\\site_ABC"]?[className]?["instances"];
            // Instances without a Name, such as inventory classes, fall back to SMSClassID.
            // Ordinal sorting makes the result independent of write order.
            return instances?.Select(i => (string)(i["Name"] ?? i["SMSClassID"])).OrderBy(n => n, StringComparer.Ordinal).ToArray() ?? new string[0];
        }

        /// <summary>The folder the application's support files are taken from.</summary>
        public static string AppFolder => Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? typeof(VProAmtConfigMgrPackage).Assembly).Location);

        /// <summary>Writes an EMAConfigTool.exe with the given product version into a folder.</summary>
        public static void PutEmaConfigTool(string version, string folder = null)
        {
            var name = new AssemblyName("EMAConfigTool") { Version = new Version(version) };
            // The assembly is saved into folder when one is given, and into AppFolder otherwise.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder ?? AppFolder);
            // The version is set both as the assembly version and as the informational version.
            // DefineVersionInfoResource builds a Win32 version resource from these, so the file's
            // product version can be read back.
            builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyInformationalVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { version }));
            builder.DefineDynamicModule("EMAConfigTool.exe", "EMAConfigTool.exe");
            builder.DefineVersionInfoResource();
            // Every call saves under the same file name, so in a given folder a later version
            // replaces an earlier one.
            builder.Save("EMAConfigTool.exe");
        }

        public void Dispose()
        {
            // The working folder moves off Folder before Folder is deleted below, so it is no
            // longer in use.
            Environment.CurrentDirectory = _previousDirectory;
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
            using (RegistryKey setup = Hklm.CreateSubKey(SetupKey))
            {
                setup.DeleteValue("Installation Directory", false);
            }
            Directory.Delete(Folder, true);
        }
    }
}
