/*
 * Holds the SQL text used by SqlDcwStorage: the column names, the @-prefixed parameter names built
 * from them, and query strings assembled from both. Queries with parameters only name
 * placeholders. The storage class binds values to them through the same constants, so renaming a
 * constant changes both sides together. GetDcwWarrantyQuery and GetServiceTags build text from
 * their arguments, either choosing a WHERE clause from a fixed set or formatting integers. The
 * Configuration Manager queries read views and permission functions rather than the asset tables.
 */
using System;
using System.Text;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Storage
{
    public static class SqlDcwStorageQueries
    {
        /// <summary>
        /// Database table column definition strings
        /// The values need to match the values stored in the database table, do not change the values.
        /// If the database is changed, the code should be adpated it.
        /// </summary>
        public const string COLUMN_LASTUPDATED = "LastUpdated";
        public const string COLUMN_LASTRETRIEVAL = "LastRetrieval";
        public const string COLUMN_SERVICETAG = "ServiceTag";
        public const string COLUMN_BUID = "BUID";
        public const string COLUMN_PRODUCTID = "ProductId";
        public const string COLUMN_COUNTRYLOOKUPCODE = "CountryLookupCode";
        public const string COLUMN_LOB = "LOB";
        public const string COLUMN_MACHINEDESCRIPTION = "MachineDescription";
        public const string COLUMN_SHIPDATE = "ShipDate";
        public const string COLUMN_STARTDATE = "StartDate";
        public const string COLUMN_ENDDATE = "EndDate";
        public const string COLUMN_SERVICELEVELDESCRIPTION = "ServiceLevelDescription";
        public const string COLUMN_ENTITLEMENTTYPE = "EntitlementType";
        public const string COLUMN_SERVICEPROVIDER = "ServiceProvider";
        public const string COLUMN_ITEMNUMBER = "ItemNumber";

        /// <summary>
        /// Parameters used to replace values in SQL queries
        /// </summary>
        public const string PARAMETER_LASTUPDATED = "@" + COLUMN_LASTUPDATED;
        public const string PARAMETER_LASTRETRIEVAL = "@" + COLUMN_LASTRETRIEVAL;
        public const string PARAMETER_SERVICETAG = "@" + COLUMN_SERVICETAG;
        public const string PARAMETER_BUID = "@" + COLUMN_BUID;
        public const string PARAMETER_PRODUCTID = "@" + COLUMN_PRODUCTID;
        public const string PARAMETER_COUNTRYLOOKUPCODE = "@" + COLUMN_COUNTRYLOOKUPCODE;
        public const string PARAMETER_LOB = "@" + COLUMN_LOB;
        public const string PARAMETER_MACHINEDESCRIPTION = "@" + COLUMN_MACHINEDESCRIPTION;
        public const string PARAMETER_SHIPDATE = "@" + COLUMN_SHIPDATE;
        public const string PARAMETER_STARTDATE = "@" + COLUMN_STARTDATE;
        public const string PARAMETER_ENDDATE = "@" + COLUMN_ENDDATE;
        public const string PARAMETER_SERVICELEVELDESCRIPTION = "@" + COLUMN_SERVICELEVELDESCRIPTION;
        /// <summary>
        /// Built from a literal because there is no COLUMN_ constant for ServiceLevelCode;
        /// InsertAssetEntitlements likewise writes that column name inline.
        /// </summary>
        public const string PARAMETER_SERVICELEVELCODE = "@ServiceLevelCode";
        public const string PARAMETER_ENTITLEMENTTYPE = "@" + COLUMN_ENTITLEMENTTYPE;
        public const string PARAMETER_SERVICEPROVIDER = "@" + COLUMN_SERVICEPROVIDER;
        public const string PARAMETER_ITEMNUMBER = "@" + COLUMN_ITEMNUMBER;

        /// <summary>
        /// COUNT returns an int, which DoesDcwAssetServiceTagExist unboxes directly; a count of 0
        /// means the tag is absent.
        /// </summary>
        public static string ServiceTagExists
        {
            get { return "SELECT COUNT(" + COLUMN_SERVICETAG + ") FROM [dbo].[Torritix_Asset] WHERE " + COLUMN_SERVICETAG + "=" + PARAMETER_SERVICETAG; }

        }

        public static string GetAllServiceTags
        {
            // Sorted by tag, which is the same order GetServiceTags pages through.
            get { return "SELECT ServiceTag FROM [dbo].[Torritix_Asset] ORDER BY ServiceTag"; }
        }

        /// <summary>
        /// Each result row pairs one asset with one entitlement, and the asset columns repeat for
        /// every entitlement. The entitlement's tag is aliased ENTServiceTag so the reader can tell
        /// it apart from the asset's tag; it is null when the asset has none. An enum value not
        /// listed below throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetDcwWarrantyQuery(DcwFilter dcwFilter)
        {
            string tmpWhereClause;
            switch (dcwFilter)
            {
                // Compares against the database server's clock through GetDate(). Every filter
                // except AnyWarranty drops rows with a null EndDate, so assets without
                // entitlements are returned only by AnyWarranty.
                case DcwFilter.ActiveWarranty:
                    tmpWhereClause = @"where e.EndDate > GetDate() and e.EndDate is not null";
                    break;
                case DcwFilter.WarrantyExpiringIn30Days:
                    // The EndDate must fall between now and 30 days from now. For example, when the
                    // query runs on day 40, warranties ending after day 40 and before day 70 match,
                    // excluding ones that have already expired.
                    tmpWhereClause = @"where e.EndDate > GetDate() and e.EndDate < GetDate()+30 and e.EndDate is not null";
                    break;
                case DcwFilter.ExpiredWarranty:
                    // Both comparisons are strict, so an EndDate exactly equal to GetDate()
                    // matches neither the active nor the expired filter.
                    tmpWhereClause = @"where e.EndDate < GetDate() and e.EndDate is not null";
                    break;
                case DcwFilter.AnyWarranty:
                    tmpWhereClause = @"";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dcwFilter), dcwFilter, null);
            }

            var query = new StringBuilder();

            // In ascending order SQL Server sorts null EndDate values first, so under AnyWarranty,
            // assets with no entitlement come before the rest. The reader groups rows by tag and
            // does not depend on this order.
            query.Append(@"
        SELECT a.ServiceTag, a.BUID, a.ProductId, a.CountryLookupCode, a.LOB, a.MachineDescription, a.ShipDate, e.ServiceTag as ENTServiceTag, e.StartDate, e.EndDate, e.ItemNumber, e.ServiceLevelDescription, e.EntitlementType, e.ServiceProvider , e.LastUpdated, e.LastRetrieval
        FROM [dbo].[Torritix_Asset] a
        LEFT OUTER JOIN [dbo].[Torritix_AssetEntitlements] e on  e.ServiceTag = a.ServiceTag
        " + tmpWhereClause + @"
         order by e.EndDate");

            return query.ToString();
        }

        public static string GetServiceTags(int startingRow, int count)
        {
            // startingRow is 1-based, and values of zero or below are treated as the first row.
            // Example: startingRow 11 with count 10 gives OFFSET 10 FETCH NEXT 10, which returns
            // rows 11 to 20.
            int offset = startingRow <= 0 ? 0 : startingRow - 1;

            // Both values are ints, so only their numeric text is placed into the query.
            return string.Format("SELECT ServiceTag FROM [dbo].[Torritix_Asset] ORDER BY ServiceTag OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY", offset, count);
        }

        // The reason for deleting all records instead of specific records is that:
        // Delete on an empty result set does not by default raise an error. Hence, we cannot catch a problem with it or check number of rows affected.
        // Unless there are other things to delete on the set, a select-and-delete would be redundant.
        // However, DELETE is still more robust than truncate tables. Truncate is harder to check permission.
        public static string DeleteAllAssets
        {
            get
            {
                // deletes all rows in Torritix_AssetEntitlements and record in the Torritix_Asset table.
                return @"DELETE e FROM [dbo].[Torritix_Asset] e";
            }
        }
        public static string DeleteEntitlementsByServiceTag
        {
            get
            {
                return @"DELETE e FROM [dbo].[Torritix_AssetEntitlements] e INNER JOIN [dbo].[Torritix_Asset] a ON e.ServiceTag=a.ServiceTag WHERE e.ServiceTag=" + PARAMETER_SERVICETAG;
            }
        }

        /// <summary>
        /// The column list and the VALUES list are in the same order. InsertDcwEntitlement binds
        /// the parameters by name, so every placeholder here needs a matching parameter, whatever
        /// order they are added in.
        /// </summary>
        public static string InsertAssetEntitlements
        {
            get
            {
                return "INSERT INTO [dbo].[Torritix_AssetEntitlements] (" + COLUMN_SERVICETAG + "," + COLUMN_STARTDATE + "," + COLUMN_ENDDATE + "," + COLUMN_ITEMNUMBER + "," + COLUMN_SERVICELEVELDESCRIPTION + ",ServiceLevelCode," + COLUMN_ENTITLEMENTTYPE + "," + COLUMN_SERVICEPROVIDER + "," + COLUMN_LASTUPDATED + "," + COLUMN_LASTRETRIEVAL + ")" +
                    " VALUES (" + PARAMETER_SERVICETAG + "," + PARAMETER_STARTDATE + "," + PARAMETER_ENDDATE + "," + PARAMETER_ITEMNUMBER + "," + PARAMETER_SERVICELEVELDESCRIPTION + "," + PARAMETER_SERVICELEVELCODE + "," + PARAMETER_ENTITLEMENTTYPE + "," + PARAMETER_SERVICEPROVIDER + "," + PARAMETER_LASTUPDATED + "," + PARAMETER_LASTRETRIEVAL + ")";
            }
        }

        public static string UpdateAsset
        {
            get
            {
                return "UPDATE [dbo].[Torritix_Asset] SET " + COLUMN_SERVICETAG + "=" + PARAMETER_SERVICETAG + "," + COLUMN_BUID + "=" + PARAMETER_BUID + "," + COLUMN_PRODUCTID + "=" + PARAMETER_PRODUCTID + "," + COLUMN_COUNTRYLOOKUPCODE + "=" + PARAMETER_COUNTRYLOOKUPCODE + ","
                        + COLUMN_LOB + "=" + PARAMETER_LOB + "," + COLUMN_MACHINEDESCRIPTION + "=" + PARAMETER_MACHINEDESCRIPTION + "," + COLUMN_SHIPDATE + "=" + PARAMETER_SHIPDATE + "," + COLUMN_LASTUPDATED + "=" + PARAMETER_LASTUPDATED + "," + COLUMN_LASTRETRIEVAL + "=" + PARAMETER_LASTRETRIEVAL + " WHERE ServiceTag=" + PARAMETER_SERVICETAG;
            }
        }

        /// <summary>
        /// Nine columns, each matched by a placeholder of the same name that UpsertDcwAsset binds.
        /// </summary>
        public static string InsertAsset
        {
            get
            {
                return "INSERT INTO [dbo].[Torritix_Asset] (" + COLUMN_SERVICETAG + "," + COLUMN_BUID + "," + COLUMN_PRODUCTID + "," + COLUMN_COUNTRYLOOKUPCODE + "," + COLUMN_LOB + "," + COLUMN_MACHINEDESCRIPTION + "," + COLUMN_SHIPDATE + "," + COLUMN_LASTUPDATED + "," + COLUMN_LASTRETRIEVAL + ")" +
                        " VALUES (" + PARAMETER_SERVICETAG + "," + PARAMETER_BUID + "," + PARAMETER_PRODUCTID + "," + PARAMETER_COUNTRYLOOKUPCODE + "," + PARAMETER_LOB + "," + PARAMETER_MACHINEDESCRIPTION + "," + PARAMETER_SHIPDATE + "," + PARAMETER_LASTUPDATED + "," + PARAMETER_LASTRETRIEVAL + ")";
            }
        }

        public static string CheckConfigurationManagerTablesExist
        {
            get
            {
                // Each view name matches at most one object in sys.views, so the count is 0, 1 or
                // 2, and only 2 means both views exist.
                return @"
                        Select count(*)
                        FROM sys.views 
                        WHERE object_id = OBJECT_ID(N'[dbo].[v_GS_SYSTEM_ENCLOSURE]') or object_id = OBJECT_ID(N'[dbo].[v_GS_COMPUTER_SYSTEM]')
";
            }
        }

        public static string CheckConfigurationManagerPermissionsExist
        {
            get
            {
                // fn_my_permissions lists the caller's effective permissions on each view. Joining
                // on the permission name and keeping SELECT gives 1 when SELECT is held on both
                // views, and 0 otherwise; DISTINCT collapses repeated rows.
                return @"
                        SELECT Count(Distinct (s.permission_name)) 
                        FROM fn_my_permissions('v_GS_COMPUTER_SYSTEM', 'OBJECT') s 
                        INNER JOIN fn_my_permissions('v_GS_SYSTEM_ENCLOSURE', 'OBJECT') e on s.permission_name = e.permission_name
                        where s.permission_name = 'SELECT'";
            }
        }

        public static string GetConfigurationManagerTags
        {
            get
            {
                // The serial is aliased to ServiceTag because the reader takes that column name.
                // Only systems whose manufacturer begins with torritix, and only the first
                // enclosure row, are returned.
                return @"SELECT v_GS_SYSTEM_ENCLOSURE.SerialNumber0 AS ServiceTag
                         FROM v_GS_COMPUTER_SYSTEM
                         INNER JOIN v_GS_SYSTEM_ENCLOSURE
                         ON v_GS_COMPUTER_SYSTEM.ResourceID = v_GS_SYSTEM_ENCLOSURE.ResourceID
                         WHERE (v_GS_COMPUTER_SYSTEM.Manufacturer0 LIKE 'torritix%') AND 
                         (v_GS_SYSTEM_ENCLOSURE.Tag0 = 'System Enclosure 0')";
            }
        }
    }
}
