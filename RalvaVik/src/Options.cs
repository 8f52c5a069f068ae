/*
 * Declares the tool's switches as properties that the CommandLine library fills from "--name"
 * arguments, taking each attribute's Default when a switch is absent. GetUsage builds the help
 * text without printing it by parsing a lone "--help".
 */
using CommandLine;
using CommandLine.Text;

namespace RalvaVik
{
    /// <summary>
    /// Command-line switches of the tool. Program validates the two delays (0 to 600 seconds)
    /// after parsing.
    /// </summary>
    class Options
    {
        [Option("delaystart", Default = 0, HelpText = "Seconds to wait before the analysis starts (0 to 600).")]
        public int DelayStartInSecs { get; set; }

        [Option("delayterm", Default = 0, HelpText = "Seconds to pause before the process ends (0 to 600).")]
        public int DelayTermInSecs { get; set; }

        /// <summary>
        /// Switches without a Default are false when not given, so console output, registry writing
        /// and the short report are the defaults.
        /// </summary>
        [Option("noconsole", HelpText = "Do not write the report to the console, and do not pause at the end.")]
        public bool Noconsole { get; set; }

        [Option("verbose", HelpText = "Add the SMBIOS, LMS, power management and root hash details to the console report.")]
        public bool VerboseConsole { get; set; }

        [Option("xml", HelpText = "Write the results to an XML file.")]
        public bool WriteXmlFile { get; set; }

        [Option("json", HelpText = "Write the results to a JSON file.")]
        public bool WritejsonFile { get; set; }

        /// <summary>
        /// "." is the process's current working directory, not the application folder.
        /// </summary>
        [Option("path", Default = ".", HelpText = "Existing folder for the XML and JSON files.")]
        public string FilePath { get; set; }

        [Option("filename", Default = "", HelpText = "File name without extension (default <computer name>_System_Summary); \"console\" writes the JSON to the console.")]
        public string FileName { get; set; }

        [Option("noregistry", HelpText = "Do not write the results to the registry.")]
        public bool DontWriteRegistry { get; set; }

        public string GetUsage()
        {
            // With HelpWriter null the parser writes nothing itself; the "--help" result only
            // carries the help request.
            ParserResult<Options> help = new Parser(with => with.HelpWriter = null).ParseArguments<Options>(new[] { "--help" });
            // AutoBuild turns that result into the formatted switch list, using each HelpText.
            return HelpText.AutoBuild(help);
        }
    }
}
