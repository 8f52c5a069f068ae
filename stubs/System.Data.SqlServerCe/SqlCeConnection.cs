// Stands in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0): a connection to one
// database file, kept as a SQLite file through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string _connectionString;
        private SqliteConnection _inner;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return _inner; }
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// The path of the database file named by "Data Source" (|DataDirectory| expanded).
        /// </summary>
        public override string Database
        {
            get { return FilePath(_connectionString); }
        }

        public override string DataSource
        {
            get { return Database; }
        }

        public override string ServerVersion
        {
            // A fixed string, whatever file is open; SQL CE reports the version of the engine that
            // serves the connection.
            get { return "4.0.8876.1"; }
        }

        public override ConnectionState State
        {
            get { return _inner == null ? ConnectionState.Closed : _inner.State; }
        }

        /// <summary>
        /// Opens the file; like SQL CE, a missing file or one that is not a database fails here.
        /// </summary>
        public override void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string path = Database;
            if (!File.Exists(path))
            {
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]");
            }
            _inner = new SqliteConnection(SqliteConnectionString(path, true));
            try
            {
                _inner.Open();
                using (SqliteCommand check = _inner.CreateCommand())
                {
                    check.CommandText = "SELECT COUNT(*) FROM sqlite_master";
                    check.ExecuteScalar();
                }
            }
            catch (SqliteException ex)
            {
                _inner.Dispose();
                _inner = null;
                throw new SqlCeException("The database file may be corrupted. [ Data Source = " + path + " ]", ex);
            }
        }

        public override void Close()
        {
            if (_inner != null)
            {
                _inner.Dispose();
                _inner = null;
            }
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("BeginTransaction requires an open connection.");
            }
            // The isolation level argument is ignored and SQLite's own default transaction is
            // begun, whereas SQL CE honours ReadCommitted, RepeatableRead and Serializable.
            return new SqlCeTransaction(this, _inner.BeginTransaction());
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQL CE connection holds one database file.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The file path in a SQL CE connection string; separators follow the running system.
        /// </summary>
        internal static string FilePath(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            object value;
            if (!builder.TryGetValue("Data Source", out value) && !builder.TryGetValue("DataSource", out value))
            {
                throw new ArgumentException("The connection string names no Data Source.");
            }
            string path = Convert.ToString(value);
            if (path.StartsWith("|DataDirectory|", StringComparison.OrdinalIgnoreCase))
            {
                string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                path = Path.Combine(dataDirectory, path.Substring("|DataDirectory|".Length).TrimStart('\\', '/'));
            }
            if (Path.DirectorySeparatorChar != '\\')
            {
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            }
            return path;
        }

        internal static string SqliteConnectionString(string path, bool failIfMissing)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.Version = 3;
            builder.FailIfMissing = failIfMissing;
            builder.DefaultTimeout = 5;
            return builder.ConnectionString;
        }
    }
}
