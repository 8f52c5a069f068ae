using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Xunit;

namespace ConfigMgrKit.Tests
{
    public partial class IntegrationKitTests
    {
        [Fact]
        public void AMofFileTheAutoCompilerTakesButFilesNowhereIsLeftToTheCompilerTool()
        {
            // Mono's default file watcher reports no deletions here; its managed one does.
            Environment.SetEnvironmentVariable("MONO_MANAGED_WATCHER", "1");
            // The WMI folders lie under the system folder, as the installer names them.
            string wbem = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\wbem";
            Directory.CreateDirectory(wbem + "\\mof\\good");
            Directory.CreateDirectory(wbem + "\\mof\\bad");
            File.WriteAllText(Path.Combine(_dir, "kit.mof"), "#pragma namespace(\"\\\\\\\\.\\\\root\\\\cimv2\")");
            // The auto-compiler takes the file from the mof folder and files it in neither result folder.
            Task autoCompiler = Task.Run(() =>
            {
                string queued = wbem + "\\mof\\kit.mof";
                for (int i = 0; i < 100 && !File.Exists(queued); i++) Thread.Sleep(100);
                Thread.Sleep(1000);
                File.Delete(queued);
            });
            try
            {
                string logReturn;
                int result = new SccmObjectInstaller().InstallComponentsFromXmlFile(
                    WriteConfig(@"<ImportMofFile FileName=""kit.mof"" Action=""Create""><Path>" + _dir + "</Path></ImportMofFile>"), _dir, out logReturn);

                autoCompiler.Wait();
                // No compiler tool is installed here, so the entry must not pass as compiled.
                Assert.NotEqual(0, result);
            }
            finally
            {
                Directory.Delete(wbem, true);
            }
        }
    }
}
