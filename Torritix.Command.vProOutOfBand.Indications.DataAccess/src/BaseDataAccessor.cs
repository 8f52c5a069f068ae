using System.Data;
using System.Data.SqlServerCe;
using System.IO;
namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// Base class for the database accessors
    /// </summary>
    public class BaseDataAccessor : System.IDisposable
    {
        /// <summary>
        /// How many times the connection property can be accessed
        /// </summary>
        private const int MAXIMUM_CONNECTION_ACCESSES = 100000;
        /// <summary>
        /// Database connection
        /// </summary>
        protected SqlCeConnection _databaseConnection;
        /// <summary>
        /// Counter for how many times the connection property is accessed
        /// </summary>
        private int _connectionCounter;
        /// <summary>
        /// Whether or not the database exists
        /// </summary>
        private bool _databaseExists;
        /// <summary>
        /// Folder that the database lives in
        /// </summary>
        private string _databaseFolder;
        /// <summary>
        /// Full path to the database file
        /// </summary>
        private string _databasePath;
        /// <summary>
        /// Connection string to the database
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// Type of database this accessor uses
        /// </summary>
        protected DatabaseTypes DatabaseType { get; set; }
        /// <summary>
        /// Property for the database connection
        /// </summary>
        protected SqlCeConnection DatabaseConnection
        {
            // The file check and any creation or upgrade run once per instance; after that only
            // the connection is managed here.
            get
            {
                //  Verify that the database exists
                if (!_databaseExists)
                {
                    // Path and connection string are resolved lazily so a subclass constructor can
                    // set DatabaseType before they are chosen.
                    GetSettings();
                    if (!File.Exists(_databasePath))
                    {
                        // A missing file means a fresh database, so the upgrade step is skipped
                        // because the tables are created with current names.
                        DatabaseCreator.EnsureDatabaseExists(_connectionString);
                    }
                    else
                    {
                        if(DatabaseTypes.Indications == DatabaseType)
                        {
                            // Only an existing Indications file can still hold the old table name;
                            // the Configuration database has no upgrade step.
                            DatabaseCreator.UpdateIndicationsDBTable(_connectionString);
                        }
                    }

                    // Set only after creation or upgrade returns, so a throw there leaves the flag
                    // false and the check runs again on the next access.
                    _databaseExists = true;
                }

                //  Keep a count of the connection property
                _connectionCounter++;

                //  If we've accessed the database enough times and the connection isn't null, open a new connection
                if (null != _databaseConnection && _connectionCounter > MAXIMUM_CONNECTION_ACCESSES)
                {
                    // After more than 100000 accesses the connection is replaced; the counter
                    // resets to 0 so the next swap comes after another 100001 accesses.
                    SqlCeConnection newConnection = new SqlCeConnection(_connectionString);
                    if (ConnectionState.Open == _databaseConnection.State)
                    {
                        _databaseConnection.Close();
                    }
                    // The old connection is closed and disposed before the swap, so callers must
                    // not keep a reference to a connection taken before this access.
                    _databaseConnection.Dispose();
                    _databaseConnection = null;
                    _databaseConnection = newConnection;
                    _connectionCounter = 0;
                }

                //  If the connection is null, create one and open it
                if (null == _databaseConnection)
                {
                    // A new connection is opened here, so callers always get an open connection
                    // back.
                    _databaseConnection = new SqlCeConnection(_connectionString);
                    _databaseConnection.Open();
                }
                else
                {
                    //  If the connection is closed, open it
                    if (ConnectionState.Closed == _databaseConnection.State)
                    {
                        _databaseConnection.Open();
                    }
                }

                return _databaseConnection;
            }
        }

        /// <summary>
        /// get the info from the settings classes
        /// </summary>
        private void GetSettings()
        {
            // The settings object is a shared instance, so a folder passed to one accessor changes
            // the folder every later accessor resolves.
            DatabaseSettings settings = DatabaseSettings.Instance;

            // A null or blank folder keeps whatever folder the shared settings already hold.
            if (!string.IsNullOrWhiteSpace(_databaseFolder))
            {
                settings.DatabaseFolder = _databaseFolder; 
            }

            // Any type other than Configuration falls through to the Indications file.
            if (DatabaseTypes.Configuration == DatabaseType)
            {
                _databasePath = Path.Combine(settings.DatabaseFolder, "Configurations.sdf");
                _connectionString = settings.ConfigurationsConnectionString;
            }
            else
            {
                _databasePath = Path.Combine(settings.DatabaseFolder, "Indications.sdf");
                _connectionString = settings.IndicationsConnectionString;
            }
        }



        /// <summary>
        /// Cleanup the database connection
        /// </summary>
        public void Dispose()
        {
            // Safe to call before the connection property was ever used, since the connection
            // stays null until then.
            if (null != _databaseConnection)
            {
                if (ConnectionState.Closed != _databaseConnection.State)
                {
                    _databaseConnection.Close();
                }
                _databaseConnection.Dispose();
            }
        }

        /// <summary>
        /// The argument is a folder, not a file path; the file name is added in GetSettings.
        /// </summary>
        public BaseDataAccessor(string databasePath = null)
        {
            _databaseFolder = databasePath;
        }
    }
}
