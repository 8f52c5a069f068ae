/*
 * Reads and rewrites warranty data for assets and their entitlements in SQL Server, over one
 * SqlConnection that the constructor creates and all methods share. Deploy and the Configuration
 * Manager methods open the connection through InitializeSqlConnection before using it.
 * GetSavedDcwWarranty and SaveDcwWarranty never open it, so an opening call must run before them.
 * Reading turns a joined asset–entitlement result set back into a DcwWarranty by grouping rows on
 * service tag. Saving empties the asset table, then writes everything with SqlBulkCopy from
 * reflection-built DataTables, retries that once, and finally falls back to update-or-insert
 * commands one row at a time.
 */
using System;
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;
using System.Data;
using System.Data.SqlClient;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Storage
{
    /// <summary>
    /// Owns DatabaseSqlConnection, which is created from the setup's connection string and released
    /// in Dispose.
    /// </summary>
    public class SqlDcwStorage : ISqlDcwStorage, IDisposable
    {
        /// <summary>
        /// Every command in this class runs on this connection. It starts closed, and the only
        /// explicit Open call is in InitializeSqlConnection.
        /// </summary>
        public SqlConnection DatabaseSqlConnection { get; }

        /// <summary>
        /// Used by Deploy, and for the database name written to the log when Configuration Manager
        /// tags are read.
        /// </summary>
        private SqlDcwSetup _sqlDcwSetup;

        /// <summary>
        /// Initializes the connection setup object required to connect to the database.
        /// </summary>
        /// <param name="sqlDcwSetup">DCW setup object that containing connection string for SQL Server </param>
        public SqlDcwStorage(SqlDcwSetup sqlDcwSetup)
        {
            if (sqlDcwSetup == null)
            {
                throw new ArgumentNullException("sqlDcwSetup");
            }

            if (string.IsNullOrWhiteSpace(sqlDcwSetup.SqlDcwConnection.ConnectionString))
            {
                throw new ArgumentException("A null or empty connection string was specified.");
            }

            // Constructing a SqlConnection does not contact the server; the first round trip
            // happens when InitializeSqlConnection opens it.
            DatabaseSqlConnection = new SqlConnection(sqlDcwSetup.SqlDcwConnection.ConnectionString);
            _sqlDcwSetup = sqlDcwSetup;
        }
        #region Database
        /// <summary>
        /// Opens the sql connection if its not currently open.
        /// </summary>
        public void InitializeSqlConnection()
        {
            // Any state other than Open reaches Open(), and repeated calls on an already open
            // connection do nothing.
            if (DatabaseSqlConnection.State != ConnectionState.Open)
            {
                DatabaseSqlConnection.Open();
            }
        }

        /// <summary>
        /// Deploys the DCW database using the SQL setup.
        /// </summary>
        public void Deploy()
        {
            // The setup's own Deploy runs before this connection is opened; if it throws, the
            // connection is left as it was.
            _sqlDcwSetup.Deploy();
            InitializeSqlConnection();
        }
        #endregion

        #region Configuration Manager
        /// <summary>
        /// Gets all the service tags found in the Configuration Manager database.
        /// </summary>
        /// <returns>List of service tags.</returns>
        public IEnumerable<string> GetConfigurationManagerServiceTags()
        {
            // The connection is opened here because the private reader below issues its command
            // without checking the connection state.
            InitializeSqlConnection();
            return GetCfgMgrServiceTags();
        }

        private IEnumerable<string> GetCfgMgrServiceTags()
        {
            var serviceTags = new List<string>();
            Log.Write(LogLevelEnum.Info, "SS-GCMS01", "Getting service tags from from configuration manager DB {0}.", new object[] { _sqlDcwSetup.DatabaseName });

            // Each result row adds one string. Convert.ToString turns a null serial (DBNull) into
            // an empty string, so such rows appear as "" instead of being skipped.
            using (var query = new SqlCommand(SqlDcwStorageQueries.GetConfigurationManagerTags, DatabaseSqlConnection))
            {
                using (SqlDataReader reader = query.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        serviceTags.Add(Convert.ToString(reader["ServiceTag"]));
                    }
                }
            }
            return serviceTags;
        }

        /// <summary>
        /// Checks whether the Configuration Manager views exist in the database.
        /// </summary>
        /// <returns>If both views exist returns true</returns>
        public bool CheckConfigurationManagerTablesExist()
        {
            // Stays false when ExecuteScalar returns null, so having no result row reads as the
            // views being missing.
            bool cfgMgrTablesExist = false; //By design
            string query = SqlDcwStorageQueries.CheckConfigurationManagerTablesExist;
            InitializeSqlConnection();

            using (var command = new SqlCommand(query, DatabaseSqlConnection))
            {
                object result = command.ExecuteScalar();

                if (result != null)
                {
                    // The query counts how many of the two named views exist. Only a count of 2
                    // means both are present, so a count of 1 (one view missing) gives false.
                    cfgMgrTablesExist = 2 == Convert.ToInt32(result);
                }
            }

            return cfgMgrTablesExist;
        }

        /// <summary>
        /// Checks whether the user may select from the Configuration Manager views.
        /// </summary>
        /// <returns>If the user has the correct permissions </returns>
        public bool CheckConfigurationManagerPermissionsExist()
        {
            bool hasPermissionToCfgMgr = false; //By desing
            string query = SqlDcwStorageQueries.CheckConfigurationManagerPermissionsExist;
            InitializeSqlConnection();

            using (var command = new SqlCommand(query, DatabaseSqlConnection))
            {
                object result = command.ExecuteScalar();

                if (result != null)
                {
                    // The query yields 1 only when SELECT is among the caller's permissions on
                    // both views, and 0 otherwise. Any value other than 1 gives false.
                    hasPermissionToCfgMgr = 1 == Convert.ToInt32(result);
                }
            }

            return hasPermissionToCfgMgr;
        }
        #endregion

        #region DcwWarranty
        /// <summary>
        /// Uses DatabaseSqlConnection as it is, so the connection must already be open. Each row
        /// pairs one asset with one of its entitlements, or with nulls when it has none, and rows
        /// are folded into one DcwAsset per service tag. Any failure is logged and rethrown as a
        /// plain Exception that carries the original message, so no partial result is returned.
        /// </summary>
        public DcwWarranty GetSavedDcwWarranty(DcwFilter filter = DcwFilter.AnyWarranty)
        {
            var dcwWarranty = new DcwWarranty();
            // These are scratch objects refilled by every row. Each is swapped for a fresh
            // instance only after it has been stored in the result, so stored objects are never
            // overwritten by later rows.
            var dcwAsset = new DcwAsset();

            var dcwEntitlement = new DcwEntitlement();
            var dcwAssets = new List<DcwAsset>();

            Log.Write(LogLevelEnum.Info, "SS-GSSDW01", "Getting warranty data from DB using filter {0}.", new object[] { filter.ToString() });

            string query = SqlDcwStorageQueries.GetDcwWarrantyQuery(filter);

            try
            {
                using (var command = new SqlCommand(query, DatabaseSqlConnection))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A row for an asset seen before is still mapped into the scratch
                            // asset, but that copy is not stored; the next row simply overwrites
                            // it.
                            MapReaderToDcwAsset(dcwAsset, reader);
                            MapReaderToDcwEntitilement(dcwEntitlement, reader);
                            // LastRetrieval is left unchanged when the column is null or cannot be
                            // parsed, so a fresh entitlement keeps its default value.
                            UpdateDcwEntitlementLastRetrieval(dcwEntitlement, reader);
                            // The query orders rows by EndDate, not by tag, so each row is
                            // attached to the asset its tag names; an asset is appended once.
                            var rowAsset = dcwAssets.Find(asset => asset.ServiceTag == dcwAsset.ServiceTag);
                            // Example: for rows (A,e1), (B,e2), (A,e3), A is stored on the first
                            // row and B on the second. The third row finds A, which gives A with
                            // e1 and e3, and B with e2.
                            if (rowAsset == null)
                            {
                                rowAsset = dcwAsset;
                                rowAsset.Entitlements = new List<DcwEntitlement>();
                                dcwAssets.Add(rowAsset);
                                dcwAsset = new DcwAsset();
                            }
                            // An asset with no entitlements comes back with a null ENTServiceTag,
                            // which maps to an empty string. The asset is then kept with an empty
                            // Entitlements list, and the scratch entitlement is reused for the
                            // next row.
                            if (!string.IsNullOrEmpty(dcwEntitlement.ServiceTag))
                            {
                                rowAsset.Entitlements.Add(dcwEntitlement);
                                dcwEntitlement = new DcwEntitlement();
                            }
                        }
                        // Set after the last row, so when the query returns no rows, Assets is an
                        // empty list rather than null.
                        dcwWarranty.Assets = dcwAssets;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-GWSE02", "Getting warranty setting object failed.");
                Log.Write(LogLevelEnum.Info, ex, "SS-DWSE02");
                // throw an error to let the caller know we failed to get the warranty data.
                throw new Exception("Getting WarrantySetting failed. Error " + ex.Message);
            }
            return dcwWarranty;
        }

        /// <summary>
        /// Replaces the stored data with dcwWarranty instead of merging: all assets are deleted
        /// first, then every asset and entitlement is written. Like the read, it expects the
        /// connection to be open already. Failures on the bulk path return false and lead to
        /// another attempt, while failures in the delete or in the row-by-row fallback throw.
        /// </summary>
        public void SaveDcwWarranty(DcwWarranty dcwWarranty)
        {
            if (dcwWarranty == null)
            {
                Log.Write(LogLevelEnum.Info, "SS-SDWA01", "Null parameter passed for {0}.", new object[] { "dcwWarranty" });
                throw new ArgumentNullException("dcwWarranty");
            }
            Log.Write(LogLevelEnum.Info, "SS-UWSC02", "Saving DcwWarranty data");

            //Delete all the existing rows in Torritix_Asset table.
            //This action will also Delete all the rows in the Torritix_AssetEntitlements table as well
            //due to cascading foreign key constraint set between the tables.
            DeleteAllAssets();

            //Bulk insert Warranty data
            if (!UpsertBlkDcwAsset(dcwWarranty.Assets))
            {
                //If the Bulk insert is not successful, to retry 1 more time.
                if (!UpsertBlkDcwAsset(dcwWarranty.Assets))
                {
                    //If the Bulk insert is still not successful,
                    //to try Single insert Warranty data.
                    Log.Write(LogLevelEnum.Info, "SS-UWSC03", "Saving DcwWarranty data through simple insertion");
                    // Each single upsert checks for the tag first, so an asset that an earlier
                    // bulk attempt already wrote is updated instead of inserted a second time.
                    UpsertDcwAsset(dcwWarranty.Assets);
                    // No completion message is logged on this path, nor when the second bulk
                    // attempt succeeds; only a first-attempt success reaches that log.
                    return;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "SS-UWSC04", "Saving DcwWarranty data Completed");
            }
        }
        #endregion

        public void Dispose()
        {
            if (DatabaseSqlConnection != null)
            {
                // Disposing the connection also closes it if it is open.
                DatabaseSqlConnection.Dispose();
            }

        }

        /// <summary>
        /// Takes the data from the sql server table and maps it to the Entitlement.
        /// </summary>
        /// <param name="dcwEntitlement">DCW warranty entitlement object that will have data mapped to.</param>
        /// <param name="reader">Contains the data from the sql server table</param>
        private static void MapReaderToDcwEntitilement(DcwEntitlement dcwEntitlement, SqlDataReader reader)
        {
            if (dcwEntitlement == null)
            {
                throw new ArgumentNullException("dcwEntitlement");
            }

            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            dcwEntitlement.ServiceTag = Convert.ToString(reader["ENTServiceTag"]);
            // DBNull becomes null. Otherwise the column must hold a datetime, because the cast to
            // DateTime? unboxes and throws InvalidCastException for any other type.
            dcwEntitlement.StartDate = reader["StartDate"] != DBNull.Value ? (DateTime?)reader["StartDate"] : null;
            dcwEntitlement.EndDate = reader["EndDate"] != DBNull.Value ? (DateTime?)reader["EndDate"] : null;
            dcwEntitlement.ItemNumber = Convert.ToString(reader["ItemNumber"]);
            dcwEntitlement.ServiceLevelDescription = Convert.ToString(reader["ServiceLevelDescription"]);
            dcwEntitlement.EntitlementType = Convert.ToString(reader["EntitlementType"]);
            dcwEntitlement.ServiceProvider = Convert.ToString(reader["ServiceProvider"]);
            dcwEntitlement.LastUpdated = reader["LastUpdated"] != DBNull.Value ? (DateTime?)reader["LastUpdated"] : null;
        }

        /// <summary>
        /// Takes the data from the sql server table and maps it to the WarrantyAsset.
        /// </summary>
        /// <param name="dcwAsset">DCW warranty asset object that will have data mapped to.</param>
        /// <param name="reader">Contains the data from the sql server table</param>
        private static void MapReaderToDcwAsset(DcwAsset dcwAsset, SqlDataReader reader)
        {
            if (dcwAsset == null)
            {
                throw new ArgumentNullException("dcwAsset");
            }

            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            dcwAsset.ServiceTag = Convert.ToString(reader["ServiceTag"]);
            // The unboxing cast needs BUID to come back as an int; a bigint or smallint column
            // would throw InvalidCastException here.
            dcwAsset.Buid = reader["BUID"] != DBNull.Value ? (int?)reader["BUID"] : null;
            dcwAsset.ProductId = Convert.ToString(reader["ProductId"]);
            dcwAsset.CountryLookupCode = Convert.ToString(reader["CountryLookupCode"]);
            dcwAsset.Lob = Convert.ToString(reader["LOB"]);
            dcwAsset.MachineDescription = Convert.ToString(reader["MachineDescription"]);
            dcwAsset.ShipDate = reader["ShipDate"] != DBNull.Value ? (DateTime?)reader["ShipDate"] : null;
        }

        /// <summary>
        /// Parses the stored text case-insensitively back into the LastRetrieval enum, which the
        /// insert commands store as its ToString() name. Enum.TryParse also accepts numeric text.
        /// </summary>
        private static void UpdateDcwEntitlementLastRetrieval(DcwEntitlement dcwEntitlement, SqlDataReader reader)
        {
            if (dcwEntitlement == null)
            {
                throw new ArgumentNullException("dcwEntitlement");
            }

            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            LastRetrieval dcwLastRetrieval;
            // A null column converts to an empty string, which fails to parse, so the entitlement
            // keeps whatever value it already had.
            if (Enum.TryParse(Convert.ToString(reader["LastRetrieval"]), true,out dcwLastRetrieval))
            {
                dcwEntitlement.LastRetrieval = dcwLastRetrieval;
            }
        }


        #region Database Commands

        /// <summary>
        /// SaveDcwWarranty runs this before any insert. A failure is logged and rethrown, which
        /// stops the save before anything is written.
        /// </summary>
        private void DeleteAllAssets()
        {

            string deleteQuery = SqlDcwStorageQueries.DeleteAllAssets;

            try
            {
                using (var command = new SqlCommand(deleteQuery, DatabaseSqlConnection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-DEAS01", "Delete All Asset  DB failed.");
                Log.Write(LogLevelEnum.Info, ex, "SS-DEAS01");
                throw new Exception("Delete All Asset table Torritix_Asset failed.Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fallback path that writes one row at a time: each asset gets its own command, followed
        /// by each of its entitlements, so an asset row exists before the entitlements that carry
        /// its tag are inserted. The first asset or entitlement that fails throws and leaves the
        /// rest unwritten.
        /// </summary>
        private void UpsertDcwAsset(List<DcwAsset> dcwAssets)
        {
            if (dcwAssets == null)
            {
                throw new ArgumentNullException("dcwAssets");
            }
            foreach (var settingAsset in dcwAssets)
            {
                UpsertDcwAsset(settingAsset);
                if (settingAsset.Entitlements != null)
                {
                    foreach (var entitlement in settingAsset.Entitlements)
                    {
                        // Copies the owning asset's tag onto each entitlement, overwriting its own
                        // value, so the inserted row is linked to this asset. This changes the
                        // caller's entitlement objects.
                        entitlement.ServiceTag = settingAsset.ServiceTag;
                        InsertDcwEntitlement(entitlement);
                    }
                }

            }
        }

        /// <summary>
        /// UpsertDcwAsset
        /// </summary>
        /// <param name="dcwAsset">DcwAsset to be update</param>
        private void UpsertDcwAsset(DcwAsset dcwAsset)
        {
            if (string.IsNullOrWhiteSpace(dcwAsset?.ServiceTag))
            {
                throw new ArgumentNullException("dcwAsset");
            }

            string query = DoesDcwAssetServiceTagExist(dcwAsset) ? SqlDcwStorageQueries.UpdateAsset : SqlDcwStorageQueries.InsertAsset;

            try
            {
                using (var command = new SqlCommand(query, DatabaseSqlConnection))
                {
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICETAG, dcwAsset.ServiceTag);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_BUID, (object)dcwAsset.Buid ?? DBNull.Value);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_PRODUCTID, dcwAsset.ProductId);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_COUNTRYLOOKUPCODE, dcwAsset.CountryLookupCode);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_LOB, dcwAsset.Lob);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_MACHINEDESCRIPTION, dcwAsset.MachineDescription);
                    if (dcwAsset.ShipDate == null)
                    {
                        // AddWithValue receives the SqlDbType enum as the parameter's value here.
                        // The assignment then replaces that value with DBNull.Value, so the column
                        // is written as NULL.
                        command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SHIPDATE, SqlDbType.DateTime).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SHIPDATE, dcwAsset.ShipDate);
                    }
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_LASTUPDATED, (object)dcwAsset.LastUpdated ?? DBNull.Value);
                    command.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_LASTRETRIEVAL, dcwAsset.LastRetrieval.ToString());
                    // ExecuteNonQuery
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-UDAS01", "UpsertDcwAsset Torritix_Asset  DB failed.");
                Log.Write(LogLevelEnum.Info, ex, "SS-UDAS01");
                // The service tag is appended to the message so the failing asset can be
                // identified.
                throw new Exception("UpsertDcwAsset table Torritix_Asset failed.Error: " + ex.Message + " " + dcwAsset.ServiceTag);

            }

        }

        /// <summary>
        /// Checks if the service tags passed has a corresponding meadata row in the database.
        /// </summary>
        /// <returns>true if service tag(s) already exist</returns>
        private bool DoesDcwAssetServiceTagExist(DcwAsset dcwAsset)
        {
            if (string.IsNullOrWhiteSpace(dcwAsset?.ServiceTag))
            {
                throw new ArgumentNullException("dcwAsset");
            }
            bool ret;
            string command = SqlDcwStorageQueries.ServiceTagExists;

            try
            {
                using (var insertCommand = new SqlCommand(command, DatabaseSqlConnection))
                {
                    insertCommand.CommandType = CommandType.Text;
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICETAG, dcwAsset.ServiceTag);
                    // The unboxing cast relies on COUNT returning an int. Any count above zero,
                    // including one from duplicate rows, means the tag exists.
                    ret = 0 < (int)insertCommand.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-DDAS01", "Getting warranty setting object failed.");
                Log.Write(LogLevelEnum.Info, ex, "SS-DDAS01");
                throw new Exception("Getting  GetWarrantySetting failed. Error: " + ex.Message + " " + dcwAsset.ServiceTag);
            }

            return ret;
        }

        /// <summary>
        /// Inserts a new Dcw entitlement to the database.
        /// </summary>
        /// <param name="entitlement">The Dcw entitlement object to insert to the db</param>
        private void InsertDcwEntitlement(DcwEntitlement entitlement)
        {
            if (entitlement == null)
            {
                throw new ArgumentNullException("entitlement");
            }
            // A blank tag is skipped without an error, unlike assets. In the fallback path the tag
            // has just been copied from an asset tag that was checked as non-blank, so this branch
            // is not taken there.
            if (string.IsNullOrWhiteSpace(entitlement.ServiceTag))
            {
                return;
            }
            string commandText = SqlDcwStorageQueries.InsertAssetEntitlements;

            try
            {
                using (var insertCommand = new SqlCommand(commandText, DatabaseSqlConnection))
                {
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICETAG, entitlement.ServiceTag);
                    if (entitlement.StartDate == null)
                    {
                        insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_STARTDATE, DBNull.Value);
                    }
                    else
                    {
                        insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_STARTDATE, entitlement.StartDate);
                    }
                    if (entitlement.EndDate == null)
                    {
                        insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_ENDDATE, DBNull.Value);
                    }
                    else
                    {
                        insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_ENDDATE, entitlement.EndDate);
                    }
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_ITEMNUMBER, entitlement.ItemNumber);
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICELEVELDESCRIPTION, entitlement.ServiceLevelDescription);
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICELEVELCODE, entitlement.ServiceLevelCode);
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_ENTITLEMENTTYPE, entitlement.EntitlementType);
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_SERVICEPROVIDER, entitlement.ServiceProvider);
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_LASTUPDATED, (object)entitlement.LastUpdated ?? DBNull.Value);
                    // Written as the enum name, which is the text
                    // UpdateDcwEntitlementLastRetrieval parses back when reading.
                    insertCommand.Parameters.AddWithValue(SqlDcwStorageQueries.PARAMETER_LASTRETRIEVAL, entitlement.LastRetrieval.ToString());
                    // ExecuteNonQuery
                    insertCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-IDE01", "Insert Torritix_AssetEntitlement  DB failed for Service Tag: {0}", new object[] { entitlement.ServiceTag });
                Log.Write(LogLevelEnum.Info, ex, "SS-IDE01");
                throw new Exception("Insert table Torritix_AssetEntitlement failed. Error: " + ex.Message + " " + entitlement.ServiceTag);
            }
        }

        /// <summary>
        /// Processes Asset Table
        /// Bulk insert all asset records to the Torritix_Asset table, 
        /// It continues to insert all the related entitlement records to the Torritix_AssetEntitlements table.
        /// </summary>
        /// <param name="dcwAssets">Dcw Warranty Assets incl. entitlements</param>
        private bool UpsertBlkDcwAsset(List<DcwAsset> dcwAssets)
        {
            bool result = false;
            if (dcwAssets == null)
            {
                throw new ArgumentNullException("dcwAssets");
            }
           

                DataTable assetTable = new DataTable();
                assetTable = createDataTable<DcwAsset>(dcwAssets,assetTable);
                // The assignment inside the condition stores the asset copy's outcome in result;
                // the entitlement copy's outcome replaces it below.
                if (result = UpsertBlkDcwAsset(assetTable))
                {
                    // The variable is reused for the entitlements table. It starts with no rows,
                    // so the first createEDataTable call builds its columns.
                    assetTable = new DataTable();
                    foreach (var settingAsset in dcwAssets)
                    {
                        if (settingAsset.Entitlements != null)
                        {
                            // The break makes this loop body run at most once per asset, so it
                            // acts as a non-empty check; that single call adds all of this asset's
                            // entitlements.
                            foreach (var dcwEn in settingAsset.Entitlements)
                            {
                                string serviceTag = settingAsset.ServiceTag;
                                // Rows accumulate across assets: once the table has rows, later
                                // calls append to it instead of rebuilding columns. For example,
                                // asset A with two entitlements and asset B with one give three
                                // rows, two tagged A and one tagged B.
                                assetTable = createEDataTable<DcwEntitlement>(settingAsset.Entitlements, assetTable, serviceTag);
                                break;
                            }
                        }
                    }
                    result = UpsertBlkDcwEnAsset(assetTable);
                }
            return result;
        }
        /// <summary>
        /// Handles inserting many Torritix_Asset data.
        /// </summary>
        /// <param name="assetTable">Contains the value needed to insert</param>
        private bool UpsertBlkDcwAsset(DataTable assetTable)
        {
            try
            {
                var sqlbulkcopy = new SqlBulkCopy(DatabaseSqlConnection);
                sqlbulkcopy.DestinationTableName = @"dbo.Torritix_Asset";
                sqlbulkcopy.ColumnMappings.Add("ServiceTag", "ServiceTag");
                sqlbulkcopy.ColumnMappings.Add("BUID", "BUID");
                sqlbulkcopy.ColumnMappings.Add("ProductId", "ProductId");
                sqlbulkcopy.ColumnMappings.Add("CountryLookupCode", "CountryLookupCode");
                sqlbulkcopy.ColumnMappings.Add("LOB", "LOB");
                sqlbulkcopy.ColumnMappings.Add("MachineDescription", "MachineDescription");
                sqlbulkcopy.ColumnMappings.Add("ShipDate", "ShipDate");
                sqlbulkcopy.ColumnMappings.Add("LastUpdated", "LastUpdated");
                sqlbulkcopy.ColumnMappings.Add("LastRetrieval", "LastRetrieval");
                sqlbulkcopy.WriteToServer(assetTable);
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-UTBDA01", "Bulk insertion of Torritix_Asset DB failed ");
                Log.Write(LogLevelEnum.Info, ex, "SS-UTBDA01");
                return false;
            }
        }

        /// <summary>
        /// Handles inserting many Torritix_AssetEntitlements data.
        /// </summary>
        /// <param name="assetTable">Contains the value needed to insert</param>
        private bool UpsertBlkDcwEnAsset(DataTable assetTable)
        {
            try
            {
                var sqlbulkcopy = new SqlBulkCopy(DatabaseSqlConnection);
                sqlbulkcopy.DestinationTableName = @"dbo.Torritix_AssetEntitlements";
                sqlbulkcopy.ColumnMappings.Add("ServiceTag", "ServiceTag");
                sqlbulkcopy.ColumnMappings.Add("StartDate", "StartDate");
                sqlbulkcopy.ColumnMappings.Add("EndDate", "EndDate");
                sqlbulkcopy.ColumnMappings.Add("ItemNumber", "ItemNumber");
                sqlbulkcopy.ColumnMappings.Add("ServiceLevelDescription", "ServiceLevelDescription");
                sqlbulkcopy.ColumnMappings.Add("ServiceLevelCode", "ServiceLevelCode");
                sqlbulkcopy.ColumnMappings.Add("EntitlementType", "EntitlementType");
                sqlbulkcopy.ColumnMappings.Add("ServiceProvider", "ServiceProvider");
                sqlbulkcopy.ColumnMappings.Add("LastUpdated", "LastUpdated");
                sqlbulkcopy.ColumnMappings.Add("LastRetrieval", "LastRetrieval");
                sqlbulkcopy.WriteToServer(assetTable);
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-UTBDEA01", "Bulk insertion of Torritix_AssetEntitlements DB failed ");
                Log.Write(LogLevelEnum.Info, ex, "SS-UTBDEA01");
                return false;
            }
        }

        #endregion

        #region DataTable methods
        /// <summary>
        /// Creates a DataTable meant for bulk inserts to database.
        /// </summary>
        /// <typeparam name="T">This is the object to make the data table from.</typeparam>
        /// <param name="list">Objects need to be added to the dataTable</param>
        /// <param name="dataTable">DataTable containing values to insert</param>
        public static DataTable createDataTable<T>(IEnumerable<T> list, DataTable dataTable)
        {
            Type type = typeof(T);
            var properties = type.GetProperties();
            if (dataTable.Rows.Count <= 0)
            {
                // A table with no rows is replaced even if it already has columns, so callers must
                // use the returned table.
                dataTable = new DataTable();
                foreach (var info in properties)
                {
                    dataTable.Columns.Add(new DataColumn(info.Name, Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType));
                }
            }

            foreach (var entity in list)
            {
                var values = new object[properties.Length];
                for (var i = 0; i < properties.Length; i++)
                {
                    values[i] = properties[i].GetValue(entity);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
        /// <summary>
        ///  Used for inserting a new Dcw entitlement to the database.
        /// </summary>
        /// <typeparam name="T">Object to create a dataTable from</typeparam>
        /// <param name="list">Objects need to be added to the dataTable</param>
        /// <param name="dataTable">DataTable containing values to insert</param>
        /// <param name="serviceTag">For inserting with the entitlement</param>
        public static DataTable createEDataTable<T>(IEnumerable<T> list, DataTable dataTable, string serviceTag)
        {
            Type type = typeof(T);
            var properties = type.GetProperties();
            if (dataTable.Rows.Count <= 0)
            {
                dataTable = new DataTable();
                foreach (var info in properties)
                {
                    dataTable.Columns.Add(new DataColumn(info.Name, Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType));
                }
            }

            foreach (var entity in list)
            {
                var values = new object[properties.Length];
                for (var i = 0; i < properties.Length; i++)
                {
                    // For example, with serviceTag "A" and two entitlements, both rows get "A" in
                    // this slot, whatever the entitlements themselves hold.
                    if (i == 6)
                    {
                        values[i] = serviceTag;
                    }
                    else
                    {
                        values[i] = properties[i].GetValue(entity);
                    }

                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }
        #endregion
    }
}
