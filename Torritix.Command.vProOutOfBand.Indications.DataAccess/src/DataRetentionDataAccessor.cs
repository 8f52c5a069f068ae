using Torritix.CommonFramework.Logging;
using System;
using System.Data.SqlServerCe;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// This class implements the DataRetention table functions
    /// </summary>
    public class DataRetentionDataAccessor : BaseDataAccessor
    {
        #region Private Constants

        /// <summary>
        /// Days to Retain column name
        /// </summary>
        private const string COLUMN_DAYS_TO_RETAIN = "DaysToRetain";

        /// <summary>
        /// Rows to Retain Column name
        /// </summary>
        private const string COLUMN_ROWS_TO_RETAIN = "RowsToRetain";

        /// <summary>
        /// Temporary column name until more specific column name is given
        /// </summary>
        private const string TEMPORARY_COLUMN_NAME = "column";

		// SQL query to update Data Retention
		private const string SQL_QUERY_UPDATE_DATA_RETENTION = "UPDATE DataRetention SET " + TEMPORARY_COLUMN_NAME + "=@" + TEMPORARY_COLUMN_NAME + " WHERE " + TEMPORARY_COLUMN_NAME + "=" + TEMPORARY_COLUMN_NAME;
		#endregion Private Constants

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DataRetentionDataAccessor()
			: base(null)
		{
			// Set to indications database since data retention table is in this database
			this.DatabaseType = DatabaseTypes.Indications;
		}
		#endregion Constructor

		#region Private Methods

		/// <summary>
		/// Update a column in the DataRetention table
		/// </summary>
		/// <param name="columnName">Column to update</param>
		/// <param name="value">Value to set</param>
		/// <returns>Number of rows updated</returns>
		private int UpdateColumn(string columnName, int value)
		{
			// Initialize return
			int rowsUpdated = 0;

			// Format SQL query
			string sqlQuery = SQL_QUERY_UPDATE_DATA_RETENTION.Replace(TEMPORARY_COLUMN_NAME, columnName);

			// Errors are logged and then rethrown, so callers still see the original exception.
			try
			{
				using (SqlCeCommand cmd = new SqlCeCommand(sqlQuery, this.DatabaseConnection))
				{
					// The Replace above turned "@column" into "@" plus the column name, so the
					// parameter name has to be built the same way to match the query.
					cmd.Parameters.AddWithValue("@" + columnName, value);
					rowsUpdated = cmd.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				Log.Write(LogLevelEnum.Error, ex, "OOBI-DRDA-UC01");
				throw;
			}

			// Return number of rows updated
			return rowsUpdated;
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Update Rows To Retain
		/// </summary>
		/// <param name="rowsToRetain">Rows to retain value</param>
		/// <returns>True on success, false on failure.</returns>
		public bool UpdateRowsToRetain(int rowsToRetain)
		{
			// The WHERE clause compares the column with itself, so it matches every row where the
			// column is not NULL. This returns false when the table is empty or every value in the
			// column is NULL.
			return UpdateColumn(COLUMN_ROWS_TO_RETAIN, rowsToRetain) > 0;
		}

		/// <summary>
		/// Update Days To Retain
		/// </summary>
		/// <param name="daysToRetain">Days to retain value</param>
		/// <returns>True on success, false on failure.</returns>
		public bool UpdateDaysToRetain(int daysToRetain)
		{
			return UpdateColumn(COLUMN_DAYS_TO_RETAIN, daysToRetain) > 0;
		}
		#endregion Public Methods
	}
}
