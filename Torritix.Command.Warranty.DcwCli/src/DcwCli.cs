/*
 * Command-line program that collects device service tags from a CSV file, a configuration manager
 * SQL database, or both, looks up their warranties through a web API, filters the returned assets,
 * and writes them to a CSV file and optionally to an output SQL database. Main first configures
 * logging and prompts for any SQL passwords missing from the raw arguments. It then parses the
 * arguments into a shared options dictionary, prompts for a proxy password, and validates each
 * option; validation also fills the static state that later steps read, such as connection
 * builders, service tags, the filter, proxy settings and file paths. Retrieval, CSV export and the
 * optional database save then run in sequence under a console spinner. Every path ends in
 * IfWaitMsgAndExit, which terminates the process with ExitCode: 0 on success and 1 after any
 * caught error.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using Torritix.CommonFramework.Logging;
using Torritix.Asimov.Warranty.Client;
using Torritix.Command.Warranty.Api;
using Torritix.Command.Warranty.Data;
using Torritix.Command.Warranty.DcwSetting;
using Torritix.Command.Warranty.Storage;
using Microsoft.VisualBasic.FileIO;
using ServiceContracts.Security;
using DcwAssetFilter = Torritix.Command.Warranty.Api.IDcwAssetFilter;
using DcwWarranty = Torritix.Command.Warranty.Data.DcwWarranty;

namespace Torritix.Command.Warranty.DcwCli
{
    /// <summary>
    /// All state lives in static members, so every method reads and writes the same options,
    /// settings and results for the single run of the process.
    /// </summary>
    internal class DcwCli
    {
        #region Class Data

        /// <summary>
        /// Set by the Verbose option; it decides whether ConsoleParametersUsage prints its summary
        /// of the effective parameters.
        /// </summary>
        private static bool _verbose;

        /// <summary>
        /// Timestamped when the type is initialized, so each run gets a new file name; this holds
        /// only the name, and the folder comes from _errorFilePath.
        /// </summary>
        private static string _errorFileName = $"WarrantyErrorOutput_{DateTime.Now:yyyyMMddhhmmss}.csv";

        private static string _exportFileName = $"WarrantyOutput_{DateTime.Now:yyyyMMddhhmmss}.csv";

        private static string _inputFilePath = string.Empty;

        /// <summary>
        /// Default export location in the program data folder. This initializer reads
        /// _exportFileName, which works because static field initializers run in textual order and
        /// that field is declared above. ValidateExportFile replaces the value with the /E path.
        /// </summary>
        private static string _exportFilePath =
            ProgramConfigData.ProgramDataPathLocation + "\\" + _exportFileName;

        /// <summary>
        /// Default error file location, moved into the export file's folder by ValidateExportFile
        /// and passed to the API factory in GetAppropriateApi.
        /// </summary>
        private static string _errorFilePath =
            ProgramConfigData.ProgramDataPathLocation + "\\" + _errorFileName;

        /// <summary>Dictionary to hold arguments and values passed on the command line.</summary>
        private static readonly Dictionary<string, string> _commandLineOptions = new Dictionary<string, string>();

        /// <summary>Tools for helping log exceptions</summary>
        public static DcwErrorLog ErrorLog { get; } = new DcwErrorLog();

        /// <summary>
        /// When true, IfWaitMsgAndExit waits for Enter before exiting; set by the Wait option and
        /// by the error paths that spot a wait switch among the arguments.
        /// </summary>
        private static bool _wait;

        /// <summary>
        /// Created by DoWarrantyRetrieval and reused by ExportDcwWarranty, so the export step
        /// depends on retrieval having run first.
        /// </summary>
        private static DcwApi _dcwApi;

        /// <summary>
        /// Built from the output connection string option; it stays null when no output database
        /// was given, and PerformWarrantyAndSaveOutput then skips the database save.
        /// </summary>
        public static SqlConnectionStringBuilder OutputConnectionStringBuilder { get; private set; }

        /// <summary>
        /// Built from the input connection string option; GetServiceTagsFromConfigurationManager
        /// reads it to query service tags.
        /// </summary>
        public static SqlConnectionStringBuilder InputCfgMgrConnectionStringBuilder { get; private set; }

        /// <summary>
        /// Null until the first input source is loaded; the input-file and connection-string
        /// validators either set it or append to it, so tags from both sources end up in one list.
        /// </summary>
        public static IEnumerable<string> InputServiceTags { get; private set; }

        /// <summary>
        /// Defaults to the filter that keeps every asset; SetFilter replaces it when the Filter
        /// option is supplied.
        /// </summary>
        public static DcwAssetFilter DcwAssetFilter { get; private set; } = GetAnyWarrantyFilter();

        /// <summary>
        /// Process exit status handed to Environment.Exit: 0 by default, 1 after a failure in setup
        /// or in processing.
        /// </summary>
        public static int ExitCode { get; private set; }

        /// <summary>
        /// Retry delay read from program configuration and passed through to every API factory
        /// call.
        /// </summary>
        private static int _requestRetryDelay = ProgramConfigData.RequestRetryDelay;

        /// <summary>
        /// Set in ConfigureLogging to point at the log file; DoWarrantyRetrieval uses it as the
        /// only message of the exception it throws.
        /// </summary>
        private static string _checkLogFileMsg;

        /// <summary>
        /// Text form of the chosen filter, shown in the verbose summary; ValidateFilter sets it
        /// together with DcwAssetFilter.
        /// </summary>
        public static string Filter { get; set; } = "AnyWarranty";

        /// <summary>
        /// Proxy server, user and password collected during option validation and read by
        /// GetAppropriateApi to decide how the API client connects.
        /// </summary>
        public static DcwSettings Settings { get; } = new DcwSettings();

        #endregion Class Data

        #region commandline parameter

        /// <summary>
        /// Reads a password from the console without echoing it, printing one asterisk per accepted
        /// character. Backspace removes the last character and erases its asterisk with a
        /// backspace-space-backspace sequence. Backspace on an empty buffer, Enter and other
        /// control keys add nothing. Example: typing a, b, Backspace, c, Enter returns the
        /// two-character password ac.
        /// </summary>
        private static SecureString MaskPassword()
        {
            var securePwd = new SecureString();
            ConsoleKey key;
            do
            {
                // Passing true suppresses the console echo of the typed key.
                var keyInfo = Console.ReadKey(true);
                key = keyInfo.Key;

                if (key == ConsoleKey.Backspace && securePwd.Length > 0)
                {
                    Console.Write("\b \b");
                    securePwd.RemoveAt(securePwd.Length - 1);
                }
                else if (!char.IsControl(keyInfo.KeyChar))
                {
                    Console.Write("*");
                    securePwd.AppendChar(keyInfo.KeyChar);
                }
            } while (key != ConsoleKey.Enter);

            // Moves the cursor off the asterisk line once Enter has ended input.
            Console.WriteLine();
            return securePwd;
        }

        /// <summary>
        /// Adds a Password keyword to a raw connection argument. A semicolon is inserted only when
        /// the argument, ignoring trailing spaces, does not already end in one. The password is
        /// wrapped in double quotes with each embedded quote doubled, so characters such as ; or =
        /// stay part of the value. Example: Server=s;User Id=u with password p"w becomes
        /// Server=s;User Id=u;Password="p""w";.
        /// </summary>
        private static string AppendPasswordToConnectionArgument(string connectionArg, string password)
        {
            var separator = connectionArg.TrimEnd().EndsWith(";") ? string.Empty : ";";
            return connectionArg + separator + "Password=\"" + password.Replace("\"", "\"\"") + "\";";
        }

        /// <summary>
        /// Prompts only when both the proxy URL and the proxy user were parsed and no password
        /// option is present; otherwise it returns at once. It must run after ParseArgs because it
        /// inspects the parsed options dictionary. The typed value is stored there under the proxy
        /// password's long name, and an empty entry is reported as an error.
        /// </summary>
        private static void GetProxyPassword()
        {
            if (!(_commandLineOptions.Keys.Contains(CliParameterHelperString.ProxyUrl.LongName) &&
                  _commandLineOptions.Keys.Contains(CliParameterHelperString.ProxyUser.LongName)
                  && !_commandLineOptions.Keys.Contains(CliParameterHelperString.ProxyPassword.LongName)))
            {
                return;
            }

            Console.Write("Enter Proxy password: ");
            var proxyPassword = MaskPassword();
            if (proxyPassword.Length > 0)
            {
                if (!_commandLineOptions.Keys.Contains(CliParameterHelperString.ProxyPassword.LongName))
                {
                    _commandLineOptions[CliParameterHelperString.ProxyPassword.LongName] =
                        proxyPassword.ToUnsecureString();
                }
            }
            else
            {
                var message = $"Password is required.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-GPP01");
            }
        }

        /// <summary>
        /// Works on the raw argument array before ParseArgs. It finds the first input connection
        /// string argument by a case-insensitive match on its short or long switch. It prompts only
        /// when that argument contains the text user id and no password keyword, so strings without
        /// a user id are left untouched. The completed string is written back into the same array
        /// slot, so ParseArgs later parses the argument with the password included.
        /// </summary>
        private static void GetSqlPassword(string[] args)
        {
            var icsArg = args.FirstOrDefault(arg =>
                arg.ToLower().Contains("/ics=") ||
                arg.ToLower().Contains("/inputcfgmgrconnectionstring="));

            // IndexOf gives -1 when nothing matched, but the null check below returns before the
            // index is used.
            var index = Array.IndexOf(args, icsArg);
            if (string.IsNullOrEmpty(icsArg) || !icsArg.ToLower().Contains("user id") ||
                icsArg.ToLower().Contains("password"))
            {
                return;
            }

            Console.Write("Enter Ics SQL authentication password: ");
            var password = MaskPassword();
            // An empty entry is reported as an error instead of producing a connection string with
            // a blank password.
            if (password.Length > 0)
            {
                icsArg = AppendPasswordToConnectionArgument(icsArg, password.ToUnsecureString());
                args[index] = icsArg;
            }
            else
            {
                const string errorMessage = "Password is required.";
                ErrorLog.ThrowArgumentExceptionMessage(errorMessage, "DC-GSP02");
            }
        }

        //ocs = Output Connection String Database.
        private static void GetOcsSqlPassword(string[] args)
        {
            // Same flow as GetSqlPassword, applied to the output connection string argument and
            // reported under its own error code.
            var ocsArg = args.FirstOrDefault(arg =>
                arg.ToLower().Contains("/ocs=") ||
                arg.ToLower().Contains("/outputconnectionstring="));

            var index = Array.IndexOf(args, ocsArg);
            if (string.IsNullOrEmpty(ocsArg) || !ocsArg.ToLower().Contains("user id") ||
                ocsArg.ToLower().Contains("password"))
            {
                return;
            }

            Console.Write($"Enter Ocs SQL authentication password: ");
            var password = MaskPassword();
            if (password.Length > 0)
            {
                ocsArg = AppendPasswordToConnectionArgument(ocsArg, password.ToUnsecureString());
                args[index] = ocsArg;
            }
            else
            {
                const string errorMessage = "Password is required.";
                ErrorLog.ThrowArgumentExceptionMessage(errorMessage, "DC-GOSP02");
            }
        }

        /// <summary>
        /// Validates every parsed option in turn; each validator also stores its result in the
        /// static state that the later processing steps read.
        /// </summary>
        private static void ValidateOptions()
        {
            foreach (var key in _commandLineOptions.Keys)
            {
                CommandLineOptions(key);
            }
        }

        /// <summary>
        /// Maps an options key to CliLongParameter by a case-insensitive enum parse and runs that
        /// option's validator. Help and Usage print the usage text and end the process through
        /// IfWaitMsgAndExit, so options reached after them are not validated. Verbose raises the
        /// log level to Debug; this works because ConfigureLogging has already applied the
        /// configured level before validation starts.
        /// </summary>
        private static void CommandLineOptions(string key)
        {
            // A key that does not parse is reported together with the value that was given for it.
            if (!Enum.TryParse(key, true, out CliLongParameter cliParameterEnum))
            {
                var message = $"An invalid option ({key}) was supplied ({_commandLineOptions[key]})";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-CLOP01");
            }

            switch (cliParameterEnum)
            {
                case CliLongParameter.Help:
                    DisplayHelp();
                    break;
                case CliLongParameter.Usage:
                    DisplayHelp();
                    break;
                case CliLongParameter.InputFile:
                    ValidateInputFile(key);
                    break;
                case CliLongParameter.ExportFile:
                    ValidateExportFile(key);
                    break;
                case CliLongParameter.Verbose:
                    _verbose = true;
                    Log.LogLevel = LogLevelEnum.Debug;
                    break;
                case CliLongParameter.InputCfgMgrConnectionString:
                    ValidateInputCfgMgrConnectionString(key);
                    break;
                case CliLongParameter.Wait:
                    _wait = true;
                    break;
                case CliLongParameter.OutputConnectionString:
                    ValidateOutputConnectionString(key);
                    break;
                case CliLongParameter.Filter:
                    ValidateFilter(key);
                    break;
                case CliLongParameter.ProxyUrl:
                    ValidateProxyUrl(key);
                    break;
                case CliLongParameter.ProxyUser:
                    ValidateProxyUser(key);
                    break;
                case CliLongParameter.ProxyPwd:
                    ValidateProxyPwd(key);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Prints usage and then ends the process through IfWaitMsgAndExit, so it does not return
        /// to its caller.
        /// </summary>
        private static void DisplayHelp()
        {
            Usage();
            Console.WriteLine();
            Console.WriteLine(@"Display usage (this information)");
            IfWaitMsgAndExit();
        }

        /// <summary>
        /// Gathers every problem with the proxy password option into one message: a null value, a
        /// missing ProxyUrl and a missing ProxyUser each add a line, and a single report is made if
        /// any were found. The value is then copied character by character into a SecureString,
        /// which is made read-only once stored in Settings.
        /// </summary>
        private static void ValidateProxyPwd(string proxyPwdParameter)
        {
            var errorMessage = new StringBuilder($"In {CliLongParameter.ProxyPwd} parameter. ");
            var isInputValid = false;
            if (_commandLineOptions[proxyPwdParameter] == null)
            {
                errorMessage.Append($"Null  parameter specified. Missing a {CliLongParameter.ProxyPwd}. ");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (!_commandLineOptions.ContainsKey("ProxyUrl"))
            {
                errorMessage.Append($"Missing a {CliLongParameter.ProxyUrl} parameter. ");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (!_commandLineOptions.ContainsKey("ProxyUser"))
            {
                errorMessage.Append($"Missing a {CliLongParameter.ProxyUser} parameter.");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (isInputValid)
            {
                ErrorLog.ThrowArgumentExceptionMessage(errorMessage.ToString(), "DC-VPPW01",
                    CliLongParameter.ProxyPwd);
            }

            var proxyPwd = new SecureString();
            var pwd = _commandLineOptions[proxyPwdParameter];
            if (pwd != null)
            {
                foreach (var pwdChar in pwd)
                {
                    proxyPwd.AppendChar(pwdChar);
                }
            }

            Settings.ProxyUserPassword = proxyPwd;
            Settings.ProxyUserPassword.MakeReadOnly();
        }

        /// <summary>
        /// Same pattern as ValidateProxyPwd: an empty user name, a missing proxy URL and a missing
        /// proxy password are collected into one message before the user name is stored in
        /// Settings. A proxy user is therefore accepted only together with both other proxy
        /// options.
        /// </summary>
        private static void ValidateProxyUser(string proxyUserParameter)
        {
            var errorMessage = new StringBuilder($"In {CliLongParameter.ProxyUser} parameter. ");
            var isInputValid = false;
            if (string.IsNullOrEmpty(_commandLineOptions[proxyUserParameter]))
            {
                errorMessage.Append($"Null  parameter specified. Missing a {CliLongParameter.ProxyUser}. ");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (!_commandLineOptions.ContainsKey("ProxyUrl"))
            {
                errorMessage.Append($"Missing a {CliLongParameter.ProxyUrl} parameter. ");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (!_commandLineOptions.ContainsKey("ProxyPwd"))
            {
                errorMessage.Append($"Missing a {CliLongParameter.ProxyPwd} parameter.");
                errorMessage.AppendLine();
                isInputValid = true;
            }

            if (isInputValid)
            {
                ErrorLog.ThrowArgumentExceptionMessage(errorMessage.ToString(), "DC-VPUS01",
                    CliLongParameter.ProxyUser);
            }

            Settings.ProxyUserName = _commandLineOptions[proxyUserParameter];
        }

        /// <summary>
        /// Rejects a null or empty proxy URL and otherwise stores the text unchanged in Settings;
        /// it is not parsed as a URI here, and GetAppropriateApi hands it to WebProxy as is.
        /// </summary>
        private static void ValidateProxyUrl(string proxyUrlParameter)
        {
            if (string.IsNullOrEmpty(_commandLineOptions[proxyUrlParameter]))
            {
                var message =
                    $"In {CliLongParameter.ProxyUrl} parameter. Null  or empty parameter specified. Missing a {CliLongParameter.ProxyUrl} parameter.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VPUR01", CliLongParameter.ProxyUrl);
            }

            Settings.ProxyServer = _commandLineOptions[proxyUrlParameter];
        }

        /// <summary>
        /// Records the raw filter text and lets SetFilter choose the matching filter object.
        /// </summary>
        private static void ValidateFilter(string filterParameter)
        {
            Filter = _commandLineOptions[filterParameter];
            SetFilter(Filter);
        }

        /// <summary>
        /// Parses the output connection string, requires a non-blank string and database name, and
        /// checks rights before any warranty work starts. If the database exists and both warranty
        /// tables are present, each table must have the needed permissions. Missing tables are only
        /// logged at Info, not treated as an error. If the database does not exist, the login must
        /// be able to create databases. SQL failures are logged and rethrown as a plain Exception
        /// whose message names the parameter.
        /// </summary>
        private static void ValidateOutputConnectionString(string connectionStringParameter)
        {
            OutputConnectionStringBuilder =
                GetSqlConnectionStringBuilder(connectionStringParameter,
                    CliLongParameter.OutputConnectionString);

            ValidateInputConnectionStringForNullorEmpty(OutputConnectionStringBuilder,
                CliLongParameter.OutputConnectionString);

            var outputDatabaseName = OutputConnectionStringBuilder.InitialCatalog;
            const LogLevelEnum messageLevel = LogLevelEnum.Info;
            Log.Write(messageLevel, "DC-VOCS01", $"Retrieving permissions for database {outputDatabaseName}");

            try
            {
                using (var sqlSetup = new SqlDcwSetup(OutputConnectionStringBuilder))
                {
                    if (sqlSetup.DoesDatabaseExists(outputDatabaseName))
                    {
                        // Absent tables are only logged; SaveDcwWarranty later calls Deploy on the
                        // storage before saving.
                        if (!sqlSetup.CheckWarrantyTablesExist())
                        {
                            string message =
                                $"In {CliLongParameter.OutputConnectionString} parameter. Tables Torritix_Asset and Torritix_AssetEntitlements were not found in Database={outputDatabaseName}.";
                            Log.Write(messageLevel, "DC-VOCS02", message);
                        }
                        else
                        {
                            if (!sqlSetup.CheckWarrantyTablesPermissionsTorritixAssetExist())
                            {
                                string message =
                                    $"In {CliLongParameter.OutputConnectionString} parameter. Table Torritix_Asset permissions were not found in Database={outputDatabaseName}. Please provide correct permissions GRANT DELETE, INSERT, UPDATE, SELECT for table Torritix_Asset in database={outputDatabaseName} in {CliLongParameter.OutputConnectionString} parameter.";
                                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VOCS03",
                                    CliLongParameter.OutputConnectionString);
                            }

                            if (!sqlSetup.CheckWarrantyTablesPermissionTorritixAssetEntitlementsExist())
                            {
                                string message =
                                    $"In {CliLongParameter.OutputConnectionString} parameter. Table Torritix_AssetEntitlements permissions were not found in Database={outputDatabaseName}. Please provide correct permissions GRANT DELETE, INSERT, UPDATE, SELECT for table Torritix_AssetEntitlements in database={outputDatabaseName} in {CliLongParameter.OutputConnectionString} parameter.";
                                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VOCS04",
                                    CliLongParameter.OutputConnectionString);
                            }
                        }
                    }
                    else
                    {
                        // A database that does not exist yet is accepted as long as the login has
                        // the server right to create one.
                        if (!sqlSetup.CheckCreateDatabaseServerPermissionsExist())
                        {
                            string message =
                                $"In {CliLongParameter.OutputConnectionString} parameter. Validation check permissions failed. Add “Create any database” permissions to your login account for {CliLongParameter.OutputConnectionString} parameter.";
                            ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VOCS05",
                                CliLongParameter.OutputConnectionString);
                        }
                    }

                    // Restore the Catalog to be the output database for the Deployment.
                    OutputConnectionStringBuilder.InitialCatalog = outputDatabaseName;
                }
            }
            catch (SqlException ex)
            {
                string message =
                    $"In {CliLongParameter.OutputConnectionString} parameter. {ex.Message}";
                ErrorLog.SqlExceptionMessage(message, "DC-VOCS05", CliLongParameter.OutputConnectionString,
                    ex);
                // Rethrowing a plain Exception lets Main's setup catch print the message with the
                // parameter-name prefix.
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Parses and checks the configuration manager connection string and confirms that the two
        /// source views exist and can be read. It then loads service tags from them. Loading
        /// happens here, during option validation, so an unreachable or empty source stops the run
        /// before the API is contacted. The tags either start the list or are appended to tags
        /// already loaded from an input file; Concat keeps duplicates, so a tag present in both
        /// sources appears twice.
        /// </summary>
        private static void ValidateInputCfgMgrConnectionString(string inputCfgMgrConnectionStringParameter)
        {
            InputCfgMgrConnectionStringBuilder =
                GetSqlConnectionStringBuilder(inputCfgMgrConnectionStringParameter,
                    CliLongParameter.InputCfgMgrConnectionString);

            ValidateInputConnectionStringForNullorEmpty(InputCfgMgrConnectionStringBuilder,
                CliLongParameter.InputCfgMgrConnectionString);

            var configMgrDatabaseName = InputCfgMgrConnectionStringBuilder.InitialCatalog;
            const LogLevelEnum messageLevel = LogLevelEnum.Info;
            Log.Write(messageLevel, "DC-VICM01", $"Retrieving permissions for database {configMgrDatabaseName}");

            try
            {
                using (var sqlSetup = new SqlDcwSetup(InputCfgMgrConnectionStringBuilder))
                using (ISqlDcwStorage sqlDcwStorage = new SqlDcwStorage(sqlSetup))
                {
                    // Both checks run before any tags are read, so a wrong database or missing
                    // SELECT rights yield a specific message instead of a query failure.
                    if (!sqlDcwStorage.CheckConfigurationManagerTablesExist())
                    {
                        string message =
                            $"In {CliLongParameter.InputCfgMgrConnectionString} parameter. Configuration Manager Views v_GS_COMPUTER_SYSTEM and v_GS_SYSTEM_ENCLOSURE do not exist. Check that you are using the Configuration Manager database for input.";
                        ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VICM02",
                            CliLongParameter.InputCfgMgrConnectionString);
                    }

                    if (!sqlDcwStorage.CheckConfigurationManagerPermissionsExist())
                    {
                        string message =
                            $"In {CliLongParameter.InputCfgMgrConnectionString} parameter. Configuration Manager permissions failed. Add “Select” permissions to view v_GS_COMPUTER_SYSTEM and v_GS_SYSTEM_ENCLOSURE for your login account for {CliLongParameter.InputCfgMgrConnectionString} parameter.";
                        ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VICM03",
                            CliLongParameter.InputCfgMgrConnectionString);
                    }

                    // Restore the Catalog to be the Config Manager Database for the Deployment.
                    InputCfgMgrConnectionStringBuilder.InitialCatalog = configMgrDatabaseName;
                    if (InputServiceTags == null)
                    {
                        InputServiceTags = GetServiceTagsFromConfigurationManager().ToList();
                    }
                    else
                    {
                        List<string> cfgMgrServiceTags = GetServiceTagsFromConfigurationManager().ToList();
                        InputServiceTags = InputServiceTags.Concat(cfgMgrServiceTags).ToList();
                    }
                }
            }
            catch (SqlException ex)
            {
                string message =
                    $"In {CliLongParameter.InputCfgMgrConnectionString} parameter. {ex.Message}";
                ErrorLog.SqlExceptionMessage(message, "DC-VICM04",
                    CliLongParameter.InputCfgMgrConnectionString,
                    ex);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Requires a non-blank connection string and then a non-blank database name; a null
        /// builder counts as blank through the null-conditional access.
        /// </summary>
        private static void ValidateInputConnectionStringForNullorEmpty(
            SqlConnectionStringBuilder sqlConnectionStringBuilder, Enum cliParameterType)
        {
            if (string.IsNullOrWhiteSpace(sqlConnectionStringBuilder?.ConnectionString))
            {
                string message =
                    $"In {cliParameterType} parameter. {cliParameterType} parameter is null or empty.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VCSF01", cliParameterType);
            }

            ValidateInputConnectionStringForNullorEmptyInitialCatalog(sqlConnectionStringBuilder, cliParameterType);
        }

        /// <summary>
        /// Demands an explicit Database keyword, since the validators and the save step all use
        /// InitialCatalog as the target database name.
        /// </summary>
        private static void ValidateInputConnectionStringForNullorEmptyInitialCatalog(
            SqlConnectionStringBuilder sqlConnectionStringBuilder,
            Enum cliParameterType)
        {
            if (string.IsNullOrWhiteSpace(sqlConnectionStringBuilder?.InitialCatalog))
            {
                string message =
                    $"In {cliParameterType} parameter. A null or empty database was specified for Database keyword in {cliParameterType} parameter.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VCSN01", cliParameterType);
            }
        }

        /// <summary>
        /// Builds a SqlConnectionStringBuilder from the option text. The builder rejects unknown
        /// keywords or malformed pairs with ArgumentException, which is logged and replaced by one
        /// whose message names the parameter.
        /// </summary>
        private static SqlConnectionStringBuilder GetSqlConnectionStringBuilder(string connectionStringParameter,
            Enum cliParameterType)
        {
            try
            {
                return new SqlConnectionStringBuilder(_commandLineOptions[connectionStringParameter]);
            }
            catch (ArgumentException ex)
            {
                string errorMessageCli =
                    $"{ex.Message} In {cliParameterType} parameter.";

                const string logCode = "DC-GSCSB01";
                const LogLevelEnum logLevel = LogLevelEnum.Info;
                Log.Write(logLevel, logCode, $"Error: In {cliParameterType}");
                Log.Write(logLevel, ex, logCode);
                throw new ArgumentException(errorMessageCli);
            }
        }

        /// <summary>
        /// Requires the export file's folder to exist and its access control to be readable. It
        /// then uses the given path for the CSV and puts the error file in the same folder.
        /// Example: /E=C:\out\w.csv gives an export path of C:\out\w.csv and an error path of
        /// C:\out\WarrantyErrorOutput_ followed by the run's timestamp and .csv.
        /// </summary>
        private static void ValidateExportFile(string filePathParameter)
        {
            var directoryName = CheckIfFolderExist(filePathParameter);
            CheckFolderPermissions(filePathParameter, directoryName);
            _exportFilePath = _commandLineOptions[filePathParameter];

            _errorFilePath = $"{directoryName}\\{_errorFileName}";
        }

        /// <summary>
        /// Takes the directory part of the given path; a bare file name yields an empty string,
        /// which Directory.Exists reports as missing, so the option must include a folder.
        /// </summary>
        private static string CheckIfFolderExist(string filePathParameter)
        {
            var directoryName = Path.GetDirectoryName(_commandLineOptions[filePathParameter]);
            if (!Directory.Exists(directoryName))
            {
                var message = $"In {filePathParameter} parameter. Part of path does not exist in " +
                              _commandLineOptions[filePathParameter] + ".";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-CIFE01",
                    CliLongParameter.ExportFile);
            }

            return directoryName;
        }

        private static void CheckFolderPermissions(string filePathParameter, string directoryName)
        {
            try
            {
                // Reading the folder's access control raises UnauthorizedAccessException when the
                // current account lacks rights, which is the case handled below.
                var x = Directory.GetAccessControl(directoryName);
            }
            catch (UnauthorizedAccessException e)
            {
                var errorMessage = $"{e.Message} In {filePathParameter} parameter. For path " +
                                   _commandLineOptions[filePathParameter] + ".";

                const string logCode = "DC-CFPE01";
                const LogLevelEnum logLevel = LogLevelEnum.Info;
                Log.Write(logLevel, logCode, "Error: In " + filePathParameter);
                Log.Write(logLevel, logCode, errorMessage);
                Log.Write(logLevel, e, logCode);
                // Rethrown with the parameter and the path in the message, so Main shows which
                // option failed.
                throw new UnauthorizedAccessException(errorMessage);
            }
            catch (PlatformNotSupportedException)
            {
                // Mono keeps no Windows ACLs, so there is nothing to probe there.
            }
        }

        /// <summary>
        /// Requires the input file to exist, records its path for the CSV reader, and loads its
        /// service tags right away. The tags either start the list or are appended after any tags
        /// already loaded from the configuration manager database, keeping duplicates across the
        /// two sources.
        /// </summary>
        private static void ValidateInputFile(string inputFileParameter)
        {
            if (!File.Exists(_commandLineOptions[inputFileParameter]))
            {
                string message =
                    $"In {inputFileParameter} parameter. File was not found at {_commandLineOptions[inputFileParameter]}.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-VIFI01",
                    CliLongParameter.InputFile);
            }

            _inputFilePath = _commandLineOptions[inputFileParameter];
            if (InputServiceTags == null)
            {
                InputServiceTags = GetServiceTagsFromFile().ToList();
            }
            else
                //combining both
            {
                List<string> inputfileTags = GetServiceTagsFromFile().ToList();
                InputServiceTags = InputServiceTags.Concat(inputfileTags).ToList();
            }
        }

        /// <summary>
        /// Parses the filter name case-insensitively, so activewarranty and ActiveWarranty both
        /// select the active-warranty filter, and replaces DcwAssetFilter with a new filter
        /// instance for that choice.
        /// </summary>
        private static void SetFilter(string filter)
        {
            if (!Enum.TryParse(filter, true, out DcwFilter filterEnum))
            {
                var message =
                    "In Filter parameter. An invalid filter option " + filter +
                    " was supplied. Select one of the valid filter parameters: AnyWarranty, ActiveWarranty, ExpiredWarranty, WarrantyExpiringIn30Days.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL01",
                    CliLongParameter.Filter);
            }

            switch (filterEnum)
            {
                case DcwFilter.AnyWarranty:
                    DcwAssetFilter = GetAnyWarrantyFilter();
                    break;
                case DcwFilter.ActiveWarranty:
                    DcwAssetFilter = GetActiveWarrantyFilter();
                    break;
                case DcwFilter.ExpiredWarranty:
                    DcwAssetFilter = GetExpiredWarrantyFilter();
                    break;
                case DcwFilter.WarrantyExpiringIn30Days:
                    DcwAssetFilter = GetWarrantyExpiringInThirtyDaysFilter();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Matches each raw argument against the defined parameters and stores its value under the
        /// parameter's long name in the shared options dictionary. Before matching, the argument
        /// count must be at least one less than the number of required parameters, and no more than
        /// the number of defined parameters. For example, with two required parameters a single
        /// argument passes the lower bound. A second argument that maps to an already stored long
        /// name is reported as a duplicate; one that matches no parameter is reported as invalid.
        /// </summary>
        private static void ParseArgs(string[] args)
        {
            var requiredCliParameters =
                CliParameterHelperString.CommandLineParameters.Count(param => param.Required);
            var oneCliParameterRequiredMet = false;

            var argCount = args.Length;

            // check if fewer than the minimum number of required arguments were supplied or if too many arguments were supplied
            if (argCount < (requiredCliParameters - 1))
            {
                const string message = "Too few command line arguments supplied";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL01");
            }

            // More arguments than defined parameters must include a repeated or unknown option, so
            // such a list is rejected before any matching.
            if (argCount > CliParameterHelperString.CommandLineParameters.Count)
            {
                const string message = "Too many command line arguments supplied";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL2");
            }

            foreach (var arg in args)
            {
                var foundLongFormParameter = false;
                // The first parameter whose TryParse accepts the argument wins, and the parsed
                // value is then read from that parameter object.
                foreach (var cliArg in CliParameterHelperString.CommandLineParameters)
                {
                    if (!cliArg.TryParse(arg))
                    {
                        continue;
                    }

                    if (!_commandLineOptions.Keys.Contains(cliArg.LongName))
                    {
                        _commandLineOptions[cliArg.LongName] = cliArg.Value;
                        if (cliArg.Required)
                        {
                            // Counts down the required parameters still missing and notes that at
                            // least one was matched, which the check at the end of the method
                            // relies on.
                            requiredCliParameters--;
                            oneCliParameterRequiredMet = true;
                        }

                        foundLongFormParameter = true;
                        break;
                    }

                    var message = "A duplicate command line option (" + arg + ") was supplied";
                    ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL4");
                    break;
                }

                if (!foundLongFormParameter)
                {
                    // Scans the whole argument list for a wait switch, so this error path still
                    // pauses for Enter when the user asked to wait.
                    if (args.Contains("/W") || args.Contains("/w") || args.Contains("/Wait"))
                    {
                        _wait = true;
                    }

                    var message = "An invalid command line option (" + arg + ") was supplied";
                    ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL5");
                }
            }

            // Help and Usage need no other options, so the required-option check is skipped. The
            // wait flag is set here because DisplayHelp may end the process before the Wait option
            // itself is validated.
            if (_commandLineOptions.ContainsKey("Help") || _commandLineOptions.ContainsKey("Usage"))
            {
                if (_commandLineOptions.ContainsKey("Wait"))
                {
                    _wait = true;
                }

                return;
            }

            // Rejects a command line in which no required option was matched.
            if ((requiredCliParameters < 0 && requiredCliParameters > 1) || !oneCliParameterRequiredMet)
            {
                const string message = "At least one required command line option was not specified";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-SFIL6");
            }
        }

        /// <summary>
        /// Prints the synopsis and one entry per defined parameter. Each entry starts with the
        /// delimiter and short name, padded with spaces to a five-character column. Descriptions
        /// that would push the line past 350 characters are split on spaces and wrapped onto
        /// continuation lines indented by five spaces. For example, /I takes two characters and is
        /// followed by three spaces before its description.
        /// </summary>
        public static void Usage()
        {
            const int indentWidth = 5;
            const int maxLineWidth = 350;
            const string wordSeparator = " ";

            var indentString = new string(' ', indentWidth);

            var sb = new StringBuilder();

            sb.Append(Environment.NewLine);
            sb.Append(
                "BeltaRix-CLI.exe (/I=<filename> | /Ics=<string>) [/E=<filename>] [/Ocs=<string>] [/F=<string>] [/Ps=<string>] [/Pu=<string>] [/Pd=<string>] [/V] [/W] [/H] [/U]");

            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);

            foreach (var cliParameter in CliParameterHelperString.CommandLineParameters)
            {
                var parameterBuffer = new StringBuilder();
                parameterBuffer.Append(cliParameter.Delimiter);
                parameterBuffer.Append(cliParameter.ShortName);
                parameterBuffer.Append(new string(' ', indentWidth - parameterBuffer.Length));

                if (parameterBuffer.Length + cliParameter.Description.Length > maxLineWidth)
                {
                    var words = cliParameter.Description.Split(new[] {wordSeparator}, StringSplitOptions.None);
                    var index = 0;

                    foreach (var word in words)
                    {
                        // A word stays on the current line only while the line plus the word and
                        // one separator stays under the limit; otherwise the line is flushed and
                        // the word starts a new indented line.
                        if (parameterBuffer.Length + word.Length + wordSeparator.Length < maxLineWidth)
                        {
                            // The counter only marks that the first word has been placed, so no
                            // separator precedes it; later words get one space before them, while
                            // a wrapped word follows the indent directly.
                            if (index > 0)
                            {
                                parameterBuffer.Append(wordSeparator);
                            }
                            else
                            {
                                index++;
                            }

                            parameterBuffer.Append(word);
                        }
                        else
                        {
                            sb.Append(parameterBuffer);
                            sb.Append(Environment.NewLine);
                            parameterBuffer.Clear();
                            parameterBuffer.Append(indentString);
                            parameterBuffer.Append(word);
                        }
                    }

                    // Flushes whatever remains of the last wrapped line.
                    sb.Append(parameterBuffer);
                    sb.Append(Environment.NewLine);
                }
                else
                {
                    parameterBuffer.Append(cliParameter.Description);
                    sb.Append(parameterBuffer);
                    sb.Append(Environment.NewLine);
                }

                // A blank line separates consecutive parameter entries.
                sb.Append(Environment.NewLine);
            }

            Console.WriteLine(sb.ToString());
        }

        #endregion commandline parameter

        #region do command line

        /// <summary>
        /// Loads tags from the input CSV and reports an empty result as an error, then logs and
        /// prints the count of distinct tags found.
        /// </summary>
        private static IEnumerable<string> GetServiceTagsFromFile()
        {
            List<string> serviceTags = ConvertCsvFileToServiceTagList();
            if (!serviceTags.Any())
            {
                string message =
                    $"In {CliLongParameter.InputFile} parameter. No torritix service tags found in {_inputFilePath}.";
                ErrorLog.ThrowArgumentExceptionMessage(message, "DC-GSTF01",
                    CliLongParameter.InputFile);
            }

            Log.Write(LogLevelEnum.Info, "DC-GSTF02", "Number of service tags found in {0} {1}", _inputFilePath,
                serviceTags.Count.ToString());
            Console.WriteLine(@"Number of service tags found in input file: {0}", serviceTags.Count);

            return serviceTags;
        }

        /// <summary>
        /// Configures a comma-delimited reader that treats quotes as ordinary characters and trims
        /// whitespace around each field, then hands it to ParseCsvFileToServiceTagList; the using
        /// block closes the file afterwards.
        /// </summary>
        private static List<string> ConvertCsvFileToServiceTagList()
        {
            List<string> serviceTags = new List<string>();
            using (var parser = new TextFieldParser(_inputFilePath))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = false;

                // Ignores space between delimiters
                parser.TrimWhiteSpace = true;
                serviceTags = ParseCsvFileToServiceTagList(serviceTags, parser);
            }

            return serviceTags;
        }

        /// <summary>
        /// Reads every row and keeps each non-blank field from any column as a tag, with double
        /// quotes and all inner spaces removed, then drops repeats. Example: a row A1,"B 2" and a
        /// row A1 yield A1 and B2 once each. A malformed line is logged and rethrown as an
        /// Exception naming the input file.
        /// </summary>
        private static List<string> ParseCsvFileToServiceTagList(List<string> serviceTags, TextFieldParser parser)
        {
            try
            {
                while (!parser.EndOfData)
                {
                    //Process row 
                    string[] fields = parser.ReadFields();
                    if (fields == null)
                    {
                        continue;
                    }

                    serviceTags.AddRange(fields.Where(lineServiceTag => !string.IsNullOrWhiteSpace(lineServiceTag))
                        .Select(lineServiceTag => lineServiceTag.Replace("\"", "").Replace(" ", "")));
                }

                //Get unique service tags from file
                return serviceTags = serviceTags.Distinct().ToList();
            }
            catch (MalformedLineException ex)
            {
                const string logCode = "DC-PCFTS01";
                Log.Write(LogLevelEnum.Info, logCode, "Error retrieving warranty data from input file");
                Log.Write(LogLevelEnum.Info, ex, logCode);
                throw new Exception("Retrieving warranty data from input file " + _inputFilePath  + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Queries service tags through the storage layer using the input connection builder and
        /// throws when none are found. It logs and prints the count; both callers copy the result
        /// into a list straight away.
        /// </summary>
        private static IEnumerable<string> GetServiceTagsFromConfigurationManager()
        {
            var configMgrDatabaseName = InputCfgMgrConnectionStringBuilder.InitialCatalog;
            const LogLevelEnum messageLevel = LogLevelEnum.Info;
            const string logCode = "DC-GSTF01";
            Log.Write(messageLevel, logCode, $"Retrieving tags from configuration manager database {configMgrDatabaseName}");

            using (var sqlSetup = new SqlDcwSetup(InputCfgMgrConnectionStringBuilder))
            using (ISqlDcwStorage sqlDcwStorage = new SqlDcwStorage(sqlSetup))
            {
                IEnumerable<string> serviceTags = sqlDcwStorage.GetConfigurationManagerServiceTags();
                // Restore the Catalog to be the Config Manager Database.
                InputCfgMgrConnectionStringBuilder.InitialCatalog = configMgrDatabaseName;
                if (!serviceTags.Any())
                {
                    throw new Exception("No servicetags found check configuration manager");
                }

                Log.Write(messageLevel, "DC-GSTF02", "Number of serviceTags found in configuration manager: {0}",
                    serviceTags.Count().ToString());
                Console.WriteLine(@"Number of serviceTags found in configuration manager: {0}", serviceTags.Count());

                return serviceTags;
            }
        }

        /// <summary>
        /// Creates the API client, requests warranty data for every loaded service tag, and
        /// replaces the warranty's asset list with the assets the chosen filter keeps. The count
        /// before and after filtering is logged, so the filter's effect can be seen. Any failure is
        /// logged with up to two levels of inner exception messages, then replaced by an exception
        /// whose only message points at the log file.
        /// </summary>
        private static DcwWarranty DoWarrantyRetrieval()
        {
            try
            {
                _dcwApi = GetAppropriateApi();

                // Warranty data based on the service tags in the input file (/I) or Configuration Manager table (/Ics)
                DcwWarranty dcwWarranty = _dcwApi.GetWarranty(InputServiceTags);

                // Filter the warranty assets down by the passed Filter parameter
                List<DcwAsset> filteredAssets = DcwAssetFilter.Filter(dcwWarranty.Assets);
                const LogLevelEnum logLevel = LogLevelEnum.Info;
                Log.Write(logLevel, "DC-DWRE02", "Using Warranty filter {0}", DcwAssetFilter.GetType().Name);
                Log.Write(logLevel, "DC-DWRE02", "Number of assets retrieved: {0}", dcwWarranty.Assets.Count.ToString());
                // Assigned after the unfiltered count has been logged, since that log line reads
                // the original list.
                dcwWarranty.Assets = filteredAssets;

                Log.Write(logLevel, "DC-DWRE03", "Number of assets after applying filter: {0} {1}",
                    DcwAssetFilter.GetType().Name, dcwWarranty.Assets.Count.ToString());
                Console.WriteLine(@"Number of assets after applying filter: {0}", dcwWarranty.Assets.Count);
                return dcwWarranty;
            }
            catch (Exception ex)
            {
                const string logCode = "DC-DWRE04";
                const LogLevelEnum logLevel = LogLevelEnum.Info;
                Log.Write(logLevel, logCode, "Error retrieving warranty data");
                Log.Write(logLevel, ex, logCode);
                if (ex.InnerException != null)
                {
                    Log.Write(logLevel, "DC-DWRE05", ex.InnerException.Message);
                    if (ex.InnerException.InnerException != null)
                    {
                        Log.Write(logLevel, "DC-DWRE06", ex.InnerException.InnerException.Message);
                    }
                }

                // The console therefore shows only the log-file hint, while the details stay in
                // the log.
                throw new Exception(_checkLogFileMsg);
            }
        }

        private static DcwAssetFilter GetAnyWarrantyFilter()
        {
            return new AllWarrantyFilter();
        }

        private static DcwAssetFilter GetActiveWarrantyFilter()
        {
            return new ActiveWarrantyFilter();
        }

        private static DcwAssetFilter GetExpiredWarrantyFilter()
        {
            return new ExpiredWarrantyFilter();
        }

        private static DcwAssetFilter GetWarrantyExpiringInThirtyDaysFilter()
        {
            return new WarrantyExpiringInThirtyDaysFilter();
        }

        /// <summary>
        /// Sets the warranty service base address and chooses among three API setups. A proxy URL
        /// with no user and no password gets a proxy that bypasses local addresses and uses the
        /// current security context's default credentials. A proxy URL with a user and a non-empty
        /// password gets a proxy that does not bypass local addresses and a NetworkCredential built
        /// from that user and SecureString. Any other combination, such as a proxy user with no
        /// password, uses the API without an explicit proxy.
        /// </summary>
        private static DcwApi GetAppropriateApi()
        {
            WarrantyClient.BaseAddress = ProgramConfigData.WarrantyApiBaseAddress;
            if (!string.IsNullOrEmpty(Settings.ProxyServer) && string.IsNullOrEmpty(Settings.ProxyUserName) &&
                Settings.ProxyUserPassword == null)
            {
                return DcwApi.CreateProductionApi(_errorFilePath, _requestRetryDelay,
                    new WebProxy(Settings.ProxyServer, true, null, Settings.ProxyUserCredentials),
                    CredentialCache.DefaultCredentials);
            }

            if (!string.IsNullOrEmpty(Settings.ProxyServer) && !string.IsNullOrEmpty(Settings.ProxyUserName) &&
                Settings.ProxyUserPassword != null &&
                Settings.ProxyUserPassword.Length != 0)
            {
                return DcwApi.CreateProductionApi(_errorFilePath, _requestRetryDelay,
                    new WebProxy(Settings.ProxyServer, false, null, Settings.ProxyUserCredentials),
                    new NetworkCredential(Settings.ProxyUserName, Settings.ProxyUserPassword));
            }

            return DcwApi.CreateProductionApi(_errorFilePath, _requestRetryDelay);
        }

        /// <summary>
        /// Applies logging settings from program configuration, turns on queued logging and builds
        /// the log-file hint used in error messages, then writes start-up entries. Any failure is
        /// swallowed so the tool still runs when logging cannot be set up; in that case the hint
        /// may stay null.
        /// </summary>
        private static void ConfigureLogging(bool enableLogHeader = true)
        {
            try
            {
                Log.LogHeaderEnabled = enableLogHeader;
                Log.LogFileName = ProgramConfigData.LogFileName;
                Log.LogFileSize = ProgramConfigData.LogFileSize;
                Log.LogLevel = ProgramConfigData.LogLevel;
                Log.LogLocation = ProgramConfigData.LogLocation;
                Log.ProductName = ProgramConfigData.ProductName;
                Log.ProductVersion = ProgramConfigData.ProductVersion;

                // thread-safe logging where text based logs are written in one thread with minimal overhead or delay
                Log.UseLogQueueing = true;
                _checkLogFileMsg =
                    "Check log file for more information: " + Log.LogLocation + "\\" + Log.LogFileName + ".";

                const LogLevelEnum messageLevel = LogLevelEnum.Info;
                // Written with an empty log code as a plain timestamp line that marks the start of
                // this run.
                Log.Write(messageLevel, string.Empty, $"Date: {DateTime.Now:yyyyMMddhhmmss}");
                Log.Write(messageLevel, "WARRCLI-M01", "*** BeltaRix-CLI Starting ***");
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Runs setup and processing in two separate try blocks, so a setup error prints usage
        /// along with the message while a processing error prints only the message. The SQL
        /// password prompts must come before ParseArgs because they rewrite the raw arguments. The
        /// proxy prompt must come after ParseArgs because it reads the parsed options.
        /// </summary>
        private static void Main(string[] args)
        {
            var abort = false;
            ExitCode = 0;

            try
            {
                ConfigureLogging();
                GetSqlPassword(args);
                GetOcsSqlPassword(args);
                ParseArgs(args);
                GetProxyPassword();
                ValidateOptions();
            }
            catch (Exception ex)
            {
                Usage();
                Console.WriteLine();
                Console.WriteLine(@"Error: {0}", ex.Message);
                // Setup may have failed before the Wait option was validated, so its presence in
                // the parsed options is checked directly.
                if (_commandLineOptions != null && _commandLineOptions.ContainsKey("Wait"))
                {
                    _wait = true;
                }

                abort = true;
                ExitCode = 1;
            }

            if (!abort)
            {
                try
                {
                    // The spinner runs while the parameters are printed and the warranty work
                    // runs, and the using block disposes it before any processing error is
                    // printed.
                    using (var wait = new CliProgressSpinner(200))
                    {
                        wait.Start();
                        ConsoleParametersUsage();

                        // do warranty data retrieval
                        PerformWarrantyAndSaveOutput();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine();
                    Console.WriteLine(@"Error: {0}", ex.Message);
                    ExitCode = 1;
                }
            }

            // Always reached, so the process ends through Environment.Exit with the exit code
            // chosen above.
            IfWaitMsgAndExit();
        }

        /// <summary>
        /// Waits for Enter when requested, then terminates the process with ExitCode; no code after
        /// a call to this method runs.
        /// </summary>
        private static void IfWaitMsgAndExit()
        {
            if (_wait)
            {
                Console.WriteLine(@"Press 'Enter' to continue");
                Console.Read();
            }

            Environment.Exit(ExitCode);
        }

        /// <summary>
        /// Retrieves and filters warranties, always writes the CSV, and saves to the output
        /// database only when an output connection string was configured. Start, end and elapsed
        /// time are logged and printed; the elapsed time is shown as hours, minutes and seconds, so
        /// a run of two minutes fifteen seconds shows 00:02:15.
        /// </summary>
        private static void PerformWarrantyAndSaveOutput()
        {
            var wtStartTime = DateTime.Now;
            // do warranty data retrieval
            DcwWarranty dcwWarranty = DoWarrantyRetrieval();

            // export warranty data to CSV file
            ExportDcwWarranty(dcwWarranty);

            // save to database, if configured
            if (!string.IsNullOrWhiteSpace(OutputConnectionStringBuilder?.ConnectionString))
            {
                SaveDcwWarranty(dcwWarranty);
            }

            var wtEndTime = DateTime.Now;
            var wtExecutionTime = wtEndTime - wtStartTime;

            const string code = "DC-PWAS01";
            const LogLevelEnum messageLevel = LogLevelEnum.Info;
            Log.Write(messageLevel, code, "Start Time: {0}, End Time: {1}, Total time: {2}", wtStartTime, wtEndTime, wtExecutionTime.ToString(@"hh\:mm\:ss"));
            Console.WriteLine(@"Start Time: {0}, End Time: {1}, Total time: {2}", wtStartTime, wtEndTime, wtExecutionTime.ToString(@"hh\:mm\:ss"));
            Console.WriteLine();
        }

        /// <summary>
        /// In verbose mode only, prints the effective input sources, filter, output database and
        /// wait flag before processing starts.
        /// </summary>
        private static void ConsoleParametersUsage()
        {
            if (_verbose)
            {
                Console.WriteLine();
                if (!string.IsNullOrEmpty(_inputFilePath))
                {
                    Console.WriteLine(@"Path of input file {0}", _inputFilePath);
                }

                if (!string.IsNullOrEmpty(InputCfgMgrConnectionStringBuilder?.ConnectionString))
                {
                    Console.WriteLine(@"Configuration manager database {0}",
                        InputCfgMgrConnectionStringBuilder.InitialCatalog);
                }

                Console.WriteLine(@"Filter currently being used {0}", Filter);

                if (!string.IsNullOrEmpty(OutputConnectionStringBuilder?.ConnectionString))
                {
                    Console.WriteLine(@"Warranty database {0}", OutputConnectionStringBuilder.InitialCatalog);
                }

                Console.WriteLine(@"Wait option (/w) {0}", _wait);
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Writes the filtered warranties to the export path through the API client created during
        /// retrieval, so it must run after DoWarrantyRetrieval.
        /// </summary>
        private static void ExportDcwWarranty(DcwWarranty dcwWarranty)
        {
            if (dcwWarranty == null)
            {
                throw new ArgumentNullException(nameof(dcwWarranty));
            }

            const string logCode = "DC-EDWA01";
            const LogLevelEnum messageLevel = LogLevelEnum.Info;
            Log.Write(messageLevel, logCode, "Exporting CSV file:  " + _exportFilePath);
            Console.WriteLine(@"Exporting CSV file " + _exportFilePath);
            _dcwApi.ExportWarrantyCsv(dcwWarranty, _exportFilePath);
        }

        /// <summary>
        /// Opens the output database, calls Deploy on the storage before saving the filtered
        /// warranties, then logs and prints how many assets were saved.
        /// </summary>
        private static void SaveDcwWarranty(DcwWarranty dcwWarranty)
        {
            string databaseName = OutputConnectionStringBuilder.InitialCatalog;
            using (var sqlSetup = new SqlDcwSetup(OutputConnectionStringBuilder))
            using (ISqlDcwStorage sqlDcwStorage = new SqlDcwStorage(sqlSetup))
            {
                sqlDcwStorage.Deploy();
                sqlDcwStorage.SaveDcwWarranty(dcwWarranty);
                const string logCode = "DC-SDWA01";
                const LogLevelEnum messageLevel = LogLevelEnum.Info;
                Log.Write(messageLevel, logCode,
                    $"Number of Assets saved to database {databaseName}: {dcwWarranty.Assets.Count}");
                Console.WriteLine($"Number of Assets saved to database {databaseName}: {dcwWarranty.Assets.Count}");
            }
        }
        #endregion do command line

    }
}
