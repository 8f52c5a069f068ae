/*
 * Supplies one lazily created shared instance holding the database folder and the SQL Server
 * Compact connection strings for the indications and configurations databases. The folder defaults
 * to a subfolder of the machine-wide common application data directory, and code in the same
 * assembly can replace it. Each connection string is built on its first read from the folder, a
 * fixed file name and shared options, then cached. A folder set after a string has been built does
 * not change that string, so the folder must be set before either connection string is first read.
 */
using System;
using System.IO;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    public sealed class DatabaseSettings
    {
        private const string DATABASE_SUBFOLDER = @"Torritix\Indications";
        /// <summary>
        /// {0} receives the full path of the .sdf file; the other options are the same for both
        /// databases.
        /// </summary>
        private const string CONNECTION_STRING_FORMAT = 
            "Data Source={0};Max Database Size=4091;Max Buffer Size=512;Flush Interval=5;Default Lock Timeout=5000";

        internal const string INDICATIONS_DATABASE_FILE = "Indications.sdf";
        internal const string CONFIGURATIONS_DATABASE_FILE = "Configurations.sdf";

        /// <summary>
        /// Volatile so that a thread reading the field outside the lock sees a fully constructed
        /// object.
        /// </summary>
        private static volatile DatabaseSettings _instance;
        private static object _lockObject = new object();

        private string _configurationConnectionString;
        private string _indicationsConnectionsString;
        private string _databaseFolder;

        private DatabaseSettings()
        {
        }

        public static DatabaseSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock(_lockObject)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance while this one waited.
                        if (_instance == null)
                        {
                            _instance = new DatabaseSettings();
                        }
                    }
                }
                return _instance;
            }
        }

        public string DatabaseFolder
        {
            get
            {
                // Setting the folder to null makes the next read fall back to the default again.
                if (_databaseFolder == null)
                {
                   var folderBase = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                   _databaseFolder = System.IO.Path.Combine(folderBase, DATABASE_SUBFOLDER);
                }

                return _databaseFolder;
            }
            internal set
            { 
                _databaseFolder = value;
            }
        }

        public string ConfigurationsConnectionString
        {
            get
            {
                // A blank cached value counts as unset, so the string is built on the first read
                // and reused after that.
                if(string.IsNullOrWhiteSpace(_configurationConnectionString))
                {
                    _configurationConnectionString = String.Format(CONNECTION_STRING_FORMAT,
                        Path.Combine(this.DatabaseFolder, CONFIGURATIONS_DATABASE_FILE));
                }
                return _configurationConnectionString;
            }
        }

        public string IndicationsConnectionString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_indicationsConnectionsString))
                {
                    _indicationsConnectionsString = String.Format(CONNECTION_STRING_FORMAT, System.IO.Path.Combine(this.DatabaseFolder, INDICATIONS_DATABASE_FILE));
                }
                return _indicationsConnectionsString;
            }
        }
    }
}
