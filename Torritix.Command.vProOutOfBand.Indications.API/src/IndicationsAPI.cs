using Torritix.Command.vProOutOfBand.Indications.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Torritix.Command.vProOutOfBand.Indications.API
{
    /// <summary>
    /// The API for Indication operations
    /// </summary>
    public class IndicationsAPI : IDisposable
    {     
        // private members used for the Data Access Objects
        private BlockListDataAccessor _blockListDataAccessor;
        private GlobalSettingsDataAccessor _settingsDataAccessor;
        private EventsDataAccessor _eventsDataAccessor;
        private SubscriptionsDataAccessor _subscriptionsDataAccessor;
        private string _databasePath;
        private List<FilterObject> _filterList;
        // Properties accessing the Data Access Classes will create it on demand
        private BlockListDataAccessor BlockListDataAccessor
        {
            get
            {
                if (_blockListDataAccessor == null)
                {
                    _blockListDataAccessor = new BlockListDataAccessor(DatabasePath);
                }
                return _blockListDataAccessor;
            }
        }
        private GlobalSettingsDataAccessor SettingsDataAccessor
        {
            get
            {
                if (_settingsDataAccessor == null)
                {
                    _settingsDataAccessor = new GlobalSettingsDataAccessor(DatabasePath);
                }
                return _settingsDataAccessor;
            }
        }
        private EventsDataAccessor EventsDataAccessor
        {
            get
            {
                if (_eventsDataAccessor == null)
                {
                    _eventsDataAccessor = new EventsDataAccessor(DatabasePath);
                }
                return _eventsDataAccessor;
            }
        }
        private SubscriptionsDataAccessor SubscriptionsDataAccessor
        {
            get
            {
                if (_subscriptionsDataAccessor == null)
                {
                    _subscriptionsDataAccessor = new SubscriptionsDataAccessor(DatabasePath);
                }
                return _subscriptionsDataAccessor;
            }
        }
        private string DatabasePath
        {
            get
            {
                return _databasePath;
            }
        }

        /// <summary>
        /// A list of IndicationFilter names in the database
        /// </summary>
        public List<FilterObject> IndicationFilters
        {
            get
            {
                // The filter list is cached after the first successful load and is never refreshed
                // for the lifetime of this instance. When the database has no filters the result
                // stays null, and the query is repeated on every access.
                if (_filterList == null)
                {
                    List<FilterData> filters = SubscriptionsDataAccessor.GetFiltersFromFilterDefinitions();
                    if (filters != null && filters.Count > 0)
                    {
                        _filterList = new List<FilterObject>();
                        foreach (FilterData f in filters)
                        {
                            FilterObject newFilter = new FilterObject()
                            {
                                FilterId = f.ID,
                                Name = f.Name,
                                FilterType = (FilterTypes)f.FilterType,
                                MinimumApplicationVersion = f.ApplicationVersion,
                                MinimumAmtVersion = f.AMTVersion,
                                Priority=f.Priority
                            };
                            _filterList.Add(newFilter);
                        }
                    }
                }
                return _filterList;
            }  
        }

        /// <summary>
        /// Creates the API for the given database. Data access objects are created on demand.
        /// </summary>
        /// <param name="databasePath">The full absolute path to indications.db in the db folder</param>
        public IndicationsAPI(string databasePath = null)
        {
            // Null is allowed and passed through to the data accessors as the database path. An
            // empty or whitespace path is rejected before any accessor is created.
            if (databasePath != null && String.IsNullOrWhiteSpace(databasePath))
            {
                throw new ArgumentOutOfRangeException();
            }
            _databasePath = databasePath;
        }

        /// <summary>
        /// Closes connections
        /// </summary>
        public void Dispose()
        {            
            // The events accessor is not disposed here, even though it is created on demand like
            // the others. Only the accessors that were actually created are touched.
            if (_blockListDataAccessor != null)
            {
                _blockListDataAccessor.Dispose();
            }
            if (_settingsDataAccessor!=null)
            {
                _settingsDataAccessor.Dispose();
            }
            if (_subscriptionsDataAccessor!=null)
            {
                _subscriptionsDataAccessor.Dispose();
            }
        }

        /// <summary>
        /// Get the current count of EventLog entries. Used to determine firstEventId and lastEventId
        /// </summary>
        /// <returns>The event row count</returns>
        public int GetEventCount()
        {
            return EventsDataAccessor.GetEventRowCount();
        }

        /// <summary>
        /// Add an Event
        /// </summary>
        /// <param name="sender">"Torritix Command | Intel vPro® Out of Band Service or Torritix Command | Intel vPro® Out of Band Service - Indications Listener"</param>
        /// <param name="messageId">For listener events, such as server being stopped, IGNORE_INDICATIONS</param>
        /// <param name="description">Message id description (such as 'Active microphone detected'), or an event description such as "The service was Stopped"</param>
        /// <param name="indicationTime">Time on system event was recorded</param>               
        /// <returns>True if event was added</returns>
        public bool AddEvent(string sender, string messageId, string description, DateTime indicationTime, int alertType, int severity)
        {
            return EventsDataAccessor.AddEvent(indicationTime, sender, messageId, description, alertType, severity);
        }

        /// <summary>
        /// AddEvent that takes an EventObject as a parameter.
        /// </summary>
        /// <param name="eventObject"></param>
        /// <returns>True if event was added. False otherwise</returns>
        public bool AddEvent(EventObject eventObject)
        {
            if (eventObject == null)
            {
                throw new ArgumentNullException("eventObject");
            }
            // The enum values are passed as their underlying integers.
            return AddEvent(eventObject.Sender, eventObject.MessageId, eventObject.Description, eventObject.TimeStamp, (int)eventObject.AlertType, (int)eventObject.Severity);
        }

        /// <summary>
        /// Get all indication events in the EventLog
        /// </summary>
        /// <param name="messageId">Optional message id to filter the results by</param>
        /// <param name="sender">Optional sender to filter the results by</param>
        /// <param name="sortOption">Sort by oldest or newest indication</param>
        /// <returns></returns>
        public List<EventObject> GetEvents(string messageId = null, string sender = null, QuerySortingOptions sortOption = QuerySortingOptions.OldestFirst)
        {
            List<EventObject> eventObjects = null;
            // The sort option becomes a single newest-first flag, so any value other than
            // NewestFirst sorts oldest first.
            List<EventData> eventData = EventsDataAccessor.GetEvents(messageId, sender, sortOption == QuerySortingOptions.NewestFirst);
            // This method returns null rather than an empty list when nothing matches. The other
            // list getters follow the same rule.
            if (eventData != null && eventData.Count > 0)
            {
                eventObjects = new List<EventObject>();
                foreach (EventData ed in eventData)
                {
                    eventObjects.Add(APIConverters.EventDataToEventObjectg(ed));
                }
            }
            return eventObjects;
        }

        /// <summary>
        /// Get events based on offsets, row counts and paging options.
        /// </summary>
        /// <param name="firstEventId">The firstEventId in the last query</param>
        /// <param name="lastEventId">The lastEventId in the last query</param>
        /// <param name="rowCount">The number of rows to retrieve</param>
        /// <param name="messageId">[OPTIONAL] Only return events with this messageId.</param>
        /// <param name="sender">[OPTIONAL] Only return events with this sender.</param>
        /// <param name="sortOption">The sorting order.</param>
        /// <param name="pagingOption">Whether to get the next bunch of events or the previous bunch.</param>
        /// <returns></returns>
        public List<EventObject> GetEventsWithPaging(long firstEventId, long lastEventId, int rowCount, string messageId = null, string sender = null, QuerySortingOptions sortOption = QuerySortingOptions.OldestFirst, QueryPagingOptions pagingOption = QueryPagingOptions.Next)
        {
            List<EventObject> eventObjects = null;
            // messageId and sender are passed in the opposite order from GetEvents, which matches
            // this accessor's parameter order.
            List<EventData> eventData = EventsDataAccessor.GetEventsWithPaging(firstEventId, lastEventId, rowCount, sortOption == QuerySortingOptions.NewestFirst, pagingOption == QueryPagingOptions.Next, sender, messageId);
            if (eventData != null && eventData.Count > 0)
            {
                eventObjects = new List<EventObject>();
                foreach (EventData ed in eventData)
                {
                    eventObjects.Add(APIConverters.EventDataToEventObjectg(ed));
                }
            }
            return eventObjects;
        }

        /// <summary>
        /// Used to retrieve all possible 'Sender' fields, a column in the WMI Event Log
        /// </summary>
        /// <returns></returns>
        public List<String> GetEventSenders()
        {
            return EventsDataAccessor.GetAllEventSenders();
        }

        /// <summary>
        /// Get all distinct message ids in the WMI Event log
        /// </summary>
        /// <returns></returns>
        public List<string> GetMessageIds()
        {
            return EventsDataAccessor.GetAllMessageIds();
        }

        /// <summary>
        /// EventLog table cleanup. Removes all entries in the Eventlog table older than the configured MaximumAge (in Days)
        /// </summary>
        /// <returns>The number of rows purged</returns>
        public int PurgeEventsByAge()
        {
            return EventsDataAccessor.PurgeEventsByAge();
        }

        /// <summary>
        /// EventLog table cleanup. Removes the oldest entries in the Eventlog table in excess of the configured MaximumRowCount
        /// </summary>
        /// <returns>The number of rows purged</returns>
        public int PurgeEventsByRowCount()
        {
            return EventsDataAccessor.PurgeEventsByDataRetentionRowCount();
        }

        /// <summary>
        /// Get the BlockList entries
        /// </summary>
        /// <returns></returns>
        public List<BlockListObject> GetBlockListEntries()
        {
            List<BlockListObject> blockList = null;
            Dictionary<string, string> blockListDictionary = BlockListDataAccessor.GetBlockList();
            if (blockListDictionary != null && blockListDictionary.Count > 0)
            {
                blockList = new List<BlockListObject>();
                // Each row becomes one BlockListObject built from the message id key and its
                // description. The order follows the dictionary's enumeration.
                foreach(string mId in blockListDictionary.Keys)
                {
                    blockList.Add(new BlockListObject() { MessageId = mId, Description = blockListDictionary[mId] });
                }
            }
            return blockList;
        }

        /// <summary>
        /// Add an EventLog Id to the BlockList
        /// </summary>
        /// <param name="messageId">EventLog record messageId</param>
        /// <param name="description">Description of the blocked message id</param>
        /// <returns></returns>
        public bool AddToBlockList(string messageId, string description)
        {
            if (String.IsNullOrWhiteSpace(messageId))
            {
                throw new ArgumentNullException("messageId");
            }
            if (string.IsNullOrWhiteSpace(description))
            {
                throw new ArgumentNullException("description");
            }
            // A save counts as successful only when at least one row was affected.
            return BlockListChanged(BlockListDataAccessor.SaveBlockList(messageId, description) > 0);
        }

        /// <summary>
        /// AddToBlockList which takes a block list object as a parameter
        /// </summary>
        /// <param name="eventToBlockList"></param>
        /// <returns></returns>
        public bool AddToBlockList(BlockListObject eventToBlockList)
        {
            if (eventToBlockList == null)
            {
                throw new ArgumentNullException("eventToBlockList");
            }
            // Unlike the string overload, the message id and description are not checked for null
            // or whitespace here.
            return BlockListChanged(BlockListDataAccessor.SaveBlockList(eventToBlockList.MessageId, eventToBlockList.Description) > 0);
        }

        /// <summary>
        /// Remove an EventLog Id from the BlockList
        /// </summary>
        /// <param name="messageId">The EventLog messageId to remove</param>
        /// <returns></returns>
        public bool RemoveFromBlockList(string messageId)
        {
            if (String.IsNullOrWhiteSpace(messageId))
            {
                throw new ArgumentNullException("messageId");
            }
            return BlockListChanged(BlockListDataAccessor.RemoveFromBlockList(messageId) > 0);
        }

        /// <summary>
        /// Remove all EventLog ids from the Blocklist
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllEntriesFromBlockList()
        {
            return BlockListChanged(BlockListDataAccessor.RemoveAllEntriesFromBlockList() > 0);
        }

        /// <summary>
        /// Tells the listener over IPC that the block list changed, when it did
        /// </summary>
        private bool BlockListChanged(bool changed)
        {
            if (changed)
            {
                IndicationsIPCClient.SendMessage(IPCMessages.BlockListChanged, null);
            }
            return changed;
        }

        /// <summary>
        /// Get the Global Settings
        /// </summary>
        /// <returns>A GlobalSettingsObject, or null if no settings were found</returns>
        public GlobalSettingsObject GetGlobalSettings()
        {
            GlobalSettingsObject globalSettings=null;
            Dictionary<string, string> settings = SettingsDataAccessor.GetAllGlobalSettings();
            if (settings != null && settings.Count > 0)
            {
                globalSettings = new GlobalSettingsObject();
                // Every key is read with the indexer and parsed without a fallback. A missing key
                // throws KeyNotFoundException, and a non-numeric or non-boolean value throws
                // FormatException, rather than yielding a partial object.
                globalSettings.RetentionRows = int.Parse(settings["CurrentRowCount"]);
                globalSettings.MinRetentionRows = int.Parse(settings["MinimumRowCount"]);
                globalSettings.MaxRetentionRows = int.Parse(settings["MaximumRowCount"]);
                globalSettings.RetentionDays = int.Parse(settings["CurrentDayCount"]);
                globalSettings.MinRetentionDays = int.Parse(settings["MinimumDayCount"]);
                globalSettings.MaxRetentionDays = int.Parse(settings["MaximumDayCount"]);
                globalSettings.AuthenticationType=(AuthenticationTypes)int.Parse(settings["AuthenticationType"]);
                globalSettings.SenderIdType = (SenderIdTypes)int.Parse(settings["SenderIdType"]);
                globalSettings.RetryDays = int.Parse(settings["RetryDays"]);
                globalSettings.RetryDelay = int.Parse(settings["RetryDelayInMinutes"]);
                globalSettings.RetriesPerDay = int.Parse(settings["RetryMaxPerDay"]);
                globalSettings.ListenerIP = settings["ListenerIP"];
                globalSettings.ListenerPort = int.Parse(settings["ListenerPort"]);
                globalSettings.UnsubscribeAll = bool.Parse(settings["UnsubscribeAll"]);
                globalSettings.MinimumThreadCount = Int32.Parse(settings["MinimumThreadCount"]);
                globalSettings.MaximumThreadCount = Int32.Parse(settings["MaximumThreadCount"]);
                globalSettings.MaximumQueueSize = Int32.Parse(settings["MaximumQueueSize"]);
                globalSettings.ThrottleForUnsubscribeAll = Int32.Parse(settings["ThrottleForUnsubscribeAll"]);
                globalSettings.TaskProbeTimeInSeconds = Int32.Parse(settings["TaskProbeTimeInSeconds"]);
                globalSettings.PurgePeriodInHours = Int32.Parse(settings["PurgePeriodInHours"]);
            }
            return globalSettings;
        }
        /// <summary>
        /// Save the Global Settings
        /// </summary>
        /// <param name="globalSettings">GlobalSettingsObject</param>
        /// <returns></returns>
        public bool SaveGlobalSettings(GlobalSettingsObject globalSettings)
        {
            if (globalSettings == null)
            {
                throw new ArgumentNullException("globalSettings");
            }
            bool success = SettingsDataAccessor.SaveGlobalSettings(globalSettings.RetentionDays, 
                                                                   globalSettings.RetentionRows, 
                                                                   globalSettings.RetryDays, 
                                                                   globalSettings.RetriesPerDay, 
                                                                   globalSettings.RetryDelay,
                                                                   (int)globalSettings.AuthenticationType, 
                                                                   globalSettings.ListenerIP, 
                                                                   globalSettings.ListenerPort,
                                                                   globalSettings.PurgePeriodInHours);
            if (success)
            {
                // The listener is told only after the write succeeded, so it never reloads
                // settings that were not saved. Min/max retention, thread, queue, throttle, probe
                // and sender-id settings are not written by this method.
                IndicationsIPCClient.SendMessage(IPCMessages.SettingsChanged, null);
            }
            return success;
        }


        /// <summary>
        /// Flags the indication listener to unsubscribe from all subscriptions it is currently subscribed to
        /// </summary>
        public bool UnsubscribeAll()
        {
            bool success = SettingsDataAccessor.SetUnsubscribeAll(true);
            if (success)
            {
                IndicationsIPCClient.SendMessage(IPCMessages.SettingsChanged, null);
            }
            return success;
        }

        /// <summary>
        /// Checks the database for the status of the UnsubscribeAll subscription operation.
        /// </summary>
        /// <returns>True: UnsubscribeAll is Complete.  False otherwise</returns>
        /// <remarks>When the Indication Listener has finished performing the UnsubscribeAll operation, it will update the database
        /// and reset the UnsubscribeAll setting.  If the API see that the Listener has set the UnsubscribeAll setting to 0, it knows the
        /// operation is complete.
        /// </remarks>
        public bool UnsubscribeAllComplete()
        {
            string unsubscribeAll = String.Empty;
            if (!SettingsDataAccessor.GetUnsubscribeAll(out unsubscribeAll))
            {
                throw new Exception("Unable to retrieve Unsubscribe All setting from the database");
            }
            bool result;
            if (!bool.TryParse(unsubscribeAll, out result))
            {
                throw new Exception("Invalid Unsubscribe All setting in the database");
            }
            // A false setting means no unsubscribe-all was requested, or the listener already
            // finished and reset it. Either way there is nothing to wait for.
            if (result == false)
            {
                return true;
            }
            // The flag alone is not enough. While any unsubscribe-all work is still pending the
            // operation is treated as unfinished, even though the setting is still true.
            if (SubscriptionsDataAccessor.GetPendingUnsubscribeAllCount() > 0)
            {
                return false;
            }
            // The listener has cleared its pending work but the flag is still set, so this call
            // clears it here. The result of that write becomes the completion result, so a failed
            // write reports the operation as not complete.
            return SettingsDataAccessor.SetUnsubscribeAll(false);
        }
        /// <summary>
        /// Get all active Policies
        /// </summary>
        /// <returns></returns>
        public List<PolicyObject> GetAllPolicies()
        {
            List<PolicyObject> policies = null;
            Dictionary<string, Dictionary<string, int>> policyDictionary = SubscriptionsDataAccessor.GetAllPolicies();
            if (policyDictionary != null && policyDictionary.Count > 0)
            {
                policies = new List<PolicyObject>();
                foreach (string policyName in policyDictionary.Keys)
                {
                    PolicyObject policy = new PolicyObject();
                    policy.Name = policyName;
                    // Keys and Values of the same unchanged dictionary enumerate in matching
                    // order, so Filters[i] and FilterIds[i] refer to the same filter.
                    policy.Filters = new List<string>(policyDictionary[policyName].Keys);
                    policy.FilterIds = new List<int>(policyDictionary[policyName].Values);
                    policies.Add(policy);
                }
            }
            return policies;
        }

        /// <summary>
        /// Given a valid PolicyName, return the policy and its associated list of FilterNames.
        /// </summary>
        /// <param name="policyName"></param>
        /// <returns></returns>
        public PolicyObject GetPolicyByName(string policyName)
        {
            if (String.IsNullOrWhiteSpace(policyName))
            {
                throw new ArgumentNullException("policyName");
            }
            PolicyObject policyResult = null;
            PolicyData policy = SubscriptionsDataAccessor.GetPolicyByName(policyName);
            // The accessor is expected to return a value rather than null. An unnamed result, or
            // one with no filter list, means the policy was not found and gives null.
            if (!String.IsNullOrWhiteSpace(policy.Name) && policy.Filters != null)
            {
                policyResult = new PolicyObject(policy);
            }
            return policyResult;
        }

        /// <summary>
        /// Save a Policy to the database
        /// </summary>
        /// <param name="policy">The policy with its name and list of filter names</param>
        /// <returns></returns>
        public bool SavePolicy(PolicyObject policy)
        {
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }
            return SubscriptionsDataAccessor.SavePolicy(policy.Name, policy.Filters);
        }

        /// <summary>
        /// Delete a policy from the database
        /// </summary>
        /// <param name="policy">The policy to delete</param>
        /// <returns></returns>
        public bool DeletePolicy(PolicyObject policy)
        {
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }
            return SubscriptionsDataAccessor.DeletePolicy(policy.Name);
        }

        /// <summary>
        /// Save a subscription. Called internally by the Publisher to save the subscription without publishing it.
        /// </summary>
        /// <param name="subscription">The SubscriptionObject to save</param>
        /// <returns></returns>
        public bool SaveSubscription(SubscriptionObject subscription)
        {
            // There is no null check, so a null subscription throws NullReferenceException instead
            // of ArgumentNullException.
            return SubscriptionsDataAccessor.SaveSubscription(subscription.Name, subscription.Policy, subscription.Clients);
        }

        /// <summary>
        /// Get a subscription by its name
        /// </summary>
        /// <param name="subscriptionName">The unique subscription name</param>
        /// <returns></returns>
        public SubscriptionObject GetSubscriptionByName(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            SubscriptionObject subResult = null;
            SubscriptionData? subscription = SubscriptionsDataAccessor.GetSubscriptionByName(subscriptionName);
            if (subscription != null)
            {
                subResult = new SubscriptionObject() { Name = subscription.Value.Name, Policy = subscription.Value.Policy, Clients = subscription.Value.Clients };
            }
            return subResult;
        }

        /// <summary>
        /// Get a list of all subscriptions known to the API
        /// </summary>
        /// <returns></returns>
        public List<SubscriptionObject> GetAllSubscriptions()
        {
            List<SubscriptionObject> subscriptions = null;
            List<SubscriptionData> dataObjects = SubscriptionsDataAccessor.GetAllSubscriptions();
            if (dataObjects != null && dataObjects.Count>0)
            {
                subscriptions = new List<SubscriptionObject>();
                foreach (SubscriptionData sub in dataObjects)
                {
                    SubscriptionObject newSub = new SubscriptionObject() { Name = sub.Name, Policy = sub.Policy, Clients = sub.Clients };
                    subscriptions.Add(newSub);
                }
            }
            return subscriptions;
        }

        /// <summary>
        /// Deletes the subscription.  The caller must call UnsubscribeAll on the API to remove the subscriptions from the clients.
        /// </summary>
        /// <param name="subscriptionName">The name of the subscription to delete.</param>
        /// <returns>True: Subscription was deleted.  False: Otherwise</returns>
        public bool DeleteSubscription(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            return SubscriptionsDataAccessor.DeleteSubscription(subscriptionName);
        }

        /// <summary>
        /// This method will scan through a list of StatusObjects, to look for any that are in a pending state
        /// </summary>
        /// <param name="statusList"></param>
        /// <returns></returns>
        private bool HasActiveStatuses(List<StatusObject> statusList)
        {
            if (statusList == null || statusList.Count == 0)
            {
                return false;
            }
            // PendingRetry, Processing and Ready all count as active. Only Success, Failure and
            // Stopped are treated as settled.
            return statusList.Where<StatusObject>((status) => { return status.Status == StatusTypes.PendingRetry || status.Status == StatusTypes.Processing || status.Status == StatusTypes.Ready; }).Count() > 0;
        }

        /// <summary>
        /// This method checks to see if there are any statuses that are in a Stopped or Failure state.
        /// If there are, it will reset them to Ready to do all the work over again.
        /// </summary>
        /// <param name="statusList">The list of statuses</param>
        /// <returns>True, if something changed, False otherwise.</returns>
        private bool RerunFailedOperations(List<StatusObject> statusList)
        {
            // The query is lazy and is evaluated twice, once by Count and once by foreach. The
            // second pass still sees the same items because the loop only changes fields, not the
            // list.
            IEnumerable<StatusObject> findStoppedOrFailed = statusList.Where<StatusObject>((status) => { return status.Status == StatusTypes.Stopped || status.Status == StatusTypes.Failure; });
            if (findStoppedOrFailed.Count() > 0)
            {
                foreach (StatusObject so in findStoppedOrFailed)
                {
                    // The retry counters are reset along with the status, so the rerun starts with
                    // a full retry budget, for example 0 days and 0 retries today rather than
                    // carrying over an exhausted count.
                    so.Status = StatusTypes.Ready;
                    so.DaysRetried = 0;
                    so.RetriesToday = 0;
                    SaveStatus(so);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method switches every status to the next operation. Statuses that are Failed or Stopped are marked as
        /// Success; all others are reset to Ready.
        /// </summary>
        /// <param name="nextOperation">The operation to switch to.</param>
        /// <param name="statusList">The status list.</param>
        private void SwitchSubscribedAndUnsubscribed(OperationTypes nextOperation, List<StatusObject> statusList)
        {
            // Failure or Stopped under the old operation means that client never reached the old
            // state. For the reversed operation it already counts as done, so it becomes Success
            // and no retry is queued. Every other status is queued again as Ready with its retry
            // counters reset.
            foreach (StatusObject so in statusList)
            {
                so.Operation = nextOperation;
                if (so.Status == StatusTypes.Failure ||
                    so.Status == StatusTypes.Stopped)
                {
                    so.Status = StatusTypes.Success;
                }
                else
                {
                    so.Status = StatusTypes.Ready;
                    so.DaysRetried = 0;
                    so.RetriesToday = 0;
                }
                SaveStatus(so);
            }
        }


        /// <summary>
        /// Does the Subscription or Unsubscribe operation
        /// </summary>
        /// <param name="subscriptionName">The name of the subscription to perform an operation on</param>
        /// <param name="operation">subscribe, unsubscribe and resubscribe</param>
        /// <returns>
        /// True: if work was queued for the operation.
        /// False: if an operation is already in progress, there was nothing to do, or nothing could be rerun.
        /// </returns>
        private bool DoSubscription(string subscriptionName, OperationTypes operation)
        {
            // First thing - get list of Status (if any) for the subscription name.
            // If there are none, then this subscribe is ready to go - call Subscribe
            // and we're done
            List<StatusObject> statusList = GetAllStatusesBySubscription(subscriptionName);
            // With no statuses there has been no earlier work. Subscribe creates fresh work
            // through the data accessor, and an unsubscribe has nothing to undo.
            if (statusList == null || statusList.Count <= 0)
            {
                if (operation == OperationTypes.Subscribe)
                {
                    return SubscriptionsDataAccessor.Subscribe(subscriptionName);
                }
                return false;                                   // Nothing to do for an unsubscribe
            }
            // Second - if there is an active Status - we just kick out we are already processing.
            if (HasActiveStatuses(statusList))
            {
                return false;
            }
            // Third - Clear any existing pause/stop actions, if need be.
            SubscriptionsDataAccessor.SetSubscriptionModifier(subscriptionName, 0);
            // Fourth - if the operation is the same as the current one, rerun what stopped or failed.

            if (operation == statusList.First<StatusObject>().Operation)
            {
                return RerunFailedOperations(statusList);
            }
            // Last - switch subscribe to unsubscribe and unsubscribe to subscribe, 
            // and Subscribed to Unsubscribed and Unsubscribed to Subscribed
            SwitchSubscribedAndUnsubscribed(operation, statusList);
            return true;
        }

        /// <summary>
        /// Runs a subscribe, unsubscribe or resubscribe request and, only when work was queued,
        /// tells the listener over IPC that an operation is ready. Returns false without sending
        /// anything when work is already active or nothing could be rerun.
        /// </summary>
        public bool PerformSubscriptionOperation(string subscriptionName, OperationTypes operation = OperationTypes.Subscribe)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            bool success = (DoSubscription(subscriptionName, operation));
            if (success)
            {
                IndicationsIPCClient.SendMessage(IPCMessages.OperationReady, null);
            }
            return success;
        }

        /// <summary>
        /// Add or Clear an OperationModifier like Stop or Pause for a Subscription
        /// </summary>
        /// <param name="subscriptionName">The subscription name to modify</param>
        /// <param name="operationModifier">The modification type such as Stop, Pause or None</param>
        public bool SetSubscriptionModifier(string subscriptionName, OperationModifiers operationModifier)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            bool success = (SubscriptionsDataAccessor.SetSubscriptionModifier(subscriptionName, (int)operationModifier));
            if (success)
            {
                IndicationsIPCClient.SendMessage(IPCMessages.OperationReady, null);
            }
            return success;
        }

        private bool IsStopCompleted(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            List<StatusObject> statusList = GetAllStatusesBySubscription(subscriptionName);
            if (statusList == null || statusList.Count <= 0)
            {
                return true;
            }
            // The stop counts as complete when no status carrying the Stop modifier is still
            // PendingRetry, Processing or Ready. A subscription with no statuses counts as
            // stopped.
            return statusList.Where<StatusObject>((status) => { return status.OperationModifier == OperationModifiers.Stop && (status.Status == StatusTypes.PendingRetry || status.Status == StatusTypes.Processing || status.Status == StatusTypes.Ready); }).Count() <= 0;
        }

        /// <summary>
        /// Checks to see if a subscription actually stopped. 
        /// </summary>
        /// <param name="subscriptionName">Name of subscription to check.</param>
        /// <returns>False if that subscription modifier cannot be cleared.  False also if there are any active statuses with
        /// OperationModifier==Stop and Status that is PendingRetry, Processing, or Ready. Returns true on all other cases</returns>
        public bool SubscriptionStopped(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            // The modifier is cleared only after the stop has finished, because && short-circuits.
            // The public SetSubscriptionModifier is used here, so a successful clear also sends
            // OperationReady to the listener.
            bool success = (IsStopCompleted(subscriptionName) && SetSubscriptionModifier(subscriptionName, OperationModifiers.None));
            return success;
        }

        /// <summary>
        /// Get the DatabaseSize in bytes based on DatabaseType
        /// </summary>
        /// <param name="databaseType">The type of database</param>
        /// <returns>The size of the database in bytes</returns>
        public long GetDatabaseSizeInBytes(DatabaseTypes databaseType)
        {
            return DatabaseInformation.Instance.GetDatabaseFileSizeInBytes(databaseType);
        }

        /// <summary>
        /// Get the indication database utilization as a percent of the allowed number of rows
        /// </summary>
        /// <returns>A double between 0.0 and 100.0 representing the percent of utilization.</returns>
        public double GetIndicationsDatabaseUtilization()
        {
            return DatabaseInformation.Instance.GetIndicationsRowUtilizationPercentage();
        }

        /// <summary>
        /// Get the indication database physical file utilization as a percent of the allowed size of the file
        /// </summary>
        /// <returns>A double between 0.0 and 100.0 representing the percent of utilization.</returns>
        public double GetIndicationsDatabaseFileUtilization()
        {
            return DatabaseInformation.Instance.GetIndicationsFileSizeUtilizationPercentage();
        }
                
        /// <summary>
        /// Save the status of an operation.
        /// </summary>
        /// <param name="status">The status</param>
        /// <returns></returns>
        public bool SaveStatus(StatusObject status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }
            StatusData statusData = new StatusData()
            {
                ID = status.StatusId,
                SubscriptionName = status.SubscriptionName,
                FilterName = status.FilterName,
                FilterId = status.FilterId,
                ClientName = status.ClientName,
                Operation = (int)status.Operation,
                OperationModifier = (int)status.OperationModifier,
                Status = (int)status.Status,
                RetriesToday = status.RetriesToday,
                DaysRetried = status.DaysRetried,
                TimeStamp=status.TimeStamp
            };
            return SubscriptionsDataAccessor.SaveStatus(statusData);
        }

        /// <summary>
        /// Get a StatusObject based on subscription name, filter id and client name.
        /// </summary>
        /// <param name="subscriptionName">The subscription name</param>
        /// <param name="filterId">The filter id</param>
        /// <param name="clientName">The client name</param>
        /// <returns>StatusObject or null if no status is found</returns>
        public StatusObject GetStatus(string subscriptionName, int filterId, string clientName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            if (filterId < 0)
            {
                // The exception names filterName although the argument checked is filterId. Zero
                // is accepted.
                throw new ArgumentOutOfRangeException("filterName");
            }
            if (String.IsNullOrWhiteSpace(clientName))
            {
                throw new ArgumentNullException("clientName");
            }
            StatusObject statusObject = null;
            StatusData? status = SubscriptionsDataAccessor.GetStatus(subscriptionName, filterId, clientName);
            if (status != null)
            {
                statusObject = APIConverters.StatusDataToStatusObject(status.Value);
            }
            return statusObject;
        }

        /// <summary>
        /// Get all the statuses associated with a subscription. Used to determine overall progress percentages that are
        /// necessary for a ratio-chart.
        /// </summary>
        /// <param name="subscriptionName">Subscription Name</param>
        /// <returns>A list of StatusObjects, or null if there are none.</returns>
        public List<StatusObject> GetAllStatusesBySubscription(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            List<StatusObject> statuses = null;
            List<StatusData> dataObjects = SubscriptionsDataAccessor.GetStatusListBySubscriptionName(subscriptionName);
            if (dataObjects != null && dataObjects.Count > 0)
            {
                statuses = new List<StatusObject>();
                foreach (StatusData sd in dataObjects)
                {
                    statuses.Add(APIConverters.StatusDataToStatusObject(sd));
                }
            }
            return statuses;
        }

        /// <summary>
        /// Get the status based on status id and type
        /// </summary>
        /// <param name="statusId">offset marker for status id</param>
        /// <param name="rowCount">row count</param>
        /// <param name="statusTypeArray">array for status typess</param>
        /// <returns></returns>
        public List<StatusObject> GetStatusByStatusType(long statusId, int rowCount, params StatusTypes[] statusTypeArray)
        {
            if (statusId < 0)
            {
                throw new ArgumentOutOfRangeException("statusId");
            }
            if (rowCount < 0)
            {
                throw new ArgumentOutOfRangeException("rowCount");
            }
            // At least one status type is required. An empty params call is rejected in the same
            // way as null.
            if (statusTypeArray == null || statusTypeArray.Count<StatusTypes>() <= 0)
            {
                throw new ArgumentNullException("statusTypeArray");
            }
            List<StatusObject> statuses = null;
            // The status id is the paging marker and the offset is fixed at 0. Results are not
            // ordered by filter priority here.
            List<StatusData> dataObjects = SubscriptionsDataAccessor.GetStatusByStatusType(statusId, 0, rowCount, false, Array.ConvertAll<StatusTypes, int>(statusTypeArray, (StatusTypes value) => { return ((int)value); }));
            if (dataObjects != null && dataObjects.Count > 0)
            {
                statuses = new List<StatusObject>();
                foreach (StatusData sd in dataObjects)
                {
                    statuses.Add(APIConverters.StatusDataToStatusObject(sd));
                }
            }
            return statuses;
        }

        /// <summary>
        /// Get the status by the status type, orderd by filter priority
        /// </summary>
        /// <param name="rowCount"></param>
        /// <param name="statusTypeArray"></param>
        /// <returns></returns>
        [Obsolete]
        public List<StatusObject> GetStatusByStatusTypeOrderByFilterPriority(int rowCount, params StatusTypes[] statusTypeArray)
        {
            if (rowCount < 0)
            {
                throw new ArgumentOutOfRangeException("rowCount");
            }
            if (statusTypeArray == null || statusTypeArray.Count<StatusTypes>() <= 0)
            {
                throw new ArgumentNullException("statusTypeArray");
            }
            List<StatusObject> statuses = null;
            List<StatusData> dataObjects = SubscriptionsDataAccessor.GetStatusByStatusType(0, 0, rowCount, true, Array.ConvertAll<StatusTypes, int>(statusTypeArray, (StatusTypes value) => { return ((int)value); }));
            if (dataObjects != null && dataObjects.Count > 0)
            {
                statuses = Array.ConvertAll<StatusData, StatusObject>(dataObjects.ToArray(), (StatusData status) => { return APIConverters.StatusDataToStatusObject(status); }).ToList<StatusObject>();
            }
            return statuses;
        }

        /// <summary>
        /// This is an overloaded method, based on the offset.
        /// </summary>
        /// <param name="offset">The offset to the last query.</param>
        /// <param name="rowCount">The row count.</param>
        /// <param name="statusTypeArray">The status type array.</param>
        /// <returns></returns>
        public List<StatusObject> GetStatusByStatusTypeOrderByFilterPriority(long offset, int rowCount, params StatusTypes[] statusTypeArray)
        {
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (rowCount < 0)
            {
                throw new ArgumentOutOfRangeException("rowCount");
            }
            if (statusTypeArray == null || statusTypeArray.Count<StatusTypes>() <= 0)
            {
                throw new ArgumentNullException("statusTypeArray");
            }
            List<StatusObject> statuses = null;
            // The offset is the paging marker and the status id is fixed at 0. The true flag asks
            // for filter-priority order.
            List<StatusData> dataObjects = SubscriptionsDataAccessor.GetStatusByStatusType(0, offset, rowCount, true, Array.ConvertAll<StatusTypes, int>(statusTypeArray, (StatusTypes value) => { return ((int)value); }));
            if (dataObjects != null && dataObjects.Count > 0)
            {
                statuses = Array.ConvertAll<StatusData, StatusObject>(dataObjects.ToArray(), (StatusData status) => { return APIConverters.StatusDataToStatusObject(status); }).ToList<StatusObject>();
            }
            return statuses;
        }


        /// <summary>
        /// Get a subset of StatusData based on offsets or limits
        /// </summary>
        /// <param name="firstStatusId">The first Status ID from the last query</param>
        /// <param name="lastStatusId">The last Status ID from the last query</param>
        /// <param name="rowCount">The number of rows to retrieve</param>
        /// <param name="sortOption">The sorting order</param>
        /// <param name="pagingOption">Whether to get the next bunch of Statuses or the previous bunch</param>
        /// <returns></returns>
        public List<StatusObject> GetStatusesWithPaging(long firstStatusId, long lastStatusId, int rowCount, QuerySortingOptions sortOption = QuerySortingOptions.OldestFirst, QueryPagingOptions pagingOption = QueryPagingOptions.Next)
        {
            List<StatusObject> statuses=null;
            // Unlike the event paging, this flag is true for OldestFirst. The accessor's boolean
            // here means ascending order.
            List<StatusData> dataObjects = SubscriptionsDataAccessor.GetStatusesWithPaging(firstStatusId, lastStatusId, rowCount, sortOption == QuerySortingOptions.OldestFirst, pagingOption == QueryPagingOptions.Next);
            if (dataObjects != null && dataObjects.Count > 0)
            {
                statuses = new List<StatusObject>();
                foreach (StatusData sd in dataObjects)
                {
                    statuses.Add(APIConverters.StatusDataToStatusObject(sd));
                }
            }
            return statuses;
        }

        /// <summary>
        /// Get the SubscriptionStatusRollup object for a subscription
        /// </summary>
        /// <param name="subscriptionName">The subscription name</param>
        /// <returns></returns>
        public StatusRollupObject GetSubscriptionStatusRollup(string subscriptionName)
        {
            if (String.IsNullOrWhiteSpace(subscriptionName))
            {
                throw new ArgumentNullException("subscriptionName");
            }
            //Declare the out variables.
            int operationId = 0;
            int filterId = 0;
            int opModifierId = 0;
            List<int> statusList = null;
            StatusRollupObject rollupObject = null;
            // The accessor returns false when no rollup exists, and this method then returns null.
            if (SubscriptionsDataAccessor.GetSubscriptionStatusRollUp(subscriptionName, ref filterId, ref operationId, ref opModifierId, ref statusList))
            {
                // An operation outside the enum range makes the whole rollup invalid and throws.
                // An out-of-range modifier is skipped instead, which leaves Modifier at its
                // default.
                if (operationId < (int)EnumUtils.MinValue<OperationTypes>() || operationId > (int)EnumUtils.MaxValue<OperationTypes>())
                {
                    throw new ArgumentOutOfRangeException("operationId");
                }
                rollupObject = new StatusRollupObject();
                rollupObject.Operation = (OperationTypes)operationId;
                if (opModifierId >= (int)EnumUtils.MinValue<OperationModifiers>() && opModifierId <= (int)EnumUtils.MaxValue<OperationModifiers>())
                {
                    rollupObject.Modifier = (OperationModifiers)opModifierId;
                }
                // The status list stays null when the accessor reports no statuses. A single
                // out-of-range value throws and discards the whole rollup.
                if (statusList != null && statusList.Count>0)
                {
                    int maxValue = (int)EnumUtils.MaxValue<StatusTypes>();
                    int minValue = (int)EnumUtils.MinValue<StatusTypes>();

                    rollupObject.StatusList = new List<StatusTypes>();
                    foreach (int status in statusList)
                    {
                        if (status < minValue || status > maxValue)
                        {
                            throw new ArgumentOutOfRangeException("status");
                        }
                        rollupObject.StatusList.Add((StatusTypes)status);
                    }
                }
            }
            return rollupObject;
        }
    }
}
