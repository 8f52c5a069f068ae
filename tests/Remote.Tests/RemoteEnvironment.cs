/*
 * Gives every test class that derives from it a private temporary root, registry folder and
 * ProgramData, all set once per process by the static constructor. Clean wipes remote provisioning
 * state before and after each test. Parallel runs are turned off for the whole assembly because
 * every test shares these process-wide variables and registry keys.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Remote.Tests
{
    /// <summary>
    /// Each test starts from no remote provisioning settings: a machine registry and a
    /// %ProgramData% of this test run, and no remote provisioning key in the user's registry.
    /// </summary>
    public abstract class RemoteEnvironment : IDisposable
    {
        /// <summary>
        /// There is one root per test process, and the GUID keeps separate runs apart.
        /// </summary>
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"));
        private const string UserKey = @"Software\Torritix\CommandIntelvProOutOfBand\RemoteProvisioning";

        static RemoteEnvironment()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, "ProgramData"));
        }

        protected RemoteEnvironment()
        {
            Clean();
        }

        public void Dispose()
        {
            Clean();
        }

        private static void Clean()
        {
            // The false argument lets the delete pass quietly when the key is absent, as it is
            // before the first test.
            Registry.CurrentUser.DeleteSubKeyTree(UserKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Torritix", false);
            foreach (string entry in Directory.GetFileSystemEntries(Root))
            {
                // The registry folder is kept because MONO_REGISTRY_PATH points into it; the
                // Torritix keys inside it are removed just above.
                if (Directory.Exists(entry) && Path.GetFileName(entry) != "registry")
                {
                    Directory.Delete(entry, true);
                }
                else if (File.Exists(entry))
                {
                    File.Delete(entry);
                }
            }
        }
    }
}
