/*
 * Holds the T-SQL that SqlDcwSetup runs: scripts for the two warranty tables and the foreign key
 * linking them, a builder for the CREATE DATABASE statement, and scalar queries whose single count
 * the caller compares to an expected number. The table scripts drop any existing table before
 * creating it, so running them erases existing rows. The constraint script instead adds only what
 * is missing. Each script runs inside its own BEGIN/COMMIT TRANSACTION block.
 */
using System;
using System.Text;

namespace Torritix.Command.Warranty.Storage
{
    /// <summary>
    /// SQL queries necessary to build and manage the Command Warranty database warranty tables
    /// </summary>
    public static class SqlDcwSetupQueries
    {
        /// <summary>
        /// Drops and then recreates Torritix_Asset, with ServiceTag as the clustered primary key
        /// that the entitlements foreign key references. The IF NOT EXISTS after the drop always
        /// finds the table gone, so the CREATE runs every time.
        /// </summary>
        public const string CREATE_TABLE_ASSET =
            @"
BEGIN TRANSACTION
IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_Asset]') AND type in (N'U'))
DROP TABLE [dbo].[Torritix_Asset]

IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_Asset]') AND type in (N'U'))
BEGIN
     CREATE TABLE [dbo].[Torritix_Asset] 
        (
            [ServiceTag]         NVARCHAR (50)  NOT NULL,
            [BUID]               INT            NULL,
            [ProductId]          NVARCHAR (50)  NULL,
            [CountryLookupCode]  NVARCHAR (128)  NULL,
            [LOB]                NVARCHAR (256) NULL,
            [MachineDescription] NVARCHAR (256) NULL,
            [ShipDate]           DATETIME       NULL,
            [LastUpdated]         DATETIME       NULL,
            [LastRetrieval]      NVARCHAR (256) NULL,
        CONSTRAINT [PK_Torritix_Asset] PRIMARY KEY CLUSTERED
           (
	          [ServiceTag] asc
            )
        )
END
COMMIT TRANSACTION
";

        /// <summary>
        /// Removes dependants in order before dropping Torritix_AssetEntitlements: first the
        /// foreign key to Torritix_Asset, then the ServiceTag index, then the table itself. The new
        /// table has no primary key, so one service tag can carry many entitlement rows.
        /// </summary>
        public const string CREATE_TABLE_ASSETENTITLEMENTS = @"
BEGIN TRANSACTION
IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Torritix_Entitlements_ServiceTag]') AND parent_object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]'))
ALTER TABLE [dbo].[Torritix_AssetEntitlements] DROP CONSTRAINT [FK_Torritix_Entitlements_ServiceTag]

IF  EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]') AND name = N'IX_Torritix_AssetEntitlements_ServiceTag')
DROP INDEX [IX_Torritix_AssetEntitlements_ServiceTag] ON [dbo].[Torritix_AssetEntitlements]

IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]') AND type in (N'U'))
DROP TABLE [dbo].[Torritix_AssetEntitlements]

IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]') AND type in (N'U'))
BEGIN
    CREATE TABLE [dbo].[Torritix_AssetEntitlements] 
        (
            [ServiceTag]              NVARCHAR (50)  NOT NULL,
            [StartDate]               DATETIME       NULL,
            [EndDate]                 DATETIME       NULL,
            [ItemNumber]              NVARCHAR (50)  NULL,
            [ServiceLevelDescription] NVARCHAR (256) NULL,
            [ServiceLevelCode]        NVARCHAR (128) NULL,
            [EntitlementType]         NVARCHAR (256) NULL,
            [ServiceProvider]         NVARCHAR (128) NULL,
            [LastUpdated]              DATETIME       NULL,
            [LastRetrieval]           NVARCHAR (50)  NULL
        )
END
COMMIT TRANSACTION
";
        public const string TABLE_ASSET = "Torritix_Asset";
        public const string TABLE_ASSETENTITLEMENTS = "Torritix_AssetEntitlements";
        /// <summary>
        /// This name matches no object the scripts create; the actual foreign key is
        /// FK_Torritix_Entitlements_ServiceTag.
        /// </summary>
        public const string TABLE_CONSTRAINT = "FK_CONSTRAINT";

        /// <summary>
        /// The index and the foreign key are each created only when missing, so rerunning it on an
        /// existing schema adds nothing new. WITH CHECK validates existing entitlement rows against
        /// Torritix_Asset when the key is added, and the cascade rules carry an update or delete of
        /// an asset's ServiceTag over to its entitlements. The final CHECK CONSTRAINT re-enables
        /// the key if it exists but is disabled.
        /// </summary>
        public const string CREATE_TABLE_CONSTRAINT =
            @"
BEGIN TRANSACTION        
IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]') AND name = N'IX_Torritix_AssetEntitlements_ServiceTag')
CREATE NONCLUSTERED INDEX [IX_Torritix_AssetEntitlements_ServiceTag] ON [dbo].[Torritix_AssetEntitlements]
(
	[ServiceTag] ASC
)
SET ANSI_PADDING ON


IF NOT EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Torritix_Entitlements_ServiceTag]') AND parent_object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]'))
ALTER TABLE [dbo].[Torritix_AssetEntitlements]  WITH CHECK ADD  CONSTRAINT [FK_Torritix_Entitlements_ServiceTag] FOREIGN KEY([ServiceTag])
REFERENCES [dbo].[Torritix_Asset] ([ServiceTag])
ON UPDATE CASCADE
ON DELETE CASCADE

IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_Torritix_Entitlements_ServiceTag]') AND parent_object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]'))
ALTER TABLE [dbo].[Torritix_AssetEntitlements] CHECK CONSTRAINT [FK_Torritix_Entitlements_ServiceTag]   
COMMIT TRANSACTION
 ";

        /// <summary>
        /// Identifiers cannot be passed as SQL parameters, so the name is bracket-quoted with each
        /// ']' doubled: a name of a]b yields CREATE DATABASE [a]]b].
        /// </summary>
        public static string GetDbCreationQuery(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException(nameof(databaseName));
            }
            var query = new StringBuilder();
            query.Append("CREATE DATABASE [" + databaseName.Replace("]", "]]") + "]");
            return query.ToString();
        }

        public static string CheckIfTableNameExist
        {
            get
            {
                return "SELECT COUNT(name) FROM sysobjects WHERE xtype='u' AND name=@tablename";
            }
        }

        /// <summary>
        /// OBJECT_ID returns NULL for a missing name, which matches no row, so the count is 0, 1 or
        /// 2 depending on how many of the two names exist. Objects of any type match, not only user
        /// tables.
        /// </summary>
        public static string CheckWarrantyTablesExist
        {
            get
            {
                return @"
                        Select count(*)
                        FROM sys.objects 
                        WHERE object_id = OBJECT_ID(N'[dbo].[Torritix_Asset]') or object_id = OBJECT_ID(N'[dbo].[Torritix_AssetEntitlements]')
";
            }
        }
        
        /// <summary>
        /// fn_my_permissions lists the current user's effective permissions on the table, including
        /// extra rows per column for column-level permissions such as SELECT and UPDATE. DISTINCT
        /// collapses those rows so each permission counts once and the maximum is 4.
        /// </summary>
        public static string CheckWarrantyTablesPermissionsTorritixAssetExist
        {
            get
            {
                return @"
                        SELECT count(*) FROM
                        (Select DISTINCT a.permission_name 
                         FROM fn_my_permissions(N'[dbo].[Torritix_Asset]', 'OBJECT') a
                         WHERE permission_name = 'INSERT' or permission_name = 'SELECT' or permission_name = 'DELETE' or permission_name = 'UPDATE') b";
            }
        }

        /// <summary>
        /// Same count as the asset query, taken against Torritix_AssetEntitlements.
        /// </summary>
        public static string CheckWarrantyTablesPermissionsTorritixAssetEntitlementsExist
        {
            get
            {
                return @"
                        SELECT count(*) FROM
                        (Select DISTINCT a.permission_name 
                        FROM fn_my_permissions(N'[dbo].[Torritix_AssetEntitlements]', 'OBJECT') a
                        WHERE permission_name = 'INSERT' or permission_name = 'SELECT' or permission_name = 'DELETE' or permission_name = 'UPDATE') b";
            }
        }

        public static string CheckIfDBNameExist
        {
            get
            {
                return "SELECT COUNT(*) FROM sys.databases WHERE[Name] = @dataBaseName";
            }
        }
        
        /// <summary>
        /// A NULL securable with class SERVER reads the current login's server-level permissions;
        /// the count is 1 when CREATE ANY DATABASE is held and 0 otherwise.
        /// </summary>
        public static string CheckServerPermissionsExist
        {
            get
            {
                return
                    "SELECT count(*) FROM fn_my_permissions(NULL, 'SERVER')where permission_name = 'CREATE ANY DATABASE'";
            }
        }
    }
}
