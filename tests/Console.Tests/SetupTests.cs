using System;
using System.IO;
using InstallUtilDLL;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.Win32;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// A console step that runs the suite's setup helper on the console machine, as the suite's
    /// installer does, and prints its result.
    /// </summary>
    public class SetupStepDialog : SmsCustomDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            System.Console.WriteLine("Setup: " + new InstallerUtilityClass().ExtractAndSaveToFile());
            string scripts = @"\\" + System.Net.Dns.GetHostName() + @"\SMS_TST\OSD\lib\Packages\Deployment\Torritix\Client\CustomReboot";
            if (Directory.Exists(scripts))
            {
                foreach (string file in Directory.GetFiles(scripts))
                {
                    System.Console.WriteLine("Script " + Path.GetFileName(file) + ": " + File.ReadAllText(file).Split('\n')[0]);
                }
            }
            Close();
        }
    }

    /// <summary>
    /// The suite's setup helpers on the console machine: the site server the console is connected
    /// to (as a 64-bit Windows shows it to the installer), its SMS provider and its share.
    /// </summary>
    public class SetupTests
    {
        // The helper asks for the value as "SERVER": Windows value names ignore case, Mono's
        // registry does not, so the value is written under that spelling.
        private const string ServerValue = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\ConfigMgr10\AdminUI\Connection\SERVER=";

        [Fact]
        public void DeploymentScriptsAreCopiedToTheShareOfTheConnectedSite()
        {
            using (var site = new ConsoleSite { MapPaths = false })
            {
                site.RunConsole("Console.Tests.dll", "Console.Tests.SetupStepDialog", "--reg", ServerValue + ConsoleSite.Server);

                Assert.Contains("Setup: SUCCESS", site.Output);
                Assert.Contains("Script CustomReboot.vbs: ' Custom reboot step", site.Output);
                Assert.Contains("Script CoreUtils.vbs: ", site.Output);
                Assert.Contains("Script diskpartclean.bat: @echo off", site.Output);

                site.RunConsole("Console.Tests.dll", "Console.Tests.SetupStepDialog", "--reg", ServerValue);
                Assert.Contains("Setup: ERROR: ", site.Output);
            }
        }

        [Fact]
        public void PatchesApplyInTheOrderOfTheirVersions()
        {
            string folder = Path.Combine(Path.GetTempPath(), "patch-" + Guid.NewGuid().ToString("N"));
            string source = Directory.CreateDirectory(Path.Combine(folder, "source")).FullName;
            string target = Directory.CreateDirectory(Path.Combine(folder, "target")).FullName;
            try
            {
                File.WriteAllText(Path.Combine(source, "Settings.xml"), Setting("1.0"));
                File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.9_Change.xml"), Setting("1.9"));
                File.WriteAllText(Path.Combine(source, "Settings_Upgrade_1.10_Change.xml"), Setting("1.10"));

                Assert.True(new ApplyPatchXML().PatchUp("Settings.xml", target, source, "No", "1.0"));
                Assert.Contains("<value>1.10</value>", File.ReadAllText(Path.Combine(target, "Settings.xml")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASettingMissingFromTheSettingsFileLeavesTheOthersToMigrate()
        {
            const string Key = @"SOFTWARE\Torritix\vPro AMT Plugin";
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                File.WriteAllText(Path.Combine(folder, "Settings.xml"), "<ProgramSettings>" +
                    "<Setting><Name>TLS</Name><Value>false</Value><Type>bool</Type></Setting>" +
                    "<Setting><Name>LogLevel</Name><Value>Verbose</Value><Type>string</Type></Setting></ProgramSettings>");

                new MigrateSettings().MigrateAllSettings(Key, folder, "Settings.xml", "Kerberos, TLS, LogLevel", "No", "9.9");

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Key))
                {
                    Assert.Equal(new object[] { 0, "Verbose", "9.9" }, new[] { key.GetValue("TLS"), key.GetValue("LogLevel"), key.GetValue("ProductVersion") });
                }
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key, false);
                Directory.Delete(folder, true);
            }
        }

        private static string Setting(string value) => "<settings><setting><name>Mode</name><value>" + value + "</value></setting></settings>";
    }
}
