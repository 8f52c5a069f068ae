/*
 * Reads, pages, inserts and purges rows of the Events table in the indications SQL Server Compact
 * database, using the connection from the BaseDataAccessor base class. Two private builders
 * compose the SELECT text. Sender and message id filters and the paging anchor go in as
 * parameters, and the public methods add a filter parameter only when its placeholder appears in
 * the text. GetEventData maps each row to an EventData. AddEvent and both purges lock the
 * connection object; the purges run in a transaction and take their limits from the DataRetention
 * table. Most methods rethrow errors, while AddEvent and the purges log them and report the
 * outcome through their return value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Text;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    public class EventsDataAccessor : BaseDataAccessor
    {
        private string BuildNonPagingQuery(bool newestFirst = false,
            string sender = null, string messageId = null)
        {
            var queryString =
                "SELECT EventId,TimeStamp,ErrorTypeId,SeverityId,MessageId,MessageDescription,SenderName FROM Events ";

            var constraints = new List<string>();

            if (!String.IsNullOrWhiteSpace(sender))
            {
                constraints.Add(String.Format("{0}={1}", "SenderName", "@SenderName"));
            }

            if (!String.IsNullOrWhiteSpace(messageId))
            {
                constraints.Add(String.Format("{0}={1}", "MessageId", "@MessageId"));
            }

            var sb = new StringBuilder();
            sb.Append(queryString);

            if (constraints.Count > 0)
            {
                // The base text ends with a space, so WHERE follows it directly; conditions are
                // joined with AND.
                sb.AppendFormat("WHERE {0}", String.Join(" AND ", constraints.ToArray()));
            }

            sb.AppendFormat(" ORDER BY {0} {1}", "EventId", newestFirst ? "DESC" : "ASC");
            
            return sb.ToString();
        }

        /// <summary>
        /// Keyset paging on EventId. A zero in either id gives the first page. Otherwise pageNext
        /// continues after lastEventId, and a previous page reads the rowCount ids before
        /// firstEventId in the current sort order.
        /// </summary>
        private string BuildPagingQuery(long firstEventId, long lastEventId, int rowCount, 
            bool newestFirst = false, bool pageNext = true,
            string sender = null, string messageId = null)
        {
            // Blank sender or message id means no filter on that column.
            var filter = String.Empty;
            // Each condition starts with " AND " so that it can be appended after the EventId
            // comparison in the later queries.
            if (!String.IsNullOrWhiteSpace(sender))
                filter += " AND SenderName=@SenderName";
            if (!String.IsNullOrWhiteSpace(messageId))
                filter += " AND MessageId=@MessageId";

            // First call
            if (firstEventId == 0 || lastEventId == 0)
            {
                // Substring(5) removes the leading " AND " so the first condition follows WHERE.
                // For example, both filters give "WHERE SenderName=@SenderName AND
                // MessageId=@MessageId ".
                return String.Format("SELECT TOP {0} EventId,TimeStamp,ErrorTypeId,SeverityId,MessageId,MessageDescription,SenderName FROM Events {2}ORDER BY EventId {1}", 
                    rowCount,
                    newestFirst ? "DESC" : "ASC",
                    filter.Length > 0 ? "WHERE " + filter.Substring(5) + " " : String.Empty);
            }
            else
            {
                // Next
                if (pageNext)
                {
                    // Ascending example: lastEventId 40 and rowCount 10 give EventId>@EventId
                    // ORDER BY EventId ASC, which returns 41 to 50 when the ids are contiguous.
                    return String.Format("SELECT TOP {0} EventId,TimeStamp,ErrorTypeId,SeverityId,MessageId,MessageDescription,SenderName FROM Events WHERE EventId{1}@EventId{3} ORDER BY EventId {2}",
                        rowCount,
                        newestFirst ? "<" : ">",
                        newestFirst ? "DESC" : "ASC",
                        filter);
                }
                // Previous
                else
                {
                    // The subquery walks away from the anchor in reverse order so TOP picks the
                    // rows nearest to it. Ascending example with firstEventId 41 and rowCount 10:
                    // EventId<41 ORDER BY DESC takes 40 down to 31, and the outer query returns
                    // them as 31 to 40. The filters are applied only here; the outer query just
                    // matches ids.
                    var subquery = String.Format("SELECT TOP {0} EventId FROM Events WHERE EventId{1}@EventId{3} ORDER BY EventId {2}",
                            rowCount,
                            newestFirst ? ">" : "<",
                            newestFirst ? "ASC" : "DESC",
                            filter);

                    return String.Format("SELECT EventId,TimeStamp,ErrorTypeId,SeverityId,MessageId,MessageDescription,SenderName FROM Events WHERE EventId IN ({0}) ORDER BY EventId {1}",
                        subquery,
                        newestFirst ? "DESC" : "ASC");
                }
            }
        }

        /// <summary>
        /// Reads each column by name, so the column order in the SELECT does not matter. A NULL in
        /// any column makes its typed getter throw.
        /// </summary>
        private EventData GetEventData(System.Data.IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }

            var eventData = new EventData()
            {
                EventId = dataRecord.GetInt64(dataRecord.GetOrdinal("EventId")),
                TimeStamp = dataRecord.GetDateTime(dataRecord.GetOrdinal("TimeStamp")),
                AlertType = dataRecord.GetInt32(dataRecord.GetOrdinal("ErrorTypeId")),
                Severity = dataRecord.GetInt32(dataRecord.GetOrdinal("SeverityId")),
                MessageId = dataRecord.GetString(dataRecord.GetOrdinal("MessageId")),
                Description = dataRecord.GetString(dataRecord.GetOrdinal("MessageDescription")),
                Sender = dataRecord.GetString(dataRecord.GetOrdinal("SenderName")),
            };

            return eventData;
        }

        /// <summary>
        /// Returns the RowsToRetain value of the first DataRetention row, or 0 when the table has
        /// no rows.
        /// </summary>
        private int GetNumberOfRowsToRetain()
        {
            var rowsToRetain = 0;

            try
            {
                using (var command = new SqlCeCommand("SELECT TOP 1 RowsToRetain FROM DataRetention", this.DatabaseConnection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rowsToRetain = reader.GetInt32(reader.GetOrdinal("RowsToRetain"));
                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return rowsToRetain;
        }

        /// <summary>
        /// Computes the lowest EventId that survives a row-count purge: the highest EventId minus
        /// RowsToRetain plus one. Example: highest 1000 and RowsToRetain 100 give 901, so 901 to
        /// 1000 are kept. The constant TempID joins the two single-row subqueries. The result is 0
        /// when Events is empty or no retention row has RowsToRetain above 0, and it can be
        /// negative when RowsToRetain exceeds the highest id. The command runs inside the caller's
        /// transaction.
        /// </summary>
        private long GetPurgeMinimumEventId(SqlCeConnection connection, SqlCeTransaction transaction)
        {
            var eventId = 0L;

            using (var command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = @"SELECT TOP 1 y.EventId - x.RowsToRetain + 1 AS EventId FROM " +
                    "(\tSELECT TOP 1 RowsToRetain, 1 AS TempID" +
                    "\tFROM DataRetention \tWHERE RowsToRetain > 0 ) x JOIN " +
                    "(\tSELECT TOP 1 EventId, 1 AS TempID \tFROM Events " +
                    "\tORDER BY EventId DESC) y ON x.TempID=y.TempID";

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        eventId = reader.GetInt64(reader.GetOrdinal("EventId"));
                    }
                }
            }

            return eventId;
        }

        #region public

        public EventsDataAccessor(string databasePath = null) : base(databasePath)
        {
            // Marks this accessor as working on the indications database.
            this.DatabaseType = DatabaseTypes.Indications;
        }

        public int GetEventRowCount()
        {
            // COUNT always yields one row, so this start value remains only if the reader returns
            // none.
            var numberOfEvents = Int32.MinValue;
            using (var command = new SqlCeCommand("SELECT COUNT(EventId) AS Entries FROM Events", this.DatabaseConnection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    numberOfEvents = reader.GetInt32(reader.GetOrdinal("Entries"));
                    break;
                }
            }
            return numberOfEvents;
        }

        /// <summary>
        /// Returns a new list, empty when nothing matches. Because the builder emits a placeholder
        /// only for a non-blank value, each parameter is added exactly when it is used.
        /// </summary>
        public List<EventData> GetEvents(string messageId, string sender, bool newestFirst)
        {
            List<EventData> eventCollection = null;

            try
            {
                var innerQuery = this.BuildNonPagingQuery(newestFirst, sender, messageId);
                using (var command = new SqlCeCommand(innerQuery, this.DatabaseConnection))
                {
                    if (innerQuery.Contains("@SenderName"))
                        command.Parameters.AddWithValue("@SenderName", sender);

                    if (innerQuery.Contains("@MessageId"))
                        command.Parameters.AddWithValue("@MessageId", messageId);

                    using (var reader = command.ExecuteReader())
                    {
                        eventCollection = new List<EventData>();
                        while (reader.Read())
                        {
                            eventCollection.Add(this.GetEventData(reader));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return eventCollection;
        }

        /// <summary>
        /// The caller passes the first and last EventId of the page currently shown. Zero ids are
        /// allowed and request the first page; negative ids or a rowCount below 1 throw before any
        /// query runs.
        /// </summary>
        public List<EventData> GetEventsWithPaging(long firstEventId, long lastEventId, int rowCount, bool newestFirst = false, 
            bool pageNext = true, string sender = null, string messageId = null)
        {
            if (firstEventId < 0)
                throw new ArgumentOutOfRangeException("firstEventId");

            if (lastEventId < 0)
                throw new ArgumentOutOfRangeException("lastEventId");

            if (rowCount <= 0)
                throw new ArgumentOutOfRangeException("rowCount");

            List<EventData> eventCollection = null;

            try
            {
                var query = this.BuildPagingQuery(firstEventId, lastEventId, rowCount, newestFirst, pageNext, sender, messageId);
                using (var command = new SqlCeCommand(query, this.DatabaseConnection))
                {
                    // Next pages anchor on lastEventId and previous pages on firstEventId. The
                    // first-page query has no @EventId, so the value is supplied but not used.
                    command.Parameters.AddWithValue("@EventId", pageNext ? lastEventId : firstEventId);
                    if (query.Contains("@SenderName"))
                        command.Parameters.AddWithValue("@SenderName", sender);
                    if (query.Contains("@MessageId"))
                        command.Parameters.AddWithValue("@MessageId", messageId);
                    using (var reader = command.ExecuteReader())
                    {
                        eventCollection = new List<EventData>();
                        while (reader.Read())
                        {
                            eventCollection.Add(this.GetEventData(reader));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return eventCollection;
        }

        /// <summary>
        /// Returns the distinct sender names in sorted order, leaving out blank ones.
        /// </summary>
        public List<string> GetAllEventSenders()
        {
            List<string> eventSenders = null;

            try
            {
                using (var command = new SqlCeCommand("SELECT DISTINCT SenderName FROM Events ORDER BY SenderName", this.DatabaseConnection))
                using (var reader = command.ExecuteReader())
                {
                    eventSenders = new List<string>();
                    while (reader.Read())
                    {
                        var senderName = reader.GetString(reader.GetOrdinal("SenderName"));
                        if (!String.IsNullOrWhiteSpace(senderName))
                        {
                            eventSenders.Add(senderName);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return eventSenders;
        }

        /// <summary>
        /// Returns the distinct message ids in sorted order, leaving out blank ones.
        /// </summary>
        public List<string> GetAllMessageIds()
        {
            List<string> messageIds = null;

            try
            {
                using (var command = new SqlCeCommand("SELECT DISTINCT MessageId FROM Events ORDER BY MessageId", this.DatabaseConnection))
                using (var reader = command.ExecuteReader())
                {
                    messageIds = new List<string>();
                    while (reader.Read())
                    {
                        var messageId = reader.GetString(reader.GetOrdinal("MessageId"));
                        if (!String.IsNullOrWhiteSpace(messageId))
                        {
                            messageIds.Add(messageId);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return messageIds;
        }
        
        /// <summary>
        /// Deletes events whose AddedOn lies more than DaysToRetain days before now, using the
        /// first DataRetention row. Example: with DaysToRetain 30, a row added 31 days ago is
        /// deleted and one added 30 days ago is kept. Returns the number deleted, 0 when
        /// DataRetention is empty because the join yields nothing, or -1 when the delete failed and
        /// was rolled back.
        /// </summary>
        public int PurgeEventsByAge()
        {
            var numberOfEventsAffected = -1;
            try
            {
                var connection = this.DatabaseConnection;
                // Serializes this purge with AddEvent and the other purge when they use the same
                // connection object.
                lock (connection)
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            using (var command = connection.CreateCommand())
                            {
                                command.Transaction = transaction;
                                command.CommandText = "DELETE FROM Events WHERE EventId IN (" + 
                                    "\tSELECT EventId " +
                                    "   FROM (" +
                                    "\t   SELECT TOP 1 DaysToRetain, 1 AS TempID " +
                                    "     FROM DataRetention " +
                                    "   ) x " +
                                    "   JOIN (" +
                                    "      SELECT EventId, AddedOn, 1 AS TempID " +
                                    "     FROM Events" +
                                    "   ) y " +
                                    "  ON x.TempID=y.TempID" +
                                    "\tWHERE DATEDIFF(day,AddedOn,GETDATE()) > DaysToRetain)";
                                numberOfEventsAffected = command.ExecuteNonQuery();
                            }
                            // Immediate mode writes the commit to disk at once instead of waiting
                            // for the connection's flush interval.
                            transaction.Commit(CommitMode.Immediate);
                        }
                        catch (Exception ex)
                        {
                            // The failure is rolled back and logged but not rethrown, so the
                            // caller sees it only through the -1 result.
                            transaction.Rollback();

                            Log.Write(LogLevelEnum.ERROR, "OOBI-EDA-PEBA01", "Unable to purge events by age");
                            Log.Write(LogLevelEnum.ERROR, ex, "OOBI-EDA-PEBA01");
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return numberOfEventsAffected;
        }
        
        /// <summary>
        /// Keeps the RowsToRetain newest EventIds and deletes the older ones. Returns the number
        /// deleted, or 0 when there is nothing to purge or the purge failed; a failure is logged
        /// and rolled back.
        /// </summary>
        public int PurgeEventsByDataRetentionRowCount()
        {
            var numberOfEventsAffected = 0;

            try
            {
                var connection = this.DatabaseConnection;
                lock (connection)
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            // first call SELECT, determine minimum EventID (still exists after purge)
                            var minimumEventId = this.GetPurgeMinimumEventId(connection, transaction);
                            if (minimumEventId <= 0)
                            {
                                // Leaving here disposes the transaction uncommitted, but no change
                                // has been made by this point.
                                return numberOfEventsAffected;
                            }

                            // then call DELETE where EventID < minimum EventID
                            // return delete count back...
                            using (var command = connection.CreateCommand())
                            {
                                command.Transaction = transaction;
                                command.CommandText = "DELETE FROM Events WHERE EventId < @EventId";
                                command.Parameters.AddWithValue("@EventId", minimumEventId);

                                numberOfEventsAffected = command.ExecuteNonQuery();
                            }
                            transaction.Commit(CommitMode.Immediate);
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();

                            Log.Write(LogLevelEnum.ERROR, "OOBI-EDA-PEBD01", "Unable to purge events by row count");
                            Log.Write(LogLevelEnum.ERROR, ex, "OOBI-EDA-PEBD01");
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return numberOfEventsAffected;
        }
        
        /// <summary>
        /// Moves every AddedOn back by n + 1 days; for example, 5 becomes DATEADD(DAY, -6,
        /// AddedOn). With DaysToRetain equal to n, every shifted row then has a day difference of
        /// at least n + 1 and so qualifies for PurgeEventsByAge. Returns the number of rows
        /// updated. It runs without the lock or a transaction.
        /// </summary>
        private int SubtractDaysFromAddedOnColumn(int numberOfDaysToSubtract)
        {
            int retValue = 0;

            try
            {
                using (var command = new SqlCeCommand("UPDATE Events SET AddedOn = DATEADD(DAY, @Value, AddedOn)", this.DatabaseConnection))
                {
                    command.Parameters.AddWithValue("@Value", -(numberOfDaysToSubtract + 1));

                    retValue = command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Null arguments throw, but empty strings are accepted. EventId is left to the database.
        /// AddedOn records local insertion time apart from indicationTime, and PurgeEventsByAge
        /// reads it. Returns true when a row was inserted; a database failure is logged and returns
        /// false instead of throwing.
        /// </summary>
        public bool AddEvent(DateTime indicationTime, string sender, string messageId, 
            string messageDescription, int alertType, int severity)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            if (messageId == null)
            {
                throw new ArgumentNullException("messageId");
            }
            if (messageDescription == null)
            {
                throw new ArgumentNullException("messageDescription");
            }

            int result = -1;
            try
            {
                var connection = this.DatabaseConnection;
                lock (connection)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"INSERT INTO Events (TimeStamp,MessageId,MessageDescription,SenderName,ErrorTypeId,SeverityId,AddedOn) " +
                            @"VALUES (@TimeStamp,@MessageId,@Description,@SenderName,@ErrorType,@Severity,@AddedOn)";

                        command.Parameters.AddWithValue("@TimeStamp", indicationTime);
                        command.Parameters.AddWithValue("@SenderName", sender);
                        command.Parameters.AddWithValue("@MessageId", messageId);
                        command.Parameters.AddWithValue("@Description", messageDescription);
                        command.Parameters.AddWithValue("@ErrorType", alertType);
                        command.Parameters.AddWithValue("@Severity", severity);
                        command.Parameters.AddWithValue("@AddedOn", DateTime.Now);

                        result = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.ERROR, ex, "OOBI-EIDA-AE02");
            }

            return result > 0;
        }

        #endregion
    }
}
