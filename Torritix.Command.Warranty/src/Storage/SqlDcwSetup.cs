/*
 * Provisions the warranty database on SQL Server using two connections. One is opened on master in
 * the constructor for server-level checks and CREATE DATABASE; the other is bound to the
 * configured catalog and opened later for the table and constraint scripts. Deploy drives the
 * flow: it creates the database when sys.databases lacks it, then runs the table scripts and the
 * constraint script. If the database exists but the two warranty tables are not both present, it
 * reruns only tables and constraints; otherwise it changes nothing. Each SqlException caught here
 * is logged and rethrown as a plain Exception carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.Warranty.Storage
{
    /// <summary>
    /// Creates the warranty database, its tables and constraints on a SQL Server instance
    /// </summary>
    public class SqlDcwSetup : IDisposable
    {
        /// <summary>
        /// The caller's builder is kept and mutated: InitializeSqlPrimaryConnection overwrites its
        /// InitialCatalog with master, so after construction it no longer names the warranty
        /// database.
        /// </summary>
        private readonly SqlConnectionStringBuilder _sqlConnectionStringBuilder;

        public SqlConnection SqlPrimaryConnection { get; private set; }

        /// <summary>
        /// Built before the catalog is switched to master, so it targets the configured database;
        /// it stays closed until InitializeSqlDcwConnection runs.
        /// </summary>
        public SqlConnection SqlDcwConnection { get; }

        public string DatabaseName { get; }

        /// <summary>
        /// Scripts run in list order. The entitlements script drops its foreign key to
        /// Torritix_Asset before the asset script drops that table; reversing them would make
        /// dropping an existing Torritix_Asset fail while the key still references it.
        /// </summary>
        private readonly List<string> _tableCreationQueriesByTableName = new List<string>
        {
            SqlDcwSetupQueries.CREATE_TABLE_ASSETENTITLEMENTS,
            SqlDcwSetupQueries.CREATE_TABLE_ASSET
        };

        public SqlDcwSetup(SqlConnectionStringBuilder sqlConnectionStringBuilder)
        {
            // The null-conditional sends a null builder into the same ArgumentException as an
            // empty connection string.
            if (string.IsNullOrWhiteSpace(sqlConnectionStringBuilder?.ConnectionString))
            {
                throw new ArgumentException("A null or empty connection string was specified.");
            }
            // The catalog connection and DatabaseName must be captured before
            // InitializeSqlPrimaryConnection rewrites the builder's InitialCatalog to master.
            SqlDcwConnection = new SqlConnection(sqlConnectionStringBuilder.ConnectionString);
            _sqlConnectionStringBuilder = sqlConnectionStringBuilder;
            DatabaseName = _sqlConnectionStringBuilder.InitialCatalog;
            // Opens the master connection at once, so an unreachable server or rejected login
            // fails the constructor rather than Deploy.
            InitializeSqlPrimaryConnection();
        }

        public void Deploy()
        {
            if (string.IsNullOrEmpty(DatabaseName))
            {
                Log.Write(LogLevelEnum.Info, "SS-DEPL01", "Databasename / Database  is null");
                throw new NullReferenceException("Initial Catalog");
            }
            if (!DoesDatabaseExists(DatabaseName))
            {
                Log.Write(LogLevelEnum.Info, "SS-DEPL02", "Creating database {0}", new object[] { DatabaseName });
                Console.WriteLine("Creating database {0}", DatabaseName);
                DeployDatabase();
                // Opened only after DeployDatabase, because opening a connection to a catalog that
                // does not exist yet fails.
                InitializeSqlDcwConnection();
                DeployTables();
                DeployConstraints();
                return;
            }
            // CheckWarrantyTablesExist also opens the catalog connection that the scripts below
            // rely on. If only one of the two tables exists, both table scripts still run, and
            // each drops its table first, so the surviving table's rows are removed.
            if (!CheckWarrantyTablesExist())
            {
                Log.Write(LogLevelEnum.Info, "SS-DEPL04", "Creating table");
                DeployTables();
                DeployConstraints();
                return;
            }
            Log.Write(LogLevelEnum.Info, "SS-DEPL03", "Using existing database {0}", new object[] { DatabaseName });
            Console.WriteLine("Using existing database {0}", DatabaseName);
        }

        /// <summary>
        /// Runs on the master connection; COUNT(*) over sys.databases yields 1 for a match and 0
        /// otherwise, so only 1 maps to true.
        /// </summary>
        public bool DoesDatabaseExists(string dataBaseName)
        {
            var exists = false;
            if (string.IsNullOrWhiteSpace(dataBaseName))
            {
                throw new ArgumentException("dataBaseName");
            }
            var query = SqlDcwSetupQueries.CheckIfDBNameExist;
            try
            {
                using (var command = new SqlCommand(query, SqlPrimaryConnection))
                {
                    command.Parameters.Add(new SqlParameter("DataBaseName", (object)dataBaseName));
                    var result = command.ExecuteScalar();
                    if (result != null)
                    {
                        exists = 1 == Convert.ToInt32(result);
                    }
                }
            }
            catch (SqlException ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-CDAT01", "Checking if database exist failed");
                Log.Write(LogLevelEnum.Info, ex, "SS-CDAT01");
                throw new Exception("Checking if database exist failed. Error: " + ex.Message);
            }
            return exists;
        }

        /// <summary>
        /// True only for a count of 2: with just Torritix_Asset present the count is 1 and the
        /// result is false. The catalog connection must still be closed on entry, since
        /// SqlConnection.Open throws InvalidOperationException on an open connection.
        /// </summary>
        public bool CheckWarrantyTablesExist()
        {
            var exists = false;
            var query = SqlDcwSetupQueries.CheckWarrantyTablesExist;
            InitializeSqlDcwConnection();
            using (var command = new SqlCommand(query, SqlDcwConnection))
            {
                var result = command.ExecuteScalar();
                if (result != null)
                {
                    exists = 2 == Convert.ToInt32(result);
                }
            }
            return exists;
        }

        /// <summary>
        /// Uses the catalog connection without opening it, so CheckWarrantyTablesExist or Deploy
        /// must have opened it first. True only when INSERT, SELECT, DELETE and UPDATE are all held
        /// on Torritix_Asset, giving a count of 4.
        /// </summary>
        public bool CheckWarrantyTablesPermissionsTorritixAssetExist()
        {
            var exists = false;
            using (var command = new SqlCommand(SqlDcwSetupQueries.CheckWarrantyTablesPermissionsTorritixAssetExist, SqlDcwConnection))
            {
                var result = command.ExecuteScalar();
                if (result != null)
                {
                    exists = 4 == Convert.ToInt32(result);
                }
            }
            return exists;
        }

        /// <summary>
        /// Same four-permission rule and open-connection precondition as the asset check, applied
        /// to Torritix_AssetEntitlements.
        /// </summary>
        public bool CheckWarrantyTablesPermissionTorritixAssetEntitlementsExist()
        {
            var exists = false;
            using (var command = new SqlCommand(SqlDcwSetupQueries.CheckWarrantyTablesPermissionsTorritixAssetEntitlementsExist, SqlDcwConnection))
            {
                var result = command.ExecuteScalar();
                if (result != null)
                {
                    exists = 4 == Convert.ToInt32(result);
                }
            }
            return exists;
        }

        /// <summary>
        /// Runs on master; a count of 1 means the current login holds CREATE ANY DATABASE, and 0
        /// means it does not.
        /// </summary>
        public bool CheckCreateDatabaseServerPermissionsExist()
        {
            var exists = false;
            var query = SqlDcwSetupQueries.CheckServerPermissionsExist;
            try
            {
                using (var command = new SqlCommand(query, SqlPrimaryConnection))
                {
                    var result = command.ExecuteScalar();
                    if (result != null)
                    {
                        exists = 1 == Convert.ToInt32(result);
                    }
                }
            }
            catch (SqlException ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-CCDS01", "Checking create database server permissions failed.");
                Log.Write(LogLevelEnum.Info, ex, "SS-CCDS01");
                throw new Exception("Checking create database server permissions failed. Error: " + ex.Message);
            }
            return exists;
        }

        private void InitializeSqlPrimaryConnection()
        {
            // Mutates the shared builder, so it has to run after the constructor has read the
            // configured catalog and built SqlDcwConnection.
            _sqlConnectionStringBuilder.InitialCatalog = "master";
            SqlPrimaryConnection = new SqlConnection(_sqlConnectionStringBuilder.ConnectionString);
            SqlPrimaryConnection.Open();
        }

        private void InitializeSqlDcwConnection()
        {
            SqlDcwConnection.Open();
        }

        private void CreateDatabase(string dataBaseName)
        {
            if (string.IsNullOrWhiteSpace(dataBaseName))
            {
                throw new ArgumentNullException(nameof(dataBaseName));
            }
            try
            {
                // The name is bracket-quoted by GetDbCreationQuery because CREATE DATABASE cannot
                // take the name as a parameter.
                using (var command = new SqlCommand(SqlDcwSetupQueries.GetDbCreationQuery(dataBaseName), SqlPrimaryConnection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-CDAT01", "Creating   database failed");
                Log.Write(LogLevelEnum.Info, ex, "SSCDAT-01");
                throw new Exception("Creating   database failed. Error: " + ex.Message);
            }
        }

        private void CreateTable(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                throw new ArgumentNullException(nameof(query));
            }
            try
            {
                using (var command = new SqlCommand(query, SqlDcwConnection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-CTAA01", "Creating   Table failed");
                Log.Write(LogLevelEnum.Info, ex, "SS-CTAA01");
                throw new Exception("Creating   Table failed. Error: " + ex.Message);
            }
        }

        private void CreateConstraints()
        {
            var query = SqlDcwSetupQueries.CREATE_TABLE_CONSTRAINT;
            try
            {
                using (var command = new SqlCommand(query, SqlDcwConnection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                Log.Write(LogLevelEnum.Info, "SS-CCON01", "Creating   Constraints  failed");
                Log.Write(LogLevelEnum.Info, ex, "SS-CCON01");
                throw new Exception("Creating   Constraints  failed. Error: " + ex.Message);
            }
        }

        private void DeployDatabase()
        {
            var message = new StringBuilder();
            if (string.IsNullOrEmpty(DatabaseName))
            {
                message.Append("Unable to create database. DatabaseName is null");
                Log.Write(LogLevelEnum.Info, "SS-DDAB01", message.ToString());
                throw new Exception(message.ToString());
            }
            CreateDatabase(DatabaseName);
            message.Append("Successfully created database: " + DatabaseName);
            Log.Write(LogLevelEnum.Info, "SS-DDAB02", message.ToString());
        }

        private void DeployConstraints()
        {
            CreateConstraints();
            Log.Write(LogLevelEnum.Info, "SS-DCON01", "Constraints successfully created");
        }

        private void DeployTables()
        {
            // No transaction spans the scripts: if the second fails, the first has already
            // committed inside its own transaction.
            foreach (var query in _tableCreationQueriesByTableName)
            {
                CreateTable(query);
            }
        }

        /// <summary>
        /// Releases both connections; the catalog connection may never have been opened, and
        /// disposing a closed SqlConnection is allowed.
        /// </summary>
        public void Dispose()
        {
            if (SqlPrimaryConnection != null)
            {
                SqlPrimaryConnection.Dispose();
            }
            if (SqlDcwConnection != null)
            {
                SqlDcwConnection.Dispose();
            }
        }
    }
}
