using System;
using System.IO;
using InstallUtilDLL;
using Microsoft.Win32;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// The suite's setup helpers on the console machine: the site server the console is connected
    /// to (as a 64-bit Windows shows it to the installer), its SMS provider and its share.
    /// </summary>
    public class SetupTests
    {
        private const string ConnectionKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Microsoft\ConfigMgr10\AdminUI\Connection";

        [Fact]
        public void DeploymentScriptsAreCopiedToTheShareOfTheConnectedSite()
        {
            string directory = Environment.CurrentDirectory;
            using (var site = new ConsoleSite())
            {
                Environment.SetEnvironmentVariable("WMI_REPOSITORY", site.Repository);
                Environment.CurrentDirectory = site.Dir;
                try
                {
                    // The helper asks for the value as "SERVER": Windows value names ignore case,
                    // Mono's registry does not, so the value is written under that spelling.
                    Registry.SetValue(ConnectionKey, "SERVER", ConsoleSite.Server);
                    Assert.Equal("SUCCESS", new InstallerUtilityClass().ExtractAndSaveToFile());
                    string scripts = site.Share + @"\CustomReboot";
                    Assert.Contains("SMSTSRebootRequested", File.ReadAllText(Path.Combine(scripts, "CustomReboot.vbs")));
                    Assert.True(File.Exists(Path.Combine(scripts, "CoreUtils.vbs")));
                    Assert.Contains("diskpart", File.ReadAllText(Path.Combine(scripts, "diskpartclean.bat")));

                    Registry.SetValue(ConnectionKey, "SERVER", "");
                    Assert.StartsWith("ERROR: ", new InstallerUtilityClass().ExtractAndSaveToFile());
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\Microsoft\ConfigMgr10", false);
                    Environment.CurrentDirectory = directory;
                    Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
                }
            }
        }
    }
}
