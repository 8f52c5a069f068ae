using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Xunit;

namespace Osd.Tests
{
    /// <summary>The Create Torritix Task Sequence dialog opened by the console host and driven by its user.</summary>
    public class TaskSequenceConsoleTests
    {
        [Fact]
        public void TheCreateButtonMakesTheTaskSequencePackage()
        {
            // The configuration package's source is a folder of the site's, where the host runs.
            string packages = @", ""SMS_Package"": { ""instances"": [
  { ""PackageID"": ""TST00010"", ""Name"": ""CCTK-Configure 4.2"", ""Version"": ""4.2"", ""PkgSourcePath"": ""cctk"" } ] },
  ""SMS_Program"": { ""instances"": [ { ""PackageID"": ""TST00010"", ""ProgramName"": ""Configure"", ""CommandLine"": ""ConfigurationWrapper.bat"" } ] }";
            // The JSON fragment is spliced into the site_TST namespace object, so SMS_Package and
            // SMS_Program sit beside SMS_Site.
            using (var site = new StandInSite(packages))
            {
                // PkgSourcePath is the relative "cctk", which resolves against the site folder
                // because StandInSite makes that folder the working directory.
                Directory.CreateDirectory(Path.Combine(site.Directory, "cctk"));
                // 3010 appears nowhere in the template or the configuration, so finding it in the
                // result shows this file was read.
                File.WriteAllText(Path.Combine(site.Directory, "cctk", "CCTKErrorCodes.xml"), "<ResultCodes><ResultCode>3010</ResultCode></ResultCodes>");
                File.WriteAllText(Path.Combine(site.Directory, "template.xml"), TaskSequenceTests.Template);
                File.WriteAllText(Path.Combine(site.Directory, "config.xml"), TaskSequenceTests.Config);
                // The host's printed output is captured so that a failed assertion can show it.
                int exit = DriverLibraryWizardTests.RunHost(site, "Torritix.CommandIntegrationSuite.OsdTaskSequence.dll",
                    "Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs.TaskSequenceForm", out string output,
                    "--task-sequence-xml", Path.Combine(site.Directory, "config.xml"), "--template", Path.Combine(site.Directory, "template.xml"),
                    "--do", "TaskSequenceForm.checkBoxConfigureBIOS=true", "--do", "TaskSequenceForm.btnCreate");
                // Both the zero exit code and the printed OK result must hold; the output is the
                // failure message.
                Assert.True(exit == 0 && output.Contains("DialogResult: OK"), output);

                // Single fails unless exactly one task sequence package was stored.
                IResultObject package = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null).QueryProcessor
                    .ExecuteQuery("SELECT * FROM SMS_TaskSequencePackage").Cast<IResultObject>().Single();
                Assert.Equal("Torritix Deployment", package["Name"].StringValue);
                Assert.Contains("TST00010", package["Sequence"].StringValue);
                Assert.Contains("3010", package["Sequence"].StringValue);
            }
        }
    }
}
