// Stands in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0): creates the database
// file named by a connection string, here an empty SQLite file.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Creates the file; like SQL CE it fails when the file exists or its folder does not.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.FilePath(_connectionString);
            if (File.Exists(path))
            {
                throw new SqlCeException("The database file already exists. [ Data Source = " + path + " ]");
            }
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
            {
                throw new SqlCeException("The path is not valid. Check the directory for the database. [ Path = " + path + " ]");
            }
            using (SqliteConnection connection = new SqliteConnection(SqlCeConnection.SqliteConnectionString(path, false)))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    // Writes the file header, so the new file is a database from the start.
                    command.CommandText = "PRAGMA user_version = 1";
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
