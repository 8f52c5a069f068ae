/*
 * Builds WQL query strings against ConfigMgr provider classes: folders and their items,
 * collections, packages, task sequence packages, sites, global conditions, applications, content
 * info and distribution points. Each method only returns text for a caller to run; nothing here
 * executes a query. Every caller-supplied string goes through EscapeWqlString and is then placed
 * inside single quotes. The LIKE queries add % for prefix or substring matching.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    using ServiceContracts.Sccm;
    internal static class WqlQueries
    {
        /// <summary>
        /// Only the provider class name of folder items, not a query.
        /// </summary>
        internal static string ContainerItem => "SMS_ObjectContainerItem";

        internal static string FindTypeRootFolderByName(string name, ObjectContainerType type)
        {
            // The enum is written as its numeric value, so a type whose value is 2 gives
            // ObjectType = 2. The ParentContainerNodeId filter keeps only nodes whose parent id is
            // 0.
            return $@"
                SELECT *
                FROM SMS_ObjectContainerNode
                WHERE Name = '{EscapeWqlString(name)}'
                    AND ObjectType = {(int) type} 
                    AND ParentContainerNodeId = {"0"}
            ";
        }

        internal static string FindApplicationInFolderById(string id, string folderName)
        {
            // Joins folders to their items on ContainerNodeID and returns only InstanceKey. The id
            // can match anywhere inside the key because of the surrounding %, so a short id can
            // hit several items in the folder.
            return "\r\n                SELECT SMS_ObjectContainerItem.InstanceKey\r\n                FROM SMS_ObjectContainerNode\r\n                " +
                   "INNER JOIN SMS_ObjectContainerItem on \r\n                SMS_ObjectContainerNode.ContainerNodeID = SMS_ObjectContainerItem.ContainerNodeID \r\n                " +
                   "WHERE SMS_ObjectContainerNode.Name='" + EscapeWqlString(folderName) +
                   "' AND SMS_ObjectContainerItem.InstanceKey LIKE '%" + EscapeWqlString(id) + "%'\r\n            ";
        }

        internal static string GetListOfCollectionsByNameStartsWithSubstring(string name)
        {
            // Prefix match: the name Win becomes LIKE 'Win%'. The escaping does not touch % or _
            // already in the name, so they keep their wildcard meaning in every LIKE query here.
            return "\r\n                SELECT Name\r\n                FROM SMS_Collection\r\n                WHERE Name LIKE '" +
                   EscapeWqlString(name) + "%'";
        }

        internal static string FindPackageByName(string name)
        {
            // Exact match on Name, returning all columns.
            return "\r\n                SELECT *\r\n                FROM SMS_Package\r\n                WHERE Name = '" + EscapeWqlString(name) +
                   "'\r\n            ";
        }

        internal static string GetListOfPackagesByNameStartsWithSubstring(string name)
        {
            return "\r\n                SELECT Name\r\n                FROM SMS_Package\r\n                WHERE Name LIKE '" +
                   EscapeWqlString(name) + "%'";
        }

        internal static string GetListOfTaskSequencePackagesByNameStartsWithSubstring(string name)
        {
            return
                "\r\n                SELECT Name\r\n                FROM SMS_TaskSequencePackage\r\n                WHERE Name LIKE '" +
                EscapeWqlString(name) + "%'";
        }

        internal static string FindContainerItemByKey(string key)
        {
            // Exact match on InstanceKey, returning every column of the folder item.
            return "\r\n                SELECT *\r\n                FROM SMS_ObjectContainerItem\r\n                WHERE InstanceKey = '" +
                   EscapeWqlString(key) + "'\r\n            ";
        }

        internal static string FindTaskSequencePackageByName(string name)
        {
            return "\r\n                SELECT *\r\n                FROM SMS_TaskSequencePackage\r\n                WHERE Name = '" +
                   EscapeWqlString(name) + "'\r\n            ";
        }

        internal static string GetSite()
        {
            // There is no filter, so this returns ServerName and Type for every SMS_Site row.
            return @"
                SELECT 
                      ServerName
                    , Type
                FROM SMS_Site
            ";
        }

        public static string GetGlobalConditionById(string id) // CI_UniqueID
        {
            // Names the global condition columns explicitly instead of SELECT *. The given id only
            // needs to appear somewhere inside CI_UniqueId.
            return "\r\n                SELECT " +
                    "\r\n                        ApplicabilityCondition,\r\n                        CategoryInstance_UniqueIDs,\r\n " +
                   "                       CI_ID,\r\n                        CI_UniqueID,\r\n                        CIType_ID,\r\n                        " +
                   "CIVersion,\r\n                        CreatedBy,\r\n                        " +
                   "DataType,\r\n                        DateCreated,\r\n                        DateLastModified,\r\n                        EULAAccepted,\r\n                        EULAExists,\r\n              " +
                   "          ExecutionContext,\r\n                        GlobalConditionType,\r\n                        InUse,\r\n                        IsBundle,\r\n                        IsEnabled,\r\n " +
                   "                       IsExpired,\r\n                        IsHidden,\r\n                        IsLatest,\r\n                        IsQuarantined,\r\n                        IsReadOnly,\r\n" +
                   "                        IsSuperseded,\r\n                        IsUserDefined,\r\n                        IsVersionCompatible,\r\n                        " +
                   "LastModifiedBy,\r\n                        LocalizedCategoryInstanceNames,\r\n                        LocalizedDescription,\r\n                        LocalizedDisplayName,\r\n                        LocalizedPropertyLocaleID,\r\n              " +
                   "          ModelID,\r\n                        ModelName,\r\n                        PermittedUses,\r\n                        PlatformCategoryInstance_UniqueIDs,\r\n                        PlatformType,\r\n                        " +
                   "SDMPackageVersion,\r\n                        SecuredScopeNames,\r\n                        SedoObjectVersion,\r\n                        SourceSite\r\n                " +
                   "FROM SMS_GlobalCondition\r\n                WHERE CI_UniqueId LIKE '%" +
                   EscapeWqlString(id) + "%'\r\n            ";
        }

        public static string GetApplicationById(string id)
        {
            // CI_UniqueID
            return $@"
                SELECT *
                FROM SMS_Application
                WHERE CI_UniqueId LIKE '%{EscapeWqlString(id)}%' AND IsLatest = {1}
                Order by CIVersion DESC
            ";
            
        }

        internal static string GetApplicationPackageIdByModel(string applicationModel)
        {
            // Returns PackageID from the content info rows whose ObjectID equals the given model
            // string exactly.
            return "\r\n                SELECT PackageID\r\n                FROM SMS_ObjectContentInfo\r\n                WHERE ObjectID = '" +
                   EscapeWqlString(applicationModel) + "'\r\n            ";
        }

        internal static string GetAllDistributionPointSystemResources()
        {
            // A fixed role-name filter with no input, so nothing needs escaping.
            return @"
                SELECT *
                FROM SMS_SystemResourceList
                WHERE RoleName = 'SMS Distribution Point'
            ";
        }

        private static string EscapeWqlString(string value)
        {
            // Backslashes are doubled before quotes get their backslash, so the backslash added
            // for a quote is not doubled again. For example, it's becomes it\'s and a\b becomes
            // a\\b. Null stays null, which concatenation and interpolation put into the query as
            // empty text.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
