/*
 * Stores credentials, KVM settings and named global settings, either in SQL Server or in a local
 * SQL CE file, and picks the provider from the application mode each time a connection is opened.
 * Every public operation opens its own connection through OpenConnection and disposes it when
 * done. On first use OpenConnection builds the CE file from an embedded script, and it can retry a
 * failed open. SQL runs with parameters through the shared CreateCommand helpers. Most public
 * methods catch failures, log them through WriteLog and answer false, null or defaults.
 * GetKACESettings lets its failures reach the caller. It also finds and launches an external
 * remote-console executable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Settings.KVM;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// The product database: tasks and their per-client results, system information, report
    /// content and settings. The connection string is ProgramConfigData.DBConnString; in the
    /// "DCIS" application mode it names a SQL Server database (SqlClient), otherwise a SQL CE file,
    /// which is created with its tables when it does not exist yet.
    /// </summary>
    public partial class Storage : IStorage
    {
        #region Constants

        /// <summary>
        /// Separates the names in TaskResults.ResultUnavailableAttributes.
        /// </summary>
        public const string UNSUPPORTED_ATTRIBUTE_DELIMITER = ", ";

        /// <summary>
        /// Name of the schema script embedded in this assembly; it must match the resource's
        /// manifest name exactly, or GetManifestResourceStream finds nothing and table creation
        /// fails.
        /// </summary>
        private const string SCHEMA_RESOURCE = "Torritix.Command.vProOutOfBand.Data.Storage.Schema.sql";
        /// <summary>
        /// A schema line splits statements only when its trimmed text is exactly this. The
        /// comparison is case-sensitive, so a lowercase "go" stays inside the statement.
        /// </summary>
        private const string SCHEMA_STATEMENT_SEPARATOR = "GO";
        /// <summary>
        /// With retries enabled, a failed open is tried at most this many times in all. With the
        /// wait below, that means at most two pauses, about two seconds, before the last error is
        /// rethrown.
        /// </summary>
        private const int RETRY_ATTEMPTS = 3;
        private const int RETRY_WAIT_MILLISECONDS = 1000;

        private const string MESH_COMMANDER_EXECUTABLE = "MeshCommander.exe";
        /// <summary>
        /// Read with an empty value name, so the path is taken from the key's unnamed value. The
        /// 32-bit folder is checked before the plain one only after this registry entry.
        /// </summary>
        private const string MESH_COMMANDER_APP_PATH_KEY = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + MESH_COMMANDER_EXECUTABLE;
        private static readonly string[] MESH_COMMANDER_FOLDERS = { @"%ProgramFiles(x86)%\Open Source\MeshCommander", @"%ProgramFiles%\Open Source\MeshCommander" };

        // SQL Server errors that mean the login reached the server but may not use the database.
        private static readonly int[] SQL_PERMISSION_ERRORS = { 229, 230, 262, 916, 4060 };

        /// <summary>
        /// SettingName indexes this array by a KACESettingsName member's integer value. The order
        /// here must therefore follow the enum's numeric order, and each entry is the setting_name
        /// stored in the table.
        /// </summary>
        private static readonly string[] KACE_SETTING_NAMES = { "KaceServerName", "KaceUserName", "KacePassword" };

        /// <summary>
        /// Probe query used only to prove that the database can be read; its count is discarded.
        /// </summary>
        private const string SQL_COUNT_TASKS = "SELECT COUNT(*) FROM Torritix_OOBTasks";
        /// <summary>
        /// Returns the last identity produced on this connection in any table, so it must run on
        /// the same connection and transaction right after the insert.
        /// </summary>
        private const string SQL_LAST_IDENTITY = "SELECT @@IDENTITY";
        private const string SQL_SELECT_CONNECTION = "SELECT Username, Password, WinUsername, WinPassword FROM Torritix_OOBConnections";
        private const string SQL_DELETE_CONNECTIONS = "DELETE FROM Torritix_OOBConnections";
        private const string SQL_INSERT_CONNECTION = "INSERT INTO Torritix_OOBConnections (Username, Password, WinUsername, WinPassword) VALUES (@Username, @Password, @WinUsername, @WinPassword)";
        private const string SQL_SELECT_KVM_SETTINGS = "SELECT user_consent_timeout, session_timeout, Vnc_license_key FROM Torritix_OOBKvmSettings";
        /// <summary>
        /// Has no WHERE clause, so it updates every row; the KVM table is treated as a single-row
        /// table, and zero rows affected is what triggers the insert.
        /// </summary>
        private const string SQL_UPDATE_KVM_SETTINGS = "UPDATE Torritix_OOBKvmSettings SET user_consent_timeout = @UserConsentTimeout, session_timeout = @SessionTimeout, Vnc_license_key = @VncLicenseKey";
        private const string SQL_INSERT_KVM_SETTINGS = "INSERT INTO Torritix_OOBKvmSettings (default_video_screen, user_consent, user_consent_timeout, session_timeout, Vnc_license_key) VALUES (@DefaultVideoScreen, @UserConsent, @UserConsentTimeout, @SessionTimeout, @VncLicenseKey)";
        private const string SQL_SELECT_SETTING = "SELECT setting_value FROM Torritix_OOBGlobalSettings WHERE setting_name = @Name";
        /// <summary>
        /// Paired with SQL_INSERT_SETTING to form an update-or-insert keyed by setting_name.
        /// </summary>
        private const string SQL_UPDATE_SETTING = "UPDATE Torritix_OOBGlobalSettings SET setting_value = @Value WHERE setting_name = @Name";
        private const string SQL_INSERT_SETTING = "INSERT INTO Torritix_OOBGlobalSettings (setting_name, setting_value) VALUES (@Name, @Value)";

        #endregion

        #region Fields

        /// <summary>
        /// Read on every OpenConnection call; when false, the first open failure is rethrown at
        /// once.
        /// </summary>
        private readonly bool _enableWaitAndRetryLogic;

        #endregion

        #region Constructor

        /// <summary>
        /// Opens the database once (creating a new SQL CE file with its tables); InitSuccessful tells
        /// whether that worked. Nothing is thrown from here.
        /// </summary>
        /// <param name="enableWaitAndRetryLogic">retry opening a busy or unreachable database</param>
        /// <param name="showUserInterface">whether the caller has a user interface (storage shows none)</param>
        public Storage(bool enableWaitAndRetryLogic, bool showUserInterface)
        {
            // The flag must be set before the probe below, because OpenConnection reads it.
            _enableWaitAndRetryLogic = enableWaitAndRetryLogic;
            // Set before the probe so that an open failure in the constructor is logged.
            EnableLogging = true;

            try
            {
                // The connection is opened only to prove it works and is disposed at once. In CE
                // mode, this first open also creates the file and its tables as a side effect.
                using (DbConnection connection = OpenConnection())
                {
                    InitSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                InitSuccessful = false;
                WriteLog(LogLevelEnum.Error, "STORE-CTR01", "Unable to open the database: {0}", ex.Message);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the database could be opened by the constructor.
        /// </summary>
        public bool InitSuccessful { get; private set; }

        /// <summary>
        /// Enable/disable logging of the storage calls.
        /// </summary>
        public bool EnableLogging { get; set; }

        /// <summary>
        /// The "DCIS" application mode keeps the data in SQL Server.
        /// </summary>
        private static bool IsIntegrationSuite
        {
            // Evaluated on each access, not cached, so a change to the configured mode takes
            // effect on the next connection.
            get { return ProgramConfigData.AppModeConfig == AppModeType.DCIS; }
        }

        #endregion

        #region Database connection

        /// <summary>
        /// Checks that the configured database can be opened and read.
        /// </summary>
        public DatabaseConnectionStatus CheckDatabaseConnectionStatus()
        {
            DatabaseConnectionStatus status;
            string connectionString;

            // The first stage checks only the string's shape; nothing is opened until the second
            // try block.
            try
            {
                connectionString = ProgramConfigData.DBConnString;
                if (string.IsNullOrEmpty(connectionString))
                {
                    WriteLog(LogLevelEnum.Error, "STORE-CDC01", "The database connection string is not set.");
                    return DatabaseConnectionStatus.StringIsNullOrEmpty;
                }

                if (IsIntegrationSuite)
                {
                    // The builder is discarded; constructing it throws on a malformed SQL Server
                    // connection string, which the catch turns into InvalidDbConnectionString.
                    new SqlConnectionStringBuilder(connectionString);
                }
                else
                {
                    // Resolving the CE file's path throws on a path with invalid characters. This
                    // check runs before OpenConnection, which would otherwise try to create a file
                    // at that path.
                    Path.GetFullPath(new SqlCeConnection(connectionString).Database);
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-CDC02", "The database connection string is not valid: {0}", ex.Message);
                return DatabaseConnectionStatus.InvalidDbConnectionString;
            }

            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // Opening alone is not enough: a login can connect yet lack rights on the
                    // tables, so a real read of the tasks table is run.
                    ExecuteScalar(connection, null, SQL_COUNT_TASKS);
                }
                status = DatabaseConnectionStatus.Success;
            }
            catch (SqlException ex)
            {
                // SQL Server error numbers listed in SQL_PERMISSION_ERRORS become
                // PermissionsFailed and any other SqlException becomes SqlConnectionFailed. For
                // example, error 4060 maps to PermissionsFailed.
                status = Array.IndexOf(SQL_PERMISSION_ERRORS, ex.Number) >= 0 ? DatabaseConnectionStatus.PermissionsFailed : DatabaseConnectionStatus.SqlConnectionFailed;
                WriteLog(LogLevelEnum.Error, "STORE-CDC03", "{0}: {1}", status, ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Typically raised when the CE file or its folder cannot be accessed; this
                // exception is never retried by OpenConnection.
                status = DatabaseConnectionStatus.PermissionsFailed;
                WriteLog(LogLevelEnum.Error, "STORE-CDC04", "{0}: {1}", status, ex.Message);
            }
            catch (DbException ex)
            {
                // SqlException derives from DbException, so this catch is ordered after it and
                // handles the remaining provider errors, including SQL CE ones.
                status = DatabaseConnectionStatus.SqlConnectionFailed;
                WriteLog(LogLevelEnum.Error, "STORE-CDC05", "{0}: {1}", status, ex.Message);
            }
            catch (Exception ex)
            {
                status = DatabaseConnectionStatus.GeneralError;
                WriteLog(LogLevelEnum.Error, "STORE-CDC06", "{0}: {1}", status, ex.Message);
            }

            return status;
        }

        /// <summary>
        /// Opens the configured database, retrying when wait-and-retry is enabled. A SQL CE file
        /// that does not exist yet is created first.
        /// </summary>
        private DbConnection OpenConnection()
        {
            // The configured string is read on each call, so a changed setting is honoured without
            // recreating Storage.
            string connectionString = ProgramConfigData.DBConnString;
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new InvalidOperationException("The database connection string is not set.");
            }

            DbConnection connection;
            if (IsIntegrationSuite)
            {
                connection = new SqlConnection(connectionString);
            }
            else
            {
                // Must run before the connection is opened, because opening a missing CE file
                // fails.
                CreateDatabaseIfNew(connectionString);
                connection = new SqlCeConnection(connectionString);
            }

            // The same connection object is reopened on each attempt. With retries enabled and
            // three failures, attempts 1 and 2 log and sleep, and attempt 3 rethrows.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    connection.Open();
                    // On success the caller owns the open connection and must dispose it; every
                    // caller in this class does so with a using block.
                    return connection;
                }
                catch (Exception ex)
                {
                    // Access-denied errors are rethrown without waiting, since a retry cannot
                    // change them. The connection is disposed only on this final path, because the
                    // loop reuses it otherwise.
                    if (!_enableWaitAndRetryLogic || attempt >= RETRY_ATTEMPTS || ex is UnauthorizedAccessException)
                    {
                        connection.Dispose();
                        throw;
                    }
                    WriteLog(LogLevelEnum.Warning, "STORE-OPC01", "Opening the database failed (attempt {0}): {1}", attempt, ex.Message);
                    Thread.Sleep(RETRY_WAIT_MILLISECONDS);
                }
            }
        }

        /// <summary>
        /// Creates the SQL CE file and its tables when the file does not exist.
        /// </summary>
        private void CreateDatabaseIfNew(string connectionString)
        {
            // The Database property is the file path taken from the connection string. A relative
            // path is resolved against the current directory.
            string path = new SqlCeConnection(connectionString).Database;
            if (File.Exists(path))
            {
                return;
            }

            WriteLog(LogLevelEnum.Normal, "STORE-CDB01", "Creating the database {0}", path);
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            using (SqlCeEngine engine = new SqlCeEngine(connectionString))
            {
                engine.CreateDatabase();
            }

            try
            {
                using (SqlCeConnection connection = new SqlCeConnection(connectionString))
                {
                    connection.Open();
                    // Statements run one at a time in file order, with no transaction, so a later
                    // statement may depend on a table created by an earlier one.
                    foreach (string statement in SchemaStatements())
                    {
                        using (SqlCeCommand command = new SqlCeCommand(statement, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch
            {
                // A file without its tables would be taken for a complete database next time.
                File.Delete(path);
                // The catch sits outside the using block, so the connection is already closed and
                // the file handle released before the file is deleted. The original error is then
                // rethrown to OpenConnection.
                throw;
            }
        }

        /// <summary>
        /// The statements of the embedded schema script, split on its GO lines.
        /// </summary>
        private static IEnumerable<string> SchemaStatements()
        {
            // All statements are collected before any of them runs, so the resource stream is
            // closed by the time the caller starts executing SQL.
            List<string> statements = new List<string>();
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SCHEMA_RESOURCE))
            using (StreamReader reader = new StreamReader(stream))
            {
                System.Text.StringBuilder statement = new System.Text.StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Every separator line adds what has been gathered so far, even when that text
                    // is blank, for example after two separators in a row.
                    if (line.Trim() == SCHEMA_STATEMENT_SEPARATOR)
                    {
                        statements.Add(statement.ToString());
                        statement.Clear();
                    }
                    else if (!line.TrimStart().StartsWith("--"))
                    {
                        statement.AppendLine(line);
                    }
                }
                // Text after the last separator is kept only when it holds more than whitespace.
                // For example, "CREATE TABLE A (...)", "GO", "CREATE TABLE B (...)" yields two
                // statements.
                if (statement.ToString().Trim().Length > 0)
                {
                    statements.Add(statement.ToString());
                }
            }
            return statements;
        }

        /// <summary>
        /// A command running sql with the given name/value pairs as parameters.
        /// </summary>
        private static DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, string sql, object[] namesAndValues)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            // The array alternates names and values and must have an even length. For example,
            // {"@Name", "x", "@Value", null} gives two parameters, the second sent as NULL.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = (string)namesAndValues[i];
                // Providers reject a plain null parameter value, so null is sent as DBNull.
                parameter.Value = namesAndValues[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// Runs sql with the given name/value pairs as parameters; returns the rows affected.
        /// </summary>
        private static int ExecuteNonQuery(DbConnection connection, DbTransaction transaction, string sql, params object[] namesAndValues)
        {
            using (DbCommand command = CreateCommand(connection, transaction, sql, namesAndValues))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs sql with the given name/value pairs as parameters; returns the first value, null
        /// when there is no row or the value is NULL.
        /// </summary>
        private static object ExecuteScalar(DbConnection connection, DbTransaction transaction, string sql, params object[] namesAndValues)
        {
            using (DbCommand command = CreateCommand(connection, transaction, sql, namesAndValues))
            {
                object value = command.ExecuteScalar();
                // The provider returns null when there is no row and DBNull when the value is
                // NULL; both come back as null here.
                return value is DBNull ? null : value;
            }
        }

        /// <summary>
        /// Runs sql with the given name/value pairs as parameters and reads each row.
        /// </summary>
        private static void ReadRows(DbConnection connection, string sql, Action<DbDataReader> read, params object[] namesAndValues)
        {
            using (DbCommand command = CreateCommand(connection, null, sql, namesAndValues))
            {
                // The callback runs once for each row while the reader is open, so it must copy
                // the values it needs and not keep the reader.
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        read(reader);
                    }
                }
            }
        }

        /// <summary>
        /// The identity value of the row just inserted on this connection.
        /// </summary>
        private static int LastIdentity(DbConnection connection, DbTransaction transaction)
        {
            // Convert.ToInt32 turns a null result into 0, so 0 means no identity was produced on
            // this connection.
            return Convert.ToInt32(ExecuteScalar(connection, transaction, SQL_LAST_IDENTITY));
        }

        private static int ReadInt(IDataRecord record, string column)
        {
            object value = record[column];
            // A NULL column reads as 0, not as a default, so callers cannot tell NULL apart from a
            // stored zero.
            return value is DBNull ? 0 : Convert.ToInt32(value);
        }

        private static bool ReadBool(IDataRecord record, string column)
        {
            // Any non-zero value reads as true, and NULL reads as false.
            return ReadInt(record, column) != 0;
        }

        private static string ReadString(IDataRecord record, string column)
        {
            object value = record[column];
            return value is DBNull ? null : Convert.ToString(value);
        }

        private static DateTime? ReadDate(IDataRecord record, string column)
        {
            object value = record[column];
            return value is DBNull ? (DateTime?)null : Convert.ToDateTime(value);
        }

        /// <summary>
        /// Flags are kept as 1 or 0 in tinyint columns.
        /// </summary>
        private static int Flag(bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// Every instance log call goes through here so that EnableLogging can silence it. The
        /// static MeshCommanderPath cannot reach this instance method and logs directly.
        /// </summary>
        private void WriteLog(LogLevelEnum level, string tag, string message, params object[] values)
        {
            if (EnableLogging)
            {
                Log.Write(level, tag, message, values);
            }
        }

        #endregion

        #region Credentials

        /// <summary>
        /// The stored Intel AMT and Windows accounts, with the Kerberos and TLS choices. With no
        /// account stored, the names and passwords are empty; null when the database can't be read.
        /// </summary>
        public Connection GetConnection()
        {
            try
            {
                Connection connection = new Connection();
                // Kerberos and TLS come from the program configuration, not from the database, so
                // they are filled in even when the table is empty.
                connection.Kerberos = ProgramConfigData.Kerberos;
                connection.Tls = ProgramConfigData.TLS;

                using (DbConnection dbConnection = OpenConnection())
                {
                    // Each row overwrites the previous one, so with several rows the last one read
                    // wins. With no rows, the four account fields keep the values Connection
                    // starts with.
                    ReadRows(dbConnection, SQL_SELECT_CONNECTION, r =>
                    {
                        connection.Username = ReadString(r, "Username") ?? string.Empty;
                        // The stored password stays in its protected form. It is placed in the
                        // Encrypted properties and is not unprotected here.
                        connection.PasswordEncrypted = ReadString(r, "Password") ?? string.Empty;
                        connection.WinUsername = ReadString(r, "WinUsername") ?? string.Empty;
                        connection.WinPasswordEncrypted = ReadString(r, "WinPassword") ?? string.Empty;
                    });
                }

                return connection;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-GCN01", "Unable to read the connection: {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Stores the Intel AMT and Windows accounts; the passwords are kept protected (DPAPI).
        /// </summary>
        public bool SetCredentials(string username, SecureString securePassword, string winUsername, SecureString secureWinPassword)
        {
            try
            {
                // The delete and insert share one transaction. A failure before Commit leaves the
                // old row in place, because disposing an uncommitted transaction rolls it back.
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // The table is emptied first so that it always holds exactly one account row
                    // after a save.
                    ExecuteNonQuery(connection, transaction, SQL_DELETE_CONNECTIONS);
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_CONNECTION,
                        "@Username", username,
                        "@Password", Cryptor.ProtectPassword(securePassword == null ? string.Empty : securePassword.ToUnsecureString()),
                        "@WinUsername", winUsername,
                        "@WinPassword", Cryptor.ProtectPassword(secureWinPassword == null ? string.Empty : secureWinPassword.ToUnsecureString()));
                    transaction.Commit();
                }
                WriteLog(LogLevelEnum.Normal, "STORE-SCR01", "Credentials saved for {0}", username);
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SCR02", "Unable to save the credentials: {0}", ex.Message);
                return false;
            }
        }

        #endregion

        #region KVM

        /// <summary>
        /// Whether the MeshCommander application, which opens the KVM sessions, is installed.
        /// </summary>
        public static bool IsMeshCommanderApplicationInstalled()
        {
            // Checks the same candidate locations as EstablishKVMSession, on each call, so an
            // install made while the program runs is noticed.
            return MeshCommanderPath != null;
        }

        /// <summary>
        /// The MeshCommander executable: registered under App Paths, or in its install folder.
        /// </summary>
        private static string MeshCommanderPath
        {
            get
            {
                List<string> candidates = new List<string>();
                try
                {
                    // A missing key or value adds null, which the Find below skips.
                    candidates.Add(new SystemRegistry().GetRegValue(MESH_COMMANDER_APP_PATH_KEY, string.Empty, null) as string);
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Debug, "STORE-MCP01", "App Paths not readable: {0}", ex.Message);
                }
                foreach (string folder in MESH_COMMANDER_FOLDERS)
                {
                    candidates.Add(Path.Combine(Environment.ExpandEnvironmentVariables(folder), MESH_COMMANDER_EXECUTABLE));
                }
                // Returns the first candidate that exists on disk, in the order registry, 32-bit
                // folder, plain folder; null when none exists.
                return candidates.Find(path => !string.IsNullOrEmpty(path) && File.Exists(path));
            }
        }

        /// <summary>
        /// Opens a KVM session to the client in MeshCommander.
        /// </summary>
        public bool EstablishKVMSession(Client client)
        {
            string meshCommander = MeshCommanderPath;
            // The executable path is looked up again on every call rather than cached.
            if (meshCommander == null || client == null || string.IsNullOrEmpty(client.NetworkAddress))
            {
                WriteLog(LogLevelEnum.Error, "STORE-EKS01", "No KVM session: MeshCommander {0}, client {1}", meshCommander, client);
                return false;
            }

            try
            {
                // The client's network address is the only argument. Disposing the Process object
                // only frees the handle; the started program keeps running.
                using (Process process = Process.Start(new ProcessStartInfo(meshCommander, client.NetworkAddress) { UseShellExecute = false }))
                {
                    WriteLog(LogLevelEnum.Normal, "STORE-EKS02", "KVM session to {0} started", client.NetworkAddress);
                    // Process.Start can return null without throwing, and that case counts as
                    // failure.
                    return process != null;
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-EKS03", "Unable to start MeshCommander: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The stored KVM settings, or the defaults when none are stored.
        /// </summary>
        public KVMSettings GetKVMSettings()
        {
            // Defaults are set first, so a read failure or an empty table still returns usable
            // values. On an error partway through, values already read stay in place.
            KVMSettings settings = new KVMSettings
            {
                SessionTimeout = Constants.SessionTimeout,
                UserConsentTimeout = Constants.UserConsentTimeout,
                VncLicenseKey = string.Empty
            };

            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    ReadRows(connection, SQL_SELECT_KVM_SETTINGS, r =>
                    {
                        // A NULL timeout column reads as 0 through ReadInt, not as the default set
                        // above.
                        settings.SessionTimeout = ReadInt(r, "session_timeout");
                        settings.UserConsentTimeout = ReadInt(r, "user_consent_timeout");
                        settings.VncLicenseKey = ReadString(r, "Vnc_license_key") ?? string.Empty;
                    });
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-GKS01", "Unable to read the KVM settings: {0}", ex.Message);
            }

            return settings;
        }

        /// <summary>
        /// Updates the single KVM row, or inserts it when the update touches no rows. The insert
        /// adds the fixed primary video screen and KVM consent values. The two statements run
        /// without a transaction, and a null argument ends in the catch and returns false.
        /// </summary>
        public bool SetKVMSettings(KVMSettings kvmSettings)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    object[] values = { "@UserConsentTimeout", kvmSettings.UserConsentTimeout, "@SessionTimeout", kvmSettings.SessionTimeout, "@VncLicenseKey", kvmSettings.VncLicenseKey };
                    if (ExecuteNonQuery(connection, null, SQL_UPDATE_KVM_SETTINGS, values) == 0)
                    {
                        ExecuteNonQuery(connection, null, SQL_INSERT_KVM_SETTINGS,
                            values.Concat(new object[] { "@DefaultVideoScreen", (int)VideoScreen.Primary, "@UserConsent", (int)UserConsent.KVM }).ToArray());
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SKS01", "Unable to save the KVM settings: {0}", ex.Message);
                return false;
            }
        }

        #endregion

        #region KACE

        /// <summary>
        /// The KACE server and account; empty values when none are stored.
        /// </summary>
        public KACESettings GetKACESettings()
        {
            KACESettings settings = new KACESettings
            {
                KACEServerName = string.Empty,
                UserName = string.Empty,
                SecurePassword = string.Empty.ToSecureString()
            };

            // Unlike the other getters, this one has no try/catch, so open and read failures reach
            // the caller instead of returning the defaults above.
            using (DbConnection connection = OpenConnection())
            {
                settings.KACEServerName = ReadSetting(connection, KACESettingsName.KaceServerName) ?? string.Empty;
                settings.UserName = ReadSetting(connection, KACESettingsName.KaceUserName) ?? string.Empty;
                // The stored value is unprotected before it is wrapped in a SecureString; an
                // absent row passes null to Cryptor.
                settings.SecurePassword = Cryptor.UnprotectPassword(ReadSetting(connection, KACESettingsName.KacePassword)).ToSecureString();
            }

            return settings;
        }

        /// <summary>
        /// Saves the given KACE settings, keyed by KACESettingsName; the password (a SecureString)
        /// is kept protected.
        /// </summary>
        public bool SetKACESettings(Dictionary<string, object> kaceSettings)
        {
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // Each entry is written as it is reached, with no transaction. An unknown key
                    // makes Enum.Parse throw, which returns false, while entries already written
                    // stay saved.
                    foreach (KeyValuePair<string, object> setting in kaceSettings)
                    {
                        KACESettingsName name = (KACESettingsName)Enum.Parse(typeof(KACESettingsName), setting.Key);
                        // A SecureString is unwrapped to plain text; any other value goes through
                        // Convert.ToString, which turns null into an empty string.
                        string value = setting.Value is SecureString ? ((SecureString)setting.Value).ToUnsecureString() : Convert.ToString(setting.Value);
                        if (name == KACESettingsName.KacePassword)
                        {
                            // Only the password member is protected before storage; the server
                            // name and user name are stored as given.
                            value = Cryptor.ProtectPassword(value);
                        }
                        WriteSetting(connection, name, value);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SKC01", "Unable to save the KACE settings: {0}", ex.Message);
                return false;
            }
        }

        private static string ReadSetting(DbConnection connection, KACESettingsName name)
        {
            object value = ExecuteScalar(connection, null, SQL_SELECT_SETTING, "@Name", SettingName(name));
            // null means no row exists for that name, which GetKACESettings turns into an empty
            // string.
            return value == null ? null : Convert.ToString(value);
        }

        private static void WriteSetting(DbConnection connection, KACESettingsName name, string value)
        {
            object[] values = { "@Name", SettingName(name), "@Value", value };
            // Update-or-insert. For example, the first save of a name updates zero rows and so
            // inserts it, and later saves update that row in place.
            if (ExecuteNonQuery(connection, null, SQL_UPDATE_SETTING, values) == 0)
            {
                ExecuteNonQuery(connection, null, SQL_INSERT_SETTING, values);
            }
        }

        /// <summary>
        /// The setting's row name, by value, so every spelling of a member finds the same row.
        /// </summary>
        private static string SettingName(KACESettingsName name)
        {
            // The enum's integer value indexes KACE_SETTING_NAMES directly, so a value outside the
            // array's range throws IndexOutOfRangeException.
            return KACE_SETTING_NAMES[(int)name];
        }

        #endregion
    }
}
