/*
 * Edits where the product keeps its data and which Windows and AMT accounts its tasks use. The
 * constructor calls Initialize, which fills the SQL Server fields from the stored connection
 * string (DCIS mode only) and splits the stored account names into domain and user. The account
 * passwords are not read back, so HasErrors stays true until both are typed again. Save rebuilds
 * and stores the connection string, checks the database, then writes the credentials, and tells
 * MainViewModel that setup is complete and whether the database changed.
 */
using System;
using System.Data.SqlClient;
using ServiceContracts.Security;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Utils.Settings;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings
{
    /// <summary>
    /// The "Account Setup" settings page: the product database (SQL Server in the DCIS mode, else the
    /// local SQL CE file) and the accounts the tasks use (a Windows account and the Intel AMT account).
    /// </summary>
    public class AccountSetupSettingsViewModel : SettingPageViewModel
    {
        private string _sqlServer = string.Empty;
        private string _database = string.Empty;
        /// <summary>
        /// Starts true, so a save with no stored connection string and no edit builds an
        /// integrated-security string.
        /// </summary>
        private bool _useIntegratedSecurity = true;
        private string _sqlUserName = string.Empty;
        private string _sqlPassword = string.Empty;
        private string _windowsDomain = string.Empty;
        private string _windowsUserName = string.Empty;
        private string _windowsPassword = string.Empty;
        private string _amtDomain = string.Empty;
        private string _amtUserName = string.Empty;
        private string _amtPassword = string.Empty;
        private string _errorMessage = string.Empty;

        public AccountSetupSettingsViewModel()
        {
            Initialize();
        }

        /// <summary>True when the product database is on SQL Server (else a SQL CE file).</summary>
        public bool IsSqlServerDatabase => ProgramConfigData.AppModeConfig == AppModeType.DCIS;

        public override void Initialize()
        {
            try
            {
                string connectionString = ProgramConfigData.DBConnString;
                // Only in DCIS mode is the stored string read as a SQL Server one. A malformed
                // string throws here and is handled by the catch below.
                if (IsSqlServerDatabase && !string.IsNullOrEmpty(connectionString))
                {
                    var builder = new SqlConnectionStringBuilder(connectionString);
                    SqlServer = builder.DataSource;
                    Database = builder.InitialCatalog;
                    UseIntegratedSecurity = builder.IntegratedSecurity;
                    SqlUserName = builder.UserID;
                    SqlPassword = builder.Password;
                }

                if (!string.IsNullOrEmpty(connectionString))
                {
                    Connection connection = new Storage(true, true).GetConnection();
                    // The accounts are stored as "domain\user".
                    SplitAccount(connection.WinUsername, out _windowsDomain, out _windowsUserName);
                    SplitAccount(connection.Username, out _amtDomain, out _amtUserName);
                    // SplitAccount writes the backing fields through out parameters and bypasses
                    // the setters, so without this call the bindings would not see the loaded
                    // names.
                    RaiseAllPropertiesChanged();
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-ASSVM01", ApplicationErrorType.Error, false);
            }
        }

        /// <summary>
        /// Splits at the first backslash. DOMAIN\admin gives DOMAIN and admin. For admin alone,
        /// IndexOf returns -1, so the domain is empty and Substring(0) keeps the whole name. A\B\C
        /// gives A and B\C, and null gives two empty strings.
        /// </summary>
        private static void SplitAccount(string account, out string domain, out string userName)
        {
            account = account ?? string.Empty;
            int separator = account.IndexOf('\\');
            domain = separator < 0 ? string.Empty : account.Substring(0, separator);
            userName = account.Substring(separator + 1);
        }

        public string SqlServer { get { return _sqlServer; } set { _sqlServer = value; RaisePropertyChanged(() => SqlServer); } }
        public string Database { get { return _database; } set { _database = value; RaisePropertyChanged(() => Database); } }
        public bool UseIntegratedSecurity { get { return _useIntegratedSecurity; } set { _useIntegratedSecurity = value; RaisePropertyChanged(() => UseIntegratedSecurity); } }
        public string SqlUserName { get { return _sqlUserName; } set { _sqlUserName = value; RaisePropertyChanged(() => SqlUserName); } }
        public string SqlPassword { get { return _sqlPassword; } set { _sqlPassword = value; RaisePropertyChanged(() => SqlPassword); } }
        public string WindowsDomain { get { return _windowsDomain; } set { _windowsDomain = value; RaisePropertyChanged(() => WindowsDomain); } }
        public string WindowsUserName { get { return _windowsUserName; } set { _windowsUserName = value; RaisePropertyChanged(() => WindowsUserName); } }
        public string WindowsPassword { get { return _windowsPassword; } set { _windowsPassword = value; RaisePropertyChanged(() => WindowsPassword); } }
        public string AmtDomain { get { return _amtDomain; } set { _amtDomain = value; RaisePropertyChanged(() => AmtDomain); } }
        public string AmtUserName { get { return _amtUserName; } set { _amtUserName = value; RaisePropertyChanged(() => AmtUserName); } }
        public string AmtPassword { get { return _amtPassword; } set { _amtPassword = value; RaisePropertyChanged(() => AmtPassword); } }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>All four account values are needed (as the first-launch check asks).</summary>
        public override bool HasErrors
        {
            get
            {
                // In DCIS mode a server and a database are also needed. The SQL user name and
                // password are not checked, even without integrated security.
                return string.IsNullOrEmpty(WindowsUserName) || string.IsNullOrEmpty(WindowsPassword)
                    || string.IsNullOrEmpty(AmtUserName) || string.IsNullOrEmpty(AmtPassword)
                    || (IsSqlServerDatabase && (string.IsNullOrEmpty(SqlServer) || string.IsNullOrEmpty(Database)));
            }
        }

        /// <summary>
        /// Writes the database connection string, checks that the database answers, then stores the
        /// accounts in it.
        /// </summary>
        public override void Save()
        {
            // Cleared first so that a message from an earlier failure does not remain after a
            // successful save.
            ErrorMessage = string.Empty;

            string connectionString;
            if (IsSqlServerDatabase)
            {
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = SqlServer,
                    InitialCatalog = Database,
                    IntegratedSecurity = UseIntegratedSecurity,
                    PersistSecurityInfo = false
                };
                // SQL login credentials go into the string only without integrated security;
                // otherwise it carries none.
                if (!UseIntegratedSecurity)
                {
                    builder.UserID = SqlUserName;
                    builder.Password = SqlPassword;
                }
                connectionString = builder.ConnectionString;
            }
            else
            {
                // Outside DCIS mode the string names only the SQL CE file path, and the SQL Server
                // fields on the page are ignored.
                connectionString = new SqlConnectionStringBuilder { DataSource = ProgramConfigData.SqlCeFilePath, PersistSecurityInfo = false }.ConnectionString;
            }

            // Compared before the overwrite below, so this tells whether the new string differs
            // from the one stored before this save.
            bool databaseChanged = connectionString != ProgramConfigData.DBConnString;
            // Stored before the connection check runs, and it stays stored even when the check or
            // the credential write below fails.
            ProgramConfigData.DBConnString = connectionString;

            DatabaseConnectionStatus status = new Storage(false, true).CheckDatabaseConnectionStatus();
            // Any status other than NoIssues shows one general message and stops before the
            // accounts are written.
            if (status != DatabaseConnectionStatus.NoIssues)
            {
                ErrorMessage = App.TryLoadResource<string>("localDbConnStatusGeneralError");
                return;
            }

            // The typed passwords become SecureStrings only for this call. A false return leaves
            // HasAccountSetupDataBeenSet unchanged.
            if (!SettingsFacade.SetCredentials(WindowsDomain, WindowsUserName, WindowsPassword.ToSecureString(), AmtDomain, AmtUserName, AmtPassword.ToSecureString()))
            {
                ErrorMessage = App.TryLoadResource<string>("localAccountSetupSaveError");
                return;
            }

            // Set only after the database check and the credential write have both succeeded.
            MainViewModel.HasAccountSetupDataBeenSet = true;
            if (databaseChanged)
            {
                // Raised only when the connection string text changed, so saving edited accounts
                // against the same database does not raise it.
                MainViewModel.DatabaseChanged(this);
            }
        }
    }
}
