using System;

namespace Torritix.Command.vProOutOfBand.Indications.API
{
    [Obsolete]
    public enum AuthenticationTypes
    {
        Kerberos = 1,
        Digest = 2
    };

    public enum EventAlertTypes
    {
        /// <summary>
        /// The event is of an alert type not listed here.
        /// </summary>
        Other = 1,
        /// <summary>
        /// The event is an alert relating to the communication of information.
        /// </summary>
        Communications = 2,
        /// <summary>
        /// The event is an alert relating to the degradation in the quality of a service.
        /// </summary>
        QualityOfService = 3,
        /// <summary>
        /// The event is an alert relating to a processing error.
        /// </summary>
        ProcessingError = 4,
        /// <summary>
        /// The event is an alert relating to an equipment error.
        /// </summary>
        Device = 5,
        /// <summary>
        /// The event is an alert relating to a condition in the relevant environment.
        /// </summary>
        Environmental = 6,
        /// <summary>
        /// The event is an alert relating to a change in the information model.
        /// </summary>
        ModelChange = 7,
        /// <summary>
        /// The event is an alert relating to a violation of a security policy.
        /// </summary>
        Security = 8
    };

    public enum EventSeverityTypes
    {
        /// <summary>
        /// The severity of the event is unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The event does not specify a severity level.
        /// </summary>
        Other = 1,
        /// <summary>
        /// A typical, informational message.
        /// </summary>
        Information = 2,
        /// <summary>
        /// A warning condition.
        /// </summary>
        Warning = 3,
        /// <summary>
        /// A degraded or undesirable condition was detected.
        /// </summary>
        Minor = 4,
        /// <summary>
        /// A major event.
        /// </summary>
        Major = 5,
        /// <summary>
        /// A critical event.
        /// </summary>
        Critical = 6,
        /// <summary>
        /// A severe event.
        /// </summary>
        Fatal = 7
    };
    public enum FilterTypes
    {
        Recommended = 1,
        Optional = 2
    };
    /// <summary>
    /// These values have no explicit numbers and start at 0, so OperationReady is sent as 0 and
    /// UnsubscribeAll as 3. Inserting or reordering members changes what goes over the pipe.
    /// </summary>
    public enum IPCMessages
    {
        OperationReady,
        SettingsChanged,
        BlockListChanged,
        UnsubscribeAll,
        BlocklistChanged = BlockListChanged
    }
    /// <summary>
    /// Cast from stored integers, so existing numbers must stay as they are.
    /// </summary>
    public enum OperationModifiers
    {
        None = 0,
        Stop = 1,
        Retrying = 2,
        Stopped = Stop,
        // The names the GUI (015) uses: a stop asked for by the user.
        StopSubscribe = Stop,
        UserCanceled = Stop
    };
    /// <summary>
    /// Starts at 1; a stored 0 does not match any named member.
    /// </summary>
    public enum OperationTypes
    {
        Subscribe = 1,
        Unsubscribe = 2,
        // The names the GUI (015) uses. In a subscription's roll-up a completed subscribe leaves it
        // active, and an unsubscribe is active until every client's status is complete.
        CreateSubscription = Subscribe,
        DeleteSubscription = Unsubscribe,
        Completed = Subscribe,
        Active = Unsubscribe
    };
    /// <summary>
    /// No explicit values are given, so reordering members changes their numbers.
    /// </summary>
    public enum QueryPagingOptions
    {
        Next,
        Previous
    };
    public enum QuerySortingOptions
    {
        OldestFirst,
        NewestFirst,
        // The names the GUI (015) uses.
        Ascending = OldestFirst,
        Descending = NewestFirst
    };
    public enum SenderIdTypes
    {
        FQDN = 1,
        IP = 2,
        UUID = 3,
        Current_Address = IP,
        None = 0
    };
    /// <summary>
    /// Numbers are cast directly from stored status records, so changing them changes how existing
    /// rows are read. Ready is 0, which is also the default for an uninitialized value.
    /// </summary>
    public enum StatusTypes
    {
        Ready = 0,
        Processing = 1,
        PendingRetry = 2,
        Success = 3,
        Failure = 4,
        Stopped = 5,
        Queued = Ready,
        InProgress = Processing,
        RetryPending = PendingRetry,
        Escalation = Failure,
        // The names the GUI (015) uses: a client being subscribed, waiting for its next try,
        // failed, or done.
        Subscribed = Processing,
        ScheduledUnsubscribed = PendingRetry,
        IoFailure = Failure,
        Complete = Success
    };
}
