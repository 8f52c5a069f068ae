/*
 * Builds the static table of command-line switches the tool accepts. Each entry pairs a long name
 * and a short name (taken with Enum.GetName from CliLongParameter and CliShortParameter), a
 * CliParameterType and a help text. The help texts are private constants whose lines are joined by
 * "\r\n" plus five spaces, so each continuation line sits indented under the first. Because they
 * are consts, the static list can use them in its initializer even though they are declared after
 * it. Three proxy entries are also exposed as separate static fields for direct use.
 */
using System;
using System.Collections.Generic;

namespace Torritix.Command.Warranty.DcwCli
{
   
    /// <summary>
    /// Holds only static data and has no instance members, so it serves as a lookup table rather
    /// than something to instantiate.
    /// </summary>
    class CliParameterHelperString
    {
        /// <summary>
        /// Twelve entries, one for each CliLongParameter member, each paired with the
        /// CliShortParameter in the same position, e.g. InputCfgMgrConnectionString with Ics.
        /// Enum.GetName yields bare member names such as "InputFile" and "I". Only the InputFile
        /// and InputCfgMgrConnectionString entries pass a fifth argument of true, and their help
        /// texts describe them as required and usable together. The Verbose entry is documented by
        /// DebugHelperString.
        /// </summary>
        public static readonly List<CliCommandLineParameter> CommandLineParameters = new List<CliCommandLineParameter>
           {
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.Help), Enum.GetName(typeof (CliShortParameter), CliShortParameter.H), CliParameterType.Flag, HelpString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.Usage), Enum.GetName(typeof (CliShortParameter), CliShortParameter.U), CliParameterType.Flag, UsageString),
                new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.InputFile), Enum.GetName(typeof (CliShortParameter), CliShortParameter.I), CliParameterType.Filename, InputFileHelpString ,true),
                new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.InputCfgMgrConnectionString), Enum.GetName(typeof (CliShortParameter), CliShortParameter.Ics), CliParameterType.String, InputCfgMgrConnectionstringHelperString,true),
                new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.ExportFile), Enum.GetName(typeof (CliShortParameter), CliShortParameter.E), CliParameterType.Filename, ExportFileHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.OutputConnectionString), Enum.GetName(typeof (CliShortParameter), CliShortParameter.Ocs), CliParameterType.String, OutputConnectionStringHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.Filter), Enum.GetName(typeof (CliShortParameter), CliShortParameter.F), CliParameterType.String, FilterHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.ProxyUrl), Enum.GetName(typeof (CliShortParameter), CliShortParameter.Ps), CliParameterType.String, ProxyurlHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.ProxyUser), Enum.GetName(typeof (CliShortParameter), CliShortParameter.Pu), CliParameterType.String, ProxyUserHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.ProxyPwd), Enum.GetName(typeof (CliShortParameter), CliShortParameter.Pd), CliParameterType.String, ProxypwdHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.Verbose), Enum.GetName(typeof (CliShortParameter), CliShortParameter.V), CliParameterType.Flag, DebugHelperString),
                new CliCommandLineParameter(Enum.GetName(typeof (CliLongParameter), CliLongParameter.Wait), Enum.GetName(typeof (CliShortParameter), CliShortParameter.W), CliParameterType.Flag, WaitHelperString)
           };

        /// <summary>
        /// Built with its own new call rather than taken from the list, so these are distinct
        /// objects that carry the same names, type and help text as the list's ProxyUrl, ProxyUser
        /// and ProxyPwd entries.
        /// </summary>
        public static readonly CliCommandLineParameter ProxyUrl = new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.ProxyUrl), Enum.GetName(typeof(CliShortParameter), CliShortParameter.Ps), CliParameterType.String, ProxyurlHelperString);
        public static readonly CliCommandLineParameter ProxyUser = new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.ProxyUser), Enum.GetName(typeof(CliShortParameter), CliShortParameter.Pu), CliParameterType.String, ProxyUserHelperString);
        public static readonly CliCommandLineParameter ProxyPassword = new CliCommandLineParameter(Enum.GetName(typeof(CliLongParameter), CliLongParameter.ProxyPwd), Enum.GetName(typeof(CliShortParameter), CliShortParameter.Pd), CliParameterType.String, ProxypwdHelperString);
        /// <summary>
        /// Same wording as HelpString except for the switch shown, since /Usage and /Help both
        /// describe this listing.
        /// </summary>
        private const string UsageString = "Display usage (this information)" +
         "\r\n     " +
         "(/Usage)" +
         "\r\n     " +
         "The parameter is optional";

        private const string HelpString = "Display usage (this information)" +
                     "\r\n     " +
                     "(/Help)" +
                     "\r\n     " +
                     "The parameter is optional";

        /// <summary>
        /// Examples in the help texts show the syntax users type: a slash, the short name, an
        /// equals sign and the value, as in /I=C:\FileName.csv.
        /// </summary>
        private const string InputFileHelpString = "The full path to an input CSV file of service tags" +
                           "\r\n     " +
                           "(/I=C:\\FileName.csv)"+
                           "\r\n     " +
                           "Required parameter, can be used with configuration manager connection string";

        /// <summary>
        /// Shows two forms, integrated security or a user id. The example value is quoted because
        /// it contains spaces. The text tells users that the password is prompted for after all
        /// arguments are entered.
        /// </summary>
        private const string InputCfgMgrConnectionstringHelperString = "Connection string to the Configuration Manager database" +
                           "\r\n     " +
                           "(/Ics=\"Data Source=[host];Database=[Configuration Manager dbname];Integrated Security=true;\")" +
                           "\r\n     " +
                           "(/Ics=\"Data Source=[host];Database=[Configuration Manager dbname];User id=[username];\")" +
                           "\r\n     " +
                           "You are prompted to provide a password once all arguments are entered. Press Enter after providing the password." +
                           "\r\n     " +
                           "Required parameter, can be used with input csv file";

        /// <summary>
        /// The default shown combines the ProgramData folder with a WarrantyOutput_ prefix and a
        /// yyyyMMddhhmmss timestamp.
        /// </summary>
        private const string ExportFileHelperString = "The full path to a CSV export file. File will contain warranty information after CLI execution"+
                                "\r\n     " +
                                "(Default: [ProgramData\\Torritix\\CommandIntegrationSuite\\][WarrantyOutput_[yyyyMMddhhmmss].csv)" +
                                "\r\n     " +
                                "(/E=C:\\ExportFileName.csv) "+
                                "\r\n     " +
                                "The parameter is optional";
        
        /// <summary>
        /// Its example gives only the integrated-security form, and unlike the Ics text it mentions
        /// no password prompt.
        /// </summary>
        private const string OutputConnectionStringHelperString = "Connection string to the output Warranty database. Will contain warranty information after CLI execution"+
                                     "\r\n     " +
                                     "(/Ocs=\"Data Source=[host];Database=[dbname];Integrated Security=true;\")" +
                                     "\r\n     " +
                                     "The parameter is optional";
        
        /// <summary>
        /// Lists the accepted filter values and gives AnyWarranty as the default when /F is absent.
        /// </summary>
        private const string FilterHelperString = "Filter for the Warranty API and DB"+
                                     "\r\n     " +
                                     "(Default: AnyWarranty)" +
                                     "\r\n     " +
                                     "(ActiveWarranty or ExpiredWarranty or WarrantyExpiringIn30Days)" +
                                     "\r\n     " +
                                     "(/F=ActiveWarranty)" +
                                     "\r\n     " +
                                     "The parameter is optional";

        private const string ProxyurlHelperString = "Proxy Server" +
                         "\r\n     " +
                         "(/Ps=proxy.domain.com[:port])" +
                         "\r\n     " +
                         "The parameter is optional";

        private const string ProxyUserHelperString = "Proxy User Name" +
                         "\r\n     " +
                         "(/Pu=[proxy user name])" +
                         "\r\n     " +
                         "The parameter is optional";

        /// <summary>
        /// Like the Ics text, tells users a password prompt follows once all arguments are entered.
        /// </summary>
        private const string ProxypwdHelperString = "Proxy User Password" +
                         "\r\n     " +
                         "(/Pd=[proxy user password])" +
                         "\r\n     " +
                         "You are prompted to provide a password once all arguments are entered. Press Enter after providing the password." +
                         "\r\n     " +
                         "The parameter is optional";

        /// <summary>
        /// Help text for the Verbose switch despite its name.
        /// </summary>
        private const string DebugHelperString = "Display additional information while executing" +
                      "\r\n     " +
                        "(/V)" +
                      "\r\n     " +
                      "The parameter is optional";

        private const string WaitHelperString = "Wait for user input before terminating - best used when debugging" +
                                  "\r\n     " +
                                  "(/W)" +
                                  "\r\n     " +
                                  "The parameter is optional";
    }
}
