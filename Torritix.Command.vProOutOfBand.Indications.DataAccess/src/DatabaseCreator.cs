/*
 * Creates a SQL Server Compact database file with its tables when it is missing, and renames an
 * older table in an existing indications database. EnsureDatabaseExists takes the file location
 * from the connection string, creates the folder and file if needed, then CreateDatabaseTables
 * runs each statement that GetSqlCommands cuts out of a resource script. The script is chosen by
 * whether the connection string contains the Configuration enum name. UpdateIndicationsDBTable
 * asks INFORMATION_SCHEMA through DoesTableExist before calling sp_rename, so it changes nothing
 * when the old table is absent.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;

/// <summary>
/// Class to create the database and tables
/// </summary>
namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// Helper class for database creation
    /// </summary>
    public static class DatabaseCreator
    {
        /// <summary>
        /// Checks if the database exists and creates it if it doesn't
        /// </summary>
        public static void EnsureDatabaseExists(string connectionString)
        {
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                // The connection is never opened here; it only supplies the database location,
                // which the following lines treat as a file path.
                string databasePath = connection.Database;
                string directoryPath = Path.GetDirectoryName(databasePath);
                if ( ! Directory.Exists(directoryPath) )
                {
                    // The folder has to exist before the engine can create the file inside it.
                    Directory.CreateDirectory(directoryPath);
                }
                if (!File.Exists(databasePath))
                {
                    using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                    {
                        engine.CreateDatabase();

                        // Tables are built only for a newly created file, so an existing file
                        // never has the script run on it again.
                        CreateDatabaseTables(connectionString);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the SQL commands from the table resource used to create or update database tables
        /// </summary>
        /// <returns>List of strings of SQL commands</returns>
        private static List<string> GetSqlCommands(string connectionString)
        {
            string databaseTableResources;
            // The choice rests on a substring match: a connection string containing
            // "Configuration" gets the configurations script, and every other string gets the
            // indications script.
            if(connectionString.Contains(DatabaseTypes.Configuration.ToString()))
            {
                databaseTableResources = Resources.ConfigurationsTables;
            }
            else
            {
                databaseTableResources = Resources.IndicationsTables;
            }
            List<string> sqlCommands = new List<string>();
            // Statements are separated by a newline followed by GO, so "CREATE TABLE A
            // (...)\r\nGO\r\nCREATE TABLE B (...)" yields two pieces, and the newline left after
            // GO stays at the front of the next piece.
            string[] commandSeparator = new string[] { Environment.NewLine + "GO" };
            foreach (string command in databaseTableResources.Split(commandSeparator, StringSplitOptions.RemoveEmptyEntries))
            {
                // Line breaks are removed rather than turned into spaces, so words split across
                // script lines must carry their own spacing.
                string commandText = command.Replace(Environment.NewLine, string.Empty);
                if (!string.IsNullOrWhiteSpace(commandText))
                {
                    sqlCommands.Add(commandText);
                }
            }

            return sqlCommands;
        }

        /// <summary>
        /// Adds tables/columns to the database
        /// </summary>
        private static void CreateDatabaseTables(string connectionString)
        {
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                using (var command = new SqlCeCommand())
                {
                    command.Connection = connection;
                    connection.Open();

                    // Statements run in script order on one open connection, and an exception
                    // stops the loop at the failing statement.
                    foreach (string commandText in GetSqlCommands(connectionString))
                    {
                        command.CommandText = commandText;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Determines of a specified table exists
        /// </summary>
        /// <param name="connectionString">Connection string to the database</param>
        /// <param name="tableName">Table to check for</param>
        /// <returns>true if the table exists or false if it doesn't</returns>
        private static bool DoesTableExist(string connectionString, string tableName)
        {
            string sqlQuery = string.Format(@"SELECT COUNT(TABLE_NAME) AS TableCount FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName");
            int tableCount = -1;
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                connection.Open();

                using (SqlCeCommand command = new SqlCeCommand(sqlQuery, connection))
                {
                    command.Parameters.AddWithValue("@TableName", tableName);
                    using (SqlCeDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Only the first row is read; if no row comes back, tableCount keeps
                            // -1.
                            tableCount = dataReader.GetInt32(dataReader.GetOrdinal("TableCount"));
                            break;
                        }
                    }
                }
            }
            // The result is true only when exactly one table has that name.
            return tableCount == 1;
        }

        public static void UpdateIndicationsDBTable(string connectionString)
        {
            if(DoesTableExist(connectionString, "EventBlackList"))
            {
                using (SqlCeConnection connection = new SqlCeConnection(connectionString))
                {
                    using (var command = new SqlCeCommand())
                    {
                        command.Connection = connection;
                        connection.Open();
                        //  rename table to EventBlockList
                        command.CommandText = "EXEC sp_rename 'EventBlackList', 'EventBlockList'";
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
