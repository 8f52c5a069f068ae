/*
 * Holds the SQL text and the column and parameter names that the data-access code uses against the
 * Events, DataRetention, Policies, PolicyFilters, FilterDefinitions, Subscriptions,
 * IndicationsClientList and Status tables. The statements take input in three ways: @-prefixed
 * parameters bound at run time, composite-format slots such as {0} filled by string formatting,
 * and %NAME% tokens replaced as plain text. A statement with a format slot or token left in it is
 * not valid SQL, so every slot and token must be filled before execution. Column constants are
 * read back from the result sets by name.
 */
namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    internal static class Constants
    {
        public const string ASCENDING = "ASC";
        public const string DESCENDING = "DESC";
        public const string LESS_THAN = "<";
        public const string GREATER_THAN = ">";

        /// <summary>
        /// Result columns are read by these names, so each must match a column or alias produced by
        /// the queries below. For example, COLUMN_ENTRIES matches "AS Entries" in
        /// SQL_QUERY_GET_EVENTS_ROW_COUNT.
        /// </summary>
        public const string COLUMN_ADDRESS = "Address";
        public const string COLUMN_CLIENT_IN_SUBSCRIPTION = "ClientInSubscription";
        public const string COLUMN_DAILY_RETRY_COUNT = "DailyRetryCount";
        public const string COLUMN_DAYS_RETRIED = "DaysRetried";
        public const string COLUMN_DAYS_TO_RETAIN = "DaysToRetain";
        public const string COLUMN_DESCRIPTION = "Description";
        public const string COLUMN_ENTRIES = "Entries";
        public const string COLUMN_ERROR_TYPE_ID = "ErrorTypeId";
        public const string COLUMN_EVENT_ID = "EventId";
        public const string COLUMN_FILTER_ID = "FilterId";
        public const string COLUMN_FILTER_NAME = "FilterName";
        public const string COLUMN_FILTER_TYPE = "FilterType";
        public const string COLUMN_FQDN = "FQDN";
        public const string COLUMN_MESSAGE_DESCRIPTION = "MessageDescription";
        public const string COLUMN_MESSAGE_ID = "MessageId";
        public const string COLUMN_MINIMUM_AMT_MAJOR_VERSION = "MinimumAMTMajorVersion";
        public const string COLUMN_MINIMUM_AMT_MINOR_VERSION = "MinimumAMTMinorVersion";
        public const string COLUMN_MINIMUM_APPLICATION_MAJOR_VERSION = "MinimumApplicationMajorVersion";
        public const string COLUMN_MINIMUM_APPLICATION_MINOR_VERSION = "MinimumApplicationMinorVersion";
        public const string COLUMN_MODIFIER = "Modifier";
        public const string COLUMN_NAME = "Name";
        public const string COLUMN_NOT_BLOCK_LISTED = "NotBlockListed";
        public const string COLUMN_OPERATION_ID = "OperationId";
        /// <summary>
        /// Has the same text as COLUMN_MODIFIER, so both read the Subscriptions.Modifier column
        /// selected by the status queries and the roll-up query.
        /// </summary>
        public const string COLUMN_OPERATION_MODIFIER = "Modifier";
        public const string COLUMN_PENDING_UNSUBSCRIBE_ALL_COUNT = "PendingUnsubscribeAllCount";
        public const string COLUMN_POLICY_ID = "PolicyId";
        public const string COLUMN_POLICY_NAME = "PolicyName";
        public const string COLUMN_PRIORITY = "Priority";
        public const string COLUMN_ROWS_TO_RETAIN = "RowsToRetain";
        public const string COLUMN_SENDER_NAME = "SenderName";
        public const string COLUMN_SETTING = "Setting";
        public const string COLUMN_SEVERITY_ID = "SeverityId";
        public const string COLUMN_STATUS_ID = "StatusId";
        public const string COLUMN_STATUS_TYPE_ID = "StatusTypeId";
        public const string COLUMN_SUBSCRIPTION_ID = "SubscriptionId";
        public const string COLUMN_SUBSCRIPTION_NAME = "SubscriptionName";
        public const string COLUMN_TIME_STAMP = "TimeStamp";
        public const string COLUMN_VALUE = "Value";

        public const string QUERY_PARAMETER_ADDED_ON = "@AddedOn";
        public const string QUERY_PARAMETER_AGE = "@Age";
        public const string QUERY_PARAMETER_DAILY_RETRY_COUNT = "@DailyRetryCount";
        public const string QUERY_PARAMETER_DAYS_RETRIED = "@DaysRetried";
        public const string QUERY_PARAMETER_DESCRIPTION = "@Description";
        public const string QUERY_PARAMETER_ERROR_TYPE = "@ErrorType";
        public const string QUERY_PARAMETER_EVENT_ID = "@EventId";
        public const string QUERY_PARAMETER_FAILED_STATUS = "@FailedStatus";
        public const string QUERY_PARAMETER_FILTER_ID = "@FilterId";
        public const string QUERY_PARAMETER_FILTER_NAME = "@FilterName";
        public const string QUERY_PARAMETER_FQDN = "@FQDN";
        public const string QUERY_PARAMETER_MAX_RETENTION_DAYS = "@MaxRetentionDays";
        public const string QUERY_PARAMETER_MESSAGE_ID = "@MessageId";
        public const string QUERY_PARAMETER_MODIFIER = "@Modifier";
        public const string QUERY_PARAMETER_OLD_OPERATION_ID = "@OldOperationId";
        public const string QUERY_PARAMETER_OLD_STATUS_TYPE_ID = "@OldStatusTypeId";
        public const string QUERY_PARAMETER_OPERATION_ID = "@OperationId";
        public const string QUERY_PARAMETER_POLICY_ID = "@PolicyId";
        public const string QUERY_PARAMETER_POLICY_NAME = "@PolicyName";
        public const string QUERY_PARAMETER_RETENTION_DAYS = "@RetentionDays";
        public const string QUERY_PARAMETER_ROW_COUNT = "@RowCount";
        public const string QUERY_PARAMETER_SENDER_NAME = "@SenderName";
        public const string QUERY_PARAMETER_SETTING = "@Setting";
        public const string QUERY_PARAMETER_SEVERITY = "@Severity";
        public const string QUERY_PARAMETER_STATUS_ID = "@StatusId";
        public const string QUERY_PARAMETER_STATUS_TYPE_ID = "@StatusTypeId";
        public const string QUERY_PARAMETER_STOPPED_STATUS = "@StoppedStatus";
        public const string QUERY_PARAMETER_SUBSCRIPTION_ID = "@SubscriptionId";
        public const string QUERY_PARAMETER_SUBSCRIPTION_NAME = "@SubscriptionName";
        public const string QUERY_PARAMETER_TIME_STAMP = "@TimeStamp";
        public const string QUERY_PARAMETER_VALUE = "@Value";

#region QUERY PLACE HOLDERS
        /// <summary>
        /// These tokens sit where a count or a SQL fragment is spliced in as text rather than
        /// bound. In SQL_QUERY_GET_SUBSCRIPTION_BY_STATUS_TYPE, %STATUSLIST% is followed directly
        /// by ORDER BY with no space between them. Replacing it with an empty string is therefore
        /// valid, but non-empty replacement text must supply its own leading AND and a trailing
        /// space.
        /// </summary>
        public const string QUERY_PLACE_HOLDER_STATUS_LIST = "%STATUSLIST%";
        public const string QUERY_PLACE_HOLDER_ROW_COUNT = "%ROWCOUNT%";
        public const string QUERY_PLACE_HOLDER_ROW_OFFSET = "%ROWOFFSET%";
#endregion

#region QUERY STRINGS

        public const string SQL_QUERY_GET_ALL_EVENT_SENDERS = "SELECT DISTINCT SenderName FROM Events ORDER BY SenderName";
        public const string SQL_QUERY_GET_ALL_MESSAGE_IDS = "SELECT DISTINCT MessageId FROM Events ORDER BY MessageId";
        /// <summary>
        /// Returns a single row whose count is read through COLUMN_ENTRIES; an empty Events table
        /// gives 0.
        /// </summary>
        public const string SQL_QUERY_GET_EVENTS_ROW_COUNT = "SELECT COUNT(EventId) AS Entries FROM Events";

// EventId will be immediately followed by the comparison symbol and added to a string format
#region EVENT PAGING SELECT
        public const string SQL_QUERY_EVENT_PAGING_COLUMNS = "EventId,TimeStamp,ErrorTypeId,SeverityId,MessageId,MessageDescription,SenderName";

        /// <summary>
        /// Slot {0} takes the page size and slot {1} takes ASCENDING or DESCENDING. For example,
        /// formatting with 50 and DESC yields the 50 rows with the highest EventId.
        /// </summary>
        public const string SQL_QUERY_EVENT_PAGING_INITIAL_SELECT_CLAUSE =
            "SELECT TOP {0} " +
            SQL_QUERY_EVENT_PAGING_COLUMNS +
            " FROM Events ORDER BY EventId {1}";

        public const string SQL_QUERY_EVENT_PAGING_NEXT_SELECT_CLAUSE =
            "SELECT TOP {0} " +
            SQL_QUERY_EVENT_PAGING_COLUMNS +
            " FROM Events WHERE EventId{1}@EventId " +
            "ORDER BY EventId {2}";

        public const string SQL_QUERY_EVENT_PAGING_PREVIOUS_SELECT_CLAUSE =
            "SELECT " + SQL_QUERY_EVENT_PAGING_COLUMNS +
            " FROM Events WHERE EventId IN ({0}) " +
            "ORDER BY EventId {1}";


        public const string SQL_QUERY_EVENT_PAGING_PREVIOUS_SUBQUERY = 
            "SELECT TOP {0} EventId " +
            "FROM Events " +
            "WHERE EventId{1}@EventId " +
            "ORDER BY EventId {2}";
#endregion EVENT PAGING SELECT

        /// <summary>
        /// Both derived tables carry TempID = 1, so the join pairs every event with the single
        /// DataRetention row and makes its DaysToRetain available per event. DATEDIFF(day) counts
        /// day boundaries crossed since AddedOn. With DaysToRetain = 30, an event 31 days old is
        /// deleted and one exactly 30 days old is kept. If DataRetention is empty, the join yields
        /// nothing and no events are deleted.
        /// </summary>
        public const string SQL_QUERY_DELETE_EVENTS_BY_AGE =
            "DELETE FROM Events " +
            "WHERE EventId IN (" +
            "\tSELECT EventId " +
            "   FROM (" +
            "\t   SELECT TOP 1 DaysToRetain, 1 AS TempID" +
            "      FROM DataRetention" +
            "    ) x" +
            "    JOIN (" +
            "      SELECT EventId, AddedOn, 1 AS TempID" +
            "      FROM Events" +
            "   ) y" +
            "   ON x.TempID=y.TempID" +
            "\tWHERE DATEDIFF(day,AddedOn,GETDATE()) > DaysToRetain)";

        /// <summary>
        /// %ROWCOUNT% must be replaced with a number. The statement then deletes that many events
        /// with the earliest TimeStamp; which events go among equal timestamps is not determined by
        /// the query.
        /// </summary>
        public const string SQL_QUERY_DELETE_EVENTS_BY_ROW_COUNT =
            "DELETE FROM Events " +
            "WHERE EventId IN (" +
            "   SELECT TOP %ROWCOUNT% EventId" +
            "   FROM Events" +
            "   ORDER BY TimeStamp ASC)";

        /// <summary>
        /// Used with the id computed by SQL_QUERY_GET_PURGE_EVENT_ID. Every EventId strictly below
        /// the bound is deleted.
        /// </summary>
        public const string SQL_QUERY_DELETE_EVENTS_LESS_THAN_EVENT_ID = "DELETE FROM Events WHERE EventId < @EventId";

        /// <summary>
        /// AddedOn is bound separately from TimeStamp. The age-based delete measures age from
        /// AddedOn, not from TimeStamp.
        /// </summary>
        public const string SQL_QUERY_ADD_EVENT =
            "INSERT INTO Events (TimeStamp,MessageId,MessageDescription,SenderName,ErrorTypeId,SeverityId,AddedOn) " +
            "VALUES (@TimeStamp,@MessageId,@Description,@SenderName,@ErrorType,@Severity,@AddedOn)";

        /// <summary>
        /// TOP 1 without ORDER BY means that if DataRetention holds several rows, which row is read
        /// is not determined by the query. The same applies to SQL_QUERY_GET_RETENTION_DAYS.
        /// </summary>
        public const string SQL_QUERY_GET_RETENTION_ROWS = "SELECT TOP 1 RowsToRetain FROM DataRetention";

        public const string SQL_QUERY_GET_RETENTION_DAYS = "SELECT TOP 1 DaysToRetain FROM DataRetention";

        /// <summary>
        /// Computes the lowest EventId to keep as the highest EventId minus RowsToRetain plus 1.
        /// For example, with a highest id of 1000 and RowsToRetain of 200, the result is 801, and
        /// deleting ids below 801 keeps 801 through 1000. No row is returned when RowsToRetain is
        /// 0, DataRetention is empty or Events is empty. Gaps in the ids leave fewer than
        /// RowsToRetain rows. The result is zero or negative when RowsToRetain exceeds the highest
        /// id.
        /// </summary>
        public const string SQL_QUERY_GET_PURGE_EVENT_ID =
            "SELECT TOP 1 y.EventId - x.RowsToRetain + 1 AS EventId FROM (" +
            "\tSELECT TOP 1 RowsToRetain, 1 AS TempID" +
            "\tFROM DataRetention " +
            "\tWHERE RowsToRetain > 0 " +
            ") x " +
            "JOIN (" +
            "\tSELECT TOP 1 EventId, 1 AS TempID " +
            "\tFROM Events " +
            "\tORDER BY EventId DESC" +
            ") y " +
            "ON x.TempID=y.TempID";

        public const string SQL_QUERY_REMOVE_CLIENT_FROM_SUBSCRIPTION_BY_ID =
            "DELETE FROM IndicationsClientList WHERE SubscriptionId=@SubscriptionId AND FQDN=@FQDN";

        public const string SQL_QUERY_GET_FILTER_ID_BY_NAME = "SELECT FilterId FROM FilterDefinitions WHERE FilterName=@FilterName";

        public const string SQL_QUERY_ADD_ASSOCIATED_POLICY_FILTER = "INSERT INTO PolicyFilters (PolicyId,FilterId) VALUES(@PolicyId,@FilterId)";

        /// <summary>
        /// Returns both name and id for each filter associated with the policy id. The by-name
        /// variant below returns names only.
        /// </summary>
        public const string SQL_QUERY_GET_ASSOCIATED_POLICY_FILTERS_BY_POLICY_ID =
            "SELECT FilterName,FilterId FROM FilterDefinitions WHERE FilterId IN ( " +
            "   SELECT FilterId " +
            "    FROM PolicyFilters " +
            "    WHERE PolicyId=@PolicyId)";

        public const string SQL_QUERY_GET_ASSOCIATED_POLICY_FILTERS_BY_POLICY_NAME =
            "SELECT f.FilterName FROM PolicyFilters p " +
            "JOIN FilterDefinitions f ON p.FilterId=f.FilterId " +
            "WHERE p.PolicyId IN ( " +
            "   SELECT PolicyId " +
            "    FROM Policies " +
            "    WHERE PolicyName=@PolicyName)";

        /// <summary>
        /// Removes only the association to the named filter; the FilterDefinitions row itself is
        /// untouched.
        /// </summary>
        public const string SQL_QUERY_DELETE_ASSOCIATED_POLICY_FILTER_BY_POLICY_ID_AND_FILTER_NAME =
            "DELETE FROM PolicyFilters WHERE PolicyId=@PolicyId AND FilterId IN (   " +
            "SELECT FilterId   " +
            "FROM FilterDefinitions    " +
            "WHERE FilterName=@FilterName)";

        public const string SQL_QUERY_DELETE_ALL_ASSOCIATED_POLICY_FILTERS_BY_POLICY_ID = "DELETE FROM PolicyFilters WHERE PolicyId=@PolicyId";

        public const string SQL_QUERY_GET_FILTER_NAMES_FROM_DEFINITIONS =
            "SELECT FilterId,FilterName,FilterType,MinimumApplicationMajorVersion,MinimumApplicationMinorVersion,MinimumAMTMajorVersion,MinimumAMTMinorVersion,Priority FROM FilterDefinitions";


        public const string SQL_QUERY_GET_ALL_POLICIES = "SELECT PolicyId,PolicyName FROM Policies";
        public const string SQL_QUERY_GET_POLICY_BY_NAME = "SELECT PolicyId,PolicyName FROM Policies WHERE PolicyName=@PolicyName";
        public const string SQL_QUERY_GET_POLICY_BY_ID = "SELECT PolicyId,PolicyName FROM Policies WHERE PolicyId=@PolicyId";

        public const string SQL_QUERY_GET_POLICY_ID_BY_POLICY_NAME = "SELECT PolicyId FROM Policies WHERE PolicyName=@PolicyName";
        public const string SQL_QUERY_INSERT_POLICY = "INSERT INTO Policies (PolicyName) VALUES (@PolicyName)";
        public const string SQL_QUERY_DELETE_POLICY_BY_NAME = "DELETE FROM Policies WHERE PolicyName=@PolicyName";


        public const string SQL_QUERY_ADD_CLIENT_TO_SUBSCRIPTION = "INSERT INTO IndicationsClientList (SubscriptionId,FQDN) VALUES (@SubscriptionId,@FQDN)";

        public const string SQL_QUERY_GET_SUBSCRIPTION_ID_BY_NAME = "SELECT SubscriptionId FROM Subscriptions WHERE SubscriptionName=@SubscriptionName";
        public const string SQL_QUERY_GET_SUBSCRIPTION_CLIENTS_BY_SUBSCRIPTION_NAME =
            "SELECT FQDN FROM IndicationsClientList icl " +
            "JOIN Subscriptions s ON icl.SubscriptionId=s.SubscriptionId " +
            "WHERE s.SubscriptionName=@SubscriptionName";

        public const string SQL_QUERY_ADD_SUBSCRIPTION = "INSERT INTO Subscriptions (SubscriptionName,PolicyId) VALUES (@SubscriptionName,@PolicyId)";
        /// <summary>
        /// Changes only the policy; a name that matches no subscription updates nothing, without
        /// error.
        /// </summary>
        public const string SQL_QUERY_UPDATE_SUBSCRIPTION = "UPDATE Subscriptions SET PolicyId=@PolicyId WHERE SubscriptionName=@SubscriptionName";
        public const string SQL_QUERY_GET_SUBSCRIPTION_BY_NAME = "SELECT SubscriptionId,SubscriptionName,PolicyId FROM Subscriptions WHERE SubscriptionName=@SubscriptionName";
        public const string SQL_QUERY_GET_ALL_SUBSCRIPTIONS = "SELECT SubscriptionId,SubscriptionName,PolicyId FROM Subscriptions";
        public const string SQL_QUERY_DELETE_SUBSCRIPTION_BY_NAME = "DELETE FROM Subscriptions WHERE SubscriptionName=@SubscriptionName";

        public const string SQL_QUERY_DELETE_STATUSES_BY_SUBSCRIPTION_ID = "DELETE FROM Status WHERE SubscriptionId=@SubscriptionId";

#region ADD STATUS
        /// <summary>
        /// Builds Status rows with INSERT ... SELECT, one for each match of subscription name,
        /// filter name and client FQDN. If any of these does not match, nothing is inserted and no
        /// error occurs. StatusTypeId, the retry counters and TimeStamp are omitted, so they take
        /// the table's default values.
        /// </summary>
        public const string SQL_QUERY_INSERT_STATUS =
            "INSERT INTO Status (SubscriptionId,FilterId,ClientId,OperationId) " +
            "SELECT s.SubscriptionId,f.FilterId,c.ClientId,@OperationId AS OperationId " +
            "FROM Subscriptions s " +
            "JOIN FilterDefinitions f ON f.FilterName=@FilterName " +
            "JOIN IndicationsClientList c ON s.SubscriptionId=c.SubscriptionId " +
            "WHERE s.SubscriptionName=@SubscriptionName AND c.FQDN=@FQDN";
#endregion

        /// <summary>
        /// TimeStamp is set from the database clock by GETDATE() rather than from a bound
        /// parameter.
        /// </summary>
        public const string SQL_QUERY_UPDATE_STATUS_BY_ID =
            "UPDATE Status " +
            "SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
            "WHERE StatusId=@StatusId";

#region GET STATUS
        /// <summary>
        /// Private because it is only composed into the public status queries. It ends with a space
        /// so that the FROM clause appended after it stays a separate token; the FROM clause also
        /// ends with a space for the same reason.
        /// </summary>
        private const string SQL_QUERY_STATUS_PAGING_COLUMNS =
            @"Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN ";

        private const string SQL_QUERY_STATUS_PAGING_FROM_CLAUSE =
            @"FROM Status " +
            @"JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
            @"JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
            @"JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId ";

        /// <summary>
        /// OFFSET ... FETCH is valid only after an ORDER BY, which
        /// SQL_QUERY_GET_SUBSCRIPTION_BY_STATUS_TYPE_ORDER_BY_FILTER_PRIORITY supplies before
        /// appending it.
        /// </summary>
        private const string SQL_QUERY_STATUS_OFFSET = "OFFSET %ROWOFFSET% ROWS FETCH NEXT %ROWCOUNT% ROWS ONLY";

        public const string SQL_QUERY_GET_ALL_STATUS_BY_SUBSCRIPTION_NAME =
            @"SELECT " + SQL_QUERY_STATUS_PAGING_COLUMNS +
            SQL_QUERY_STATUS_PAGING_FROM_CLAUSE +
            @"WHERE Subscriptions.SubscriptionName=@SubscriptionName";

        public const string SQL_QUERY_STATUS =
            @"SELECT " + SQL_QUERY_STATUS_PAGING_COLUMNS +
            SQL_QUERY_STATUS_PAGING_FROM_CLAUSE +
            @"WHERE Subscriptions.SubscriptionName=@SubscriptionName AND FilterDefinitions.FilterId=@FilterId AND IndicationsClientList.FQDN=@FQDN";

        /// <summary>
        /// Uses the same slot layout and two-step previous-page scheme as the event paging
        /// templates, keyed on StatusId.
        /// </summary>
        public const string SQL_QUERY_STATUS_PAGING_INITIAL_SELECT_CLAUSE =
            "SELECT TOP {0} " +
            SQL_QUERY_STATUS_PAGING_COLUMNS +
            SQL_QUERY_STATUS_PAGING_FROM_CLAUSE +
            "ORDER BY StatusId {1}";

        public const string SQL_QUERY_STATUS_PAGING_NEXT_SELECT_CLAUSE =
            "SELECT TOP {0} "
            + SQL_QUERY_STATUS_PAGING_COLUMNS
            + SQL_QUERY_STATUS_PAGING_FROM_CLAUSE
            + "WHERE StatusId{1}@StatusId "
            + "ORDER BY StatusId {2}";

        public const string SQL_QUERY_STATUS_PAGING_PREVIOUS_SELECT_CLAUSE =
            "SELECT "
            + SQL_QUERY_STATUS_PAGING_COLUMNS
            + SQL_QUERY_STATUS_PAGING_FROM_CLAUSE
            + "WHERE StatusId IN ({0}) ORDER BY StatusId {1}";
#endregion GET STATUS

        public const string SQL_QUERY_GET_SUBSCRIPTION_BY_STATUS_TYPE = "SELECT TOP %ROWCOUNT% " + SQL_QUERY_STATUS_PAGING_COLUMNS +
            SQL_QUERY_STATUS_PAGING_FROM_CLAUSE +
            @"WHERE Status.StatusId>@StatusId %STATUSLIST%" +
            @"ORDER BY Status.StatusId ASC";

        /// <summary>
        /// Pages by position rather than by key, ordering by filter Priority with the highest first
        /// and then by StatusId. With %ROWOFFSET% = 100 and %ROWCOUNT% = 50, it returns positions
        /// 101 through 150 of that ordering.
        /// </summary>
        public const string SQL_QUERY_GET_SUBSCRIPTION_BY_STATUS_TYPE_ORDER_BY_FILTER_PRIORITY =
            "SELECT " + SQL_QUERY_STATUS_PAGING_COLUMNS + SQL_QUERY_STATUS_PAGING_FROM_CLAUSE +
            @"WHERE Status.StatusId>0 %STATUSLIST%" +
            @"ORDER BY FilterDefinitions.Priority DESC, Status.StatusId ASC " +
            SQL_QUERY_STATUS_OFFSET;

        /// <summary>
        /// Selects from Status alone, because only StatusId is needed for the IN list of the
        /// previous-page clause.
        /// </summary>
        public const string SQL_QUERY_STATUS_PAGING_PREVIOUS_SUBQUERY = "SELECT TOP {0} StatusId FROM Status WHERE StatusId{1}@StatusId ORDER BY StatusId {2}";

        public const string SQL_QUERY_CHANGE_STATUS_SUBSCRIBE_FAILED_TO_UNSUBSCRIBE_SUCCESS =
            @"UPDATE Status " +
            @"SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
            @"WHERE SubscriptionId=@SubscriptionId AND OperationId=@OldOperationId AND (StatusTypeId=@FailedStatus OR StatusTypeId=@StoppedStatus)";

        /// <summary>
        /// A row changes only if both its operation and its status type equal the old values given,
        /// so rows already moved on are left alone.
        /// </summary>
        public const string SQL_QUERY_CHANGE_SUBSCRIPTION_STATUS_TO_UNSUBSCRIBE =
            "UPDATE Status " +
            "SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
            "WHERE SubscriptionId=@SubscriptionId AND OperationId=@OldOperationId AND StatusTypeId=@OldStatusTypeId";

        /// <summary>
        /// Returns one row for each distinct combination of status type and operation across the
        /// subscription's Status rows. Because the join is an inner join, a subscription with no
        /// Status rows yields no rows.
        /// </summary>
        public const string SQL_QUERY_GET_SUBSCRIPTION_STATUS_ROLL_UP =
            "SELECT DISTINCT Status.StatusTypeId, Status.OperationId, Subscriptions.SubscriptionId, Subscriptions.Modifier " +
            "FROM Status " +
            "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
            "WHERE Subscriptions.SubscriptionName=@SubscriptionName";

        public const string SQL_QUERY_SET_SUBSCRIPTION_OPERATION_MODIFIER = "UPDATE Subscriptions SET Modifier=@Modifier WHERE SubscriptionName=@SubscriptionName";

        /// <summary>
        /// Counts rows with OperationId 1, plus rows with OperationId 2 whose StatusTypeId is
        /// neither 3 nor 4. Because comparing NULL with &lt;&gt; is not true, rows with OperationId
        /// 2 and a NULL StatusTypeId are not counted.
        /// </summary>
        public const string SQL_QUERY_GET_PENDING_UNSUBSCRIBE_ALL_COUNT =
            "SELECT COUNT(StatusId) AS PendingUnsubscribeAllCount FROM Status WHERE OperationId=1 OR " +
            "(OperationId=2 AND StatusTypeId<>3 AND StatusTypeId<>4)";
#endregion
    }
}
