namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    using System.Collections.Generic;
    using AdminToolkit;
    using Torritix.CommonFramework.Logging;
    using Torritix.Common.ConfigMgrEnvironment;
    using ServiceContracts.Sccm;
    using ServiceContracts.Security;
    using System;
    using System.Text.RegularExpressions;
    using SccmServices;

    /// <summary>
    /// This is the public interface class of this component. It supplies methods to get/create various vPro AMT
    /// collections in ConfigMgr.
    /// </summary>
    public class VProAmtConfigMgrCollections : IVProAmtConfigMgrCollections
    {
        private ServiceFactory _serviceFactory;
        private ISccmService _configMgrService;
        private VProAmtConfigMgrObjectNames _vProAmtConfigMgrObjectNames;
        private VProAmtConfigMgrObjectUtilities _vProAmtConfigMgrObjectUtilities;
        
        /// <summary>
        /// Maps each collection type to the fixed base name that every versioned collection of that
        /// type starts with. A type missing from this map makes every lookup below throw
        /// KeyNotFoundException, so a new enum value needs an entry here.
        /// </summary>
        private readonly Dictionary<VProAmtConfigMgrCollectionTypes, string> _collectionBaseNames = 
            new Dictionary<VProAmtConfigMgrCollectionTypes, string>
        {
            { VProAmtConfigMgrCollectionTypes.Capable, "vPro-AMT Capable" },
            { VProAmtConfigMgrCollectionTypes.ProvisionedCompliant, "vPro-AMT Provisioned - Compliant" },
            { VProAmtConfigMgrCollectionTypes.ProvisionedNotCompliant, "vPro-AMT Provisioned - not Compliant" },
        };
 
        /// <summary>
        /// Created lazily on first use and then reused for the life of this instance; there is no
        /// locking, so the lazy properties here assume one thread per instance.
        /// </summary>
        private ServiceFactory ServiceFactory
        {
            get
            {
                if (this._serviceFactory == null)
                {
                    this._serviceFactory = new ServiceFactory();
                }

                return this._serviceFactory;
            }
        }

        /// <summary>
        /// The service is created once from the factory and then shared by every call this instance
        /// makes to ConfigMgr.
        /// </summary>
        private ISccmService ConfigMgrService
        {
            get
            {
                if (this._configMgrService == null)
                {
                    this._configMgrService = this.ServiceFactory.CreateSccmService();
                }

                return this._configMgrService;
            }
        }

        private VProAmtConfigMgrObjectNames VProAmtConfigMgrObjectNames
        {
            get
            {
                if (this._vProAmtConfigMgrObjectNames == null)
                {
                    this._vProAmtConfigMgrObjectNames = new VProAmtConfigMgrObjectNames();
                }

                return this._vProAmtConfigMgrObjectNames;
            }
        }

        private VProAmtConfigMgrObjectUtilities VProAmtConfigMgrObjectUtilities
        {
            get
            {
                if (this._vProAmtConfigMgrObjectUtilities == null)
                {
                    this._vProAmtConfigMgrObjectUtilities = new VProAmtConfigMgrObjectUtilities();
                }

                return this._vProAmtConfigMgrObjectUtilities;
            }
        }

        /// <summary>
        /// This method supplies the base name of any/all collections of the specified
        /// collection type.  Note that in the case of vPro collections, the base name
        /// gives no information about the version of the collections.  Thus, if one wants
        /// to know the full name of an actual collection in ConfigMgr, one must supply
        /// the version label of the collection, which is available via the
        /// GetNameAndVersionOfHighestLabeledCollection method or the
        /// ParseVersionNumberOutOfVProAmtObjectName method.
        /// </summary>
        public string GetBaseNameOfCollection(VProAmtConfigMgrCollectionTypes collectionType)
        {
            // Throws KeyNotFoundException for a type that has no entry in the base name map.
            return this._collectionBaseNames[collectionType];
        }

        /// <summary>
        /// This method is used to supply the name of any/all collections of the specified collection type
        /// and version.
        /// </summary>
        public string ConstructCollectionName(VProAmtConfigMgrCollectionTypes collectionType, int collectionVersion)
        {
            // The version is not checked here; the name is built by VProAmtConfigMgrObjectNames
            // from the base name and whatever version is passed in.
            string baseCollectionName = this._collectionBaseNames[collectionType];

            string collectionName =
                this.VProAmtConfigMgrObjectNames.ConstructVProObjectName(baseCollectionName, collectionVersion);

            return collectionName;
        }

        /// <summary>
        /// Use this method to check to see if any collections exist in ConfigMgr that are of the specified collection
        /// type.
        /// </summary>
        public bool DoAnyCollectionsExist(VProAmtConfigMgrCollectionTypes collectionType)
        {
            string baseCollectionName = this._collectionBaseNames[collectionType];

            try
            {
                List<string> collectionNamesList;
                // A prefix match also returns names that only share the base name, so the list is
                // filtered against the naming convention before any answer is given.
                var returnCode = ConfigMgrService.GetListOfCollectionsByNameStartsWithSubstring(
                    this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                    baseCollectionName,
                    out collectionNamesList);

                // GetConfigMgrServerData is called a second time here, so the password disposed
                // may belong to a fresh object and not to the one passed to the query above.
                this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData().ServerPassword.Dispose();

                // A failed query throws instead of returning false, so callers can tell "none
                // exist" apart from "could not ask".
                if (returnCode != SccmReturnCodes.Success)
                {
                    string logMsg = "Failed to get list of collection names starting with the following base name:" +
                                    " " + baseCollectionName;
                    Log.Write(LogLevelEnum.Error, "VPACMC-DACE01", "Error: " + logMsg);
                    throw new GetCollectionListException(logMsg);
                }

                // An empty list is a normal outcome and is logged as information, not as an error.
                if (collectionNamesList.Count == 0)
                {
                    Log.Write(LogLevelEnum.Information, "VPACMC-DACE02", "No applicable" +
                        " \"" + baseCollectionName + "\"" + " collections exist.");
                    return false;
                }
                else
                {
                    // Names that start with the base name but do not follow the naming convention
                    // do not count as existing collections.
                    if (this.VProAmtConfigMgrObjectNames.DoAnyNamesMeetVProAmtObjectsNamingConvention(
                        collectionNamesList, baseCollectionName))
                    {
                        Log.Write(LogLevelEnum.Information, "VPACMC-DACE03", "One or more" +
                            " applicable" + " \"" + baseCollectionName + "\"" + " collections exist.");
                        return true;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Information, "VPACMC-DACE04",
                            "No applicable" + " \"" + baseCollectionName + "\"" + " collections exist.");
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "VPACMC-DACE05",
                    "Exception encountered while trying to check if any " +
                    string.Format("collections of type {0} exist.", collectionType));

                Log.Write(LogLevelEnum.Error, exception, "VPACMC-DACE05");
                // Both failures are logged here and the original exception is rethrown unchanged,
                // so callers see the original exception type.
                throw;
            }
        }

        /// <summary>
        /// This method gets the name of the vPro AMT ConfigMgr collection of the specified Collection Type
        /// having the highest version number - if such a collection exists.
        /// </summary>
        /// <param name="collectionType">This argument specifies the collection type - which is discussed
        /// above.</param>
        /// <param name="collectionName">This is an output argument and if the returned bool value is true, it
        /// will contain the collection name of the applicable collection of the specified collection
        /// type having the highest version number.</param>
        /// <param name="collectionVersion">This is an output argument and if the returned bool value is
        /// true, it will contain the version of the applicable collection of the specified collection
        /// type having the highest version number.</param>
        /// <returns>
        /// True is returned if this method has determined collection name of the applicable collection of the
        /// specified collection type having the highest version number. Otherwises, false is returned. Note that
        /// the naming convention is defined by the VProAmtConfigMgrObjectNames class.
        /// </returns>
        public bool GetNameAndVersionOfHighestLabeledCollection(VProAmtConfigMgrCollectionTypes collectionType,
            out string collectionName, out int collectionVersion)
        {
            // The out values start as empty string and zero, so a false result always leaves them
            // like this.
            collectionName = string.Empty;
            collectionVersion = 0;

            try
            {
                // This check queries ConfigMgr once, and the listing below queries it again, so
                // each call makes two round trips.
                if (!this.DoAnyCollectionsExist(collectionType))
                {
                    return false;
                }

                string baseCollectionName = this.GetBaseNameOfCollection(collectionType);
                
                List<string> collectionNamesList;
                var returnCode = ConfigMgrService.GetListOfCollectionsByNameStartsWithSubstring(
                    this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                    baseCollectionName,
                    out collectionNamesList);

                if (returnCode != SccmReturnCodes.Success)
                {
                    string logMsg = "Failed to get list of collections starting with the following base name:" +
                        " " + baseCollectionName;
                    Log.Write(LogLevelEnum.Error, "VPACMC-GNAVOHLC01", "Error: " + logMsg);
                    throw new GetCollectionListException(logMsg);
                }

                if (collectionNamesList.Count == 0)
                {
                    Log.Write(LogLevelEnum.Information, "VPACMC-GNAVOHLC02", "No" +
                        " \"" + baseCollectionName + "\"" + " collections exist.");
                    return false;
                }

                // Only names that follow the convention are passed on, so the version parse below
                // sees only names it is expected to handle.
                var applicableCollectionNames = this.VProAmtConfigMgrObjectNames
                    .GetListOfNamesThatMeetVProAmtObjectsNamingConvention(collectionNamesList, baseCollectionName);
                if (applicableCollectionNames.Count == 0)
                {
                    Log.Write(LogLevelEnum.Information, "VPACMC-GNAVOHLC03",
                        "No applicable" + " \"" + baseCollectionName + "\"" + " collections exist.");
                    return false;
                }

                string tempCollectionName = string.Empty;
                // Starting at zero with a strict greater-than means a name whose parsed version is
                // zero or less is never picked. Among equal versions the first one in list order
                // wins. Example: for versions 2, 5 and 5, the first name with version 5 is
                // returned.
                int tempCollectionVersion = 0;
                foreach (var vProCollectionName in applicableCollectionNames)
                {
                    var version = this.VProAmtConfigMgrObjectNames
                        .ParseVersionNumberOutOfVProAmtObjectName(vProCollectionName, baseCollectionName);
                    if (version > tempCollectionVersion)
                    {
                        tempCollectionName = vProCollectionName;
                        tempCollectionVersion = version;
                    }
                }

                // If no name parses above zero, this returns true with an empty name and version
                // 0.
                collectionName = tempCollectionName;
                collectionVersion = tempCollectionVersion;
                Log.Write(LogLevelEnum.Information, "VPACMC-GNAVOHLC04",
                    "The name and version of the highest labeled collection of type " +
                    string.Format("\"{0}\" are: {1}, {2}", collectionType, collectionName, collectionVersion));

                return true;
            }
            catch (Exception exception)
            {
                // These log codes do not follow the VPACMC prefix used elsewhere in this method,
                // so search the logs for both.
                Log.Write(LogLevelEnum.Error, "VPACMP-GHVOVAP05",
                    "Exception encountered while trying to get the name and version of the collection of type" +
                    $" \"{collectionType}\" with the highest version label.");
                Log.Write(LogLevelEnum.Error, exception, "VPACMP-GHVOVAP05");
                throw;
            }
        }

        /// <summary>
        /// The method determines if the query of the local copy of the specified collection
        /// of the specified Configuration Type matches the query of the collection in ConfigMgr
        /// having the specified name.
        /// </summary>
        public bool IsCollectionQueryUpToDate(VProAmtConfigMgrCollectionTypes collectionType, string collectionName)
        {
            // Only the first rule of the collection in ConfigMgr is compared, so any further rules
            // are ignored.
            var firstRuleOfCollection = this.GetFirstRuleOfCollection(collectionName);
            // A type with no known query gives an empty string here, and that only matches a rule
            // that is empty or all whitespace.
            var currentCollectionQuery = this.GetCurrentQueryOfCollection(collectionType);
            return AreCollectionQueriesEqual(firstRuleOfCollection, currentCollectionQuery);
        }

        /// <summary>
        /// The method creates a ConfigMgr collection of the specified Collection Type
        /// and version.
        /// </summary>
        public void CreateCollection(VProAmtConfigMgrCollectionTypes collectionType, int collectionVersion)
        {
            // Versions start at 1, and zero or a negative value is rejected before ConfigMgr is
            // contacted.
            if (collectionVersion < 1)
            {
                string logMessage = "Argument value must be greater than or equal to 1. " +
                    string.Format("Value is {0}", collectionVersion);
                Log.Write(LogLevelEnum.Error, "VPACMC-CC01", "Error: " + logMessage);
                throw new ArgumentOutOfRangeException("collectionVersion", logMessage);
            }

            try
            {
                string collectionName = this.ConstructCollectionName(collectionType, collectionVersion);
                // The data is sent to the local SMS provider with an empty user name and password.
                SccmCollectionData sccmCollectionData = new SccmCollectionData
                {
                    ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                    ServerUserName = string.Empty,
                    ServerPassword = string.Empty.ToSecureString(),
                    CollectionName = collectionName,
                };

                SccmReturnCodes returnCode;
                // Creating a collection whose name already exists is an error. Existing
                // collections are never replaced or versioned over.
                if (ConfigMgrService.DoesCollectionExist(sccmCollectionData))
                {
                    string logMessage = "The following collection already exists in ConfigMgr: " + collectionName;
                    Log.Write(LogLevelEnum.Error, "VPACMC-CC02", "Error: " + logMessage);
                    sccmCollectionData.ServerPassword.Dispose();
                    throw new CreateCollectionException(logMessage);
                }

                switch (collectionType)
                {
                    case VProAmtConfigMgrCollectionTypes.Capable:
                        {
                            // The Capable type maps to the service's OOB "not ready" collection.
                            // This mapping must stay in step with the one in
                            // GetCurrentQueryOfCollection, or IsCollectionQueryUpToDate would
                            // compare against the wrong query.
                            returnCode = ConfigMgrService.CreateOOBNotReadyCollection(sccmCollectionData);
                            break;
                        }

                    case VProAmtConfigMgrCollectionTypes.ProvisionedCompliant:
                        {
                            returnCode = ConfigMgrService.CreateOOBReadyCollection(sccmCollectionData);
                            break;
                        }

                    case VProAmtConfigMgrCollectionTypes.ProvisionedNotCompliant:
                        {
                            returnCode = ConfigMgrService.CreateOOBUnsupportedConfigurationCollection(
                                sccmCollectionData);
                            break;
                        }
                    
                    // An unknown type does not throw here. It falls through to the failure check
                    // below as InvalidArgumentError.
                    default:
                        { 
                            string logMessage = "Error: Encountered an unsupported collection " +
                                string.Format("type of \"{0}\".", collectionType);
                            Log.Write(LogLevelEnum.Error, "VPACMC-CC03", logMessage);

                            returnCode = SccmReturnCodes.InvalidArgumentError;
                            break;
                        }
                }

                if (returnCode != SccmReturnCodes.Success)
                {
                    string logMessage = "Failed to create the following collection in ConfigMgr: " + collectionName;
                    Log.Write(LogLevelEnum.Error, "VPACMC-CC04", "Error: " + logMessage);
                    sccmCollectionData.ServerPassword.Dispose();
                    throw new CreateCollectionException(logMessage);
                }

                // The password is disposed on every path that leaves the try block normally or
                // through these throws. An exception from the service calls themselves skips this.
                sccmCollectionData.ServerPassword.Dispose();
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "VPACMC-CC05",
                    "Error encountered while trying to create a collection " +
                    string.Format("of type \"{0}\" in ConfigMgr.", collectionType));

                Log.Write(LogLevelEnum.Error, exception, "VPACMC-CC05");
                throw;
            }
        }

        /// <summary>
        /// Throws GetCollectionRuleException when the service reports failure, instead of returning
        /// a null rule.
        /// </summary>
        private string GetFirstRuleOfCollection(string collectionName)
        {
            string firstRuleOfCollection;
            var returnCode = ConfigMgrService.GetFirstRuleOfCollection(
                this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                collectionName,
                out firstRuleOfCollection);

            if (returnCode != SccmReturnCodes.Success)
            {
                string logMessage =
                    "The ConfigMgr service layer failed to get the first rule of the following collection: " +
                    collectionName;
                Log.Write(LogLevelEnum.Error, "VPACMC-GFROC01", "Error: " + logMessage);
                throw new GetCollectionRuleException(logMessage);
            }

            return firstRuleOfCollection;
        }

        /// <summary>
        /// Query texts are compared ordinally and case-sensitively, with all whitespace removed
        /// first. Example: "select  a\r\nfrom b" equals "selecta fromb" once stripped, because both
        /// become "selectafromb". A null argument makes Regex.Replace throw ArgumentNullException.
        /// </summary>
        private static bool AreCollectionQueriesEqual(string queryText1, string queryText2)
        {
            // Strip ALL white space from the 2 query texts.
            string queryText1StrippedOfWhiteSpace = Regex.Replace(queryText1, @"\s+", string.Empty);
            string queryText2StrippedOfWhiteSpace = Regex.Replace(queryText2, @"\s+", string.Empty);

            // Compare the 2 white space stripped query texts.
            return queryText1StrippedOfWhiteSpace.Equals(queryText2StrippedOfWhiteSpace);
        }

        /// <summary>
        /// This must give the same query text the matching Create*Collection call uses in
        /// CreateCollection.
        /// </summary>
        private string GetCurrentQueryOfCollection(VProAmtConfigMgrCollectionTypes collectionType)
        {
            switch (collectionType)
            {
                case VProAmtConfigMgrCollectionTypes.Capable:
                    {
                        return SccmConstants.OOBNotReadyQuery;
                    }

                case VProAmtConfigMgrCollectionTypes.ProvisionedCompliant:
                    {
                        return SccmConstants.OOBReadyQuery;
                    }

                case VProAmtConfigMgrCollectionTypes.ProvisionedNotCompliant:
                    {
                        return SccmConstants.OOBUnsupportedConfigurationQuery;
                    }
            }

            // An unmapped type gives an empty query instead of throwing.
            return string.Empty;
        }
    }
}
