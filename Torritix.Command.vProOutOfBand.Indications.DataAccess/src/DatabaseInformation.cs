using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// This class implements the static methods that provide database storage size and remaining consumption information.
    /// </summary>
    public sealed class DatabaseInformation
    {
        #region Singleton Pattern

        /// <summary>
        /// Lock object
        /// </summary>
        private static object __lockObject = new object();

        /// <summary>
        /// Hold the instance for the singleton
        /// </summary>
        private static volatile DatabaseInformation __instance;

        /// <summary>
        /// Public accessor to the instance.
        /// </summary>
        public static DatabaseInformation Instance
        {
            // Double-checked locking: the unlocked test skips the lock once the instance exists,
            // and the second test inside the lock stops two threads that both saw null from each
            // building one. The field is volatile so the first test reads the latest value.
            get
            {
                if (__instance == null)
                {
                    lock (__lockObject)
                    {
                        if (__instance == null)
                        {
                            __instance = new DatabaseInformation();
                        }
                    }
                }
                return __instance;
            }
        }
        #endregion Singleton Pattern

        #region Constants
        /// <summary>
        /// The number of bytes in a megabyte.
        /// </summary>
        private const long BYTES_IN_A_MEGABYTE = (1048576);        // Bytes in a MB (i.e. MB to Bytes)

        /// <summary>
        /// The number of megabytes in SQL CE.
        /// </summary>
        private const long MAXIMUM_DATABASE_SIZE_IN_MEGABYTES = (4091);
        
        /// <summary>
        /// The number of bytes in SQL CE.
        /// </summary>
        private const long MAXIMUM_DATABASE_SIZE_IN_BYTES = (MAXIMUM_DATABASE_SIZE_IN_MEGABYTES * BYTES_IN_A_MEGABYTE);

        /// <summary>
        /// The Column Overhead accounted for per column.
        /// </summary>
        private const int COLUMN_SIZE_OVERHEAD_DIVISOR = 256;

        /// <summary>
        /// Database table information SQL query.
        /// </summary>
        private const string SQL_QUERY_TABLE_INFORMATION = "SELECT DATA_TYPE," +
            "   CASE WHEN CHARACTER_MAXIMUM_LENGTH IS NOT NULL THEN" +
            "      CHARACTER_MAXIMUM_LENGTH" +
            "   ELSE" +
            "      1" +
            "   END AS DATA_LENGTH" +
            " FROM INFORMATION_SCHEMA.COLUMNS" +
            " WHERE TABLE_NAME=@TABLE_NAME" +
            " ORDER BY ORDINAL_POSITION";

        /// <summary>
        /// Indication events table size query.
        /// </summary>
        private const string SQL_QUERY_GET_EVENTS_TABLE_ROW_COUNT = "SELECT COUNT(*) AS Entries FROM Events";
        #endregion Constants

        #region Methods
        
        /// <summary>
        /// Constructor
        /// </summary>
        private DatabaseInformation()
        {
        }
        
        /// <summary>
        /// Get the connection string for the given database type.
        /// </summary>
        /// <param name="databaseType">Database Type</param>
        /// <returns>Connection string</returns>
        private string GetConnectionString(DatabaseTypes databaseType)
        {
            string connectionString = null;
            
            DatabaseSettings databaseSettings = DatabaseSettings.Instance;
            
            if (databaseType == DatabaseTypes.Configuration)
            {
                connectionString = databaseSettings.ConfigurationsConnectionString;
            }
            else
            {
                connectionString = databaseSettings.IndicationsConnectionString;
            }

            return connectionString;
        }

        /// <summary>
        /// Get the path to the given database.
        /// </summary>
        /// <param name="databaseType">Database Type</param>
        /// <returns>Database path</returns>
        private string GetDatabasePath(DatabaseTypes databaseType)
        {
            string path = null;
            // The connection is never opened. Its Database property is read straight from the
            // connection string, so this gives the file path without touching the file.
            using (SqlCeConnection sqlConnection = new SqlCeConnection(GetConnectionString(databaseType)))
            {
                path = sqlConnection.Database;
            }
            return path;
        }

        /// <summary>
        /// Get the current file size of the given database.
        /// </summary>
        /// <param name="databaseType">Database Type</param>
        /// <returns>Database file size in bytes</returns>
        public long GetDatabaseFileSizeInBytes(DatabaseTypes databaseType)
        {
            // Set the database file size in bytes to an invalid value.
            // This will be returned if a proper size is not obtained.
            long databaseFileSizeInBytes = long.MinValue;

            // Get the database file path.
            string databasePath = GetDatabasePath(databaseType);

            // Check to see if the database file exists.
            if (File.Exists(databasePath))
            {
                // Get the file size.
                FileInfo fileInfo = new FileInfo(databasePath);
                // This is the size of the whole file, including every table and any free pages,
                // not just the Events rows.
                databaseFileSizeInBytes = fileInfo.Length;
            }

            // Return the database file size in bytes.
            return databaseFileSizeInBytes;
        }

        /// <summary>
        /// Get table row size in bytes by querying the database and determining the row size.
        /// </summary>
        /// <param name="databaseType">Database Type</param>
        /// <param name="tableName">Database table name</param>
        /// <returns>Table row size in bytes.</returns>
        private int GetTableRowSizeInBytes(DatabaseTypes databaseType, string tableName)
        {
            // Every row starts with this fixed overhead before any column is counted, so a table
            // with no known columns still reports 6 bytes.
            const int READ_ONLY_METADATA_COLUMN_OVERHEAD = 6;
            int tableRowSizeInBytes = READ_ONLY_METADATA_COLUMN_OVERHEAD;

            using (SqlCeConnection dbConnection = new SqlCeConnection(GetConnectionString(databaseType)))
            {
                dbConnection.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(SQL_QUERY_TABLE_INFORMATION, dbConnection))
                {
                    cmd.Parameters.AddWithValue("@TABLE_NAME", tableName);
                    using (SqlCeDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string typeName = reader.GetString(reader.GetOrdinal("DATA_TYPE"));
                            // The query returns 1 when CHARACTER_MAXIMUM_LENGTH is null, so
                            // fixed-size types use only their dictionary size. A column whose type
                            // is not in the dictionary adds nothing.
                            int columnSizeInBytes = reader.GetInt32(reader.GetOrdinal("DATA_LENGTH"));

                            if (_sqlTypeDictionary.ContainsKey(typeName))
                            {
                                // For nvarchar the length is in characters and the dictionary size
                                // is 1, so a 100-character column counts as 100 bytes.
                                int unadjustedColumnDataSizeInBytes = _sqlTypeDictionary[typeName] * columnSizeInBytes;
                                // This adds one overhead byte per started block of 256 bytes. For
                                // example, 100 bytes gives 0 + 1 = 1, 256 gives 1 + 0 = 1, and 300
                                // gives 1 + 1 = 2. An 8-byte bigint therefore counts as 9.
                                int columnOverheadSizeInBytes = unadjustedColumnDataSizeInBytes / COLUMN_SIZE_OVERHEAD_DIVISOR + (unadjustedColumnDataSizeInBytes % COLUMN_SIZE_OVERHEAD_DIVISOR > 0 ? 1 : 0);
                                int columnDataSizeInBytes = unadjustedColumnDataSizeInBytes + columnOverheadSizeInBytes;
                                tableRowSizeInBytes += columnDataSizeInBytes;
                            }
                        }
                    }
                }

                dbConnection.Close();
            }

            return tableRowSizeInBytes;
        }

        /// <summary>
        /// Get the indications row size.
        /// </summary>
        /// <returns>The indications row size.</returns>
        private int GetEventsRowSize()
        {
            // This is the width worked out from the schema. The percentage methods below use the
            // average from the file size instead.
            int rowSize = GetTableRowSizeInBytes(DatabaseTypes.Indications, "Events");
            return rowSize;
        }

        /// <summary>
        /// Gets the number of rows in the events table.
        /// </summary>
        /// <returns> Number of rows in the events table.</returns>
        private int GetEventRowCount()
        {
            using (EventsDataAccessor dataAccess = new EventsDataAccessor(null))
            {
                return dataAccess.GetEventRowCount();
            }
        }

        /// <summary>
        /// Get the indication events table row size.
        /// </summary>
        /// <returns>The row size.</returns>
        private double GetEventsAverageRowSize()
        {
            // Calculate the current indication row size.
            double rowCount = Convert.ToDouble(GetEventRowCount());
            // Dividing by a row count of 0 gives Infinity, or NaN if the size is also 0. A missing
            // file gives long.MinValue, so the average comes out negative.
            return Convert.ToDouble(GetDatabaseFileSizeInBytes(DatabaseTypes.Indications)) / rowCount;
        }

        /// <summary>
        /// Get the indications row utilization percentage.
        /// </summary>
        /// <returns>The row utilization as a percent.</returns>
        public double GetIndicationsRowUtilizationPercentage()
        {
            // If no maximum row count can be read, the method reports 100 percent.
            double percentage = 100;

            using (GlobalSettingsDataAccessor dataAccess = new GlobalSettingsDataAccessor(null))
            {
                int rowsMax = Int32.MaxValue;

                // Get the maximum number of rows, and compare the current number of rows to it.
                if (dataAccess.GetRetentionRowsMax(out rowsMax))
                {
                    double maxPossibleRows = Convert.ToDouble(rowsMax);
                    // The result is not capped, so it goes above 100 when the table holds more
                    // rows than the configured maximum. A maximum of 0 gives Infinity or NaN.
                    percentage = (Convert.ToDouble(GetEventRowCount()) / maxPossibleRows) * 100;
                }
            }

            return percentage;
        }

        /// <summary>
        /// Get the indications file size utilization percentage.
        /// This uses the maximum file size of the source provider and the average row size, then calculates how much of the possible row count is used.
        /// </summary>
        /// <returns>The range</returns>
        public double GetIndicationsFileSizeUtilizationPercentage()
        {
            // Get the maximum database size.
            double max = Convert.ToDouble(MAXIMUM_DATABASE_SIZE_IN_BYTES);

            // Get the average row size this indication events table.
            double rowSize = GetEventsAverageRowSize();

            // Get the maximum number of rows than this indications database can contain.
            double maxRowCount = max / rowSize;

            // Get the current number of rows in this indications database.
            double eventRowCount = Convert.ToDouble(GetEventRowCount());

            // Get the current number of rows / maximum number of rows.
            double percentageBySize = Convert.ToDouble(eventRowCount / maxRowCount) * 100;

            // The row count cancels out, so this equals the file size divided by the 4091 MB
            // limit, times 100. For example, a 409.1 MB file gives 10. With an empty table the
            // average is Infinity and the result is 0.
            return percentageBySize;
        }

        #endregion Methods

        #region Private Fields
        /// <summary>
        /// SQL Server CE Data Types to their Max Record Size
        /// .NET code for SQL Server return data types:
        /// http://msdn.microsoft.com/en-us/library/yy6y35y8(v=VS.80).aspx
        /// </summary>
        private Dictionary<string, int> _sqlTypeDictionary = new Dictionary<string, int>
                                                          {
                                                              {"bigint", 8},
                                                              {"int", 4},
                                                              {"smallint", 2},
                                                              {"tinyint", 1},
                                                              {"datetime", 8},
                                                              {"nvarchar", 1},
                                                          };
        #endregion Private Fields
    }
}
