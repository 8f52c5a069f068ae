/*
 * Wraps one WQL connection to a Configuration Manager site provider and uses it to create, look
 * up, file into folders and delete collections, packages, programs, task sequences, hardware
 * inventory classes and applications. Connect must succeed before most other calls, because they
 * read the shared connection field, and Dispose clears that field so a later Connect can open a
 * fresh one. Lookups go through a short-lived repository built around the shared connection for
 * each call. Creation work sets properties on provider result objects and calls Put, usually
 * followed by Get to read values the site assigned. Application requirements and supersedence
 * rules are built with the desired configuration management rule classes and written back through
 * SaveApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;
using ServiceContracts.Logging;
using ServiceContracts.Security;

namespace SccmServices
{
    /// <summary>
    /// Holds at most one live connection at a time, because Connect does nothing while one exists;
    /// callers dispose the instance to release it.
    /// </summary>
    public class SmsOperations : IDisposable
    {
        #region Fields
        /// <summary>
        /// Fixed language and manufacturer written into each package that CreatePackage creates;
        /// callers cannot override them.
        /// </summary>
        private const string PACKAGE_LANGUAGE = "English";
        private const string PACKAGE_MANUFACTURER = "Torritix, Inc.";

        /// <summary>
        /// The name is placed between single quotes, so callers pass it through EscapeWqlString
        /// before formatting.
        /// </summary>
        private const string FORMAT_QUERY_COLLECTION_BY_NAME = "SELECT * FROM SMS_Collection WHERE Name = '{0}'";

        /// <summary>
        /// Selects only the ID column; GetFirstRuleOfCollection then loads the full instance by
        /// object path to reach its rules.
        /// </summary>
        private const string FORMAT_QUERY_COLLECTION_ID_BY_NAME = "SELECT CollectionId FROM SMS_Collection WHERE Name = '{0}'";

        /// <summary>
        /// Uses LIKE, so callers apply both EscapeWqlLikePattern and EscapeWqlString first; with
        /// both escapes the class ID is matched literally rather than as a pattern.
        /// </summary>
        private const string FORMAT_QUERY_HW_INVENTORYCLASS_BY_NAME = "SELECT * FROM SMS_InventoryClass WHERE SMSClassID LIKE '{0}'";



        /// <summary>
        /// Upper bound, in minutes, that CreateProgram clamps a program's maximum run time to; 720
        /// minutes is twelve hours.
        /// </summary>
        private const int PROGRAM_DURATION_MAXIMUM = 720;

        /// <summary>
        /// Lower bound for the same clamp; it is also the value used when the run time text does
        /// not parse.
        /// </summary>
        private const int PROGRAM_DURATION_MINIMUM = 0;

        /// <summary>
        /// Property name shared by program creation and by the package ID lookup in
        /// GetFirstPackageID.
        /// </summary>
        private const string PACKAGE_ID = "PackageID";

        /// <summary>
        /// Supplied by the constructor and used without a null check; it is also handed on to
        /// repositories, global conditions, translators and operating system objects.
        /// </summary>
        private IProvisioningLogger _logger;

        /// <summary>
        /// Null until Connect succeeds and again after Dispose or a failed Connect; methods that
        /// check it throw ArgumentNullException, the others fail when they first use it.
        /// </summary>
        private WqlConnectionManager _connection;

        #endregion Fields
        #region Constructors

        public SmsOperations(IProvisioningLogger logger)
        {
            // No connection is opened here; Connect must be called before any provider work.
            _logger = logger;
        }
        #endregion Constructors
        #region Methods

        /// <exception cref="Exception"/>
        public void Dispose()
        {
            // The field is nulled after disposal, so a second call finds nothing to dispose and
            // Connect may open a new connection afterwards.
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        #region Properties

        /// <summary>
        /// Read from the connection's named values on every access; empty when not connected or
        /// when the provider did not report the key.
        /// </summary>
        public string SiteCode => GetConnectionPropertyValue("ConnectedSiteCode");
        /// <summary>
        /// Queries the site on every access; if the lookup fails, GetUniqueIdOfConfigMgrSite
        /// returns null and the result is just the prefix ScopeId_.
        /// </summary>
        internal string DefaultScope => @"ScopeId_" + GetUniqueIdOfConfigMgrSite();

        /// <exception cref="Exception"/>
        private String GetConnectionPropertyValue(string propertyName)
        {
            // Covers every way the value can be missing, so callers get an empty string instead of
            // an exception when disconnected or when the key is absent.
            if (string.IsNullOrWhiteSpace(propertyName) || _connection == null || _connection.NamedValueDictionary == null || !_connection.NamedValueDictionary.Keys.Contains(propertyName))
            {
                return string.Empty;
            }

            // ToString is applied to whatever object the dictionary holds for the key.
            return _connection.NamedValueDictionary[propertyName].ToString();
        }

        /// <exception cref="Exception"/>
        public string UncShare => string.IsNullOrWhiteSpace(ServerName) || string.IsNullOrWhiteSpace(SiteCode) ? string.Empty : System.IO.Path.Combine(@"\\", ServerName, @"sms_" + SiteCode);

        /// <summary>
        /// Appends the fixed subpath to UncShare; for server cm01 and site ABC, UncShare is
        /// \\cm01\sms_ABC, since Path.Combine adds no separator after the leading \\. When UncShare
        /// is empty, Path.Combine returns the subpath alone.
        /// </summary>
        internal string TorritixUncShare => System.IO.Path.Combine(UncShare, SccmConstants.DefaultTorritixUncSharePath);

        /// <exception cref="Exception"/>
        private string ServerName => GetConnectionPropertyValue("ServerName");

        /// <summary>
        /// Lets other classes in the assembly reuse the shared connection; it is null whenever the
        /// field is.
        /// </summary>
        internal WqlConnectionManager Connection => _connection;

        #endregion Properties
        #region Public Methods

        /// <exception cref="Exception"/>
        public void Connect(string server, string user = null, System.Security.SecureString credentials = null)
        {
            // An existing connection is kept as is, so a second Connect with another server or
            // user is ignored until Dispose runs.
            if (_connection == null)
            {
                try
                {
                    // This throw is caught by the catch below, so an empty server is logged under
                    // SI-C01 and again under SI-C02 before the exception reaches the caller.
                    if (string.IsNullOrWhiteSpace(server))
                    {
                        _logger.Log(LogLevelEnum.Error, "SI-C01", @"Error: Failed to connect due to null reference: server");
                        throw new ArgumentNullException(nameof(server));
                    }

                    // The field is assigned before connecting, so a failed connect leaves a
                    // half-built manager that the catch releases through Dispose.
                    _connection = new WqlConnectionManager(new SmsNamedValuesDictionary());
                    // ServerIsLocal runs first, so a DNS lookup happens on every connect. The
                    // current process identity is used when the target resolves to this machine or
                    // when user or password is missing or blank; only a remote server with full
                    // credentials gets the explicit user and password.
                    if (ServerIsLocal(server) || string.IsNullOrWhiteSpace(user) || credentials == null || string.IsNullOrWhiteSpace(credentials.ToUnsecureString()))
                    {
                        _connection.Connect(server);
                    }
                    else
                    {
                        // The secure string is turned into plain text for the provider call.
                        _connection.Connect(server, user, credentials.ToUnsecureString());
                    }
                }
                catch (Exception e)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-C02", @"Error: Exception encountered while trying to connect to server: " + server);
                    _logger.Log(LogLevelEnum.Error, e, "SI-CA02");
                    // Resetting the field lets a later Connect retry; the exception is then
                    // rethrown unchanged.
                    Dispose();
                    throw;
                }
            }
        }

        /// <exception cref="Exception"/>
        private bool ServerIsLocal(string serverName)
        {
            // Stays false when the host cannot be resolved, so an unknown name is treated as
            // remote instead of failing the connect.
            var isLocalServer = false;
            try
            {
                if (string.IsNullOrEmpty(serverName))
                {
                    _logger.Log(LogLevelEnum.Error, "SI-SIL01", @"Error: Failed to check if server is local due to null reference: serverName");
                    // Only SocketException is caught below, so this argument exception reaches the
                    // caller.
                    throw new ArgumentNullException(nameof(serverName));
                }

                // Both names are resolved through DNS and compared in lowercase, so an alias or IP
                // address that resolves to this machine's host name counts as local.
                string targetHostName = System.Net.Dns.GetHostEntry(serverName).HostName;
                string localServerHostName = System.Net.Dns.GetHostEntry(@"localhost").HostName.ToLowerInvariant();
                isLocalServer = localServerHostName == targetHostName.ToLowerInvariant();
            }
            catch (System.Net.Sockets.SocketException e)
            {
                _logger.Log(LogLevelEnum.Error, "SI-SIL02", "Error: SocketException encountered for serverName " + serverName + ".");
                _logger.Log(LogLevelEnum.Error, e, "SI-SIL02");
                // Only HostNotFound is swallowed; any other socket error is rethrown after
                // logging.
                if (e.SocketErrorCode != System.Net.Sockets.SocketError.HostNotFound)
                {
                    throw;
                }
            }

            return isLocalServer;
        }

        /// <exception cref="Exception"/>
        public void Connect(ServiceContracts.Sccm.SccmServerData credentials) => Connect(credentials.ServerName, credentials.ServerUserName, credentials.ServerPassword);

        /// <exception cref="Exception"/>
        internal List<string> GetListOfCollectionsByNameStartsWithSubstring(string collectionBaseName)
        {
            // Each call wraps the shared connection in a repository that lives only for this
            // lookup; the same pattern repeats in the other repository-backed methods below.
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                return repository.GetListOfCollectionsByNameStartsWithSubstring(collectionBaseName);
            }
        }

        /// <exception cref="Exception"/>
        public void DeleteCollection(string collectionName)
        {
            try
            {
                const string QUERY = @"Select CollectionID From SMS_Collection where Name ='";
                // The name is escaped so quotes and backslashes stay inside the literal; every
                // collection with that name is deleted, and no match deletes nothing without
                // error.
                var query = QUERY + EscapeWqlString(collectionName) + "'";
                var results = _connection.QueryProcessor.ExecuteQuery(query);
                foreach (IResultObject result in results)
                {
                    result.Delete();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, because in the other order the
        /// backslash added for each quote would itself be doubled. Example: O'Neil\lab becomes
        /// O\'Neil\\lab. Null passes through as null.
        /// </summary>
        private static string EscapeWqlString(string value) => value?.Replace(@"\", @"\\").Replace("'", @"\'");

        /// <summary>
        /// Wraps each LIKE wildcard in brackets so it matches itself; [ is replaced first, or the
        /// brackets added for _ and % would be escaped again. Example: A_1% becomes A[_]1[%]. Null
        /// passes through.
        /// </summary>
        private static string EscapeWqlLikePattern(string value) => value?.Replace("[", "[[]").Replace("_", "[_]").Replace("%", "[%]");

        /// <summary>
        /// Creates the collection, then retries adding its query membership rule; when every
        /// attempt fails it deletes the collection by name so no collection without a rule is left,
        /// and returns false.
        /// </summary>
        internal bool CreateOOBCollection(ServiceContracts.Sccm.SccmCollectionData collectionData, OobCollectionType collectionType)
        {
            var success = false;
            // Check that a connection has been created to the ConfigMgr Server
            if (_connection == null)
            {
                // Throws before anything is created when there is no connection.
                throw new ArgumentNullException(nameof(Connection));
            }

            // Create the collection
            if (!CreateCollectionObject(collectionData, out var collection))
            {
                // CreateCollectionObject has already logged the cause; no cleanup is attempted on
                // this path.
                return false;
            }

            // Add a membership rule to the collection
            _logger.Log(LogLevelEnum.Trace, "SI-COC01", "Adding a membership rule to the collection");
            // Up to 12 attempts with a 10 second sleep after each failure, including the last, so
            // a rule that never attaches costs about 120 seconds before cleanup starts.
            const int MAX_ATTEMPTS = 12;
            const int WAIT_IN_SEC_BTWN_ATTEMPTS = 10;
            var attempt = 1;
            for (; attempt <= MAX_ATTEMPTS; attempt++)
            {
                // The first attempt is not traced, so only retries show up in the log.
                if (attempt != 1)
                {
                    _logger.Log(LogLevelEnum.Trace, "SI-COC02", $"Attempt #{attempt}");
                }

                // Any exception inside AddMembershipRuleToCollection arrives here as false, so
                // every kind of failure is retried, not only failures caused by timing.
                if (AddMembershipRuleToCollection(collection, collectionType))
                {
                    _logger.Log(LogLevelEnum.Trace, "SI-COC03", "Added membership rule to the collection");
                    return true;
                }

                // Fails typically because we try too soon, wait until collection object is ready (ready to have a membership rule added to it)
                System.Threading.Thread.Sleep(WAIT_IN_SEC_BTWN_ATTEMPTS * 1000);
            }

            // After the loop, attempt has stepped one past MAX_ATTEMPTS, so attempt - 1 reports
            // 12.
            _logger.Log(LogLevelEnum.Error, "SI-COC04", $"Error: Unable to add a membership rule to the collection (after {attempt - 1} attempts)");

            // Clean up
            try
            {
                // Deletion goes through DeleteCollection, which removes every collection carrying
                // this name.
                DeleteCollection(collectionData.CollectionName);
                _logger.Log(LogLevelEnum.Error, "SI-COC05", "Cleaned up the collection object");
            }
            catch (Exception e)
            {
                // Cleanup failures are logged and swallowed, so the caller still gets false rather
                // than an exception.
                _logger.Log(LogLevelEnum.Error, "SI-COC06", @"Exception encountered while trying to clean up the collection object");
                _logger.Log(LogLevelEnum.Error, e, "SI-COC06");
            }

            // Reached only after every attempt failed; success still holds its initial false.
            return success;
        }
        /// <exception cref="Exception"/>
        private bool CreateCollectionObject(ServiceContracts.Sccm.SccmCollectionData collectionData, out IResultObject collection)
        {
            // Returns false on any exception after logging it; collection may still be non-null in
            // that case, so callers go by the return value.
            var successfullyExecuted = true;
            collection = null;
            try
            {
                var objectType = SccmConstants.SMSCollection;
                collection = _connection.CreateInstance(objectType);
                collection["Name"].StringValue = collectionData.CollectionName;
                collection["Comment"].StringValue = SccmConstants.OOBCollectionComment;
                collection["OwnedByThisSite"].BooleanValue = true;
                // Membership is limited to the all-systems collection, given by both its ID and
                // its name from SccmConstants.
                collection["LimitToCollectionID"].StringValue = SccmConstants.AllSystemsCollectionID;
                collection["LimitToCollectionName"].StringValue = SccmConstants.AllSystemsCollectionName;
                // Put writes the new collection to the site; AddMembershipRuleToCollection later
                // reads the CollectionID it was given.
                collection.Put();

                _logger.Log(LogLevelEnum.Trace, "SI-CCO01", "Created the collection object");
            }
            catch (Exception e)
            {
                successfullyExecuted = false;

                _logger.Log(LogLevelEnum.Error, "SI-CCO02", @"Exception encountered while trying to create a collection object for the collection");
                _logger.Log(LogLevelEnum.Error, e, "SI-CCO02");
            }

            return successfullyExecuted;
        }

        /// <exception cref="Exception"/>
        private bool AddMembershipRuleToCollection(IResultObject collection, OobCollectionType collectionType)
        {
            // Any exception from the outer try turns this into false, which the retry loop in
            // CreateOOBCollection treats as a reason to wait and try again.
            var bMembershipRuleAdded = true;

            try
            {
                collection.Get(); // This is necessary for collection.ExecuteMethod to work

                // Retrieve the WQL query
                var wqlQuery = string.Empty;
                var ruleName = string.Empty;
                // Each OOB type selects a query and a rule name from SccmConstants; a type
                // matching none of the three leaves both empty, and the empty query still goes to
                // ValidateQuery.
                if (collectionType == OobCollectionType.OOBReady)
                {
                    wqlQuery = SccmConstants.OOBReadyQuery;
                    ruleName = SccmConstants.OOBReadyRuleName;
                }
                else if (collectionType == OobCollectionType.OOBNotReady)
                {
                    wqlQuery = SccmConstants.OOBNotReadyQuery;
                    ruleName = SccmConstants.OOBNotReadyRuleName;
                }
                else if (collectionType == OobCollectionType.OOBUnsupportedConfiguration)
                {
                    wqlQuery = SccmConstants.OOBUnsupportedConfigurationQuery;
                    ruleName = SccmConstants.OOBUnSupportedConfigurationRuleName;
                }

                // Validate the WQL query
                var validateQueryParams = new Dictionary<string, object>();
                validateQueryParams.Add("WQLQuery", wqlQuery);
                // Static class method call; its result is not inspected, so only an exception from
                // the provider stops the rule from being added.
                _connection.ExecuteMethod("SMS_CollectionRuleQuery", "ValidateQuery", validateQueryParams);

                // Create the CollectionRuleQuery object
                var collRuleToAdd = _connection.CreateInstance("SMS_CollectionRuleQuery");

                // Set its expression property.
                collRuleToAdd["QueryExpression"].StringValue = wqlQuery;
                collRuleToAdd["RuleName"].StringValue = ruleName;

                //Add the collection rule into our collection's rule collection.
                var addMembershipRuleParams = new Dictionary<string, object>();
                // The embedded rule object is passed as the collectionRule parameter of the
                // collection's AddMembershipRule instance method.
                addMembershipRuleParams.Add("collectionRule", collRuleToAdd);

                collection.ExecuteMethod("AddMembershipRule", addMembershipRuleParams);

                try
                {
                    // The schedule is set in its own try so a schedule failure is logged without
                    // undoing the rule just added; the method still returns true in that case.
                    var collectionID = collection["CollectionID"].StringValue;

                    // Force a full collection evaluation every 7 days
                    UpdateCollectionRefreshSchedule(_connection, collectionID);
                }
                catch (Exception e)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-AMRTC01", @"Exception encountered while trying to set the refresh schedule of the collection");
                    _logger.Log(LogLevelEnum.Error, e, "SI-AMRTC01");
                }
            }
            catch
            {
                // The exception is dropped without logging; the caller logs only after the last
                // attempt.
                bMembershipRuleAdded = false;
            }

            return bMembershipRuleAdded;
        }

        /// <exception cref="Exception"/>
        internal bool DoesTypeRootFolderExist(string name, ServiceContracts.Sccm.ObjectContainerType objectType)
        {
            // Blank names short-circuit to false without touching the connection.
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            try
            {
                using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
                {
                    var containerNodeId = repository.GetRootTypeFolderByName(name, objectType)?.ContainerNodeId;
                    // Lifted comparison: a null folder or a null ContainerNodeId gives null > 0,
                    // which is false, so only a positive node ID counts as existing.
                    return containerNodeId > 0;
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException from the lookup is reported as not found; other
                // exceptions propagate.
                return false;
            }
        }

        /// <exception cref="Exception"/>
        internal bool DoesApplicationExistInFolder(Guid id, string folderName)
        {
            // A Guid's string form is never blank, so in practice this guard only rejects a blank
            // folderName.
            if (string.IsNullOrWhiteSpace(id.ToString()) || string.IsNullOrWhiteSpace(folderName))
            {
                _logger.Log(LogLevelEnum.Error, "SI-DAEIF01", "Null or empty string encountered while trying to find application in folderName");
                return false;
            }

            try
            {
                using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
                {
                    // Both a null list and an empty list give false through the lifted >
                    // comparison.
                    return repository.FindApplicationInFolderById(id, folderName)?.Count > 0;
                }
            }
            catch (NullReferenceException e)
            {
                // Only NullReferenceException becomes false; other failures reach the caller.
                _logger.Log(LogLevelEnum.Error, "SI-DAEIF02", $"NullReferenceException encountered while trying to find application {id} in folderName {folderName}");
                _logger.Log(LogLevelEnum.Error, e, "SI-DAEIF02");
                return false;
            }
        }

        /// <exception cref="Exception"/>
        public void UpdateCollectionRefreshSchedule(WqlConnectionManager connection, string targetCollectionID)
        {
            try
            {
                // Builds the provider object path of one collection, for example
                // SMS_Collection.CollectionID='ABC00012'.
                var targetCollectionObjPath = $@"SMS_Collection.CollectionID='{targetCollectionID}'";
                var targetCollection = connection.GetInstance(targetCollectionObjPath);
                var schedules = new List<IResultObject>();

                // Create 7 day schedule
                var recurringSchedule = CreateDailyRecurringScheduleToken(connection, 0, 7, System.Management.ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now), false);
                schedules.Add(recurringSchedule);

                // Update RefreshSchedule property in the collection
                targetCollection.SetArrayItems("RefreshSchedule", schedules);
                targetCollection["RefreshType"].IntegerValue = 2; // Periodic
                // Put writes the schedule and the refresh type in one update; the single-entry
                // array replaces whatever schedules the collection had.
                targetCollection.Put();
            }
            catch (SmsException ex)
            {
                // Only SmsException is caught here and logged with the inner exception's message;
                // other exceptions reach the caller, which in AddMembershipRuleToCollection logs
                // them.
                _logger.Log(LogLevelEnum.Error, @"SI_CRS001", $@"Failed. Error: " + ex.InnerException.Message);
            }
        }

        #region PRIVATE METHODS
        /// <summary>
        /// Builds an embedded SMS_ST_RecurInterval token in memory; only HourDuration, DaySpan,
        /// start time and the GMT flag come from the caller, all other spans and durations are
        /// zero. The caller embeds the token in an object and saves that object. On SmsException
        /// the error is logged and null is returned.
        /// </summary>
        public IResultObject CreateDailyRecurringScheduleToken(WqlConnectionManager conection, int hourDuration, int daySpan, string startTime, bool isGMT)
        {
            try
            {
                var schedule = conection.CreateEmbeddedObjectInstance("SMS_ST_RecurInterval");
                schedule["DayDuration"].IntegerValue = 0;
                schedule["HourDuration"].IntegerValue = hourDuration;
                schedule["MinuteDuration"].IntegerValue = 0;
                schedule["DaySpan"].IntegerValue = daySpan;
                schedule["HourSpan"].IntegerValue = 0;
                schedule["MinuteSpan"].IntegerValue = 0;
                schedule["StartTime"].StringValue = startTime;
                schedule["IsGMT"].BooleanValue = isGMT;

                return schedule;
            }
            catch (SmsException ex)
            {                
                _logger.Log(LogLevelEnum.Error, "SI-AATDP01", $@"Error: " + ex.Details);
                return null;
            }
        }
        #endregion

        /// <exception cref="Exception"/>
        internal bool CollectionExists(string collectionName)
        {
            // Both guards throw ArgumentNullException without a parameter name or a log entry.
            if (_connection == null)
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentNullException();
            }

            var collectionExists = false;

            // Exact-name match, with the name escaped for the quoted literal.
            string query = string.Format(FORMAT_QUERY_COLLECTION_BY_NAME, EscapeWqlString(collectionName));
            // The query is validated before it runs, so a malformed query surfaces as
            // ArgumentException rather than as a provider error.
            if (!_connection.IsQueryValid(query))
            {
                throw new ArgumentException();
            }

            IResultObject results = _connection.QueryProcessor.ExecuteQuery(query);
            // A null result counts as no match.
            if (results != null)
            {
                int numResult = 0;
                // The result is counted by enumerating it; any row means the collection exists, so
                // duplicate names also give true.
                foreach (IResultObject _ in results)
                {
                    numResult++;
                }

                collectionExists = numResult > 0;
            }

            return collectionExists;
        }

        /// <summary>
        /// Reads the query text of the first membership rule of the first collection with this
        /// name. True is also returned when no collection matches, with ruleText left empty,
        /// because an empty result skips the loop body.
        /// </summary>
        internal bool GetFirstRuleOfCollection(string collectionName, out string ruleText)
        {
            // Assigned first so the out value is defined on every return path, including those
            // that return false.
            ruleText = string.Empty;
            // Check that a connection has been created to the ConfigMgr Server
            if (_connection == null)
            {
                var message = @"The _connection variable is null";
                _logger.Log(LogLevelEnum.Error, "SI-GFROC01", "Error: " + message);
                throw new ArgumentNullException(nameof(_connection), message);
            }

            if (string.IsNullOrWhiteSpace(collectionName))
            {
                var message = @"The collectionName parameter is null or white space";
                _logger.Log(LogLevelEnum.Error, "SI-GFROC02", "Error: " + message);
                throw new ArgumentNullException(nameof(collectionName), message);
            }

            try
            {
                string query = string.Format(FORMAT_QUERY_COLLECTION_ID_BY_NAME, EscapeWqlString(collectionName));
                if (!_connection.IsQueryValid(query))
                {
                    _logger.Log(LogLevelEnum.Error, "SI-GFROC03", "Error: Following query is invalid: " + query);
                    return false;
                }

                IResultObject results = _connection.QueryProcessor.ExecuteQuery(query);
                if (results == null)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-GFROC04", "Error: No device collection was found in ConfigMgr with the following name: " + collectionName);
                    return false;
                }

                foreach (IResultObject queryResult in results)
                {
                    var collectionID = queryResult.Properties["CollectionID"].StringValue;
                    string objPath = $@"SMS_Collection.CollectionID='{collectionID}'";
                    IResultObject colInstance = _connection.GetInstance(objPath);
                    // The query row holds only CollectionID, so the full instance is fetched by
                    // object path to read its CollectionRules array.
                    List<IResultObject> collRuleTextCollection = colInstance.GetArrayItems("CollectionRules");
                    // Index 0 is read without checking the count; a collection with no rules
                    // throws here and the catch below returns false.
                    ruleText = collRuleTextCollection[0].Properties["QueryExpression"].StringValue;
                    // Only the first matching collection is used.
                    break;
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "SI-GFROC05", "Exception encountered while trying to get the first rule string of a given device collection");
                _logger.Log(LogLevelEnum.Error, e, "SI-GFROC05");
                return false;
            }
        }

        /// <exception cref="Exception"/>
        internal int PutConfigMgrTypeRootFolder(string name, ServiceContracts.Sccm.ObjectContainerType objectType)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("Name is missing/invalid.");
            }

            // Parent node 0 places the new folder at the root of the folder tree for objectType.
            var objectContainerNode = new ConfigMgrWmiApi.CimObjects.ObjectContainerNode(_connection)
            {
                Name = name,
                ObjectType = objectType,
                ParentContainerNodeId = 0
            };
            // Put creates the folder and Get reloads it so the node ID assigned by the site can be
            // read; errors from either propagate because they sit outside the try.
            objectContainerNode.Put();
            objectContainerNode.Get();

            try
            {
                // Returns the new node ID, 0 when none was assigned, and -1 if reading it throws
                // NullReferenceException.
                uint? containerNodeId = objectContainerNode.ContainerNodeId;
                if (containerNodeId != null)
                {
                    return (int)containerNodeId;
                }
                else
                {
                    return 0;
                }
            }
            catch (NullReferenceException)
            {
                return -1;
            }
        }

        /// <exception cref="Exception"/>
        internal int PutPackageInPackageTypeFolder(string folder, string package)
        {
            // Files the first package with the given name into the package-type root folder of
            // that name, through an object container item keyed by the package ID.
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                const ServiceContracts.Sccm.ObjectContainerType objectType = ServiceContracts.Sccm.ObjectContainerType.SmsPackage;
                var rootTypeResource = repository.GetRootTypeFolderByName(folder, objectType);
                var packageResource = repository.GetFirstPackageByName(package);

                var objectContainerItemToAdd = repository.CreateNewObjectContainerItem();
                objectContainerItemToAdd.InstanceKey = packageResource.PackageId;
                objectContainerItemToAdd.ObjectType = objectType;
                // When the folder has no node ID, the item keeps the ContainerNodeId it had from
                // CreateNewObjectContainerItem.
                if (rootTypeResource.ContainerNodeId != null)
                {
                    objectContainerItemToAdd.ContainerNodeId = (int)rootTypeResource.ContainerNodeId;
                }
                objectContainerItemToAdd.Put();
                // Get reloads the saved item, and its ContainerNodeId, the folder it was placed
                // in, is returned.
                objectContainerItemToAdd.Get();

                return objectContainerItemToAdd.ContainerNodeId;
            }
        }

        /// <exception cref="Exception"/>
        internal int PutTaskSequenceInTaskSequenceTypeFolder(string folder, string taskSequenceName)
        {
            // Same steps as PutPackageInPackageTypeFolder, but folder and package are looked up as
            // task sequence types.
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                const ServiceContracts.Sccm.ObjectContainerType objectType = ServiceContracts.Sccm.ObjectContainerType.SmsTaskSequencePackage;
                var rootTypeResource = repository.GetRootTypeFolderByName(folder, objectType);
                var packageResource = repository.GetFirstTaskSequencePackageByName(taskSequenceName);

                var objectContainerItemToAdd = repository.CreateNewObjectContainerItem();
                objectContainerItemToAdd.InstanceKey = packageResource.PackageId;
                objectContainerItemToAdd.ObjectType = objectType;
                if (rootTypeResource.ContainerNodeId != null)
                {
                    objectContainerItemToAdd.ContainerNodeId = (int)rootTypeResource.ContainerNodeId;
                }
                objectContainerItemToAdd.Put();
                objectContainerItemToAdd.Get();

                return objectContainerItemToAdd.ContainerNodeId;
            }
        }

        /// <exception cref="Exception"/>
        public string CreatePackage(string name, string version, string description, string path)
        {
            if (_connection == null)
            {
                // Throws before any instance is created when there is no connection.
                throw new ArgumentNullException(nameof(Connection));
            }

            IResultObject package = _connection.CreateInstance(@"SMS_Package");

            package["Description"].StringValue = description;
            package["Language"].StringValue = PACKAGE_LANGUAGE;
            package["Manufacturer"].StringValue = PACKAGE_MANUFACTURER;
            package["Name"].StringValue = name;
            package["PkgSourceFlag"].IntegerValue = 1073741824;
            package["PkgSourcePath"].StringValue = path;
            package["Version"].StringValue = version;

            package.Put();
            package.Get();

            // Get after Put refreshes the instance, which makes the package ID assigned by the
            // site readable here; that ID is what CreateProgram takes as packageId.
            return package["PackageId"].StringValue;
        }

        /// <exception cref="Exception"/>
        public void CreateProgram(string packageId, string name, string comment, string commandLine, string diskSpace = @"", string maxRunTime = @"")
        {
            // Every text argument except diskSpace and maxRunTime is required; a blank one throws
            // ArgumentNullException without naming which.
            if (_connection == null
                || string.IsNullOrWhiteSpace(packageId)
                || string.IsNullOrWhiteSpace(name)
                || string.IsNullOrWhiteSpace(comment)
                || string.IsNullOrWhiteSpace(commandLine))
            {
                throw new ArgumentNullException();
            }

            // maxRunTime is read as minutes and clamped into 0 to 720: blank or non-numeric text
            // gives 0, "-5" gives 0, "60" stays 60 and "900" becomes 720.
            if (!int.TryParse(maxRunTime, out int maxDurationMinutes) || maxDurationMinutes < PROGRAM_DURATION_MINIMUM)
            {
                maxDurationMinutes = PROGRAM_DURATION_MINIMUM;
            }

            if (maxDurationMinutes > PROGRAM_DURATION_MAXIMUM)
            {
                maxDurationMinutes = PROGRAM_DURATION_MAXIMUM;
            }

            IResultObject program = _connection.CreateInstance(@"SMS_Program");
            // Links the program to its package, such as one whose ID was returned by
            // CreatePackage.
            program[PACKAGE_ID].StringValue = packageId;
            program[@"ProgramName"].StringValue = name;
            program[@"Comment"].StringValue = comment;
            program[@"CommandLine"].StringValue = commandLine;
            program[@"Duration"].IntegerValue = maxDurationMinutes;
            // DiskSpaceReq is written as the raw text passed in, empty by default.
            program[@"DiskSpaceReq"].StringValue = diskSpace;

            program[@"ProgramFlags"].IntegerValue = 40960;

            // No Get follows, since nothing assigned by the site is read back.
            program.Put();
        }

        /// <exception cref="Exception"/>
        public bool PackageExists(string packageName, PackageType packageType = PackageType.SmsPackage) =>
            Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.GetFirstPackageByName(_connection, packageName, (Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.PackageTypes)packageType) != null;

        /// <exception cref="Exception"/>
        public bool DeletePackage(string packageId) =>
            Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.DeletePackage(_connection, packageId);

        #region VM specific methods

        /// <exception cref="Exception"/>
        internal ServiceContracts.Sccm.SccmPackageObjectData GetPackageData(string packageName)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Fetches the first package with this name and converts it through the package
                // adapter into the service contract shape.
                var configMgrPackageResource = repository.GetFirstPackageByName(packageName);
                var sccmPackageObjectData = Adapters.PackageAdapters.ConfigMgrPackageToSccmPackageObjectData(configMgrPackageResource);
                return sccmPackageObjectData;
            }
        }

        /// <exception cref="Exception"/>
        internal List<string> GetListOfPackagesByNameStartsWithSubstring(string packageBaseName)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Returns the names the repository finds for packages whose names start with the
                // given text.
                return repository.GetListOfPackagesByNameStartsWithSubstring(packageBaseName);
            }
        }

        /// <exception cref="Exception"/>
        internal List<string> GetListOfTaskSequencePackagesByNameStartsWithSubstring(string taskSequencePackageBaseName)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Same as the package version, but over task sequence packages.
                return repository.GetListOfTaskSequencePackagesByNameStartsWithSubstring(taskSequencePackageBaseName);
            }
        }

        /// <exception cref="Exception"/>
        public TaskSequenceProperties GetTaskSequencePropertiesFromXml(System.Xml.XmlDocument taskSequenceXml)
        {
            // Each field comes from its own child of /SmsTaskSequencePackage; a missing node
            // throws, while Duration and ProgramFlags text that does not parse as an integer
            // leaves those fields at their default.
            TaskSequenceProperties taskSequenceProperties = default(TaskSequenceProperties);

            taskSequenceProperties.BootImageID = GetPropertyValueFromNode(taskSequenceXml, @"BootImageID");

            taskSequenceProperties.Category = GetPropertyValueFromNode(taskSequenceXml, @"Category");

            taskSequenceProperties.DependentProgram = GetPropertyValueFromNode(taskSequenceXml, @"DependentProgram");

            taskSequenceProperties.Description = GetPropertyValueFromNode(taskSequenceXml, @"Description");

            taskSequenceProperties.Name = GetPropertyValueFromNode(taskSequenceXml, @"Name");

            string durationString = GetPropertyValueFromNode(taskSequenceXml, @"Duration");
            int durationValue = 0;
            // Example: "120" sets Duration to 120; "abc" or an empty node leaves it unchanged.
            if (int.TryParse(durationString, out durationValue))
            {
                taskSequenceProperties.Duration = durationValue;
            }

            string programFlagsString = GetPropertyValueFromNode(taskSequenceXml, @"ProgramFlags");
            // durationValue is reused as the parse target for ProgramFlags.
            durationValue = 0;
            if (int.TryParse(programFlagsString, out durationValue))
            {
                taskSequenceProperties.ProgramFlags = durationValue;
            }

            return taskSequenceProperties;
        }

        /// <exception cref="Exception"/>
        private string GetPropertyValueFromNode(System.Xml.XmlDocument taskSequenceXml, string nodeName)
        {
            if (taskSequenceXml == null)
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentNullException();
            }

            string propertyValue = string.Empty;

            // Path.Combine adds no separator after the trailing slash, so nodeName Duration gives
            // the XPath /SmsTaskSequencePackage/Duration.
            System.Xml.XmlNode xmlNode = Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.GetXmlNode(taskSequenceXml, System.IO.Path.Combine(@"/SmsTaskSequencePackage/", nodeName));
            if (xmlNode == null)
            {
                // A missing node is an error, unlike a node that is merely empty.
                throw new Exception(string.Format(@"TaskSequence XML is missing ""{0}""", nodeName));
            }

            // Whitespace-only content is returned as an empty string.
            if (!string.IsNullOrWhiteSpace(xmlNode.InnerText))
            {
                propertyValue = xmlNode.InnerText;
            }

            return propertyValue;
        }

        /// <exception cref="Exception"/>
        public void CreateTaskSequenceFromXml(System.Xml.XmlDocument taskSequenceXml)
        {
            if (taskSequenceXml == null)
            {
                throw new ArgumentNullException();
            }

            // All properties are read up front, so a missing node fails before anything is created
            // on the site.
            TaskSequenceProperties taskSequenceProperties = GetTaskSequencePropertiesFromXml(taskSequenceXml);

            // Duplicate names are rejected before creation by looking up the first package of the
            // OS-install type with that name.
            if (PackageExists(taskSequenceProperties.Name, PackageType.SmsPackageForOsInstalls))
            {
                throw new Exception(string.Format(@"A task sequence with the name ""{0}"" already exists", taskSequenceProperties.Name));
            }

            // Builds the task sequence object from the XML through the primitives helper; a null
            // result aborts with an exception.
            IResultObject taskSequence = Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.CreateTaskSequenceFromXml(_connection, taskSequenceXml);
            if (taskSequence == null)
            {
                throw new Exception(@"Unable to create task sequence");
            }

            IResultObject taskSequencePackage = Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.CreateTaskSequencePackage(_connection);
            if (taskSequencePackage == null)
            {
                throw new Exception(@"Unable to create task sequence package");
            }
            // The name is set before the sequence is attached; the package object returned by
            // AddTaskSequenceToPackage replaces the local reference and takes the remaining
            // properties.
            taskSequencePackage[@"Name"].StringValue = taskSequenceProperties.Name;

            taskSequencePackage = Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.AddTaskSequenceToPackage(_connection, taskSequencePackage, taskSequence);
            if (taskSequencePackage == null)
            {
                throw new Exception(@"Unable to add the task sequence to the task sequence package");
            }

            // Set the various properties
            taskSequencePackage[@"BootImageID"].StringValue = taskSequenceProperties.BootImageID;

            taskSequencePackage[@"Category"].StringValue = taskSequenceProperties.Category;

            taskSequencePackage[@"DependentProgram"].StringValue = taskSequenceProperties.DependentProgram;

            taskSequencePackage[@"Description"].StringValue = taskSequenceProperties.Description;

            taskSequencePackage[@"Duration"].IntegerValue = taskSequenceProperties.Duration;

            taskSequencePackage[@"ProgramFlags"].IntegerValue = taskSequenceProperties.ProgramFlags;

            // Put saves the package with every property set above; Get then refreshes the local
            // copy.
            taskSequencePackage.Put();
            taskSequencePackage.Get();
        }

        /// <exception cref="Exception"/>
        public string GetFirstPackageID(string packageName, PackageType packageType)
        {
            IResultObject configMgrPackage = null;
            // Returns an empty string when no package of that type has the name; lookup errors are
            // rethrown unchanged.
            string packageID = string.Empty;

            try
            {
                // The enum cast maps by numeric value, so PackageType and the helper's
                // PackageTypes must keep matching numbers.
                configMgrPackage = Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.GetFirstPackageByName(_connection, packageName, (Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.PackageTypes)packageType);
                if (configMgrPackage != null)
                {
                    packageID = configMgrPackage[PACKAGE_ID].StringValue;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return packageID;
        }

        /// <exception cref="Exception"/>
        public bool TaskSequenceExists(string packageName, PackageType packageType = PackageType.SmsPackageForOsInstalls) =>
            Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.GetFirstPackageByName(_connection, packageName, (Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.PackageTypes)packageType) != null;

        /// <exception cref="Exception"/>
        public bool DeleteTaskSequence(string taskSequencePackageID) =>
            Torritix.SccmIntegration.SccmPrimitives.SccmPrimitives.DeleteTaskSequencePackage(_connection, taskSequencePackageID);
        #endregion VM specific methods
        /// <exception cref="Exception"/>
        internal bool IsHWInventoryClassExists(string classID)
        {
            // Matches SMSClassID with LIKE after escaping wildcards and quotes, so the class ID is
            // matched literally; any returned row means it exists.
            var hardwareInventoryExists = false;

            if (_connection == null)
            {
                throw new ArgumentNullException();
            }

            // Example: Custom_Class% becomes Custom[_]Class[%] before quote escaping is applied.
            string query = string.Format(FORMAT_QUERY_HW_INVENTORYCLASS_BY_NAME, EscapeWqlString(EscapeWqlLikePattern(classID)));
            // Validated before running, so a malformed query surfaces as ArgumentException.
            if (!_connection.IsQueryValid(query))
            {
                throw new ArgumentException();
            }

            IResultObject results = _connection.QueryProcessor.ExecuteQuery(query);
            if (results != null)
            {
                int numResult = 0;
                foreach (IResultObject _ in results)
                {
                    numResult++;
                }

                hardwareInventoryExists = numResult > 0;
            }

            return hardwareInventoryExists;
        }

        /// <exception cref="Exception"/>
        public void RemoveHardwareInventoryClass(string hwInventoryClassName)
        {
            try
            {
                // Deletes every inventory class whose SMSClassID matches after the same escaping
                // as IsHWInventoryClassExists; unlike that method, the query is not validated
                // first.
                var query = string.Format(FORMAT_QUERY_HW_INVENTORYCLASS_BY_NAME, EscapeWqlString(EscapeWqlLikePattern(hwInventoryClassName)));
                var results = _connection.QueryProcessor.ExecuteQuery(query);
                foreach (IResultObject hwInvResult in results)
                {
                    hwInvResult.Delete();
                }
            }
            catch (Exception e)
            {
                // Failures are logged with their message and rethrown.
                _logger.Log(LogLevelEnum.Error, "SI-DMF01", $@"An exception occurred while deleting the hardware inventory class: {e.Message}");
                throw;
            }
        }

        /// <exception cref="Exception"/>
        internal GlobalCondition CreateGlobalCondition(ServiceContracts.Sccm.SystemsManagementCatalogApplication systemsManagementCatalogApplication) => new GlobalCondition(_logger, systemsManagementCatalogApplication, this);

        /// <exception cref="Exception"/>
        public void CreateApplication(ServiceContracts.Sccm.SystemsManagementCatalogApplication systemsManagementCatalogApplication)
        {
            var translator = new Translator(_logger);
            // Check that a connection has been created to the ConfigMgr Server
            if (_connection == null)
            {
                _logger.Log(LogLevelEnum.Error, "SI-CA01", @"Error: Failed to CreateApplication due to null reference:  _connection");
                throw new ArgumentNullException(nameof(_connection));
            }

            try
            {
                // NamedObject.DefaultScope is static, so this sets the scope for objects created
                // afterwards anywhere in the process; it is set before translation so the
                // translated application picks it up. Reading DefaultScope also queries the site.
                Microsoft.ConfigurationManagement.ApplicationManagement.NamedObject.DefaultScope = DefaultScope;
                var application = translator.ToConfigMgrApplication(systemsManagementCatalogApplication);
                // SaveApplication logs its own failures, so a failed save is logged again below
                // before rethrowing.
                SaveApplication(application);
            }
            catch (Microsoft.ConfigurationManagement.ManagementProvider.SmsException smsException)
            {
                _logger.Log(LogLevelEnum.Error, "SI-CA02", @"Error: SmsException encountered while trying to create Application PackageID: " + systemsManagementCatalogApplication.Properties.ConfigMgrAppId);
                _logger.Log(LogLevelEnum.Error, "SI-CA02", smsException.Details);
                throw;
            }
            catch (Exception exception)
            {
                _logger.Log(LogLevelEnum.Error, "SI-CA03", @"Error: Exception encountered while trying to create Application PackageID: " + systemsManagementCatalogApplication.Properties.ConfigMgrAppId);
                _logger.Log(LogLevelEnum.Error, exception, "SI-CA03");
                throw;
            }
        }

        /// <exception cref="Exception"/>
        internal void CreateRequirement(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, GlobalCondition globalCondition)
        {
            // Null arguments throw; an empty set of global condition IDs is only logged, so
            // processing goes on.
            CheckCreateRequirementArgumentOrNullRefException(application, globalCondition);
            // Custom global conditions are attached and saved before any platform requirement.
            AssignCustomGlobalConditionsToApplication(application, globalCondition);
            // Only the IsInstallable And block of the catalog entry is read.
            var listOfPlatforms = new List<ServiceContracts.Sccm.And>()
            {
                globalCondition.ManagementCatalogApplication.InstallableItem.ApplicabilityRules.IsInstallable.And
            };

            foreach (var platforms in listOfPlatforms)
            {
                // Each item is matched by type: AndOr and AndOrAnd produce one OS rule from their
                // entries, WindowsVersion produces one for both architectures, WmiQuery is skipped
                // and anything else is logged.
                foreach (var infoType in (object[])platforms.Items)
                {
                    switch (infoType)
                    {
                        case ServiceContracts.Sccm.AndOr andOr:
                            SetAndOrRequirement(application, andOr);
                            break;
                        case ServiceContracts.Sccm.AndOrAnd andOrAnd:
                            // A lone AndOrAnd is wrapped into a one-element AndOr so it goes
                            // through the same SetAndOrRequirement path.
                            var andes = new List<ServiceContracts.Sccm.AndOrAnd> { andOrAnd };

                            var andOrForAndOrAndRulesSet = new ServiceContracts.Sccm.AndOr() { And = andes.ToArray() };
                            SetAndOrRequirement(application, andOrForAndOrAndRulesSet);
                            break;
                        case ServiceContracts.Sccm.WindowsVersion windowsVersion:
                            SetWindowsVersionRequirement(application, windowsVersion);
                            break;
                        case ServiceContracts.Sccm.WmiQuery _:  // This information is already handled in SetSetting. Does not need to be recorded in the SccmOperations for making changes. 
                            break;
                        default:
                            // Unknown items are logged and skipped instead of aborting the loop.
                            _logger.Log(LogLevelEnum.Error, "SI-CR01", $@"Warning: InvalidEnumArgumentException encountered with ruleitem in Create Requirements. Value of ruleitem is: {infoType}");
                            break;
                    }
                }
            }
        }

        /// <exception cref="Exception"/>
        private void SetAndOrRequirement(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, ServiceContracts.Sccm.AndOr platforms)
        {
            // All entries of the AndOr are gathered into one dictionary so they end up in a single
            // OneOf rule.
            var supportedPlatforms = new Dictionary<ServiceContracts.Sccm.WindowsOperatingSystem, List<ServiceContracts.Sccm.ProcessorArchitecture>>();

            foreach (var andWindowsVersion in platforms.And)
            {
                var os = ToWindowsVersionWindowsOperatingSystem(andWindowsVersion.WindowsVersion);
                var processorArchitecture = new ServiceContracts.Sccm.ProcessorArchitecture();
                // A missing Processor falls back to a new default Processor.
                var processor = andWindowsVersion.Processor ?? new ServiceContracts.Sccm.Processor();
                ushort architecture = processor.Architecture == 0 ? (ushort)0 : processor.Architecture;
                processorArchitecture.SetArchitecture(architecture);
                AddSupportedPlatform(supportedPlatforms, os, processorArchitecture);
            }

            // One rule is added and the application saved once per AndOr, not once per entry.
            SetRuleRequirementForMsiDeploymentType(application, supportedPlatforms);
        }

        /// <exception cref="Exception"/>
        private void SetWindowsVersionRequirement(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, ServiceContracts.Sccm.WindowsVersion windowsVersion)
        {
            // Adds the same version for both architecture codes used in the OS table, 0 and 9, so
            // a bare WindowsVersion allows both.
            var supportedPlatforms = new Dictionary<ServiceContracts.Sccm.WindowsOperatingSystem, List<ServiceContracts.Sccm.ProcessorArchitecture>>();

            var os = ToWindowsVersionWindowsOperatingSystem(windowsVersion);
            var processorArchitecture = new ServiceContracts.Sccm.ProcessorArchitecture();
            processorArchitecture.SetArchitecture(0); //x86
            AddSupportedPlatform(supportedPlatforms, os, processorArchitecture);
            processorArchitecture.SetArchitecture(9); //x64
            // The same os object goes through AddSupportedPlatform twice, once per architecture;
            // the second call finds it already keyed and appends to its list.
            AddSupportedPlatform(supportedPlatforms, os, processorArchitecture);

            SetRuleRequirementForMsiDeploymentType(application, supportedPlatforms);
        }

        /// <exception cref="Exception"/>
        private void SetRuleRequirementForMsiDeploymentType(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, Dictionary<ServiceContracts.Sccm.WindowsOperatingSystem, List<ServiceContracts.Sccm.ProcessorArchitecture>> supportedPlatforms)
        {
            // Collects display text for every platform entry; each OsAnnotation in the table ends
            // with ", ", so two entries give text like "A, B, ".
            var platform = new System.Text.StringBuilder();
            try
            {
                var supportedPlatformExpressionOperands = new Microsoft.ConfigurationManagement.DesiredConfigurationManagement.CustomCollection<RuleExpression>();

                foreach (var os in supportedPlatforms.Keys)
                {
                    // Entries come from each key's WindowsOperatingSystemArchitectureList.
                    foreach (var platformAsDefined in os.WindowsOperatingSystemArchitectureList)
                    {
                        // Each operand names a platform as Windows/<OsName>, for example
                        // Windows/All_x64_Windows_10_and_higher_Clients.
                        var versionExpression = new RuleExpression(@"Windows/" + platformAsDefined.OsName);
                        supportedPlatformExpressionOperands.Add(versionExpression);
                        platform.Append(platformAsDefined.OsAnnotation);
                    }
                }

                // OneOf makes the requirement hold when the device runs any listed platform.
                var supportedPlatformExpression = new OperatingSystemExpression(ExpressionOperator.OneOf, supportedPlatformExpressionOperands);

                // The doubled braces in the interpolated string are literal braces, giving a
                // display name like Operating system One of {A, B, }; the rule ID is Rule_ plus a
                // new hyphenated GUID.
                var rule = new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule(@"Rule_" + Guid.NewGuid().ToString(@"D"), 0, new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Annotation($"Operating system One of {{{platform}}}", null, null, null), supportedPlatformExpression);
                // Always targets the first deployment type; an application without one throws
                // here.
                application.DeploymentTypes[0].Requirements.Add(rule);

                // The whole application is saved after each rule is added, so every requirement is
                // persisted at once.
                SaveApplication(application);

                _logger.Log(LogLevelEnum.Trace, "SI-SRRFDT01", "Created requirement rule: " + rule.Name + " Rule Id: " + rule.RuleId);
            }
            catch (Microsoft.ConfigurationManagement.ManagementProvider.SmsException smsException)
            {
                _logger.Log(LogLevelEnum.Error, "SI-SRRFDT02", @"Error: SmsException encountered while trying to save WindowsVersion Requirement.");
                _logger.Log(LogLevelEnum.Error, "SI-SRRFDT02", "Error: " + smsException.Details);
                // Only SmsException is logged here; other exceptions propagate without a log entry
                // from this method.
                throw;
            }
        }
        /// <exception cref="Exception"/>
        private void AssignCustomGlobalConditionsToApplication(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, GlobalCondition globalCondition)
        {
            // For each global condition, both its provider record and its SDK object are loaded; a
            // missing provider record throws even when the application has no deployment types.
            foreach (Microsoft.ConfigurationManagement.DesiredConfigurationManagement.GlobalSettingsConfigurationItem globalConditionUniqueId in globalCondition.GlobalConditionUniqueIds)
            {
                var cimGlobalCondition = GetGlobalConditionById(globalConditionUniqueId.UniqueID);
                if (cimGlobalCondition == null)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-ACGCTA01", @"Error: Failed to CreateRequirement due to null reference:  cimGlobalCondition");
                    throw new ArgumentNullException(nameof(cimGlobalCondition));
                }

                if (application.DeploymentTypes.Any())
                {
                    // CiUniqueId is split on / into a publishing scope and a CI ID, for example
                    // ScopeId_X/GlobalCondition_Y gives ScopeId_X and GlobalCondition_Y; an ID
                    // without / throws at index 1.
                    var ciUniqueKeys = cimGlobalCondition.CiUniqueId.Split("/".ToCharArray());
                    var ciUniqueIdCiPublishingScope = ciUniqueKeys[0];
                    var ciUniqueIdCiId = ciUniqueKeys[1];
                    var sdkGlobalCondition = GetSdkGlobalConditionById(globalConditionUniqueId.UniqueID);
                    if (sdkGlobalCondition == null)
                    {
                        _logger.Log(LogLevelEnum.Error, "SI-ACGCTA02", @"Error: Failed to CreateRequirement due to null reference:  sdkGlobalCondition");
                        throw new ArgumentNullException(nameof(sdkGlobalCondition));
                    }

                    // The setting key is the logical name of the condition's first simple setting.
                    var globalConditionKey = sdkGlobalCondition.InnerConfigurationItem.Settings.ChildSimpleSettings[0].LogicalName;
                    var operands = new Microsoft.ConfigurationManagement.DesiredConfigurationManagement.CustomCollection<ExpressionBase>();

                    // References that setting as an Int64 existence evaluation, which the
                    // expression compares with the constant 0 below.
                    var globalConditionTitle = new GlobalSettingReference(ciUniqueIdCiPublishingScope, ciUniqueIdCiId, DataType.Int64, globalConditionKey,
                            Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ConfigurationItemSettingSourceType.CI)
                    {
                        SettingSourceType = Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ConfigurationItemSettingSourceType.CI,
                        MethodType = Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ConfigurationItemSettingMethodType.ExistsEvaluation,
                    };

                    var globalConditionConstant = new ConstantValue("0", DataType.Int64);

                    operands.Add(globalConditionTitle);
                    operands.Add(globalConditionConstant);


                    //Check for is equals or not is equals and dynamically build the operand. 
                    var expression = IsWmiProductCodeQueryExpression(globalConditionUniqueId, operands);

                    // The rule's display text combines the condition name with the operator chosen
                    // above.
                    var annotation = Annotation(sdkGlobalCondition.InnerConfigurationItem.Name, expression.Operator.OperatorName);

                    //Create a rule that will go into the requirements. 
                    var global = new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Rule(@"Rule_" + Guid.NewGuid().ToString("B").Replace("{", string.Empty).Replace("}", string.Empty),
                        0, annotation, expression);

                    //We need to get the application deployment type. (assumption is the 1st one, might be a problem if we want to collect from a different type)
                    application.DeploymentTypes[0].Requirements.Add(global);
                    // Saved after each condition, so earlier rules are persisted even if a later
                    // condition fails.
                    SaveApplication(application);
                }
            }
        }

        /// <summary>
        /// Example: condition Foo with operator name Op gives the display name "Existential of Foo
        /// Op to 0"; the description is left empty.
        /// </summary>
        private Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Annotation Annotation(string globalConditionName, string operatorName)
        {
            var description = @"Existential of " + globalConditionName + @" " + operatorName + @" to 0";
            return new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Annotation()
            {
                DisplayName = new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.LocalizableString(@"DisplayName", description, null),
                Description = new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.LocalizableString(@"Description", @"", null),
            };
        }

        /// <summary>
        /// Chooses IsEquals only for a WQL query on SMS_InstalledSoftware in root\cimv2\sms whose
        /// where clause mentions ProductVersion after its first character; every other query gets
        /// NotEquals. Class and namespace compare case-insensitively, while the ProductVersion
        /// search is ordinal and case-sensitive.
        /// </summary>
        private Expression IsWmiProductCodeQueryExpression(Microsoft.ConfigurationManagement.DesiredConfigurationManagement.GlobalSettingsConfigurationItem globalConditionUniqueId,
            Microsoft.ConfigurationManagement.DesiredConfigurationManagement.CustomCollection<ExpressionBase> operands)
        {
            const string sMS_InstalledSoftware = @"SMS_InstalledSoftware";
            const string productVersion = @"ProductVersion";
            const string root_cimv2_sms = @"root\cimv2\sms";
            // Expects the first child setting to be a WqlQuerySetting; any other setting type
            // makes this cast throw InvalidCastException.
            var wqlQuerySetting = (Microsoft.ConfigurationManagement.DesiredConfigurationManagement.WqlQuerySetting)globalConditionUniqueId.Settings.ChildSimpleSettings.First();
            var indexOfProductVersion =
                wqlQuerySetting.WhereClause.IndexOf(productVersion, System.StringComparison.Ordinal);
            // Example: a WhereClause of ProductVersion = '1.0' has index 0 and yields NotEquals,
            // while ProductName = 'X' AND ProductVersion = '1.0' yields IsEquals.
            if (wqlQuerySetting.WqlClass.Equals(sMS_InstalledSoftware, System.StringComparison.OrdinalIgnoreCase)
                && wqlQuerySetting.WqlNamespace.Equals(root_cimv2_sms, System.StringComparison.OrdinalIgnoreCase)
                && indexOfProductVersion > 0)
            {
                return new Expression(Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators.ExpressionOperator.IsEquals, operands);
            }
            return new Expression(Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators.ExpressionOperator.NotEquals, operands);
        }

        /// <summary>
        /// Nulls throw after logging; an empty ID list is only logged as a warning, and the caller
        /// carries on.
        /// </summary>
        private void CheckCreateRequirementArgumentOrNullRefException(Microsoft.ConfigurationManagement.ApplicationManagement.Application application, GlobalCondition globalCondition)
        {
            if (application == null)
            {
                _logger.Log(LogLevelEnum.Error, "SI-CCRAONRE01", @"Error: Failed to ValidateCreateRequirement due to null reference: application");
                throw new ArgumentNullException(nameof(application));
            }            
            if (globalCondition == null)
            {
                _logger.Log(LogLevelEnum.Error, "SI-CCRAONRE02", @"Error: Failed to ValidateCreateRequirement due to null reference: globalCondition");
                throw new ArgumentNullException(nameof(globalCondition));
            }
            if (!globalCondition.GlobalConditionUniqueIds.Any())
            {
                _logger.Log(LogLevelEnum.Error, "SI-CCRAONRE03", @"Warning: Failed to ValidateCreateRequirement due to ArgumentException in globalCondition:  GlobalConditionUniqueIds");
            }
        }

        #region OperatingSystem
        /// <exception cref="Exception"/>
        private ServiceContracts.Sccm.WindowsOperatingSystem ToWindowsVersionWindowsOperatingSystem(ServiceContracts.Sccm.WindowsVersion windowsVersion)
        {
            // Rebuilt on each call. Keys are Windows version numbers in ascending order; each
            // entry holds the platform name used in rule operands, the text used in display names,
            // and the architecture code, 0 or 9, matching the x86 and x64 codes in
            // SetWindowsVersionRequirement.
            var supportedPlatforms = new SortedDictionary<double?, List<ServiceContracts.Sccm.OperatingSystemData>>{
                { 5.0d, new List<ServiceContracts.Sccm.OperatingSystemData>{ new ServiceContracts.Sccm.OperatingSystemData(5.0d, @"All_x86_Windows_2000", @"All Windows 2000(32-bit), ", 0) }},
                { 5.1d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(5.1d, @"All_x86_Windows_XP", @"All Windows XP (32-bit), ", 0)
                        , new ServiceContracts.Sccm.OperatingSystemData(5.1d, @"x86_Windows_XP_Professional_Service_Pack_3", @"Windows XP SP3 (32-bit), ", 0) }},
                { 5.2d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(5.2d, @"All_x64_Windows_XP_Professional", @"All Windows XP (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(5.2d, @"x64_Windows_XP_Professional_SP2", @"Windows XP SP2 (64-bit), ", 9) }},
                { 6.0d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(6.0d, @"All_x64_Windows_Vista", @"All Windows Vista (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.0d, @"All_x86_Windows_Vista", @"All Windows Vista (86-bit), ", 0)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.0d, @"x64_Windows_Vista_SP2", @"Windows Vista SP2 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.0d, @"x86_Windows_Vista_SP2", @"Windows Vista SP2 (86-bit), ", 0) } },
                { 6.1d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"All_x86_Windows_7_Client", @"All Windows 7 (86-bit), ", 0)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"All_x64_Windows_7_Client", @"All Windows 7 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"x64_Windows_7_SP1", @"Windows 7 SP1 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"x86_Windows_7_SP1", @"Windows 7 SP1 (86-bit), ", 0)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"x86_Windows_7_Client", @"Windows 7 (86-bit), ", 0)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.1d, @"x64_Windows_7_Client", @"Windows 7 (64-bit), ", 9) } },
                { 6.2d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(6.2d, @"All_x64_Windows_8_Client", @"All Windows 8 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.2d, @"All_x86_Windows_8_Client", @"All Windows 8 (86-bit), ", 0) } },
                { 6.3d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(6.3d, @"All_x64_Windows_8.1_Client", @"All Windows 8.1 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(6.3d, @"All_x86_Windows_8.1_Client", @"All Windows 8.1 (86-bit), ", 0) } },
                { 10.0d, new List<ServiceContracts.Sccm.OperatingSystemData>{
                        new ServiceContracts.Sccm.OperatingSystemData(10.0d, @"All_x64_Windows_10_and_higher_Clients", @"All Windows 10 (64-bit), ", 9)
                        , new ServiceContracts.Sccm.OperatingSystemData(10.0d, @"All_x86_Windows_10_and_higher_Clients", @"All Windows 10 (86-bit), ", 0) } }
            };

            // Picking the entries that fit windowsVersion is done by the WindowsOperatingSystem
            // constructor.
            return new ServiceContracts.Sccm.WindowsOperatingSystem(_logger, supportedPlatforms, windowsVersion);
        }

        /// <summary>
        /// Filters os by the architecture, then adds it as a new key with a one-element list or
        /// appends to the list of an existing key; key matching uses WindowsOperatingSystem's own
        /// equality.
        /// </summary>
        private void AddSupportedPlatform(Dictionary<ServiceContracts.Sccm.WindowsOperatingSystem, List<ServiceContracts.Sccm.ProcessorArchitecture>> supportedPlatforms, ServiceContracts.Sccm.WindowsOperatingSystem os, ServiceContracts.Sccm.ProcessorArchitecture processorArchitecture)
        {
            os.FilterArchitectureFromWindowsOperatingSystemList(processorArchitecture);
            if (!supportedPlatforms.Keys.Contains(os))
            {
                supportedPlatforms.Add(os, new List<ServiceContracts.Sccm.ProcessorArchitecture> { processorArchitecture });
            }
            else
            {
                supportedPlatforms[os].Add(processorArchitecture);
            }
        }
        #endregion
        /// <exception cref="Exception"/>
        internal void DistributeApplication(string applicationId, List<string> distributionPoints)
        {
            // Content is sent through the package tied to the application's model name, once for
            // each named distribution point.
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                var configMgrApplication = repository.GetApplicationById(applicationId);
                if (configMgrApplication == null)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-DA01", "Could not get application to distribute.");
                    // A missing application is logged and the method returns without distributing.
                    return;
                }

                string objectInfoPackageId = repository.GetObjectInfoPackageIdByModel(configMgrApplication.ModelName);

                var distributionPointResources = repository.GetDistributionPointsByNames(distributionPoints);
                // Points are handled in order; an exception on one stops the rest.
                foreach (var distributionPointResource in distributionPointResources)
                {
                    AddApplicationToDistributionPoint(objectInfoPackageId, distributionPointResource);
                }
            }
        }

        /// <exception cref="Exception"/>
        private void AddApplicationToDistributionPoint(string packageId, ConfigMgrWmiApi.CimObjects.SystemResourceList distributionPointResource)
        {
            // A fresh DistributionPoint object is built for each point and saved at once.
            var distributionPoint = new ConfigMgrWmiApi.CimObjects.DistributionPoint(_connection);
            distributionPoint.AddPackage(packageId, distributionPointResource.NalPath, distributionPointResource.SiteCode);
            try
            {
                distributionPoint.Save();
            }
            catch (SmsException e)
            {
                // Save failures are logged with their details and rethrown to
                // DistributeApplication.
                _logger.Log(LogLevelEnum.Error, "SI-AATDP01", @"Could not save distribution point while adding application.");
                _logger.Log(LogLevelEnum.Error, "SI-AATDP01", "Error: " + e.Details);
                throw;
            }
        }

        /// <exception cref="Exception"/>
        internal Microsoft.ConfigurationManagement.ApplicationManagement.Application GetApplicationById(string applicationId)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Returns the SDK application object, the form that SaveApplication and the
                // requirement methods work with.
                return repository.GetSdkApplicationById(applicationId);
            }
        }

        /// <exception cref="Exception"/>
        internal ConfigMgrWmiApi.CimObjects.GlobalCondition GetGlobalConditionById(string globalConditionId)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Returns the provider record whose CiUniqueId
                // AssignCustomGlobalConditionsToApplication splits.
                return repository.GetGlobalConditionById(globalConditionId);
            }
        }

        /// <exception cref="Exception"/>
        internal Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement.DcmObjectWrapper GetSdkGlobalConditionById(string globalConditionId)
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Returns the SDK wrapper whose inner configuration item supplies the setting name
                // and display name.
                return repository.GetSdkGlobalConditionById(globalConditionId);
            }
        }

        /// <exception cref="Exception"/>
        internal void SupersedeFirstApplicationDeploymentType(
            Microsoft.ConfigurationManagement.ApplicationManagement.Application application,
            Microsoft.ConfigurationManagement.ApplicationManagement.Application supersedingApplication)
        {
            // Only the first deployment type of each application is used. The rule is added to the
            // superseding application in memory only, so the caller saves that application, for
            // example with SaveApplication, to keep it.
            var supersedingDeploymentType = supersedingApplication.DeploymentTypes[0];
            var deploymentType = application.DeploymentTypes[0];
            var supersedenceExpression = SupersedenceExpression(application, deploymentType);
            var supersedenceRule = SupersedenceRule(supersedenceExpression);
            supersedingDeploymentType.Supersedes.Add(supersedenceRule);
        }

        private Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions.DeploymentTypeIntentExpression SupersedenceExpression(Microsoft.ConfigurationManagement.ApplicationManagement.NamedObject application, Microsoft.ConfigurationManagement.ApplicationManagement.NamedObject deploymentType)
        {
            // Version is nullable; .Value throws InvalidOperationException when the application or
            // deployment type carries no version.
            int supersededApplicationVersion = application.Version.Value;
            int supersededDeploymentTypeVersion = deploymentType.Version.Value;

            // The expression requires the superseded deployment type to be Absent, tied to the
            // exact application and deployment type versions read above.
            return new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions.DeploymentTypeIntentExpression(
                application.Scope, application.Name, supersededApplicationVersion,
                         deploymentType.Scope, deploymentType.Name, supersededDeploymentTypeVersion, Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions.DeploymentTypeDesiredState.Absent, true);
        }

        private Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.DeploymentTypeRule SupersedenceRule(Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions.DeploymentTypeIntentExpression supersedenceExpression)
        {
            // No annotation is attached, and noncompliance severity is None.
            Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.Annotation supersedenceAnnotation = null;
            return new Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.DeploymentTypeRule(
                            Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules.NoncomplianceSeverity.None,
                            supersedenceAnnotation,
                            supersedenceExpression);
        }

        /// <exception cref="Exception"/>
        public void SaveApplication(Microsoft.ConfigurationManagement.ApplicationManagement.Application application)
        {
            if (application == null)
            {
                _logger.Log(LogLevelEnum.Error, "SI-SA01", @"Error: Failed to SaveApplication due to null reference: application");
                throw new ArgumentNullException(nameof(application));
            }

            try
            {
                var factory = new Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation.ApplicationFactory();
                // A fresh factory and wrapper over the shared connection are built for each save;
                // a null wrapper throws, and that throw is caught by the general catch below,
                // logged and rethrown.
                var wrapper = Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation.AppManWrapper.Create(_connection, factory) as Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation.AppManWrapper;
                if (wrapper == null)
                {
                    _logger.Log(LogLevelEnum.Error, "SI-SA02", @"Error: Failed to SaveApplication due to null reference:  wrapper");
                    throw new ArgumentNullException(nameof(wrapper));
                }
                // The application is assigned before PrepareResultObject, which builds the
                // provider result object from it; Put then writes that object to the site.
                wrapper.InnerAppManObject = application;
                factory.PrepareResultObject(wrapper);

                wrapper.InnerResultObject.Put();
            }
            catch (Microsoft.ConfigurationManagement.ManagementProvider.SmsException smsException)
            {
                _logger.Log(LogLevelEnum.Error, "SI-SA03", @"Error: SmsException encountered while trying to save Application Id: " + application.Id?.ToString());
                _logger.Log(LogLevelEnum.Error, "SI-SA03", "Error: " + smsException.Details);
                throw;
            }
            catch (Exception exception)
            {
                _logger.Log(LogLevelEnum.Error, "SI-SA04", @"Error: Exception encountered while trying to create Application PackageID: " + application.Id?.ToString());
                _logger.Log(LogLevelEnum.Error, exception, "SI-SA04");
                throw;
            }
        }

        /// <exception cref="Exception"/>
        public void ExpireReInstateApplication(string applicationId, bool isExpired)
        {
            // Loads the application both as a resource and as a raw result object, and
            // SetIsExpiredReInstate receives both.
            ConfigMgrWmiApi.WqlRepository repository = null;
            try
            {
                using (repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
                {
                    var resource = repository.GetApplicationById(applicationId);
                    var applicationResult = repository.GetApplicationResultObjectById(applicationId);
                    if (resource != null)
                    {
                        resource.SetIsExpiredReInstate(isExpired, applicationResult);
                    }
                    else
                    {
                        // A missing application is only logged; the caller gets no exception.
                        _logger.Log(LogLevelEnum.Error, "SI-ERA02", "Application id: " + applicationId + " was not found in ConfigMgr.");
                    }
                }
            }
            catch (SmsException smsException)
            {
                // Only SmsException is logged here before rethrowing; other exceptions pass
                // straight through.
                _logger.Log(LogLevelEnum.Error, "SI-ERA01", @"Unable to Expire or Re-Instate application due to ConfigMgr error.");
                _logger.Log(LogLevelEnum.Error, "SI-ERA01", "Error: " + smsException.Details);
                _logger.Log(LogLevelEnum.Error, smsException, "SI-ERA01");
                throw;
            }
        }

        /// <exception cref="Exception"/>
        public ServiceContracts.Sccm.SccmAppStatus GetApplicationStatus(string applicationId)
        {
            // The defaults describe a missing application; IsSuperseding stays null unless the
            // application is found.
            var result = new ServiceContracts.Sccm.SccmAppStatus() { AppExists = false, IsExpired = false, IsSuperseding = null, IsInstallable = false };
            try
            {
                using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
                {
                    var app = repository.GetApplicationById(applicationId);
                    if (app == null)
                    {
                        return result;
                    }

                    result.AppExists = true;
                    result.IsExpired = app.IsExpired;
                    result.IsSuperseding = app.IsSuperseding;
                    // IsInstallable is set to true whenever the application exists; no further
                    // check is made.
                    result.IsInstallable = true;
                    return result;
                }
            }
            catch (SmsException smsException)
            {
                _logger.Log(LogLevelEnum.Error, "SI-GAS01", @"Unable to obtain application object due to ConfigMgr error.");
                _logger.Log(LogLevelEnum.Error, "SI-GAS01", "Error: " + smsException.Details);
                _logger.Log(LogLevelEnum.Error, smsException, "SI-GAS01");
                throw;
            }
        }

        /// <exception cref="Exception"/>
        internal int PutApplicationInApplicationTypeFolder(string folder, string applicationId)
        {
            // Same filing steps as for packages, except that the container item key is the
            // application's model name rather than a package ID.
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                const ServiceContracts.Sccm.ObjectContainerType objectType = ServiceContracts.Sccm.ObjectContainerType.ConfigMgrApplication;
                var rootTypeResource = repository.GetRootTypeFolderByName(folder, objectType);
                var applicationResource = repository.GetApplicationById(applicationId);

                var objectContainerItemToAdd = repository.CreateNewObjectContainerItem();
                objectContainerItemToAdd.InstanceKey = applicationResource.ModelName;
                objectContainerItemToAdd.ObjectType = objectType;
                if (rootTypeResource.ContainerNodeId != null)
                {
                    objectContainerItemToAdd.ContainerNodeId = (int)rootTypeResource.ContainerNodeId;
                }
                objectContainerItemToAdd.Put();
                objectContainerItemToAdd.Get();

                return objectContainerItemToAdd.ContainerNodeId;
            }
        }

        /// <exception cref="Exception"/>
        public string GetUniqueIdOfConfigMgrSite()
        {
            // Any failure is logged and turned into null, which DefaultScope then turns into the
            // bare prefix ScopeId_.
            try
            {
                using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
                {
                    return repository.GetUniqueIdOfConfigMgrSite();
                }
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "SI-GUIOCMS01", "Exception encountered while trying to GetUniqueIdofConfigMgrSite.");
                _logger.Log(LogLevelEnum.Error, e, "SI-GUIOCMS01");
                return null;
            }
        }
        /// <exception cref="Exception"/>
        internal ConfigMgrWmiApi.CimObjects.Site GetPrimarySite()
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Pass-through to the repository, which is disposed before the site object is
                // returned.
                return repository.GetPrimarySite();
            }
        }

        /// <exception cref="Exception"/>
        internal List<string> GetDistributionPoints()
        {
            using (var repository = new ConfigMgrWmiApi.WqlRepository(_connection, _logger))
            {
                // Returns every distribution point name the repository knows, in the order it
                // gives them.
                return repository.GetAllDistributionPointNames();
            }
        }

        public const string ObjectIsLatestKey = "IsLatest";
        public const string ParameterExpiredKey = "Expired";
        public const string ObjectMethodName = "SetIsExpired";
        #endregion Public Methods
        #endregion Methods
    }
}
