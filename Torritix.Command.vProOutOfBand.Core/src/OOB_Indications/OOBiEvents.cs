using System;
using System.Collections.Generic;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework;

#pragma warning disable CS0169

namespace Torritix.Command.vProOutOfBand.Core.OOB_Indications
{
    /// <summary>
    /// Class to handle all OOB indications
    /// </summary>
    public class OOBiEvents
    {
        /// <summary>
        /// Gets OOBi events based on the filter type provided
        /// </summary>
        /// <param name="filterType"> 
        /// Type of filter to be applied for the query (ex : Filter by ClientName, MessageIds)
        /// </param>
        /// <returns>
        /// Generic list of OOBi events
        /// </returns>
        public List<OOBiEvent> GetAllEvents(EventsFilterType filterType = EventsFilterType.None)
        {
            // Every filter value maps to its own query; values outside the enum fall back to the
            // unfiltered list.
            switch (filterType)
            {
                case EventsFilterType.None:

                    // Each query helper currently returns a new empty list, so callers always get
                    // a non-null, empty result whatever the filter.
                    return getAllEvents();
                case EventsFilterType.Client:

                    return getAllEventsFilterByClientName();
                case EventsFilterType.MessageId:

                    return getAllEventsFilterByMessageId();
                case EventsFilterType.ClientAndMessageId:

                    return getAllEventsFilterByClientAndMessageId();
                // Reached for integers cast to EventsFilterType that match none of the named
                // members.
                default:

                    return getAllEvents();
            }
        }
        /// <summary>
        /// Gets all OOBi events without any filters applied
        /// </summary>
        /// <returns>
        /// List of all the OOBi events
        /// </returns>
        private List<OOBiEvent> getAllEvents()
        {
            List<OOBiEvent> eventList = new List<OOBiEvent>();

            return eventList;
        }

        /// <summary>
        /// Gets all the OOBi events with filter by messageIds (Black listed events)
        /// </summary>
        /// <returns>
        /// List of OOBi events
        /// </returns>
        private List<OOBiEvent> getAllEventsFilterByMessageId()
        {
            List<OOBiEvent> eventList = new List<OOBiEvent>();

            return eventList;
        }

        /// <summary>
        /// Gets all OOBi events based on the ClientName filter
        /// </summary>
        /// <returns>
        /// List of OOBi events
        /// </returns>
        private List<OOBiEvent> getAllEventsFilterByClientName()
        {
            List<OOBiEvent> eventList = new List<OOBiEvent>();

            return eventList;
        }
        /// <summary>
        /// Gets OOBi events based on the both filters ClientName and MessageId.
        /// </summary>
        /// <returns>
        /// List of OOBi events
        /// </returns>
        private List<OOBiEvent> getAllEventsFilterByClientAndMessageId()
        {
            List<OOBiEvent> eventList = new List<OOBiEvent>();

            return eventList;
        }
    }

    /// <summary>
    /// Class to represent an OOBi event.
    /// </summary>
    public class OOBiEvent
    {
        /// <summary>
        /// TimeStamp of the OOBi event.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// AlertType of the OOBi event.
        /// </summary>
        public EventAlertTypes AlertType { get; set; }
        /// <summary>
        /// Severity of the OOBi event.
        /// </summary>
        public EventSeverityTypes Severity { get; set; }
        /// <summary>
        /// MessageID of the OOBi event.
        /// </summary>
        public string MessageID { get; set; }
        /// <summary>
        /// Description of the OOBi event.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// The name of the client for which the OOBi event received.
        /// </summary>
        public string ClientName { get; set; }
        /// <summary>
        /// Boolean property to tell whether the event is blackListed (not to be recorded) or not
        /// </summary>
        public bool IsBlockListed { get; set; }
    }
}
