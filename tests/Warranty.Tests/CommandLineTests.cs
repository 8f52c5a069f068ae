/*
 * Launches the command-line warranty tool under Mono in a temporary folder and checks its exit
 * code and printed text, both for help and for bad arguments. The constructor makes the folder
 * with a tags.csv holding two tags. Run starts the tool there with ProgramData pointed at the same
 * folder, and Dispose deletes the folder and everything in it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Warranty.Tests
{
    /// <summary>
    /// Runs BeltaRix-CLI.exe as a user would; these paths end before any call to the API.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "warranty-cli-" + Guid.NewGuid().ToString("N"));

        public CommandLineTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "tags.csv"), "ACT0001,EXP0002\n");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Reads all standard output before WaitForExit, so a child that fills the pipe cannot
        /// block waiting for a reader while the test waits for it to exit. Standard input is a
        /// pipe, not the test host's console.
        /// </summary>
        private int Run(string arguments, out string output)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeltaRix-CLI.exe");
            var start = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}")
            {
                WorkingDirectory = _folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            };
            // Keeps anything the tool writes under ProgramData inside the test folder.
            start.EnvironmentVariables["ProgramData"] = _folder;
            using (var process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Theory]
        [InlineData("/h")]
        [InlineData("/Usage")]
        public void HelpPrintsUsageAndSucceeds(string arguments)
        {
            Assert.Equal(0, Run(arguments, out var output));
            Assert.Contains("BeltaRix-CLI.exe (/I=<filename> | /Ics=<string>)", output);
            Assert.DoesNotContain("Error:", output);
        }

        [Theory]
        [InlineData("", "Too few command line arguments supplied")]
        [InlineData("/V", "At least one required command line option was not specified")]
        [InlineData("/I=tags.csv /X", "An invalid command line option (/X) was supplied")]
        [InlineData("/I=tags.csv /V=yes", "An invalid command line option (/V=yes) was supplied")]
        [InlineData("/I=tags.csv /InputFile=tags.csv", "A duplicate command line option (/InputFile=tags.csv) was supplied")]
        [InlineData("/I=missing.csv", "File was not found at missing.csv")]
        [InlineData("/i=tags.csv /f=Newest", "An invalid filter option Newest was supplied")]
        [InlineData("/I=tags.csv /Pu=user /Pd=secret", "Missing a ProxyUrl parameter")]
        [InlineData("/Ics=Server=db1", "A null or empty database was specified for Database keyword")]
        public void BadCommandLinePrintsUsageAndErrorAndFails(string arguments, string error)
        {
            Assert.Equal(1, Run(arguments, out var output));
            Assert.Contains("BeltaRix-CLI.exe (/I=<filename> | /Ics=<string>)", output);
            Assert.Contains("Error: ", output);
            Assert.Contains(error, output);
        }
    }
}
