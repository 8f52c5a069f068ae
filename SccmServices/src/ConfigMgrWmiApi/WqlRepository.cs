/*
 * Runs WQL queries against a ConfigMgr site through the supplied WqlConnectionManager. It turns
 * the results into CimObjects wrappers, SDK objects, or plain name lists. Query text comes from
 * WqlQueries. Most lookups go through GetResults, which copies the results into a list, and
 * GetFirstOrDefaultResult, which takes the first of them. Each lookup then builds a fresh wrapper
 * on the same connection and calls that wrapper's mapping method on the raw IResultObject, while
 * warnings and verbose traces go to the injected IProvisioningLogger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using ServiceContracts.Logging;
using LogLevelEnum = ServiceContracts.Logging.LogLevelEnum;
using ServiceContracts.Sccm;
using SccmServices.ConfigMgrWmiApi.CimObjects;

namespace SccmServices.ConfigMgrWmiApi
{
    /// <summary>
    /// Works on the connection it is given; the connection stays its owner's (SmsOperations closes
    /// it), as several repositories share it in one session.
    /// </summary>
    internal class WqlRepository : IDisposable
    {
        /// <summary>
        /// Every wrapper and query in this class is given this same connection.
        /// </summary>
        private readonly WqlConnectionManager _dataSource;
        private IProvisioningLogger _logger;

        internal WqlRepository(WqlConnectionManager connection, IProvisioningLogger logger)
        {
            _dataSource = connection;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when no root folder matches. Otherwise it maps the first match into an
        /// ObjectContainerNode.
        /// </summary>
        internal ObjectContainerNode GetRootTypeFolderByName(string name, ObjectContainerType type)
        {
            var q = WqlQueries.FindTypeRootFolderByName(name, type);
            var qr = GetFirstOrDefaultResult(query: q);
            if (qr == null)
            {
                return null;
            }

            return new ObjectContainerNode(_dataSource).MapIResultToObjectContainerNode(result: qr);
        }

        /// <summary>
        /// Returns the raw result. The Guid is formatted with Guid.ToString(), the hyphenated form
        /// without braces, before it goes into the query.
        /// </summary>
        internal IResultObject FindApplicationInFolderById(Guid id, string folderName)
        {
            return GetFirstOrDefaultResult(query: WqlQueries.FindApplicationInFolderById(id: id.ToString(), folderName: folderName));
        }

        /// <summary>
        /// Returns an empty list, never null, when the query yields nothing. Otherwise it reads the
        /// Name property of each row in the order the query returns them; the prefix matching
        /// itself is done by the WQL query.
        /// </summary>
        internal List<string> GetListOfCollectionsByNameStartsWithSubstring(string name)
        {
            var result = new List<string>();
            var q = WqlQueries.GetListOfCollectionsByNameStartsWithSubstring(name);
            var qr = GetResults(query: q);
            if (qr == null || qr.Count == 0) return result;
            foreach (var item in qr)
            {

                result.Add(item: item.Properties["Name"].StringValue);
            }

            return result;
        }

        /// <summary>
        /// Unlike GetRootTypeFolderByName, there is no null check here, so when nothing matches,
        /// MapIResultToPackage receives null and decides the outcome.
        /// </summary>
        internal Package GetFirstPackageByName(string name)
        {
            var q = WqlQueries.FindPackageByName(name);
            var qr = GetFirstOrDefaultResult(query: q);
            var package = new Package(_dataSource);
            return package.MapIResultToPackage(result: qr);
        }

        /// <summary>
        /// Uses the same pattern as the collection lookup: an empty list on no rows, otherwise the
        /// Name of each row.
        /// </summary>
        internal List<string> GetListOfPackagesByNameStartsWithSubstring(string name)
        {
            var result = new List<string>();
            var q = WqlQueries.GetListOfPackagesByNameStartsWithSubstring(name);
            var qr = GetResults(query: q);
            if (qr == null || qr.Count == 0) return result;
            foreach (var item in qr)
            {

                result.Add(item: item.Properties["Name"].StringValue);
            }

            return result;
        }

        /// <summary>
        /// Follows the same empty-list and Name-reading pattern, applied to task sequence packages.
        /// </summary>
        internal List<string> GetListOfTaskSequencePackagesByNameStartsWithSubstring(string name)
        {
            var result = new List<string>();
            var q = WqlQueries.GetListOfTaskSequencePackagesByNameStartsWithSubstring(name);
            var qr = GetResults(query: q);
            if (qr == null || qr.Count == 0) return result;
            foreach (var item in qr)
            {

                result.Add(item: item.Properties["Name"].StringValue);
            }

            return result;
        }

        /// <summary>
        /// With no match, null is passed on to MapIResultToObjectContainerItem, which decides the
        /// outcome.
        /// </summary>
        internal ObjectContainerItem GetObjectContainerItemByPrimaryKey(string key)
        {
            var q = WqlQueries.FindContainerItemByKey(key);
            var qr = GetFirstOrDefaultResult(query: q);
            return new ObjectContainerItem(_dataSource).MapIResultToObjectContainerItem(result: qr);

        }

        /// <summary>
        /// CreateInstance builds a new instance of the class named by WqlQueries.ContainerItem, and
        /// nothing in this method writes it back. Returns null if no instance was created.
        /// </summary>
        internal ObjectContainerItem CreateNewObjectContainerItem()
        {
            var qr = _dataSource.CreateInstance(wql: WqlQueries.ContainerItem);
            return qr != null ? new ObjectContainerItem(_dataSource).MapIResultToObjectContainerItem(result: qr) : null;

        }

        internal TaskSequencePackage GetFirstTaskSequencePackageByName(string taskSequenceName)
        {
            var q = WqlQueries.FindTaskSequencePackageByName(taskSequenceName);
            var qr = GetFirstOrDefaultResult(query: q);
            var taskSequencePackage = new TaskSequencePackage(_dataSource);
            return taskSequencePackage.MapIResultToPackage(result: qr);
        }

        /// <summary>
        /// Reads the site ID through Identification's out parameter and logs it at Verbose. It then
        /// removes every brace anywhere in the string, so "{X}" becomes "X".
        /// </summary>
        internal string GetUniqueIdOfConfigMgrSite()
        {
            var identification = new Identification(_dataSource);
            identification.GetSiteId(out var siteId);
            _logger.Log(level: LogLevelEnum.Verbose, prefix: "WR-GUIOCMS01", message: $"GetSiteId returned: {siteId}");
            // String has braces i.e. "{guid}"
            return siteId.Replace("{", string.Empty).Replace("}", string.Empty); 
        }

        /// <summary>
        /// Executes the query directly instead of through GetResults and maps every site before
        /// filtering. It returns the first site whose ServerType is Primary in query order, or null
        /// when none is.
        /// </summary>
        internal Site GetPrimarySite()
        {
            var q = WqlQueries.GetSite();
            var sites = _dataSource.QueryProcessor.ExecuteQuery(query: q);

            var ciSites = new List<Site>();
            foreach (var siteWmiObject in sites)
            {
                var cimSite = new Site(_dataSource).MapIResultToSite(result: siteWmiObject);
                ciSites.Add(item: cimSite);
            }

            return ciSites.FirstOrDefault(site => site.ServerType == SiteServerType.Primary);
        }

        /// <summary>
        /// No null check: when the ID matches nothing, ToGlobalCondition receives null.
        /// </summary>
        internal CimObjects.GlobalCondition GetGlobalConditionById(string id)
        {
            var q = WqlQueries.GetGlobalConditionById(id);
            var obj = GetFirstOrDefaultResult(query: q);
            var cimObject = new CimObjects.GlobalCondition(_dataSource);
            return cimObject.ToGlobalCondition(wmiObject: obj);
        }

        internal DcmObjectWrapper GetSdkGlobalConditionById(string id)
        {
            var q = WqlQueries.GetGlobalConditionById(id);

            var obj = GetFirstOrDefaultResult(query: q);
            // Get() loads the full object, including lazy properties, before it is wrapped. With
            // no match, obj is null and nothing is returned.
            if (obj == null)
            {
                return null;
            }
            obj.Get();

            return DcmObjectWrapper.WrapExistingConfigurationItem(item: obj);
        }

        /// <summary>
        /// Returns null when no application matches. Otherwise it builds a throwaway Application
        /// only to call ToApplication, which returns a separate populated instance.
        /// </summary>
        internal CimObjects.Application GetApplicationById(string id)
        {
            var q = WqlQueries.GetApplicationById(id);
            var obj = GetFirstOrDefaultResult(query: q);
            return obj != null ? new CimObjects.Application(_dataSource).ToApplication(wmiObject: obj) : null;
        }

        /// <summary>
        /// Gives callers the raw WMI object, the kind Application.SetIsExpiredReInstate takes as
        /// appobject.
        /// </summary>
        internal IResultObject GetApplicationResultObjectById(string id)
        {
            var q = WqlQueries.GetApplicationById(id);
            return GetFirstOrDefaultResult(query: q);
        }

        /// <summary>
        /// Returns SDK(DLL) Object.
        /// </summary>
        internal Microsoft.ConfigurationManagement.ApplicationManagement.Application GetSdkApplicationById(string id)
        {
            // The query result, null included, is handed straight to Translator, which produces
            // the SDK Application.
            var q = WqlQueries.GetApplicationById(id);
            var obj = GetFirstOrDefaultResult(query: q);
            var translator = new Translator(logger: _logger);
            return translator.ToSdkApplication(queryResult: obj);
        }

        /// <summary>
        /// Returns one name per distribution point resource, taken from ServerRemoteName.
        /// </summary>
        internal List<string> GetAllDistributionPointNames()
        {
            return GetAllDistriubtionPointResources().Select(distPnt => distPnt.ServerRemoteName).ToList();
        }

        /// <summary>
        /// Fetches all distribution points in one query and maps each row to a SystemResourceList.
        /// </summary>
        private List<SystemResourceList> GetAllDistriubtionPointResources()
        {
            var q = WqlQueries.GetAllDistributionPointSystemResources();
            var qr = GetResults(query: q);
            var result = new List<SystemResourceList>();
            foreach(var item in qr)
            {
                var sys = new SystemResourceList(_dataSource).ToSystemResourceList(item);
                result.Add(sys);
            }

            return result;
        }

        /// <summary>
        /// Loads every distribution point once and then filters in memory with exact,
        /// case-sensitive matching. Output order follows the input names, unknown names are
        /// skipped, and repeated names repeat the entry. For example, ["A","Z","A"] with only A
        /// present gives [A, A].
        /// </summary>
        internal List<SystemResourceList> GetDistributionPointsByNames(List<string> distributionPointNames)
        {
            var allDps = GetAllDistriubtionPointResources();
            var result = new List<SystemResourceList>();
            foreach (var name in distributionPointNames)
            {
                var dp = allDps.FirstOrDefault(distPnt => distPnt.ServerRemoteName == name);
                if (dp != null)
                {
                    result.Add(item: dp);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the first row matching the model through ObjectContentInfo and returns its
        /// PackageId.
        /// </summary>
        internal string GetObjectInfoPackageIdByModel(string applicationModel)
        {
            var q = WqlQueries.GetApplicationPackageIdByModel(applicationModel: applicationModel);
            var package = GetFirstOrDefaultResult(query: q);
            var containerItem = new ObjectContentInfo(_dataSource).MapToObjectContainerItem(result: package);
            return containerItem.PackageId;
        }

        /// <summary>
        /// Copies the query results into a list so callers can count and enumerate them. If
        /// ExecuteQuery returns null, it logs a warning and returns null instead of an empty list.
        /// </summary>
        private List<IResultObject> GetResults(string query)
        {
            var queryResults = _dataSource.QueryProcessor.ExecuteQuery(query: query);
            if (queryResults != null)
            {
                var result = new List<IResultObject>();
                foreach (var item in queryResults)
                {
                    result.Add(item: item);
                }
                return result;
            }
            else
            {
                var msg = "Failed to GetResults due to null reference:  queryResults Using Default value of null.";
                _logger.Log(level: LogLevelEnum.Warning, prefix: "WR-GGR01", message: $"Error: {msg}");
                return null;
            }
        }

        /// <summary>
        /// Returns the first row, or null when the query matched nothing.
        /// </summary>
        internal IResultObject GetFirstOrDefaultResult(string query)
        {
            var results = GetResults(query: query);
            return results.FirstOrDefault();
        }

        /// <summary>
        /// Releases nothing; the shared connection is left open for its owner.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
