using System;
using System.Data.SqlServerCe;
using Torritix.CommonFramework.Registry;
using Microsoft.Win32;

#region UsingDirectives

using System.Data.SqlClient;
using Torritix.Command.vProOutOfBand.Utils.Encryption;

#endregion

namespace Torritix.Command.vProOutOfBand.Credentials.API
{
    /// <summary>
    ///  This is a main class to get the information of the credentials.
    /// </summary>
    public class CredentialsInformation
    {
        #region Data Members

        /// <summary>
        /// Stays null until either the Credentials getter or a database lookup fills it; each
        /// lookup resets it to null first.
        /// </summary>
        private Credentials _credentials;
        /// <summary>
        /// Kept open across calls and never disposed here; a later lookup reopens it only when its
        /// state is Closed.
        /// </summary>
        private SqlCeConnection _databaseSqlCEConnection = null;
        private SqlConnection _databaseSqlConnection = null;

        private const RegistryView DEFAULT_REGISTRY_VIEW = RegistryView.Registry64;

        /// <summary>
        /// Static, so one view setting applies to every instance; it is read each time a registry
        /// value is fetched.
        /// </summary>
        private static RegistryView __registryView = RegistryView.Registry64;

        private const string REGISTRY_KEY_PATH = @"HKLM\Software\Torritix\CommandIntelvProOutOfBand";
        private const string REGISTRY_VALUE_DATABASE_CONNECTION = "DBConnString";
        private const string DEFAULT_DATABASE_CONNECTION = "";
        private const string ConStrPassword = "Password=";
        private const string REGISTRY_VALUE_KERBEROS = "Kerberos";
        private const bool DEFAULT_KERBEROS = false;
        private const string REGISTRY_VALUE_APP_MODE = "AppMode";
        private const string DEFAULT_APP_MODE = "";
        private const string DCIS_APP_MODE = "DCIS";

        private const string SQL_QUERY_CONNECTIONS = "SELECT * FROM Torritix_OOBConnections";
        private const string USER_NAME_COLUMN = "Username";
        private const string PASSWORD_COLUMN = "Password";

        #endregion   

        #region Public Properties

        /// <summary>
        /// Never returns null: when no row was read, or reading failed, it hands back an empty
        /// Credentials with null name and password and Kerberos false.
        /// </summary>
        public Credentials Credentials
        {
            get
            {
                if (_credentials == null)
                {
                    _credentials = new Credentials();
                }

                return _credentials;
            }
        }

     

        #endregion

        /// <summary>
        /// Opens the shared connection only when it is missing or Closed; any other state, such as
        /// Broken, is left as it is.
        /// </summary>
        private void InitializeSqlCEConnection()
        {
            if (_databaseSqlCEConnection == null)
            {
                // The connection string is read from the registry again here, so a registry change
                // takes effect only when a new connection is created.
                _databaseSqlCEConnection = new SqlCeConnection(DBConnString);
                _databaseSqlCEConnection.Open();
            }
            else if (_databaseSqlCEConnection.State == System.Data.ConnectionState.Closed)
            {
                _databaseSqlCEConnection.Open();
            }
        }

        private void InitializeSqlConnection()
        {
            if (_databaseSqlConnection == null)
            {
                _databaseSqlConnection = new SqlConnection(DBConnString);
                _databaseSqlConnection.Open();
            }
            else if (_databaseSqlConnection.State == System.Data.ConnectionState.Closed)
            {
                _databaseSqlConnection.Open();
            }
        }

        /// <summary>
        /// Property to get and set RegistryView
        /// </summary>
        public static RegistryView RegistryView
        {
            get { 
                return __registryView;
            }

           set { 
                __registryView = value;
            }
        }

        #region Private Methods

        /// <summary>
        /// Get a string value from the registry or a default...
        /// </summary>
        /// <param name="valueName">Registry value name</param>
        /// <param name="defaultValue">A default string value</param>
        /// <returns>Return a string value from registry or the default string value</returns>
        private string GetStringFromRegistryOrDefault(string valueName, string defaultValue)
        {
            string valueToRead = defaultValue;

            try
            {
                // A blank value name never reaches the registry and yields the default.
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    SystemRegistry registry = new SystemRegistry(__registryView);
                    string value = registry.GetRegValue(
                        REGISTRY_KEY_PATH,
                        valueName,
                        null) as string;

                    // An empty or whitespace registry value counts as absent, as does a value that
                    // is not a string.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        valueToRead = value;
                    }
                }
            }
            catch
            {
                valueToRead = defaultValue;
            }

            return valueToRead;
        }

        /// <summary>
        /// Get a boolean value from the registry or a default...
        /// </summary>
        /// <param name="valueName">Registry value name</param>
        /// <param name="defaultValue">A default string value</param>
        /// <returns>Return a boolean value from registry or the default string value</returns>
        private bool GetBoolFromRegistryOrDefault(string valueName, bool defaultValue)
        {
            bool valueToRead = defaultValue;

            try
            {
                if (!string.IsNullOrWhiteSpace(valueName))
                {
                    SystemRegistry registry = new SystemRegistry(__registryView);
                    object value = registry.GetRegValue(
                        REGISTRY_KEY_PATH,
                        valueName,
                        null);

                    if (value != null)
                    {
                        // Convert.ToBoolean takes the strings "True" or "False" in any case, and
                        // numbers where nonzero means true; a DWORD of 1 gives true, while "yes"
                        // throws and falls back to the default.
                        valueToRead = Convert.ToBoolean(value);
                    }
                }
            }
            catch
            {
                valueToRead = defaultValue;
            }

            return valueToRead;
        }

        /// <summary>
        /// Decrypts the password of databse connection string.
        /// </summary>
        /// <param name="connectionString">Encrypted Connection string</param>
        /// <returns>Decrypted Connection string</returns>
        private string DecryptDatabasePassword(object connectionString)
        {
            // The check is case-sensitive, so "password=" is passed through untouched; a string
            // with no password is returned as it is.
            if (((string)connectionString).IndexOf(ConStrPassword) == -1)
            {
                return connectionString.ToString();
            }

            System.Data.SqlClient.SqlConnectionStringBuilder decryptedConnectionString = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString.ToString());
            // The stored password must be base64 DPAPI data protected for the current user;
            // otherwise this throws, and the exception reaches the caller uncaught.
            decryptedConnectionString.Password = Cryptor.UnprotectPassword(decryptedConnectionString.Password);
            connectionString = decryptedConnectionString.ConnectionString;

            return connectionString.ToString();
        }

       
        #endregion
    

        #region Read MEConnection from database

        /// <summary>
        /// Read the database connection string from the registry.
        /// If the string does not existe in the registry, a default value is returned.
        /// If the string is not properly formated, a default value is returned.
        /// Once the string is read from the registry, password is decrypted in the string.
        /// </summary>
        private string DBConnString
        {
            get
            {
                string dbconnString = GetStringFromRegistryOrDefault(
                                      REGISTRY_VALUE_DATABASE_CONNECTION,
                                      DEFAULT_DATABASE_CONNECTION);
                return DecryptDatabasePassword(dbconnString);
            }
        }

        /// <summary>
        /// Read the Kerberos value from the registry.
        /// If the preference doesn't existe in the registry, a default value is returned.
        /// If the Kerberos isn't properly formated, a false value is returned.
        /// </summary>
        /// <returns>Return the user preference Kerberos or the default value (false)</returns>
        public bool Kerberos
        {
            get
            {
                return GetBoolFromRegistryOrDefault(REGISTRY_VALUE_KERBEROS, DEFAULT_KERBEROS);
            }
        }

        private bool IsIntegrationSuite
        {
            get
            {
                // Ordinal and case-sensitive: only the exact text "DCIS" selects the server
                // database, and "dcis" or a missing value selects the compact database.
                return String.Compare(GetStringFromRegistryOrDefault(REGISTRY_VALUE_APP_MODE,
                       DEFAULT_APP_MODE), DCIS_APP_MODE) == 0;
            }
        }

        #endregion

        /// <summary>
        /// Get the Credentials
        /// </summary>
        /// <returns>Returns the Credentials</returns>
        public Credentials GetCredentialInformation()
        {
            if (IsIntegrationSuite)
            {
                GetMEInformationforSql();
            }
            else
            {
                GetMEInformationforSqlCE();
            }

            return this.Credentials;
        }

        /// <summary>
        /// Gets the first row entry in the Torritix_OOBConnections table.
        /// </summary>
        private void GetMEInformationforSqlCE()
        {
            _credentials = null;
            // This connection is only created and disposed; the query runs on the shared
            // connection instead, and the null check always passes.
            using (var balSqlCEConn = new SqlCeConnection(this.DBConnString))
            {
                if (balSqlCEConn != null)
                {
                    InitializeSqlCEConnection();

                    // Failures while opening the connection or executing the query happen outside
                    // the try below and reach the caller.
                    using (SqlCeCommand sqlCeCommand = new SqlCeCommand(SQL_QUERY_CONNECTIONS, _databaseSqlCEConnection))
                    {
                        using (SqlCeDataReader sqldr = sqlCeCommand.ExecuteReader())
                        {
                            try
                            {
                                // Only the first row is used; any further rows are ignored.
                                while (sqldr.Read())    // there is only 1 row for user/pwd as for today
                                {
                                    int usernameColumnNum = sqldr.GetOrdinal(USER_NAME_COLUMN);
                                    int passwordColumnNum = sqldr.GetOrdinal(PASSWORD_COLUMN);

                                    _credentials = new Credentials();

                                    _credentials.MEUserName = sqldr.GetString(usernameColumnNum);
                                    _credentials.MEEncryptedPassword = sqldr.GetString(passwordColumnNum);
                                    _credentials.Kerberos = this.Kerberos;
                                    break;
                                }
                            }
                            catch
                            {                               
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the first row entry in the Torritix_OOBConnections table.
        /// </summary>        
        private void GetMEInformationforSql()
        {
            _credentials = null;
            // Same pattern as the compact path, but against a full server database through
            // SqlClient.
            using (var balSqlConn = new SqlConnection(this.DBConnString))
            {
                if (balSqlConn != null)
                {
                    InitializeSqlConnection();

                    using (SqlCommand sqlCommand = new SqlCommand(SQL_QUERY_CONNECTIONS, _databaseSqlConnection))
                    {
                        using (SqlDataReader sqldr = sqlCommand.ExecuteReader())
                        {
                            try
                            {
                                while (sqldr.Read())    // there is only 1 row for user/pwd as for today
                                {
                                    int usernameColumnNum = sqldr.GetOrdinal(USER_NAME_COLUMN);
                                    int passwordColumnNum = sqldr.GetOrdinal(PASSWORD_COLUMN);

                                    _credentials = new Credentials();

                                    _credentials.MEUserName = sqldr.GetString(usernameColumnNum);
                                    _credentials.MEEncryptedPassword = sqldr.GetString(passwordColumnNum);
                                    _credentials.Kerberos = this.Kerberos;
                                    break;
                                }
                            }
                            catch
                            {                                
                                return;
                            }
                        }
                    }
                }
            }
        }

    }
}
