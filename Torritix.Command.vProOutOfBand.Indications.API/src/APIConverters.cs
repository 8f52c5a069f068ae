/*
 * Converts data-access status and event records into the API's StatusObject and EventObject by
 * copying each field, casting stored numeric codes straight to the API enums.
 */
namespace Torritix.Command.vProOutOfBand.Indications.API
{
    internal static class APIConverters
    {
        public static StatusObject StatusDataToStatusObject(DataAccess.StatusData statusData)
        {
            return new StatusObject { StatusId = statusData.ID,
                SubscriptionName = statusData.SubscriptionName,
                ClientName = statusData.ClientName,
                FilterName = statusData.FilterName,
                FilterId = statusData.FilterId,
                Operation = (OperationTypes)statusData.Operation,
                OperationModifier = (OperationModifiers)statusData.OperationModifier,
                Status = (StatusTypes)statusData.Status,
                DaysRetried = statusData.DaysRetried,
                RetriesToday = statusData.RetriesToday,
                FilterPriority = statusData.FilterPriority,
                TimeStamp = statusData.TimeStamp
            };
        }

        public static EventObject EventDataToEventObjectg(DataAccess.EventData eventData)
        {
            // A null record throws NullReferenceException on the first field read, as nothing here
            // checks for null.
            return new EventObject { 
                EventId = eventData.EventId, 
                MessageId = eventData.MessageId, 
                Description = eventData.Description, 
                Sender = eventData.Sender, 
                AlertType = (EventAlertTypes)eventData.AlertType, 
                Severity = (EventSeverityTypes)eventData.Severity, 
                TimeStamp = eventData.TimeStamp 
            };
        }
    }
}
