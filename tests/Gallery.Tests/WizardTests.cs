using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace Gallery.Tests
{
    /// <summary>
    /// The Software Gallery wizard as the console hosts it (the console host stand-in with its
    /// scripted user), on the sample catalog and the stand-in site.
    /// </summary>
    public class WizardTests : IDisposable
    {
        private const string SuiteKey = @"SOFTWARE\Torritix\CommandIntegrationSuite\ConfigManagerExtensions";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));

        public WizardTests()
        {
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "repository.json"), @"{ ""namespaces"": {
  ""root\\sms"": { ""SMS_ProviderLocation"": { ""instances"": [ { ""Machine"": """ + Dns.GetHostName() + @""", ""SiteCode"": ""TST"", ""ProviderForLocalSite"": true } ] } },
  ""root\\sms\\site_TST"": { ""SMS_Site"": { ""instances"": [ { ""SiteCode"": ""TST"", ""SiteName"": ""Test Site"", ""ServerName"": """ + Dns.GetHostName() + @""", ""Type"": 2 } ] } } } }");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string RunWizard(params string[] steps)
        {
            return RunHost(_dir, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "TorritixAppCatalogPC.cab"), steps);
        }

        /// <summary>
        /// Runs the wizard in the console host with the scripted user's steps, its log in the folder
        /// (with the repository, registry and home of the run) and the catalog named.
        /// </summary>
        internal static string RunHost(string dir, string catalog, string[] steps)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono")
            {
                // Mono reads the command line as a shell does: a backslash in quotes is written twice.
                Arguments = string.Join(" ", new[] { Path.Combine(bin, "AdminConsole.exe"), Path.Combine(bin, "Torritix.CommandIntegrationSuite.SoftwareGallery.dll"),
                        "Torritix.CommandIntegrationSuite.SoftwareGallery.SoftwareGalleryForm", "--timeout", "30",
                        "--reg", @"HKEY_CURRENT_USER\Software\Torritix\CommandIntegrationSuite\ConfigManagerExtensions\LogLocation=" + dir,
                        "--reg", @"HKEY_LOCAL_MACHINE\" + SuiteKey + @"\SoftwareCatalogPath=" + catalog }
                    .Concat(steps.SelectMany(step => new[] { "--do", step })).Select(arg => "\"" + arg.Replace(@"\", @"\\") + "\"")),
                WorkingDirectory = bin,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["WMI_REPOSITORY"] = Path.Combine(dir, "repository.json");
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry");
            start.EnvironmentVariables["HOME"] = Path.Combine(dir, "home");
            // The site share \\server\sms_TST is /server/sms_TST under Mono's path mapping.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return output + File.ReadAllText(Path.Combine(dir, "ConfigManagerExtensions.log"));
            }
        }

        [Fact]
        public void PublishLoadsTheCatalogAndOpensTheFilterPageOnIt()
        {
            // The filter button is enabled only once the catalog has loaded.
            string output = RunWizard("SoftwareGalleryForm.radioButtonPublish=true", "SoftwareGalleryForm.buttonNext",
                "SoftwareGalleryForm.textBoxFilterTitle=Tools", "SoftwareGalleryForm.buttonFilter");

            Assert.DoesNotContain("Steps not done", output);
            Assert.Contains("ACM-A03: Read 3 applications from the catalog.", output);
            Assert.Contains("SGFAL-IFPRTV03: Filter UI elements populated.", output);
        }
    }
}
