using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using System.Text;
using OperationTypeEnum = Torritix.Command.vProOutOfBand.Indications.DataAccess.OperationTypes;
using StatusTypeEnum = Torritix.Command.vProOutOfBand.Indications.DataAccess.StatusTypes;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
    public class SubscriptionsDataAccessor : BaseDataAccessor
    {
        /// <summary>
        /// This constructor builds an instance of the subsciption data access object (dao).
        /// </summary>
        /// <param name="databasePath">If you use a different location for the database, specify the path to the database.</param>
        public SubscriptionsDataAccessor(string databasePath = null) : base(databasePath)
        {
            // This accessor works against the configuration database, whichever path is given.
            DatabaseType = DatabaseTypes.Configuration;
        }

        /// <summary>
        /// This method returns a list of all filter definitions in the database.
        /// </summary>
        /// <returns>List of filter data objects on success; otherwise null.</returns>
        public List<FilterData> GetFiltersFromFilterDefinitions()
        {
            List<FilterData> filterList = null;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT FilterId,FilterName,FilterType,MinimumApplicationMajorVersion,MinimumApplicationMinorVersion,MinimumAMTMajorVersion,MinimumAMTMinorVersion,Priority FROM FilterDefinitions", DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        // The list is created only after the reader opens. Any failure is
                        // rethrown, so a successful call never returns null, and an empty table
                        // gives an empty list.
                        filterList = new List<FilterData>();
                        while (dataReader.Read())
                        {
                            int filterId = dataReader.GetInt32(dataReader.GetOrdinal("FilterId"));
                            string filterName = dataReader.GetString(dataReader.GetOrdinal("FilterName"));
                            int filterType = dataReader.GetInt32(dataReader.GetOrdinal("FilterType"));
                            int appVersionMajor = dataReader.GetInt32(dataReader.GetOrdinal("MinimumApplicationMajorVersion"));
                            int appVersionMinor = dataReader.GetInt32(dataReader.GetOrdinal("MinimumApplicationMinorVersion"));
                            int amtVersionMajor = dataReader.GetInt32(dataReader.GetOrdinal("MinimumAMTMajorVersion"));
                            int amtVersionMinor = dataReader.GetInt32(dataReader.GetOrdinal("MinimumAMTMinorVersion"));
                            int priority = dataReader.GetInt32(dataReader.GetOrdinal("Priority"));

                            FilterData filter = new FilterData()
                            {
                                ID = filterId,
                                Name = filterName,
                                FilterType = filterType,
                                ApplicationVersion = new Version(appVersionMajor, appVersionMinor),
                                AMTVersion = new Version(amtVersionMajor, amtVersionMinor),
                                Priority = priority
                            };
                            filterList.Add(filter);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return filterList;
        }

        /// <summary>
        /// This method builds a ready to use instance of status data from a database entry.
        /// </summary>
        /// <param name="dataReader">An instance of a database reader object</param>
        /// <returns>An instance of a StatusData object from loaded from the database.</returns>
        private StatusData ReadStatusData(SqlCeDataReader dataReader)
        {
            if (dataReader == null)
                throw new ArgumentNullException("dataReader");

            // StatusId is read as a 64-bit value, which matches the long ids used by the paging
            // methods.
            long statusId = dataReader.GetInt64(dataReader.GetOrdinal("StatusId"));
            string clientName = dataReader.GetString(dataReader.GetOrdinal("SubscriptionName"));
            string filterName = dataReader.GetString(dataReader.GetOrdinal("FilterName"));
            int filterId = dataReader.GetInt32(dataReader.GetOrdinal("FilterId"));
            string FQDN = dataReader.GetString(dataReader.GetOrdinal("FQDN"));

            int operationId = dataReader.GetInt32(dataReader.GetOrdinal("OperationId"));
            int modifier = dataReader.GetInt32(dataReader.GetOrdinal("Modifier"));
            int status = dataReader.GetInt32(dataReader.GetOrdinal("StatusTypeId"));
            int retriesToday = dataReader.GetInt32(dataReader.GetOrdinal("DailyRetryCount"));
            int daysRetried = dataReader.GetInt32(dataReader.GetOrdinal("DaysRetried"));
            int priority = dataReader.GetInt32(dataReader.GetOrdinal("Priority"));
            // The value goes through SqlDateTime. A NULL TimeStamp makes the explicit cast throw
            // instead of yielding a default date.
            DateTime timeStamp = (DateTime)dataReader.GetSqlDateTime(dataReader.GetOrdinal("TimeStamp"));

            StatusData retVal = new StatusData()
            {
                ID = statusId,
                SubscriptionName = clientName,
                FilterName = filterName,
                FilterId = filterId,
                ClientName = FQDN,
                Operation = operationId,
                OperationModifier = modifier,
                Status = status,
                RetriesToday = retriesToday,
                DaysRetried = daysRetried,
                FilterPriority = priority,
                TimeStamp = timeStamp
            };

            return retVal;
        }

        /// <summary>
        /// This method will return a filter Id based on a filter name from the FilterDefinitions table.
        /// </summary>
        /// <param name="filterName">The name of the filter</param>
        /// <returns>-1 could not find the filter id; otherwise an Id greater than 0 is returned</returns>
        private int GetFilterIdByFilterName(string filterName)
        {
            int filterId = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT FilterId FROM FilterDefinitions WHERE FilterName=@FilterName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@FilterName", filterName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is used. If filter names are duplicated, the
                        // first id the reader returns wins.
                        while (dataReader.Read())
                        {
                            filterId = dataReader.GetInt32(dataReader.GetOrdinal("FilterId"));
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Any negative id means the name was not found. The method throws rather than
            // returning -1, even though it starts from -1.
            if (filterId < 0)
            {
                throw new ArgumentException(string.Format("A filter by the name of {0} was not found", filterName));
            }

            return filterId;
        }

        /// <summary>
        /// This method will delete all associated filter ids in the PolicyFilter table by policy id.
        /// </summary>
        /// <param name="policyId">The policy id to delete filters for</param>
        /// <returns>The number of records deleted or 0.</returns>
        private int DeletePolicyFiltersByPolicyId(int policyId)
        {
            // Ids are expected to be positive. Zero and negative values are rejected before any
            // SQL runs.
            if (policyId <= 0)
                throw new ArgumentOutOfRangeException("policyId");

            int retVal = 0;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM PolicyFilters WHERE PolicyId=@PolicyId", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Both log entries share one event code so the message and the exception can be
                // matched up.
                Log.Write(LogLevelEnum.Error, "OOBI-SDA-DPFBPI01", "Unable to delete policy filters for policy id {0}", policyId);
                Log.Write(LogLevelEnum.Error, ex, "OOBI-SDA-DPFBPI01");
            }

            return retVal;
        }

        /// <summary>
        /// This method will return all associated filter definitions for a given policy id.
        /// </summary>
        /// <param name="policyId">The policy id its associated filters should be returned</param>
        /// <returns>A dictionary of filter names and filter ids on success; otherwise null.</returns>
        private Dictionary<string, int> GetAllAssociatedPolicyFiltersByPolicyId(int policyId)
        {
            if (policyId <= 0)
                throw new ArgumentOutOfRangeException("policyId");

            Dictionary<string, int> retVal = null;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT FilterName,FilterId FROM FilterDefinitions WHERE FilterId IN (" +
                    "   SELECT FilterId " +
                    "   FROM PolicyFilters " +
                    "   WHERE PolicyId=@PolicyId)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);

                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        retVal = new Dictionary<string, int>();

                        while (dataReader.Read())
                        {
                            string filterName = dataReader.GetString(dataReader.GetOrdinal("FilterName"));
                            int filterId = dataReader.GetInt32(dataReader.GetOrdinal("FilterId"));
                            // Blank names are skipped. A duplicate filter name would make
                            // Dictionary.Add throw ArgumentException.
                            if (!string.IsNullOrWhiteSpace(filterName))
                            {
                                retVal.Add(filterName, filterId);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method will return a policy's id from a policy name.
        /// </summary>
        /// <param name="policyName">The name of the policy</param>
        /// <returns>-1 if it does not exist, or a policy id greater than 0 otherwise</returns>
        private int GetPolicyIdByName(string policyName)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT PolicyId FROM Policies WHERE PolicyName=@PolicyName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyName", policyName);

                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Unlike the name lookups that stop at the first row, this loop keeps
                            // reading, so the last matching row's id is returned.
                            retVal = dataReader.GetInt32(dataReader.GetOrdinal("PolicyId"));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This policy will return all policy definitions in the database.
        /// </summary>
        /// <returns>Null or a list of policy definitions on success</returns>
        public Dictionary<string, Dictionary<string,int>> GetAllPolicies()
        {
            Dictionary<string, Dictionary<string,int>> retVal = null;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT PolicyId,PolicyName FROM Policies", DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        retVal = new Dictionary<string, Dictionary<string,int>>();
                        while (dataReader.Read())
                        {
                            int policyId = dataReader.GetInt32(dataReader.GetOrdinal("PolicyId"));
                            if (policyId > 0)
                            {
                                string policyName = dataReader.GetString(dataReader.GetOrdinal("PolicyName"));
                                // Policies with a non-positive id are skipped. A duplicate policy
                                // name in the table would make Add throw.
                                Dictionary<string,int> policyFilters = GetPolicyFiltersByPolicyId(policyId);

                                retVal.Add(policyName, policyFilters);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method returns the policy name for a given policy id
        /// </summary>
        /// <param name="policyId">The policy id for which to return a policy name</param>
        /// <returns>A policy name on success; otherwise null.</returns>
        public string GetPolicyNameById(int policyId)
        {
            string policyName = null;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT PolicyId,PolicyName FROM Policies WHERE PolicyId=@PolicyId", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            policyName = dataReader.GetString(dataReader.GetOrdinal("PolicyName"));
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return policyName;
        }

        /// <summary>
        /// This method will return a policy with its associated filter name id values by the policy id.
        /// </summary>
        /// <param name="policyId">The unique policy id</param>
        /// <returns>A policy data structure; empty if not found.</returns>
        public PolicyData GetPolicyById(int policyId)
        {
            // A default PolicyData is returned when there is no match, so callers must check ID or
            // Name instead of checking for null.
            PolicyData retVal = new PolicyData();

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT PolicyId,PolicyName FROM Policies WHERE PolicyId=@PolicyId", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            retVal.ID = policyId;
                            retVal.Name = dataReader.GetString(dataReader.GetOrdinal("PolicyName"));
                            // GetPolicyFiltersByPolicyId never returns null without throwing, so
                            // Keys and Values are safe to copy. Both lists come from the same
                            // dictionary enumeration, so Filters[i] pairs with FilterIds[i].
                            Dictionary<string, int> filtersMap = GetPolicyFiltersByPolicyId(policyId);
                            retVal.Filters = new List<string>(filtersMap.Keys);
                            retVal.FilterIds = new List<int>(filtersMap.Values);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// This method returns a polict by its name.
        /// </summary>
        /// <param name="policyName">The policy name to find.</param>
        /// <returns>The policy definition; empty if not found.</returns>
        public PolicyData GetPolicyByName(string policyName)
        {
            if (string.IsNullOrWhiteSpace(policyName))
                throw new ArgumentNullException("policyName");

            PolicyData retVal = new PolicyData();
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT PolicyId,PolicyName FROM Policies WHERE PolicyName=@PolicyName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyName", policyName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            retVal.ID = dataReader.GetInt32(dataReader.GetOrdinal("PolicyId"));
                            retVal.Name = dataReader.GetString(dataReader.GetOrdinal("PolicyName"));
                            Dictionary<string,int> filtersMap = GetPolicyFiltersByPolicyId(retVal.ID);
                            retVal.Filters = new List<string>(filtersMap.Keys);
                            retVal.FilterIds = new List<int>(filtersMap.Values);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// This method will insert a filter name to policy mapping record.
        /// </summary>
        /// <param name="policyId">The policy id to map</param>
        /// <param name="filterName">The filter name to map</param>
        /// <returns>The number of records affected</returns>
        private int InsertPolicyFilter(int policyId, string filterName)
        {
            if (policyId <= 0)
                throw new ArgumentOutOfRangeException("policyId");

            if (string.IsNullOrWhiteSpace(filterName))
                throw new ArgumentNullException("filterName");

            int retVal = -1;

            try
            {
                int filterId = GetFilterIdByFilterName(filterName);
                using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO PolicyFilters (PolicyId,FilterId) VALUES(@PolicyId,@FilterId)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    cmd.Parameters.AddWithValue("@FilterId", filterId);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method will remove a filter name to policy mapping record.
        /// </summary>
        /// <param name="policyId">The policy id to unmap</param>
        /// <param name="filterName">The filter name to unmap</param>
        /// <returns>The number of records affected</returns>
        private int DeletePolicyFiltersByPolicyIdAndFilterName(int policyId, string filterName)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM PolicyFilters WHERE PolicyId=@PolicyId AND FilterId IN (" +
                    " SELECT FilterId " +
                    "  FROM FilterDefinitions " +
                    "  WHERE FilterName=@FilterName)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    cmd.Parameters.AddWithValue("@FilterName", filterName);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method will add a policy name to the Policies table.
        /// </summary>
        /// <param name="policyName">The policy name to add</param>
        /// <returns>The number of records affected</returns>
        private int InsertPolicyName(string policyName)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO Policies (PolicyName) VALUES (@PolicyName)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyName", policyName);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method will delete a specified policy name from the Policies table.
        /// </summary>
        /// <param name="policyName">The policy name to delete</param>
        /// <returns>The number of records affected</returns>
        private int DeletePolicyByName(string policyName)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM Policies WHERE PolicyName=@PolicyName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@PolicyName", policyName);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method associates a client FQDN to a subscription id.
        /// </summary>
        /// <param name="subscriptionId">The subscription id to associate a client with</param>
        /// <param name="clientFQDN">The client to add to the subscription id</param>
        /// <returns>The number of records affected</returns>
        private int AddClientToSubscription(int subscriptionId, string clientFQDN)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO IndicationsClientList (SubscriptionId,FQDN) VALUES (@SubscriptionId,@FQDN)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionId", subscriptionId);
                    cmd.Parameters.AddWithValue("@FQDN", clientFQDN);

                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// This method disassociates a client from a subscription id.
        /// </summary>
        /// <param name="subscriptionId">The subscription id to disassociate a client from</param>
        /// <param name="clientFQDN">The client to remove from the subscription</param>
        /// <returns>The number of records affected</returns>
        private int RemoveClientFromSubscription(int subscriptionId, string clientFQDN)
        {
            int retVal = -1;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM IndicationsClientList WHERE SubscriptionId=@SubscriptionId AND FQDN=@FQDN", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionId", subscriptionId);
                    cmd.Parameters.AddWithValue("@FQDN", clientFQDN);

                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// This method will save a list of client FQDNs to a given subscription.  Existing clients that are not part of the list 
        /// will be removed from the subscription.  Null or an empty collection of clients will result in no change in current data
        /// or subscriptions.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to associated clients with</param>
        /// <param name="clientList">The colletion of client FQDNs to add or remove to the subscription</param>
        /// <returns>False on failure, or true on success</returns>
        private bool SaveSubscriptionClients(string subscriptionName, List<string> clientList)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            // A null or empty client list returns true and leaves the stored clients untouched. An
            // empty list can never clear a subscription's clients.
            if (clientList == null || clientList.Count <= 0)
                return true;

            int subscriptionId = GetSubscriptionIdByName(subscriptionName);
            int numberOfChangedRecords = 0;
            // When the subscription currently has no clients, every given name is inserted. A name
            // that appears twice in clientList is inserted twice.
            List<string> currentClients = GetSubscriptionClientNames(subscriptionName);
            if (currentClients == null || currentClients.Count <= 0)
            {
                //Add all clients to this subscription.
                foreach (string clientName in clientList)
                {
                    numberOfChangedRecords += AddClientToSubscription(subscriptionId, clientName);
                }
            }
            else
            {
                //Remove all current client subscriptions that does not exist in the current client list.
                var removeClients = currentClients.Where((clientName) => !clientList.Contains(clientName));
                if (removeClients != null && removeClients.Count() > 0)
                {
                    foreach (var clientName in removeClients)
                    {
                        numberOfChangedRecords += RemoveClientFromSubscription(subscriptionId, clientName);
                    }
                }

                //Only add clients that does not already exist in the subscription.
                var addClients = clientList.Where((clientName) => !currentClients.Contains(clientName));
                if (addClients != null && addClients.Count() > 0)
                {
                    foreach (var clientName in addClients)
                    {
                        numberOfChangedRecords += AddClientToSubscription(subscriptionId, clientName);
                    }
                }
            }
            // Returns false when nothing needed changing, even though no error occurred.
            return (numberOfChangedRecords > 0);
        }

        /// <summary>
        /// This method retrieves a subscription id by a given subscription name
        /// </summary>
        /// <param name="subscriptionName">The subscription name</param>
        /// <returns>-1 when not found, or a subscription id greater than 0 otherwise</returns>
        private int GetSubscriptionIdByName(string subscriptionName)
        {
            int retVal = -1;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT SubscriptionId FROM Subscriptions WHERE SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);

                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Same rule as the policy lookup: the last matching row wins, and -1
                            // means not found.
                            retVal = dataReader.GetInt32(dataReader.GetOrdinal("SubscriptionId"));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method will save a subscription data definition into the database. NOTE: policy and database must already exist.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to save</param>
        /// <param name="policyName">The policy name to map to the subscription</param>
        /// <param name="clientList">A list of clients to asociated the subscription name with</param>
        /// <returns>-1 if the policy does not exist, or the number of records affected otherwise</returns>
        private int InsertSubscription(string subscriptionName, string policyName, List<string> clientList)
        {
            int retVal = -1;
            int policyId = GetPolicyIdByName(policyName);
            if (policyId > 0)
            {
                using (SqlCeCommand cmd = new SqlCeCommand("INSERT INTO Subscriptions (SubscriptionName,PolicyId) VALUES (@SubscriptionName,@PolicyId)", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    retVal = cmd.ExecuteNonQuery();
                }

                // The returned change flag is ignored, so the result reflects only the
                // Subscriptions insert.
                SaveSubscriptionClients(subscriptionName, clientList);
            }

            return retVal;
        }

        /// <summary>
        /// This method updates a subscription's policy and client ids.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to update</param>
        /// <param name="policyName">The policy name to use</param>
        /// <param name="clientList">A list of clients to asociated the subscription name with</param>
        /// <returns>-1 if the policy does not exist, or the number of records affected otherwise</returns>
        private int UpdateSubscription(string subscriptionName, string policyName, List<string> clientList)
        {
            int retVal = -1;
            int policyId = GetPolicyIdByName(policyName);
            if (policyId > 0)
            {
                using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Subscriptions SET PolicyId=@PolicyId WHERE SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    retVal = cmd.ExecuteNonQuery();
                }

                // The client list is saved even when the UPDATE matched no row. retVal is then 0.
                SaveSubscriptionClients(subscriptionName, clientList);
            }

            return retVal;
        }

        /// <summary>
        /// This method returns a list of client FQDNs that is associated with a subscription name.
        /// </summary>
        /// <param name="subscriptionName">The Subscription name</param>
        /// <returns>A list of client FQDNs on success; otherwise null.</returns>
        private List<string> GetSubscriptionClientNames(string subscriptionName)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            List<string> clientNames = null;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT FQDN FROM IndicationsClientList icl JOIN Subscriptions s ON icl.SubscriptionId=s.SubscriptionId WHERE s.SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);

                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        clientNames = new List<string>();
                        while (dataReader.Read())
                        {
                            clientNames.Add(dataReader.GetString(dataReader.GetOrdinal("FQDN")));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return clientNames;
        }


        /// <summary>
        /// This method will replace the list of filter definition names associated with a policy id.
        /// </summary>
        /// <param name="policyId">The policy id to save filters for</param>
        /// <param name="policyFilters">A list of filter definition names to associate to the policy</param>
        /// <returns>False on failure; otherwise true is returned on success.</returns>
        private bool SavePolicyFilters(int policyId, List<string> policyFilters)
        {
            // Existing mappings are deleted first and then the given names are inserted, so the
            // stored set ends up equal to policyFilters. A null or empty list therefore clears all
            // filters of the policy.
            int numberOfChangedRecords = 0;
            //Remove all assocaited policy filters before adding...
            numberOfChangedRecords = DeletePolicyFiltersByPolicyId(policyId);

            //Add all provided filters.
            if (policyFilters != null && policyFilters.Count > 0)
            {
                foreach (var filterName in policyFilters)
                {
                    // InsertPolicyFilter throws for an unknown filter name. That happens after the
                    // delete has already run, leaving only the names inserted before the failing
                    // one.
                    numberOfChangedRecords += InsertPolicyFilter(policyId, filterName);
                }
            }
            // Returns false when a policy with no mappings is saved with an empty list, even
            // though nothing failed.
            return numberOfChangedRecords > 0;
        }

        /// <summary>
        /// This method will return a dictionary of filter names and their associated filter ids by a given policy id.
        /// </summary>
        /// <param name="policyId">The policy id to retrieve filters for</param>
        /// <returns>null on failure; otherwise list of filter names is returned on success</returns>
        private Dictionary<string, int> GetPolicyFiltersByPolicyId(int policyId)
        {
            Dictionary<string, int> filtersMap = null;
            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT FilterName,FilterId FROM FilterDefinitions WHERE FilterId IN (" +
                    "   SELECT FilterId " +
                    "   FROM PolicyFilters " +
                    "   WHERE PolicyId=@PolicyId)", DatabaseConnection))
                {

                    cmd.Parameters.AddWithValue("@PolicyId", policyId);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        filtersMap = new Dictionary<string, int>();
                        while (dataReader.Read())
                        {
                            string filterName = dataReader.GetString(dataReader.GetOrdinal("FilterName"));
                            int filterId = dataReader.GetInt32(dataReader.GetOrdinal("FilterId"));
                            // No blank-name check is made here. A duplicate filter name makes Add
                            // throw ArgumentException, and that exception reaches the callers.
                            filtersMap.Add(filterName, filterId);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return filtersMap;
        }

        /// <summary>
        /// Delete a policy from the database.
        /// </summary>
        /// <param name="policyName">The name of the policy to delete.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool DeletePolicy(string policyName)
        {
            if (string.IsNullOrWhiteSpace(policyName))
                throw new ArgumentNullException("policyName");

            // Only the Policies row is deleted here. Whether its PolicyFilters rows or its
            // subscriptions go too depends on the database schema.
            return (DeletePolicyByName(policyName)>0);
        }

        /// <summary>
        /// This method will save a policy name and a list of associated filter definition names into the database.
        /// </summary>
        /// <param name="policyName">The policy name to save</param>
        /// <param name="policyFilters">A list of filter definition names to associated with the policy</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool SavePolicy(string policyName, List<string> policyFilters)
        {
            bool retVal = false;

            if (string.IsNullOrWhiteSpace(policyName))
            {
                throw new ArgumentNullException("policyName");
            }

            int policyId = GetPolicyIdByName(policyName);
            // For an existing policy the return value of SavePolicyFilters is ignored and the
            // result is always true.
            if (policyId > 0)
            {
                //Add all filters to this policy.
                SavePolicyFilters(policyId, policyFilters);
                retVal = true;
            }
            else if (InsertPolicyName(policyName) > 0)
            {
                // The id is generated by the database, so it is read back by name before the
                // filters can be linked to it.
                policyId = GetPolicyIdByName(policyName);
                SavePolicyFilters(policyId, policyFilters);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// This method will save a subscription to the database.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to save.</param>
        /// <param name="policyName">The associated policy name to save.</param>
        /// <param name="clientList">The list of clients to save with this subscription.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool SaveSubscription(string subscriptionName, string policyName, List<string> clientList)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscription.Name");

            int numberOfChangedRecords = -1;

            int subscriptionId = GetSubscriptionIdByName(subscriptionName);

            // An existing subscription is updated and, when the update succeeds, all of its status
            // rows are deleted, so statuses tied to the old policy or client set do not survive the
            // change. The deleted count is added to the total.
            if (subscriptionId > 0)
            {
                //Update policy
                numberOfChangedRecords = UpdateSubscription(subscriptionName, policyName, clientList);
                //Remove/reset all of the statuses for this new subscription configuration.
                if (numberOfChangedRecords > 0)
                    numberOfChangedRecords += DeleteStatusesBySubscriptionId(subscriptionId);
            }
            else
            {
                // A new subscription has no statuses yet. InsertSubscription returns -1 when the
                // policy name does not exist, and that gives false here.
                numberOfChangedRecords = InsertSubscription(subscriptionName, policyName, clientList);                
            }
            return (numberOfChangedRecords > 0);
        }

        /// <summary>
        /// This method will retrieve a subscription by a given subscription name from the database.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to find.</param>
        /// <returns>On success a subscription data is returned; otherwise null.</returns>
        public SubscriptionData? GetSubscriptionByName(string subscriptionName)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            SubscriptionData? retVal = null;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT SubscriptionId,SubscriptionName,PolicyId FROM Subscriptions WHERE SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            int policyId = dataReader.GetInt32(dataReader.GetOrdinal("PolicyId"));
                            // This variable holds the subscription name. It is used both as Name
                            // and to look up the clients.
                            string policyName = dataReader.GetString(dataReader.GetOrdinal("SubscriptionName"));
                            retVal = new SubscriptionData()
                            {
                                Name = policyName,
                                ID = dataReader.GetInt32(dataReader.GetOrdinal("SubscriptionId")),
                                Policy = GetPolicyNameById(policyId),
                                Clients = GetSubscriptionClientNames(policyName)
                            };
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method returns all subscriptions in the database
        /// </summary>
        /// <returns>List of subscription data on success; otherwise null.</returns>
        public List<SubscriptionData> GetAllSubscriptions()
        {
            List<SubscriptionData> retVal = null;

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT SubscriptionId,SubscriptionName,PolicyId FROM Subscriptions", DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        retVal = new List<SubscriptionData>();
                        while (dataReader.Read())
                        {
                            int subscriptionId = dataReader.GetInt32(dataReader.GetOrdinal("SubscriptionId"));
                            string subscriptionName = dataReader.GetString(dataReader.GetOrdinal("SubscriptionName"));
                            int policyId = dataReader.GetInt32(dataReader.GetOrdinal("PolicyId"));

                            SubscriptionData aSubscription = new SubscriptionData()
                            {
                                ID = subscriptionId,
                                Name = subscriptionName,
                                Policy = GetPolicyNameById(policyId),
                                Clients = GetSubscriptionClientNames(subscriptionName)
                            };
                            retVal.Add(aSubscription);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            
            return retVal;
        }

        /// <summary>
        /// This method will delete a subscription by its name from the database.
        /// </summary>
        /// <param name="subscriptionName">The name of the subscription to delete.</param>
        /// <returns>True on success; otherwise False is returned.</returns>
        public bool DeleteSubscription(string subscriptionName)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            int retVal = 0;

            try
            {
                // Only the Subscriptions row is deleted here. Its client list and status rows are
                // not touched by this statement.
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM Subscriptions WHERE SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);

                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return (retVal > 0);
        }

        #region Subscribe Data - Status

        /// <summary>
        /// This method gets subscribe data from the database by a given subscription, filter, and client FQDN name.
        /// </summary>
        /// <param name="subscriptionName">The subscription name.</param>
        /// <param name="filterId">The filter Id.</param>
        /// <param name="clientName">The client name (FQDN name).</param>
        /// <returns>A subscription data structure</returns>
        public StatusData? GetStatus(string subscriptionName, int filterId, string clientName)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            // Zero is accepted as a filter id; only negative ids are rejected.
            if (filterId < 0)
                throw new ArgumentOutOfRangeException("filterId");

            if (string.IsNullOrWhiteSpace(clientName))
                throw new ArgumentNullException("clientName");

            StatusData? statusData = null;
            
            try
            {
                // Three inner joins are used, so a status whose subscription, filter or client row
                // is missing is never returned.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN "+
                    "FROM Status "+
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId "+
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId "+
                    "JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId "+
                    "WHERE Subscriptions.SubscriptionName=@SubscriptionName AND FilterDefinitions.FilterId=@FilterId AND IndicationsClientList.FQDN=@FQDN", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    cmd.Parameters.AddWithValue("@FilterId", filterId);
                    cmd.Parameters.AddWithValue("@FQDN", clientName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Only the first match is read. The result is null when no status
                            // exists for this subscription, filter and client.
                            statusData = ReadStatusData(dataReader);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return statusData;
        }

        /// <summary>
        /// This method will pseudo-dynamically build a seek paging query based on given parameters.
        /// </summary>
        /// <param name="queryTemplate">The template to start building on. %STATUSLIST% is replaced with a status search list. %ROWCOUNT% 
        ///     is replaced by the number of rows to retrieve chunk. %ROWOFFSET% is replaced by the row offset.</param>
        /// <param name="offset">This is the number of rows to skip.</param>
        /// <param name="rowCount">This the number of rows to return.</param>
        /// <param name="statusTypeArray">This an array of status ids for WHERE status type in criteria.
        /// </param>
        /// <returns>A built string query</returns>
        private string BuildGetStatusByStatusTypeQuery(string queryTemplate, long offset, int rowCount, params int[] statusTypeArray)
        {
            // This turns the status ids into an OR list wrapped in leading and trailing spaces.
            // Example: { 1, 3 } becomes " AND (StatusTypeId=1 OR StatusTypeId=3) ". The values are
            // ints, so only digits and minus signs reach the SQL text.
            string statusList = ($" AND ({string.Join(" OR ", Array.ConvertAll<int, string>(statusTypeArray, (int value) => $"StatusTypeId={value}"))}) ");
            // The template must hold %STATUSLIST% directly before ORDER BY with no space between
            // them, because the inserted list brings its own spaces. The counts are also inlined
            // as text because the placeholders sit in TOP and OFFSET clauses.
            return queryTemplate.Replace("%STATUSLIST%", statusList).Replace("%ROWCOUNT%", rowCount.ToString()).Replace("%ROWOFFSET%", offset.ToString());
        }

        /// <summary>
        /// This method gets the next chunk of sorted status entries given a starting status id.
        /// </summary>
        /// <example>
        /// GetStatusByStatusType(1,0,25,false,1,3,4,6) this will return the next 25 records from status id 1,
        /// will will return rows that have a status type of 1 or 3 or 4 or 6 only.
        /// </example>
        /// <param name="statusId">The starting status id to search from.</param>
        /// <param name="offset">The number of rows to skip when sorting by filter priority.</param>
        /// <param name="rowCount">The number of rows to retrieve from the database.</param>
        /// <param name="sortByPriority">true if we should sort by filter priority.</param>
        /// <param name="statusTypeArray">An array of status ids to sort the query by.</param>
        /// <returns>A list of status data objects on success; otherwise null.</returns>
        public List<StatusData> GetStatusByStatusType(long statusId, long offset, int rowCount, bool sortByPriority, params int[] statusTypeArray)
        {
            if (statusId < 0)
                throw new ArgumentOutOfRangeException("statusId");
            // A rowCount of 0 is allowed and makes TOP or FETCH return no rows.
            if (rowCount < 0)
                throw new ArgumentOutOfRangeException("rowCount");
            // At least one status type is required. Without one the generated list would be " AND
            // () ", which is not valid SQL.
            if (statusTypeArray == null || statusTypeArray.Count() <= 0)
                throw new ArgumentNullException("statusTypeArray");

            List<StatusData> statusList = null;
            
            try
            {
                // NOTE: This query's %STATUSLIST% component is dynamic as part searching for multiple status types.
                // We either want high priority items first or not. % can't be used as a parameter in SQLCE commands.
                // so, this has to be done with dynamic T-SQL building. This is a valid use case for dynamic T-SQL building (not sql injection).
                string queryTemplate = sortByPriority ? "SELECT Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                    "FROM Status " +
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                    "JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId " +
                    "WHERE Status.StatusId>0 %STATUSLIST%ORDER BY FilterDefinitions.Priority DESC, Status.StatusId ASC OFFSET %ROWOFFSET% ROWS FETCH NEXT %ROWCOUNT% ROWS ONLY" :
                    "SELECT TOP %ROWCOUNT% Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                    "FROM Status " +
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                    "JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId WHERE Status.StatusId>@StatusId %STATUSLIST%ORDER BY Status.StatusId ASC";

                string query = BuildGetStatusByStatusTypeQuery(queryTemplate,offset,rowCount, statusTypeArray);

                using (SqlCeCommand cmd = new SqlCeCommand(query, DatabaseConnection))
                {
                    // Only the unsorted template contains @StatusId. The priority template ignores
                    // statusId and pages with the OFFSET value instead, so callers must advance
                    // offset, not statusId, when sortByPriority is true.
                    if (query.Contains("@StatusId"))
                    {
                        cmd.Parameters.AddWithValue("@StatusId", statusId);
                    }

                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        statusList = new List<StatusData>();
                        while (dataReader.Read())
                        {
                            StatusData status = ReadStatusData(dataReader);
                            statusList.Add(status);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return statusList;
        }

        /// <summary>
        /// This method gets status data from the database by a given subscription name
        /// </summary>
        /// <param name="subscriptionName">The subscription name.</param>
        /// <returns>A subscription data structure</returns>
        public List<StatusData> GetStatusListBySubscriptionName(string subscriptionName)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            List<StatusData> statusList = null;

            try
            {
                // The rows come back without an ORDER BY, so their order is not defined.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                    "FROM Status " +
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                    "JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId " +
                    "WHERE Subscriptions.SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        statusList = new List<StatusData>();
                        while (dataReader.Read())
                        {
                            StatusData status = ReadStatusData(dataReader);
                            statusList.Add(status);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return statusList;
        }

        /// <summary>
        /// This method will pseudo-dynamically build a seek paging query based on given parameters.
        /// </summary>
        /// <param name="firstStatusId">This is the first status Id value</param>
        /// <param name="lastStatusId">This is the last status Id value</param>
        /// <param name="rowCount">This the number of rows to return.</param>
        /// <param name="ascending">True for forward acending paging; otherwise decending.</param>
        /// <param name="pageNext">True if paging by next; otherwise previous set.</param>
        /// <returns>A built string query</returns>
        private string BuildStatusPagingQuery(long firstStatusId, long lastStatusId, int rowCount, bool ascending = true, bool pageNext = true)
        {
            // If either id is zero, this is treated as a first call. Both ascending and descending
            // start from the matching end of the table, and pageNext is ignored, so a caller must
            // pass two real ids before previous paging can take effect.
            if (firstStatusId == 0 || lastStatusId == 0)
            {
                //This is the first time this is being called. We don't know the last status id yet.
                return $"SELECT TOP {rowCount} Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                    "FROM Status " +
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                    $"JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId ORDER BY StatusId {(ascending ? "ASC" : "DESC")}";
            }
            else
            {
                if (pageNext)
                {
                    // This is seek paging. Only rows strictly past the seek id in the sort
                    // direction are read, so the seek row itself never appears twice across pages.
                    // TOP {rowCount} bounds the page size.
                    return $"SELECT TOP {rowCount} Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                    "FROM Status " +
                    "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                    "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                    $"JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId WHERE StatusId{(ascending ? ">" : "<")}@StatusId ORDER BY StatusId {(ascending ? "ASC" : "DESC")}";
                }
                else
                {
                    //This is an SQLCE work around for sort of the expected order. We need to return to the previous page.
                    //This means we wanted to return first through last set but ordered by dscending for the inner, second, query.
                    //Then the outer query sorts the data back to the requested order.
                    string innerQuery = $"SELECT TOP {rowCount} StatusId FROM Status WHERE StatusId{(ascending ? "<" : ">")}@StatusId ORDER BY StatusId {(ascending ? "DESC" : "ASC")}";

                    return $"SELECT Status.StatusId,Status.OperationId,Status.StatusTypeId,Status.DailyRetryCount,Status.DaysRetried,Status.TimeStamp,Subscriptions.SubscriptionName,Subscriptions.Modifier,FilterDefinitions.FilterName,FilterDefinitions.FilterId,FilterDefinitions.Priority,IndicationsClientList.FQDN " +
                        "FROM Status " +
                        "JOIN Subscriptions ON Status.SubscriptionId=Subscriptions.SubscriptionId " +
                        "JOIN FilterDefinitions ON Status.FilterId=FilterDefinitions.FilterId " +
                        $"JOIN IndicationsClientList ON Status.ClientId=IndicationsClientList.ClientId WHERE StatusId IN ({innerQuery}) ORDER BY StatusId {(ascending ? "ASC" : "DESC")}";
                }
            }
        }

        /// <summary>
        /// This method will retrieve results from Status table between first and last status ids.
        /// <example>If I wanted to retrieve the second set of ten status results after I already retrieved 1-10. I would
        /// call this method, <code>GetStatusesWithPaging(1,10,10,true)</code>. This would give me rows 11 through 20.
        /// </example>
        /// </summary>
        /// <param name="firstStatusId">The first status entry Id (the state we already know about already - for pseudo-paging).
        /// <para>First time calling this method will simply page forward from the beginning of the Status table.</para></param>
        /// <param name="lastStatusId">The last status entry Id (the state we already know about already - for pseudo-paging).
        /// <para>First time calling this method will simply page forward from the beginning of the Status table.</para></param>
        /// <param name="rowCount">The number of rows to return.</param>
        /// <param name="ascending">True to sort return results from first to last status id; otherwise false for a decending sort.</param>
        /// <param name="pageNext">True to sort the current search from the lastStatusId; otherwise page previous from the firstStatusId. NOTE: this is dependent 
        /// upon firstStatusId and lastStatusId having a real id. Otherwise, false will be ignored and we will page forward from the beginning.
        /// </param>
        /// <returns>And returns a list of status data. Or, null when an error has occurred.</returns>
        public List<StatusData> GetStatusesWithPaging(long firstStatusId, long lastStatusId, int rowCount, bool ascending = true, bool pageNext = true)
        {
            if (firstStatusId < 0)
                throw new ArgumentOutOfRangeException("firstStatusId");

            if (lastStatusId < 0)
                throw new ArgumentOutOfRangeException("lastStatusId");

            // Unlike the status-type query, paging requires at least one row per page.
            if (rowCount <= 0)
                throw new ArgumentOutOfRangeException("rowCount");

            List<StatusData> retVal = null;

            try
            {
                string query = BuildStatusPagingQuery(firstStatusId, lastStatusId, rowCount, ascending, pageNext);

                using (SqlCeCommand cmd = new SqlCeCommand(query, DatabaseConnection))
                {
                    // The seek value is lastStatusId when paging next and firstStatusId when
                    // paging previous. The first-page query has no @StatusId placeholder, but the
                    // parameter is still added here with whichever id pageNext selects.
                    cmd.Parameters.AddWithValue("@StatusId", pageNext?lastStatusId:firstStatusId);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        retVal = new List<StatusData>();
                        while (dataReader.Read())
                        {
                            retVal.Add(ReadStatusData(dataReader));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// This method adds a subscribe event to the database.
        /// </summary>
        /// <param name="subscriptionName">The name of the subscription.</param>
        /// <param name="filterName">The name of the filter.</param>
        /// <param name="clientName">The name of the client (FQDN name).</param>
        /// <param name="operationId">A number defining the operation event to insert into the database.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool InsertStatus(string subscriptionName, string filterName, string clientName, int operationId)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            if (string.IsNullOrWhiteSpace(filterName))
                throw new ArgumentNullException("filterName");

            if (string.IsNullOrWhiteSpace(clientName))
                throw new ArgumentNullException("clientName");

            int insertRetVal = 0;


            // INSERT ... SELECT inserts one row for each matching combination of subscription,
            // filter name and client. If the subscription name, filter name or FQDN matches
            // nothing, zero rows are inserted and the method returns false; no exception is
            // raised. The client must already belong to the subscription, because the client join
            // goes through SubscriptionId.
            string query = "INSERT INTO Status (SubscriptionId,FilterId,ClientId,OperationId) " +
                "SELECT s.SubscriptionId,f.FilterId,c.ClientId,@OperationId AS OperationId " +
                "FROM Subscriptions s " +
                "JOIN FilterDefinitions f ON f.FilterName=@FilterName " +
                "JOIN IndicationsClientList c ON s.SubscriptionId=c.SubscriptionId " +
                "WHERE s.SubscriptionName=@SubscriptionName AND c.FQDN=@FQDN";
            // The operation id is written into the SQL as integer text, not bound as a parameter.
            // Because it is an int, only a number can reach the query.
            string newQuery = query.Replace("@OperationId", operationId.ToString());

            try
            {
                using (SqlCeCommand cmd = new SqlCeCommand(newQuery, DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    cmd.Parameters.AddWithValue("@FilterName", filterName);
                    cmd.Parameters.AddWithValue("@FQDN", clientName);
                    insertRetVal = cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                throw;
            }

            return (insertRetVal > 0);
        }

        /// <summary>
        /// This method updates subscribe data in the database.
        /// </summary>
        /// <param name="status">A status data structure.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool UpdateStatus(StatusData status)
        {
            // Only a saved row with a positive id can be updated. The id alone selects the row,
            // and the names in the struct are not used.
            if (status.ID <= 0)
                throw new ArgumentOutOfRangeException("status.ID");

            int updateRetVal = 0;

            try
            {
                // TimeStamp is set by the database clock through GETDATE(), not taken from the
                // StatusData value.
                using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Status SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
                    "WHERE StatusId=@StatusId", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@OperationId", status.Operation);
                    cmd.Parameters.AddWithValue("@StatusTypeId", status.Status);
                    cmd.Parameters.AddWithValue("@DailyRetryCount", status.RetriesToday);
                    cmd.Parameters.AddWithValue("@DaysRetried", status.DaysRetried);
                    cmd.Parameters.AddWithValue("@StatusId", status.ID);
                    updateRetVal = cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                throw;
            }

            return (updateRetVal > 0);
        }

        /// <summary>
        /// This method adds subscribe data to the database.
        /// </summary>
        /// <remarks>This method is overloaded</remarks>
        /// <param name="status">A status data structure.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool InsertStatus(StatusData status)
        {
            // The status id and status type in the struct are not used. Only the names and the
            // operation decide the new row.
            return InsertStatus(status.SubscriptionName, status.FilterName, status.ClientName, status.Operation);
        }

        /// <summary>
        /// This method will save a subscribe data event into the database. Note: stored subscribe data is unique by subscription site, filter Id and client FQDN.
        /// </summary>
        /// <param name="status">The statust data to save</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool SaveStatus(StatusData status)
        {
            bool retVal = false;

            // Check to see if the subscribe event already exists.
            // If so, update the event if necessary.
            if(status.ID>0)
            {
                retVal = UpdateStatus(status);
            }
            else
            {
                retVal = InsertStatus(status);
            }

            return retVal;
        }


        #endregion



        /// <summary>
        /// This method initiates the Subscribe event to all supported filters and clients as defined in the database.
        /// </summary>
        /// <param name="subscriptionName">The subscription name.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool Subscribe(string subscriptionName)
        {
            bool retVal = false;

            SubscriptionData? subscriptionInfo = GetSubscriptionByName(subscriptionName);


            // A missing subscription gives false. So does a subscription with no clients, or one
            // whose policy has no filters.
            if (subscriptionInfo.HasValue)
            {
                //Read-in all filters associated to this policy
                PolicyData aPolicy = GetPolicyByName(subscriptionInfo.Value.Policy);

                if (subscriptionInfo.Value.Clients != null && subscriptionInfo.Value.Clients.Count > 0 &&
                    aPolicy.Filters != null && aPolicy.Filters.Count > 0)
                {
                    // Every client is paired with every filter. Example: 3 clients and 4 filters
                    // give 12 subscribe status rows.
                    foreach (string aClient in subscriptionInfo.Value.Clients)
                    {
                        foreach (string aPolicyFilter in aPolicy.Filters)
                        {
                            //Subscribe to all supported filters
                            InsertStatus(subscriptionName, aPolicyFilter, aClient, (int)OperationTypeEnum.Subscribe);
                        }
                    }
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method initiates the Unsubscribe event on all supported filters in this subscription.
        /// </summary>
        /// <param name="subscriptionName">The subscription name to unsubscribe to.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool Unsubscribe(string subscriptionName)
        {
            int retVal = 0;

            try
            {
                List<int> subscribeTypeIdList = null;
                int operationId = -1;
                int subscriptionId = 0;
                int modifier = 0;

                GetSubscriptionStatusRollUp(subscriptionName, ref subscriptionId, ref operationId, ref modifier, ref subscribeTypeIdList);

                // Unsubscribe is refused while any status of this subscription is Retry,
                // InProgress or Pending. It is also refused when the roll-up list is null. After
                // the roll-up call the list is never null, because the roll-up method always
                // assigns it before any read; a subscription with no status rows yields an empty
                // list and passes this check.
                if (subscribeTypeIdList == null || subscribeTypeIdList.Contains((int)StatusTypeEnum.Retry) ||
                    subscribeTypeIdList.Contains((int)StatusTypeEnum.InProgress) ||
                    subscribeTypeIdList.Contains((int)StatusTypeEnum.Pending))
                {
                    return false;
                }

                // The roll-up leaves subscriptionId at 0 when there are no status rows, so nothing
                // is updated and the method returns false.
                if (subscriptionId > 0)
                {
                    //Change all failed and stopped status types to pending - for unsubscribe event.
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Status SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
                            "WHERE SubscriptionId=@SubscriptionId AND OperationId=@OldOperationId AND (StatusTypeId=@FailedStatus OR StatusTypeId=@StoppedStatus)", DatabaseConnection))
                    {
                        cmd.Parameters.AddWithValue("@OperationId", (int)OperationTypeEnum.Unsubscribe);
                        cmd.Parameters.AddWithValue("@StatusTypeId", (int)StatusTypeEnum.Pending);
                        cmd.Parameters.AddWithValue("@DailyRetryCount", 0);
                        cmd.Parameters.AddWithValue("@DaysRetried", 0);
                        cmd.Parameters.AddWithValue("@SubscriptionId", subscriptionId);
                        cmd.Parameters.AddWithValue("@OldOperationId", (int)OperationTypeEnum.Subscribe);
                        cmd.Parameters.AddWithValue("@FailedStatus", (int)StatusTypeEnum.Failed);
                        cmd.Parameters.AddWithValue("@StoppedStatus", (int)StatusTypeEnum.Stopped);
                        retVal = cmd.ExecuteNonQuery();
                    }

                    //Change all successful status types to pending - for unsubscribe event.
                    using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Status SET OperationId=@OperationId,StatusTypeId=@StatusTypeId,DailyRetryCount=@DailyRetryCount,DaysRetried=@DaysRetried,TimeStamp=GETDATE() " +
                            "WHERE SubscriptionId=@SubscriptionId AND OperationId=@OldOperationId AND StatusTypeId=@OldStatusTypeId", DatabaseConnection))
                    {
                        cmd.Parameters.AddWithValue("@OperationId", (int)OperationTypeEnum.Unsubscribe);
                        cmd.Parameters.AddWithValue("@StatusTypeId", (int)StatusTypeEnum.Pending);
                        cmd.Parameters.AddWithValue("@DailyRetryCount", 0);
                        cmd.Parameters.AddWithValue("@DaysRetried", 0);
                        cmd.Parameters.AddWithValue("@SubscriptionId", subscriptionId);
                        cmd.Parameters.AddWithValue("@OldOperationId", (int)OperationTypeEnum.Subscribe);
                        cmd.Parameters.AddWithValue("@OldStatusTypeId", (int)StatusTypeEnum.Success);
                        retVal += cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                throw;
            }

            // Returns true when at least one row across the two updates was switched to a pending
            // unsubscribe.
            return retVal>0;
        }

        /// <summary>
        /// This method concatenates an aggregated set of values in the Status table by a given subscription name.
        /// </summary>
        /// <param name="subscriptionName">The subscription to concatenate its status data.</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool GetSubscriptionStatusRollUp(string subscriptionName, ref int subscriptionId, ref int operationId, ref int modifier, ref List<int> statusTypeIdList)
        {
            // Every ref output is reset first, so a subscription with no status rows gives zeros,
            // an empty list and false.
            subscriptionId = 0;
            operationId = 0;
            modifier = 0;
            statusTypeIdList = null;
            bool retVal = false;
            try
            {
                // DISTINCT returns one row per combination of status type, operation id,
                // subscription id and modifier. statusTypeIdList can therefore hold the same
                // status type more than once when it appears under different operations.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT DISTINCT Status.StatusTypeId, Status.OperationId, Subscriptions.SubscriptionId, Subscriptions.Modifier FROM Status JOIN Subscriptions " +
                    "ON Status.SubscriptionId=Subscriptions.SubscriptionId WHERE Subscriptions.SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        statusTypeIdList = new List<int>();
                        while (dataReader.Read())
                        {
                            subscriptionId = dataReader.GetInt32(dataReader.GetOrdinal("SubscriptionId"));
                            // operationId and modifier hold the values from the last row read.
                            // With mixed operations they reflect only one of them.
                            operationId = dataReader.GetInt32(dataReader.GetOrdinal("OperationId"));
                            modifier = dataReader.GetInt32(dataReader.GetOrdinal("Modifier"));
                            int statusType = dataReader.GetInt32(dataReader.GetOrdinal("StatusTypeId"));
                            statusTypeIdList.Add(statusType);
                            retVal = true;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// This method sets the operation modifier value for a subscription
        /// </summary>
        /// <param name="subscriptionName">The subscription name</param>
        /// <param name="operationModifier">The value for operation modifier</param>
        /// <returns>True on success; otherwise false is returned.</returns>
        public bool SetSubscriptionModifier(string subscriptionName, int operationModifier)
        {
            if (string.IsNullOrWhiteSpace(subscriptionName))
                throw new ArgumentNullException("subscriptionName");

            int retVal = 0;

            try
            {
                // Returns false when no subscription has this name.
                using (SqlCeCommand cmd = new SqlCeCommand("UPDATE Subscriptions SET Modifier=@Modifier WHERE SubscriptionName=@SubscriptionName", DatabaseConnection))
                {
                    cmd.Parameters.AddWithValue("@SubscriptionName", subscriptionName);
                    cmd.Parameters.AddWithValue("@Modifier", operationModifier);
                    retVal = cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                throw;
            }

            return retVal > 0;
        }


        /// <summary>
        /// This method will delete all statuses by a given subscription id from the database.
        /// </summary>
        /// <param name="subscriptionId">The subscription id whose statuses to delete.</param>
        /// <returns>The number of records deleted.</returns>
        private int DeleteStatusesBySubscriptionId(int subscriptionId)
        {
            int numberOfChangedRecords = 0;
            // This has no try block, so a database exception reaches SaveSubscription directly.
            using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM Status WHERE SubscriptionId=@SubscriptionId", DatabaseConnection))
            {
                cmd.Parameters.AddWithValue("@SubscriptionId", subscriptionId);
                numberOfChangedRecords = cmd.ExecuteNonQuery();
            }
            return numberOfChangedRecords;
        }

        /// <summary>
        /// This method will return the number of status entries that are still subscribed or whose unsubscribe has not completed.
        /// </summary>
        /// <returns>Zero or positive number of pending status entries.</returns>
        public int GetPendingUnsubscribeAllCount()
        {
            // int.MaxValue stays only if no row is read. COUNT always yields one row, so a normal
            // result is zero or more.
            int retVal = int.MaxValue;
            try
            {
                //Spinning through multiple queries causes timeout.
                using (SqlCeCommand cmd = new SqlCeCommand($"SELECT COUNT(StatusId) AS PendingUnsubscribeAllCount FROM Status WHERE " +
                    $"OperationId={(int)OperationTypeEnum.Subscribe} OR " +
                    $"(OperationId={(int)OperationTypeEnum.Unsubscribe} AND StatusTypeId<>{(int)StatusTypeEnum.Success} AND StatusTypeId<>{(int)StatusTypeEnum.Failed})", DatabaseConnection))
                {
                    using (SqlCeDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            retVal = dataReader.GetInt32(dataReader.GetOrdinal("PendingUnsubscribeAllCount"));
                            break;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return retVal;
        }
    }
}
