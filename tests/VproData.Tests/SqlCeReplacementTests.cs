/*
 * Creates a fresh .sdf through SqlCeEngine and runs SQL CE forms through SqlCeConnection:
 * sp_rename, INFORMATION_SCHEMA, IDENTITY with @@IDENTITY, GETDATE, DATEADD, DATEDIFF, TOP,
 * OFFSET/FETCH and an updatable result set. Run returns rows affected, and Read returns
 * first-column values. Both take parameters as alternating names and values. The data steps build
 * on each other, so each expected number follows from the rows the statements above leave behind.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using Xunit;

namespace VproData.Tests
{
    public partial class StorageTests
    {
        /// <summary>
        /// The SQL CE forms of the tree's SQL (the indications data access and performance store)
        /// that SQLite has no words for, run through the replacement.
        /// </summary>
        [Fact]
        public void TheSqlCeFormsTheTreeUsesRunOnTheReplacement()
        {
            string connectionString = "Data Source=" + Path.Combine(Root, Guid.NewGuid().ToString("N") + ".sdf") + ";Max Database Size=4091;Max Buffer Size=512";
            // CreateDatabase makes the file before the connection opens it, and the GUID name
            // gives every run a new database.
            new SqlCeEngine(connectionString).CreateDatabase();
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                connection.Open();
                Run(connection, "CREATE TABLE EventBlackList (MessageId nvarchar(255) NOT NULL, Description nvarchar(4000) NULL)");
                Run(connection, "EXEC sp_rename 'EventBlackList', 'EventBlockList'");
                // COUNT comes back as a long, so the expected value is 1L; a boxed long would not
                // equal an int 1.
                Assert.Equal(1L, Read(connection, "SELECT COUNT(TABLE_NAME) AS TableCount FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", "@TableName", "EventBlockList")[0]);
                // Only the first row is checked, which is MessageId's DATA_TYPE because the rows
                // are ordered by ORDINAL_POSITION.
                Assert.Equal("nvarchar", Read(connection, "SELECT DATA_TYPE, CASE WHEN CHARACTER_MAXIMUM_LENGTH IS NOT NULL THEN CHARACTER_MAXIMUM_LENGTH ELSE 1 END AS DATA_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@TABLE_NAME ORDER BY ORDINAL_POSITION", "@TABLE_NAME", "EventBlockList")[0]);

                Run(connection, "CREATE TABLE DataRetention (RowsToRetain int, DaysToRetain int)");
                // A single retention row keeps 3 rows and 7 days.
                Run(connection, "INSERT INTO DataRetention (RowsToRetain, DaysToRetain) VALUES (3, 7)");
                Run(connection, "CREATE TABLE Events (EventId BIGINT IDENTITY(1,1) NOT NULL PRIMARY KEY, MessageId nvarchar(255) NOT NULL, AddedOn datetime DEFAULT GETDATE())");
                for (int i = 1; i <= 5; i++)
                {
                    Run(connection, "INSERT INTO Events (MessageId) VALUES ('m" + i + "')");
                }
                // The five inserts get identities 1 to 5, so the last identity is 5.
                Assert.Equal(5L, Read(connection, "SELECT @@IDENTITY")[0]);

                // Events 1 and 2 are moved eight days back, which passes the 7-day limit.
                Run(connection, "UPDATE Events SET AddedOn = DATEADD(DAY, @Value, AddedOn) WHERE EventId <= 2", "@Value", -8);
                // Joining on the constant TempID pairs every event with the single retention row.
                // Only events 1 and 2 have a DATEDIFF of 8, which is over 7, so two rows go and
                // events 3, 4 and 5 remain.
                Assert.Equal(2, Run(connection, "DELETE FROM Events WHERE EventId IN (\tSELECT EventId    FROM (\t   SELECT TOP 1 DaysToRetain, 1 AS TempID      FROM DataRetention    ) x    JOIN (      SELECT EventId, AddedOn, 1 AS TempID      FROM Events   ) y   ON x.TempID=y.TempID\tWHERE DATEDIFF(day,AddedOn,GETDATE()) > DaysToRetain)"));
                // The newest event, 5, minus RowsToRetain 3, plus 1, gives 3: the lowest id among
                // the last three rows.
                Assert.Equal(3L, Read(connection, "SELECT TOP 1 y.EventId - x.RowsToRetain + 1 AS EventId FROM (\tSELECT TOP 1 RowsToRetain, 1 AS TempID\tFROM DataRetention \tWHERE RowsToRetain > 0 ) x JOIN (\tSELECT TOP 1 EventId, 1 AS TempID \tFROM Events \tORDER BY EventId DESC) y ON x.TempID=y.TempID")[0]);
                // The two ids below 5, taken newest first, are 4 and 3, and the outer ORDER BY
                // keeps them descending.
                Assert.Equal(new List<object> { 4L, 3L }, Read(connection, "SELECT EventId FROM Events WHERE EventId IN (SELECT TOP 2 EventId FROM Events WHERE EventId<@EventId ORDER BY EventId DESC) ORDER BY EventId DESC", "@EventId", 5L));
                // Of 3, 4 and 5 in ascending order, skipping one row and taking one leaves 4.
                Assert.Equal(new List<object> { 4L }, Read(connection, "SELECT EventId FROM Events ORDER BY EventId ASC OFFSET 1 ROWS FETCH NEXT 1 ROWS ONLY"));

                SqlCeCommand select = connection.CreateCommand();
                select.CommandText = "select * from Events";
                // Updatable and Scrollable let the view be counted and the first row changed in
                // place.
                SqlCeResultSet resultSet = select.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                // Three rows are left after the retention delete.
                Assert.Equal(3, resultSet.ResultSetView.Count);
                resultSet.ReadFirst();
                // The check below expects the first row read to be event 3, the lowest id left.
                resultSet.SetString(resultSet.GetOrdinal("MessageId"), "changed");
                resultSet.Update();
                Assert.Equal("changed", Read(connection, "SELECT MessageId FROM Events WHERE EventId = 3")[0]);
            }
        }

        private static int Run(SqlCeConnection connection, string sql, params object[] nameAndValue)
        {
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                // Names sit at even indexes and values at the odd index after each one. An
                // unpaired last name makes nameAndValue[i + 1] throw.
                for (int i = 0; i < nameAndValue.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)nameAndValue[i], nameAndValue[i + 1]);
                }
                // The retention delete's assertion relies on this affected-row count.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of every row.
        /// </summary>
        private static List<object> Read(SqlCeConnection connection, string sql, params object[] nameAndValue)
        {
            List<object> values = new List<object>();
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                for (int i = 0; i < nameAndValue.Length; i += 2)
                {
                    command.Parameters.AddWithValue((string)nameAndValue[i], nameAndValue[i + 1]);
                }
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetValue keeps the provider's own type, which is why callers compare
                        // with long literals such as 5L.
                        values.Add(reader.GetValue(0));
                    }
                }
            }
            return values;
        }
    }
}
