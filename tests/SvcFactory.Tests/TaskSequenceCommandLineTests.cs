/*
 * Sets up client discovery, then an EMA package built from an agent folder and an EMA configure
 * task sequence, and reads both task sequences back from the repository. For each step it takes
 * the CommandLine and PackageID variables, finds that package's source path, and checks that every
 * executable or script name in the command line exists there. A step that names a file its package
 * lacks, or that names no file at all, fails the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Newtonsoft.Json.Linq;
using Torritix.Command.vProOutOfBand.ClientDiscovery;
using Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects;
using Xunit;

namespace SvcFactory.Tests
{
    /// <summary>
    /// The command lines of the task sequences that client discovery (004) and the EMA objects
    /// (045) create, against the files the package each step names carries.
    /// </summary>
    [Collection("stand-in provider")]
    public class TaskSequenceCommandLineTests
    {
        [Fact]
        public void DiscoverAndEmaConfigureStepsNameOnlyFilesTheirPackagesCarry()
        {
            using (var site = new StandInSite())
            {
                StandInSite.PutEmaConfigTool("16.0.4.1");
                // The two agent files are written so the EMA package's source holds files a
                // configure step can name.
                string agent = Directory.CreateDirectory(Path.Combine(site.Folder, "agent")).FullName;
                File.WriteAllText(Path.Combine(agent, "EmaAgent.exe"), "agent");
                File.WriteAllText(Path.Combine(agent, "EmaAgent.msh"), "mesh");
                var emaTaskSequences = new VProAmtConfigMgrEMATaskSequences();
                // The name is built before creation so the assertion below can expect it among the
                // task sequences.
                string configure = emaTaskSequences.ConstructVProAmtTaskSequenceName(VProAmtConfigMgrEMATaskSequencesTypes.Configure, 1, "Site1", "Win", "42");

                Assert.Equal(ClientDiscoveryReturnCodes.NoErrors, new ClientDiscovery().SetUpClientDiscovery(""));
                new VProAmtConfigMgrEMAPackage().CreateVProAmtPackage(1, new Version(16, 0, 4), false, "EMA-Site1-Win-Package", "42", agent);
                emaTaskSequences.CreateVProAmtConfigureTaskSequence(1, new Version(16, 0, 4), configure);

                JObject siteNamespace = (JObject)JObject.Parse(File.ReadAllText(site.RepositoryFile))["namespaces"]["root\\sms\\site_ABC"];
                var taskSequences = siteNamespace["SMS_TaskSequencePackage"]["instances"];
                // Discovery's sequence comes first and the configure sequence second, in the order
                // they were created.
                Assert.Equal(new[] { "vPro-AMT EMA Discover Client", configure }, taskSequences.Select(t => (string)t["Name"]));
                foreach (JToken taskSequence in taskSequences)
                {
                    var sequence = new XmlDocument();
                    sequence.LoadXml((string)taskSequence["Sequence"]);
                    foreach (XmlElement step in sequence.SelectNodes("//step"))
                    {
                        string commandLine = step.SelectSingleNode("defaultVarList/variable[@name='CommandLine']").InnerText;
                        string packageId = step.SelectSingleNode("defaultVarList/variable[@name='PackageID']").InnerText;
                        // Single throws unless exactly one package carries the step's PackageID,
                        // so a step pointing at an unknown package fails here.
                        string source = (string)siteNamespace["SMS_Package"]["instances"].Single(p => (string)p["PackageID"] == packageId)["PkgSourcePath"];
                        // Whitespace and quotes end a match. For example, cmd /c "EmaAgent.exe"
                        // yields EmaAgent.exe, while cmd has no listed extension and is skipped.
                        var files = Regex.Matches(commandLine, @"[^\s""]+\.(exe|ps1|msh|bat|cmd|vbs)\b", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value).ToArray();

                        Assert.NotEmpty(files);
                        Assert.All(files, file => Assert.True(File.Exists(Path.Combine(source, file)), commandLine + ": " + file + " is not in " + source));
                    }
                }
            }
        }
    }
}
