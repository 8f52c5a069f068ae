using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// Handles retrieving and storing global settings in the database
    /// </summary>
    public class GlobalSettingsDataAccessor : BaseDataAccessor
    {
        #region Constants

        /// <summary>
        /// Column name for setting Id
        /// </summary>
        private const string COLUMN_SETTING_ID = "SettingId"; 

        /// <summary>
        /// Column name for setting name
        /// </summary>
        private const string COLUMN_SETTING_NAME = "SettingName";

        /// <summary>
        /// Column name for value name
        /// </summary>
        private const string COLUMN_SETTING_VALUE = "SettingValue";

        /// <summary>
        /// Parameter for a setting Id
        /// </summary>
        private const string QUERY_PARAMETER_SETTING_ID = "@SettingId";

        /// <summary>
        /// Parameter for a setting name
        /// </summary>
        private const string QUERY_PARAMETER_SETTING_NAME = "@SettingName";

        /// <summary>
        /// Parameter for a setting value
        /// </summary>
        private const string QUERY_PARAMETER_SETTING_VALUE = "@SettingValue";

        #endregion

        #region Setting names

        /// <summary>
        /// Name of the setting for the current row count
        /// </summary>
        public const string SETTING_NAME_CURRENT_ROW_COUNT = "CurrentRowCount";

        /// <summary>
        /// Name of the setting for the minimum number row count
        /// </summary>
        public const string SETTING_NAME_MINIMUM_ROW_COUNT = "MinimumRowCount";

        /// <summary>
        /// Name of the setting for the maximum row count
        /// </summary>
        public const string SETTING_NAME_MAXIMUM_ROW_COUNT = "MaximumRowCount";

        /// <summary>
        /// Name of the setting for the current number of days
        /// </summary>
        public const string SETTING_NAME_CURRENT_DAY_COUNT = "CurrentDayCount";

        /// <summary>
        /// Name of the setting for the minimum number of days
        /// </summary>
        public const string SETTING_NAME_MINIMUM_DAY_COUNT = "MinimumDayCount";

        /// <summary>
        /// Name of the setting for the maximum number of days
        /// </summary>
        public const string SETTING_NAME_MAXIMUM_DAY_COUNT = "MaximumDayCount";

        /// <summary>
        /// Name of the setting for the authentication type
        /// </summary>
        public const string SETTING_NAME_AUTHENTICATION_TYPE = "AuthenticationType";

        /// <summary>
        /// Name of the setting for the sender Id type
        /// </summary>
        public const string SETTING_NAME_SENDER_ID_TYPE = "SenderIdType";

        /// <summary>
        /// Name of the setting for the retry days
        /// </summary>
        public const string SETTING_NAME_RETRY_DAYS = "RetryDays";

        /// <summary>
        /// Name of the setting for the retry delay
        /// </summary>
        public const string SETTING_NAME_RETRY_DELAY = "RetryDelayInMinutes";

        /// <summary>
        /// Name of the setting for retries per day
        /// </summary>
        public const string SETTING_NAME_RETRY_MAXIMUM = "RetryMaxPerDay";

        /// <summary>
        /// Name of the setting for the listener IP
        /// </summary>
        public const string SETTING_NAME_LISTENER_IP = "ListenerIP";

        /// <summary>
        /// Name of the setting for the listener port
        /// </summary>
        public const string SETTING_NAME_LISTENER_PORT = "ListenerPort";

        /// <summary>
        /// Name of the setting for unsubscribe all
        /// </summary>
        public const string SETTING_NAME_UNSUBSCRIBE_ALL = "UnsubscribeAll";

        /// <summary>
        /// Name of the setting for the minimum thread count
        /// </summary>
        public const string SETTING_NAME_MINIMUM_THREAD_COUNT = "MinimumThreadCount";

        /// <summary>
        /// Name of the setting for the maximum thread count
        /// </summary>
        public const string SETTING_NAME_MAXIMUM_THREAD_COUNT = "MaximumThreadCount";

        /// <summary>
        /// Name of the setting for the maximum queue size
        /// </summary>
        public const string SETTING_NAME_MAXIMUM_QUEUE_SIZE = "MaximumQueueSize";

        /// <summary>
        /// Name of the setting for the unsubscribe all throttle
        /// </summary>
        public const string SETTING_NAME_UNSUBSCRIBE_ALL_THROTTLE = "ThrottleForUnsubscribeAll";

        /// <summary>
        /// Name of the setting for the Task probe time
        /// </summary>
        public const string SETTING_NAME_TASK_PROBE_TIME = "TaskProbeTimeInSeconds";

        /// <summary>
        /// Name of the setting for the Purge period
        /// </summary>
        public const string SETTING_NAME_PURGE_PERIOD_IN_HOURS = "PurgePeriodInHours";

        #endregion

        #region SQL queries

        /// <summary>
        /// SQL query to update a setting
        /// </summary>
        private const string SQL_QUERY_SET_SETTING_VALUE = "UPDATE GlobalSettings SET SettingValue=@SettingValue WHERE SettingName=@SettingName";

        /// <summary>
        /// SQL query to get a setting value
        /// </summary>
        private const string SQL_QUERY_GET_SETTING_VALUE = "SELECT SettingValue FROM GlobalSettings WHERE SettingName=@SettingName";

        /// <summary>
        /// SQL query to get all the settings
        /// </summary>
        private const string SQL_QUERY_GET_ALL_SETTINGS = "SELECT SettingName,SettingValue FROM GlobalSettings";

        #endregion

        #region Private values

        /// <summary>
        /// Type of sender Id to use for Fqdn
        /// </summary>
        private const int SENDER_ID_FQDN = 1;

        /// <summary>
        /// Class to access the DataRetention table
        /// </summary>
        private DataRetentionDataAccessor _dataRetentionAccessor;

        /// <summary>
        /// Property for the DataRetention table accessor
        /// </summary>
        private DataRetentionDataAccessor DataRetentionAccessor
        {
            // One retention accessor is created on first use and reused, with its own connection,
            // for this object's lifetime.
            get
            {
                if (null == _dataRetentionAccessor)
                {
                    _dataRetentionAccessor = new DataRetentionDataAccessor();
                }

                return _dataRetentionAccessor;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gets the value of the specified global setting
        /// </summary>
        /// <param name="settingName">Setting to get the value of</param>
        /// <param name="settingValue">Value of the retrieved global setting item</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>        
        private bool GetSettingValue(string settingName, out string settingValue)
        {
            // Stays false when no row matches, while settingValue is then the empty string.
            bool hadReturnedRows = false;

            // A blank name is rejected before the database is touched.
            if (string.IsNullOrWhiteSpace(settingName))
            {
                throw new ArgumentNullException("settingName");
            } 

            settingValue = string.Empty;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_GET_SETTING_VALUE, DatabaseConnection))
                {
                    command.Parameters.AddWithValue(QUERY_PARAMETER_SETTING_NAME, settingName);

                    using (SqlCeDataReader dataReader = command.ExecuteReader())
                    {
                        // Only the first matching row is read if the name appears more than once.
                        while (dataReader.Read())                        
                        {
                            settingValue = dataReader.GetString(dataReader.GetOrdinal(COLUMN_SETTING_VALUE));
                            hadReturnedRows = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The failure is logged and rethrown, so callers see the exception, not a false
                // return.
                Log.Write(LogLevelEnum.Warning, exception, "OOBI-GSDA-GSV01");
                throw;
            }

            return hadReturnedRows;
        }

        /// <summary>
        /// Gets the value of the specified global setting
        /// </summary>
        /// <param name="settingName">Setting to get the value of</param>
        /// <param name="settingValue">Value of the retrieved global setting item</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>        
        private bool GetSettingValue(string settingName, out int settingValue)
        {
            string value = null;
            GetSettingValue(settingName, out value);
            // False either when the setting is missing or when its stored text is not an integer;
            // the out value is then 0.
            return int.TryParse(value, out settingValue);
        }

        /// <summary>
        /// Updates a setting value
        /// </summary>
        /// <param name="settingName">Name of the setting</param>
        /// <param name="settingValue">New value of the setting</param>
        /// <returns>Number of rows updated</returns>
        private int UpdateSettingValue(string settingName, int settingValue)
        {
            return UpdateSettingValue(settingName, settingValue.ToString());
        }

        /// <summary>
        /// Updates a setting value
        /// </summary>
        /// <param name="settingName">Name of the setting</param>
        /// <param name="settingValue">New value of the setting</param>
        /// <returns>Number of rows updated</returns>
        private int UpdateSettingValue(string settingName, string settingValue)
        {
            if (string.IsNullOrWhiteSpace(settingName))
            {
                throw new ArgumentNullException("settingName");
            }
            else if (string.IsNullOrWhiteSpace(settingName))
            {
                throw new ArgumentNullException("settingValue");
            }
            // Starts at int.MinValue so callers comparing with zero treat a result never set as a
            // failed update.
            int returnCount = int.MinValue;

            try
            {
                // The transaction and the command both use the connection property, which counts
                // two accesses; a connection swap between them would bind the command to a
                // different connection.
                using (SqlCeTransaction transaction = this.DatabaseConnection.BeginTransaction())
                {
                    using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_SET_SETTING_VALUE, this.DatabaseConnection))
                    {
                        command.Parameters.AddWithValue(QUERY_PARAMETER_SETTING_NAME, settingName);
                        command.Parameters.AddWithValue(QUERY_PARAMETER_SETTING_VALUE, settingValue);
                        command.Transaction = transaction;

                        // An UPDATE only; a setting whose row does not exist affects 0 rows and is
                        // never inserted.
                        returnCount = command.ExecuteNonQuery();
                    }

                    // Immediate commit writes to disk before returning so the value survives a
                    // process stop.
                    transaction.Commit(CommitMode.Immediate);
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Warning, exception, "OOBI-GSDA-USV01");
                throw;
            }

            return returnCount;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
        public GlobalSettingsDataAccessor(string databasePath = null) : base(databasePath)
        {
            // Must be set here because the base constructor runs first and the database type is
            // read only on the first connection access.
            DatabaseType = DatabaseTypes.Configuration;
        }

        /// <summary>
        /// Gets the sender Id type
        /// </summary>
        /// <param name="senderType">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetSenderIdType(out int senderType)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_SENDER_ID_TYPE, out senderType);
        }

        /// <summary>
        /// Sets the sender Id type
        /// </summary>
        /// <param name="senderType">New value for the setting</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetSenderIdType(int senderType)
        {
            // True only if at least one row was updated, so a missing setting row gives false.
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_SENDER_ID_TYPE, senderType) > 0);
        }

        /// <summary>
        /// Gets the authentication type
        /// </summary>
        /// <param name="authenticationType">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetAuthenticationType(out int authenticationType)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_AUTHENTICATION_TYPE, out authenticationType);
        }

        /// <summary>
        /// Sets the authentication type
        /// </summary>
        /// <param name="authenticationType">New value for the setting</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetAuthenticationType(int authenticationType)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_AUTHENTICATION_TYPE, authenticationType) > 0);
        }

        /// <summary>
        /// Gets the number of retry days
        /// </summary>
        /// <param name="retryDays">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetDaysToRetry(out int retryDays)
        {
            return GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_DAYS, out retryDays);
        }

        /// <summary>
        /// Sets mth number of days to retry
        /// </summary>
        /// <param name="retryDays">Number of days to retry</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetDaysToRetry(int retryDays)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_DAYS, retryDays) > 0);
        }

        /// <summary>
        /// Gets the retry delay, in minutes
        /// </summary>
        /// <param name="retryDelay">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetryDelay(out int retryDelay)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_DELAY, out retryDelay);
        }

        /// <summary>
        /// Sets the retry delay, in minutes
        /// </summary>
        /// <param name="retryDelay">Retry delay</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetRetryDelay(int retryDelay)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_DELAY, retryDelay) > 0);
        }

        /// <summary>
        /// Gets the number of retries per day
        /// </summary>
        /// <param name="retriesPerDay">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetriesPerDay(out int retriesPerDay)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_MAXIMUM, out retriesPerDay);
        }

        /// <summary>
        /// Sets the number retries per day
        /// </summary>
        /// <param name="retriesPerDay">Number of retries per day</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetRetriesPerDay(int retriesPerDay)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_RETRY_MAXIMUM, retriesPerDay) > 0);
        }

        /// <summary>
        /// Gets the maximum retention days
        /// </summary>
        /// <param name="maximumDays">Maximum number of days to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionDaysMax(out int maximumDays)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_DAY_COUNT, out maximumDays);
        }

        /// <summary>
        /// Gets the minimum retention days
        /// </summary>
        /// <param name="minimumDays">Minimum number of days to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionDaysMin(out int minimumDays)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MINIMUM_DAY_COUNT, out minimumDays);
        }

        /// <summary>
        /// Gets the current number of days to retain events
        /// </summary>
        /// <param name="dayCount">Current number of days to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionDays(out int dayCount)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_CURRENT_DAY_COUNT, out dayCount);
        }

        /// <summary>
        /// Sets the number of days to retain events and updates the database
        /// </summary>
        /// <param name="dayCount">Number of days to retain events</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetRetentionDays(int dayCount)
        {
            // Retention is updated first; if it fails the short-circuit skips the setting, and if
            // the setting write then fails the retention change is not rolled back.
            return (this.DataRetentionAccessor.UpdateDaysToRetain(dayCount) && this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_CURRENT_DAY_COUNT, dayCount) > 0);
        }

        /// <summary>
        /// Gets the maximum retention rows
        /// </summary>
        /// <param name="maximumRows">Maximum number of rows to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionRowsMax(out int maximumRows)
        {
            return GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_ROW_COUNT, out maximumRows);
        }

        /// <summary>
        /// Gets the minimum retention rows
        /// </summary>
        /// <param name="minimumRows">Minimum number of rows to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionRowsMin(out int minimumRows)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MINIMUM_ROW_COUNT, out minimumRows);
        }

        /// <summary>
        /// Gets the current number of rows to retain events
        /// </summary>
        /// <param name="rowCount">Current number of rows to retain events</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetRetentionRows(out int rowCount)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_CURRENT_ROW_COUNT, out rowCount);
        }

        /// <summary>
        /// Sets the number of rows to retain events and updates the database
        /// </summary>
        /// <param name="rowCount">Number of rows to retain events</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetRetentionRows(int rowCount)
        {
            // Same order as for days: the retention table changes before the stored setting, with
            // no shared transaction.
            return (this.DataRetentionAccessor.UpdateRowsToRetain(rowCount) && this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_CURRENT_ROW_COUNT, rowCount) > 0);
        }

        /// <summary>
        /// Gets the listener IP
        /// </summary>
        /// <param name="listenerIP">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetListenerIP(out string listenerIP)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_LISTENER_IP, out listenerIP);
        }

        /// <summary>
        /// Sets the listener IP
        /// </summary>
        /// <param name="listenerIP">New value for the IP</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetListenerIP(string listenerIP)
        {
            // A null IP reaches the update unchecked here; only SaveGlobalSettings rejects null.
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_LISTENER_IP, listenerIP) > 0);
        }

        /// <summary>
        /// Gets the listener port
        /// </summary>
        /// <param name="listenerPort">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetListenerPort(out int listenerPort)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_LISTENER_PORT, out listenerPort);
        }

        /// <summary>
        /// Sets the listener port
        /// </summary>
        /// <param name="listenerPort">New value for the port</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetListenerPort(int listenerPort)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_LISTENER_PORT, listenerPort) > 0);
        }

        /// <summary>
        /// Gets the unsubscribe all setting
        /// </summary>
        /// <param name="unsubscribeAll">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetUnsubscribeAll(out string unsubscribeAll)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_UNSUBSCRIBE_ALL, out unsubscribeAll);
        }

        /// <summary>
        /// Sets the unsubscribe all setting
        /// </summary>
        /// <param name="unsubscribeAll">New value for the unsubscribe all</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetUnsubscribeAll(bool unsubscribeAll)
        {
            // Stored as the text of the boolean, so it is read back as a string, not an int.
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_UNSUBSCRIBE_ALL, unsubscribeAll.ToString()) > 0);
        }

        /// <summary>
        /// Gets the minimum thread count setting
        /// </summary>
        /// <param name="minimumThreadCount">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetMinimumThreadCount(out int minimumThreadCount)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MINIMUM_THREAD_COUNT, out minimumThreadCount);
        }

        /// <summary>
        /// Sets the minimum thread count setting
        /// </summary>
        /// <param name="minimumThreadCount">New value for the minimum thread count</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetMinimumThreadCount(int minimumThreadCount)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MINIMUM_THREAD_COUNT, minimumThreadCount) > 0);
        }

        /// <summary>
        /// Gets the maximum thread count setting
        /// </summary>
        /// <param name="maximumThreadCount">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetMaximumThreadCount(out int maximumThreadCount)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_THREAD_COUNT, out maximumThreadCount);
        }

        /// <summary>
        /// Sets the maximum thread count setting
        /// </summary>
        /// <param name="maximumThreadCount">New value for the maximum thread count</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetMaximumThreadCount(int maximumThreadCount)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_THREAD_COUNT, maximumThreadCount) > 0);
        }

        /// <summary>
        /// Gets the maximum queue size setting
        /// </summary>
        /// <param name="maximumQueueSize">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetMaximumQueueSize(out int maximumQueueSize)
        {
            return this.GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_QUEUE_SIZE, out maximumQueueSize);
        }

        /// <summary>
        /// Sets the maximum queue size setting
        /// </summary>
        /// <param name="maximumQueueSize">New value for the maximum queue size</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetMaximumQueueSize(int maximumQueueSize)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_MAXIMUM_QUEUE_SIZE, maximumQueueSize) > 0);
        }

        /// <summary>
        /// Gets the unsubscribe all throttle setting
        /// </summary>
        /// <param name="unsubscribeAllThrottle">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetUnsubscribeAllThrottle(out int unsubscribeAllThrottle)
        {
            return GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_UNSUBSCRIBE_ALL_THROTTLE, out unsubscribeAllThrottle);
        }

        /// <summary>
        /// Sets the unsubscribe all throttle setting
        /// </summary>
        /// <param name="unsubscribeAllThrottle">New value for the unsubscribe allthrottle</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetUnsubscribeAllThrottle(int unsubscribeAllThrottle)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_UNSUBSCRIBE_ALL_THROTTLE, unsubscribeAllThrottle) > 0);
        }

        /// <summary>
        /// Gets the Task probe time setting
        /// </summary>
        /// <param name="taskProbeTimeInSeconds">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetTaskProbeTimeInSeconds(out int taskProbeTimeInSeconds)
        {
            return GetSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_TASK_PROBE_TIME, out taskProbeTimeInSeconds);
        }

        /// <summary>
        /// Sets the TaskProbe setting
        /// </summary>
        /// <param name="taskProbeTimeInSeconds">New value for the task probe time, in seconds</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetTaskProbeTimeInSeconds(int taskProbeTimeInSeconds)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_TASK_PROBE_TIME, taskProbeTimeInSeconds) > 0);
        }

        /// <summary>
        /// Gets the Purge period setting
        /// </summary>
        /// <param name="purgePeriodInHours">Setting to get the value of</param>
        /// <returns>True if the retrieval succeeded, false if not</returns>
        public bool GetPurgePeriodInHours(out int purgePeriodInHours)
        {
            // The purge period is read from the same settings table as the other values.
            return this.GetSettingValue(SETTING_NAME_PURGE_PERIOD_IN_HOURS, out purgePeriodInHours);
        }

        /// <summary>
        /// Sets the Purge setting
        /// </summary>
        /// <param name="purgePeriodInHours">New value for the Purge period setting</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SetPurgePeriodInHours(int purgePeriodInHours)
        {
            return (this.UpdateSettingValue(GlobalSettingsDataAccessor.SETTING_NAME_PURGE_PERIOD_IN_HOURS, purgePeriodInHours) > 0);
        }

        /// <summary>
        /// Gets all the global settings 
        /// </summary>
        /// <returns>A dictionary containing the global settings</returns>
        public Dictionary<string, string> GetAllGlobalSettings()
        {
            Dictionary<string, string> settings = null;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_GET_ALL_SETTINGS, DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = command.ExecuteReader())
                    {
                        // Created only after the reader opens, so an empty table gives an empty
                        // dictionary rather than null.
                        settings = new Dictionary<string, string>();
                        while (dataReader.Read())
                        {
                            string settingName = dataReader.GetString(dataReader.GetOrdinal(COLUMN_SETTING_NAME));
                            string settingValue = dataReader.GetString(dataReader.GetOrdinal(COLUMN_SETTING_VALUE));
                            // Duplicate setting names throw here because Add rejects a repeated
                            // key.
                            settings.Add(settingName, settingValue);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Warning, exception, "OOBI-GSDA-GAGS01");
                throw;
            }

            return settings;
        }

        /// <summary>
        /// Saves all the settings to the database
        /// </summary>
        /// <param name="retentionDays">Number of days to retain events</param>
        /// <param name="retentionRows">Number of rows to retain events</param>
        /// <param name="retryDays">Number of days to retry</param>
        /// <param name="retriesPerDay">Number of retries per day</param>
        /// <param name="retryDelay">Retry delay in minutes</param>
        /// <param name="authenticationType">Authentication type</param>
        /// <param name="listenerIP">Listener IP</param>
        /// <param name="listenerPort">Listener port</param>
        /// <param name="purgePeriod">Purge Period</param>
        /// <returns>True if the update succeeded, false if not</returns>
        public bool SaveGlobalSettings(int retentionDays, int retentionRows, int retryDays, int retriesPerDay, int retryDelay, int authenticationType, string listenerIP, int listenerPort, int purgePeriod)
        {
            // Only the IP is checked for null because it is the only reference-type argument.
            if (null == listenerIP)
            {
                throw new ArgumentNullException("listenerIP");
            }

            // Settings are written one by one with short-circuit; the first false stops the rest
            // and earlier writes stay saved.
            return (SetRetentionDays(retentionDays) && SetRetentionRows(retentionRows) && SetDaysToRetry(retryDays) && SetRetriesPerDay(retriesPerDay) &&
                SetRetryDelay(retryDelay) && SetAuthenticationType(authenticationType) && SetListenerIP(listenerIP) && SetListenerPort(listenerPort) && SetPurgePeriodInHours(purgePeriod));
        }
        #endregion
    }
}
