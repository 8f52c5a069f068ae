using System;
using System.IO;
using System.Net;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs;
using Xunit;

namespace Osd.Tests
{
    /// <summary>The Create Torritix Task Sequence dialog as the console opens it and its Create button.</summary>
    public class TaskSequenceTests
    {
        /// <summary>
        /// The escaped ClientActions value carries only result code 1, so a 3010 in a created
        /// sequence must come from the package's CCTKErrorCodes.xml.
        /// </summary>
        internal const string Template = @"<SmsTaskSequencePackage><Name>Torritix Deployment</Name><Description>Deploys with BIOS configuration</Description>
<SequenceData><sequence version=""3.00""><group name=""Torritix""><group name=""Hardware"">
  <step type=""SMS_TaskSequence_RunCommandLineAction"" name=""Set up""><action>cmd /c echo</action></step>
  <step type=""SMS_TaskSequence_RunCommandLineAction"" name=""Configure BIOS""><defaultVarList>
    <variable name=""TorritixClientClientActions"" property=""ClientActions"">&lt;ResultCodes&gt;&lt;ResultCode&gt;1&lt;/ResultCode&gt;&lt;/ResultCodes&gt;</variable>
    <variable name=""PackageID"" property=""PackageID"">XXX00001</variable></defaultVarList><action>XXX00001</action></step>
</group></group></sequence></SequenceData></SmsTaskSequencePackage>";

        /// <summary>
        /// There is one ResultCode here; the second test expects two after creation.
        /// </summary>
        internal const string Config = @"<Configuration><ResultCodes><ResultCode>1</ResultCode></ResultCodes>
<CustomRebootOptions><PackageIdReplacement><Package ID=""XXX00001"" Title=""CCTK"" PackageType=""SWDPackage"" /></PackageIdReplacement></CustomRebootOptions></Configuration>";

        private class CreateDialog : TaskSequenceForm
        {
            /// <summary>
            /// The suite's registry key path is passed to the base constructor along with the
            /// connection, the configuration and the template path.
            /// </summary>
            public CreateDialog(ConnectionManagerBase connection, XmlDocument config, string templateFile)
                : base(connection, config, @"SOFTWARE\Torritix\CommandIntegrationSuite\ConfigManagerExtensions", templateFile)
            {
            }

            /// <summary>
            /// The BIOS flag must be set before the handler runs, because the handler reads it; the
            /// handler is called with this as sender, as a button click would call it.
            /// </summary>
            public void Create(bool configureBios)
            {
                ConfigureBIOS = configureBios;
                btnCreate_Click(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void APackageWithoutAVersionDoesNotStopTheCreation()
        {
            // The second package shares the name stem but has an empty Version, which is the case
            // the test name describes.
            string packages = @", ""SMS_Package"": { ""instances"": [
  { ""PackageID"": ""TST00010"", ""Name"": ""CCTK-Configure 4.2"", ""Version"": ""4.2"", ""PkgSourcePath"": ""cctk"" },
  { ""PackageID"": ""TST00011"", ""Name"": ""CCTK-Configure"", ""Version"": """", ""PkgSourcePath"": ""cctk"" } ] }";
            using (var site = new StandInSite(packages))
            {
                string templateFile = Path.Combine(site.Directory, "template.xml");
                File.WriteAllText(templateFile, Template);
                File.WriteAllText(Path.Combine(site.Directory, "config.xml"), Config);
                var config = new XmlDocument();
                config.Load(Path.Combine(site.Directory, "config.xml"));
                using (var dialog = new CreateDialog(IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null), config, templateFile))
                {
                    // BIOS configuration is off here; the check is only that creation finishes
                    // despite the versionless package.
                    dialog.Create(false);

                    Assert.Equal("Torritix Deployment", dialog.CreatedTaskSequencePackage["Name"].StringValue);
                }
            }
        }

        [Fact]
        public void TheTaskSequenceIsCreatedFromTheTemplateWithTheConfigurationPackage()
        {
            // The source folder is placed outside the site folder and given by absolute path, so
            // the site's Dispose does not remove it and the finally block must.
            string cctk = Path.Combine(Path.GetTempPath(), "cctk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cctk);
            File.WriteAllText(Path.Combine(cctk, "CCTKErrorCodes.xml"), "<ResultCodes><ResultCode>0</ResultCode><ResultCode>3010</ResultCode></ResultCodes>");
            // Backslashes are doubled so that a Windows path stays a valid JSON string; a Unix
            // path passes through unchanged.
            string packages = @", ""SMS_Package"": { ""instances"": [
  { ""PackageID"": ""TST00010"", ""Name"": ""CCTK-Configure 4.2"", ""Version"": ""4.2"", ""PkgSourcePath"": """ + cctk.Replace(@"\", @"\\") + @""" } ] },
  ""SMS_Program"": { ""instances"": [ { ""PackageID"": ""TST00010"", ""ProgramName"": ""Configure"", ""CommandLine"": ""ConfigurationWrapper.bat"" } ] }";
            try
            {
                using (var site = new StandInSite(packages))
                {
                    string templateFile = Path.Combine(site.Directory, "template.xml");
                    string configFile = Path.Combine(site.Directory, "config.xml");
                    File.WriteAllText(templateFile, Template);
                    File.WriteAllText(configFile, Config);
                    var config = new XmlDocument();
                    config.Load(configFile);
                    WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);

                    using (var dialog = new CreateDialog(connection, config, templateFile))
                    {
                        // True turns on the Configure BIOS step, which the placeholder replacement
                        // and the result codes depend on.
                        dialog.Create(true);

                        IResultObject package = dialog.CreatedTaskSequencePackage;
                        Assert.Equal("Torritix Deployment", package["Name"].StringValue);
                        string sequence = package["Sequence"].StringValue;
                        Assert.Contains("TST00010", sequence);
                        // The command line comes from the SMS_Program instance of TST00010.
                        Assert.Contains("ConfigurationWrapper.bat", sequence);
                        Assert.Contains("3010", sequence);
                        // Every occurrence of the placeholder must have been replaced.
                        Assert.DoesNotContain("XXX00001", sequence);
                        // The configuration held one ResultCode before creation, so two now means
                        // the dialog changed the XmlDocument it was given.
                        Assert.Equal(2, config.SelectNodes("//ResultCodes/ResultCode").Count);
                    }
                }
            }
            finally
            {
                // The folder is removed even if an assertion failed, since nothing else deletes
                // it.
                Directory.Delete(cctk, true);
            }
        }
    }
}
