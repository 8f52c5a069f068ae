using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    /// <summary>
    /// Handles accessing the BlockList table in the database
    /// </summary>
    public class BlockListDataAccessor : BaseDataAccessor
    {
        #region Constants

        /// <summary>
        /// Column name for message Id
        /// </summary>
        private const string COLUMN_MESSAGE_ID = "MessageId"; 

        /// <summary>
        /// Column name for description
        /// </summary>
        private const string COLUMN_DESCRIPTION = "Description";

        /// <summary>
        /// Column name for Id count
        /// </summary>
        private const string COLUMN_ID_COUNT = "IdCount";

        /// <summary>
        /// Parameter for message Id
        /// </summary>
        private const string QUERY_PARAMETER_MESSAGE_ID = "@MessageId";

        /// <summary>
        /// Parameter for message description
        /// </summary>
        private const string QUERY_PARAMETER_DESCRIPTION = "@Description";

        #endregion

        #region SQL queries

        /// <summary>
        /// SQL query to get the blocklist
        /// </summary>
        private const string SQL_QUERY_GET_BLOCKLIST_ENTRIES = "SELECT MessageId,Description FROM EventBlockList ORDER BY MessageId";

        /// <summary>
        /// SQL query to insert an entry into the blocklist
        /// </summary>
        private const string SQL_QUERY_INSERT_BLOCKLIST_ENTRY = "INSERT INTO EventBlockList (MessageId,Description) VALUES (@MessageId,@Description)";

        /// <summary>
        /// SQL query to update the blocklist for a given message Id
        /// </summary>
        private const string SQL_QUERY_UPDATE_BLOCKLIST_MESSAGE_DESCRIPTION = "UPDATE EventBlockList SET Description=@Description WHERE MessageId=@MessageId";

        /// <summary>
        /// SQL query to check if a message Id is in the block list
        /// </summary>
        private const string SQL_QUERY_CHECK_FOR_MESSAGE_ID = "SELECT COUNT(MessageId) AS IdCount FROM EventBlockList WHERE MessageId=@MessageId";

        /// <summary>
        /// SQL query to remove a given message Id from the blocklist
        /// </summary>
        private const string SQL_QUERY_REMOVE_FROM_BLOCKLIST = "DELETE FROM EventBlockList WHERE MessageId=@MessageId";

        /// <summary>
        /// SQL query to remove all entries from the blocklist
        /// </summary>
        private const string SQL_QUERY_REMOVE_ALL_ENTRIES_FROM_BLOCKLIST = "DELETE FROM EventBlockList";

        #endregion

        #region Private methods



        /// <summary>
        /// Checks if a message Id is in the block list
        /// </summary>
        /// <param name="messageId">Message Id to check</param>
        /// <returns>True if the Id is in the black list, false if not</returns>
        private bool IsMessageIdInBlockList(string messageId)
        {
            bool inBlockList = false;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_CHECK_FOR_MESSAGE_ID, DatabaseConnection))
                {
                    command.Parameters.AddWithValue(QUERY_PARAMETER_MESSAGE_ID, messageId);

                    using (SqlCeDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // A count above zero means present, so duplicate Ids still report as
                            // in the list.
                            inBlockList = (dataReader.GetInt32(dataReader.GetOrdinal(COLUMN_ID_COUNT)) > 0);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return inBlockList;
        }

        /// <summary>
        /// Creates a blocklist entry
        /// </summary>
        /// <param name="messageId">Message Id entry</param>
        /// <param name="description">Description of the message Id</param>
        /// <returns>Number of rows inserted</returns>
        private int InsertBlockListEntry(string messageId, string description)
        {
            int updatedRows = -1;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_INSERT_BLOCKLIST_ENTRY, DatabaseConnection))
                {
                    command.Parameters.AddWithValue(QUERY_PARAMETER_MESSAGE_ID, messageId);
                    command.Parameters.AddWithValue(QUERY_PARAMETER_DESCRIPTION, description);

                    updatedRows = command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedRows;
        }

        /// <summary>
        /// Updates the description of a given message Id
        /// </summary>
        /// <param name="messageId">Message Id to update</param>
        /// <param name="description">New description</param>
        private int UpdateBlockListMessageDescription(string messageId, string description)
        {
            int updatedRows = -1;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_UPDATE_BLOCKLIST_MESSAGE_DESCRIPTION, DatabaseConnection))
                {
                    command.Parameters.AddWithValue(QUERY_PARAMETER_MESSAGE_ID, messageId);
                    command.Parameters.AddWithValue(QUERY_PARAMETER_DESCRIPTION, description);

                    updatedRows = command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedRows;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
        public BlockListDataAccessor(string databasePath = null) : base(databasePath)
        {
            // Set here so the Indications file is chosen, and upgraded if needed, on the first
            // connection access.
            DatabaseType = DatabaseTypes.Indications;
        }

        /// <summary>
        /// Gets the block list entries
        /// </summary>
        /// <returns>Dictionary of message Ids to descriptions</returns>
        public Dictionary<string, string> GetBlockList()
        {
            Dictionary<string, string> blockList = null;
            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_GET_BLOCKLIST_ENTRIES, DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = command.ExecuteReader())
                    {
                        blockList = new Dictionary<string, string>();

                        while (dataReader.Read())
                        {
                            string messageId = dataReader.GetString(dataReader.GetOrdinal(COLUMN_MESSAGE_ID));
                            string description = dataReader.GetString(dataReader.GetOrdinal(COLUMN_DESCRIPTION));
                            // Duplicate message Ids in the table make Add throw.
                            blockList.Add(messageId, description);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return blockList;
        }

        /// <summary>
        /// Saves a message Id and description to the block list
        /// </summary>
        /// <param name="messageId">Message Id to save</param>
        /// <param name="description">Description of the message Id</param>
        /// <returns>Number of rows updated</returns>
        public int SaveBlockList(string messageId, string description)
        {
            int updatedRows = -1;

            // Both arguments must be non-blank; the description is required even when only the Id
            // matters.
            if (string.IsNullOrWhiteSpace(messageId))
            {
                throw new ArgumentNullException("messageId");
            }
            else if (string.IsNullOrWhiteSpace(description))
            {
                throw new ArgumentNullException("description");
            }

            // Check then write is two separate statements with no transaction, so two callers
            // saving the same new Id can both insert.
            if (IsMessageIdInBlockList(messageId))
            {
                updatedRows = UpdateBlockListMessageDescription(messageId, description);
            }
            else
            {
                updatedRows = InsertBlockListEntry(messageId, description);
            }

            return updatedRows;
        }

        /// <summary>
        /// Removes an entry from the block list for the given message Id
        /// </summary>
        /// <param name="messageId">>Message Id to remove</param>
        /// <returns>Number of rows updated</returns>
        public int RemoveFromBlockList(string messageId)
        {
            int updatedRows = -1;

            if (string.IsNullOrWhiteSpace(messageId))
            {
                throw new ArgumentNullException("messageId");
            }

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_REMOVE_FROM_BLOCKLIST, DatabaseConnection))
                {
                    command.Parameters.AddWithValue(QUERY_PARAMETER_MESSAGE_ID, messageId);

                    // Returns 0 when the Id was not in the list; that is not treated as an error.
                    updatedRows = command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedRows;
        }

        /// <summary>
        /// Removes all the entries from the black list
        /// </summary>
        /// <returns>Number of rows updated</returns>
        public int RemoveAllEntriesFromBlockList()
        {
            int updatedRows = -1;

            try
            {
                using (SqlCeCommand command = new SqlCeCommand(SQL_QUERY_REMOVE_ALL_ENTRIES_FROM_BLOCKLIST, DatabaseConnection))
                {
                    // Returns the number of rows deleted, 0 for an empty list.
                    updatedRows = command.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return updatedRows;
        }
        #endregion
    }
}
