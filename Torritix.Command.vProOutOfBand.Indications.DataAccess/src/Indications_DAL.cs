using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace Torritix.Command.vProOutOfBand.Indications.DataAccess
{
	/// <summary>
	/// Specifies the database to use
	/// </summary>
	public enum DatabaseTypes
	{
		/// <summary>
		/// The database that contains all indications data
		/// </summary>
		Indications,
		/// <summary>
		/// The database that contains all configuration data
		/// </summary>
		Configuration
	};

	/// <summary>
    /// Specifies the Indications Database event alert types
    /// </summary>
    internal enum EventAlertTypes
    {
        /// <summary>
        /// An alert type that does not fit any of the other categories
        /// </summary>
        Other = 1,
        /// <summary>
        /// An event that is not an error, and is related to telecomminucations within the system
        /// </summary>
        Communications,
        /// <summary>
        /// An event related to the Quality of service, such as when the CPU capacity is either taken or available
        /// </summary>
        QualityOfService,
        /// <summary>
        /// An event pertaining to the broader categories of failure or unexpected results
        /// </summary>
        ProcessingError,
        /// <summary>
        /// An event related to external device(s), such as the addition of a USB device. This does not include errors
        /// </summary>
        Device,
        /// <summary>
        /// An event within the physical environment of the system
        /// </summary>
        Environmental,
        /// <summary>
        /// This is for an event that actively changes the AMT Model
        /// </summary>
        ModelChange,
        /// <summary>
        /// An event related to non-Processing related concerns, such as smart card or password malfunctions
        /// </summary>
        Security
    };

    /// <summary>
    /// Specifies the Indications Database event severity types. These types are directly equivalent to those of the Syslog Protocol Message Severity codes and CIM VirtualSystemManagementService PerceivedSeverityValues
    /// </summary>
    internal enum EventSeverityTypes
    {
        /// <summary>
        /// Indicates the severity is either unable to be determined, or is in a category which cannot be mapped to either Syslog or CIM's severity classification scheme
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Informs that the management system is in some way capable of determining an error is occuring, but the manageable element can not specify the type of warning.
        /// </summary>
        Other = 1,
        /// <summary>
        /// For informative or debugging messages
        /// This severity level indicates a type of event that represents a "normal" type of condition that does not constitute a fault on the managed system.
        /// </summary>
        Information,
        /// <summary>
        /// Indicates that a fault may be imminent or latent, and  the managed system is not currently experiencing the fault condition.
        /// </summary>
        Warning,
        /// <summary>
        /// The error has a measurable impact on managed system function, but the condition is not an immediate disaster.
        /// </summary>
        Minor,
        /// <summary>
        /// The error has a notable impact on the managed system and may impede management system operation.
        /// </summary>
        Major,
        /// <summary>
        /// The error has severe impact on the managed system and may possibly lead to a system shutdown including restart or recover action.
        /// </summary>
        Critical,
        /// <summary>
        /// Indcates a system shutdown has occured due to an unrecoverable error. May result in violent system shutdown including restart or recover action.
        /// </summary>
        Fatal
    };

    /// <summary>
    /// Specifies the Filter Types that can be used with the Indications Database
    /// </summary>
    internal enum FilterTypes
    {
        /// <summary>
        /// A filter that contains the recommended filters for a given policy
        /// </summary>
        Recommended = 1,
        /// <summary>
        /// A filter that contains all manufacturer defined optional filters
        /// </summary>
        Optional,
    };

	/// <summary>
	/// Specifies the operation modifiers that can be used on the indications database
	/// </summary>
	internal enum OperationModifiers
	{
		/// <summary>
		/// No modifiers
		/// </summary>
		None = 0,
		/// <summary>
		/// Remove all upon completion
		/// </summary>
		Stop = 1
	};

    /// <summary>
    /// Specifies the operation types that can be used on the Indications Database
    /// </summary>
    internal enum OperationTypes
    {
        /// <summary>
        /// Subscribe to the specified subscription
        /// </summary>
        Subscribe = 1,
        /// <summary>
        /// Unsubscribe from the specified subscription
        /// </summary>
        Unsubscribe
    };

    /// <summary>
    /// Specifies the client identifier types that can be used on the Indications Database
    /// </summary>
    internal enum SenderIdTypes
    {
        /// <summary>
        /// The sender was identifier via its Fully Qualified Domain Name
        /// </summary>
        FQDN = 1,
        /// <summary>
        /// The sender was identified via its Internet Protocol address
        /// </summary>
        IP,
        /// <summary>
        /// The sender was identifier via the Universal Unique ID recorded in the device firmware
        /// </summary>
        UUID
    };

    /// <summary>
    /// Specifies the status statuses that can be used on the Indications Database
    /// </summary>
    internal enum StatusTypes
    {
        /// <summary>
        /// The subscription is ready to be processed
        /// </summary>
        Ready = 0,
        /// <summary>
        /// The subscription is currently being processed
        /// </summary>
        Processing = 1,
        /// <summary>
        /// The subscription has recently failed and will be retried
        /// </summary>
        PendingRetry = 2,
        /// <summary>
        /// The subscription was successfully subscribed
        /// </summary>
        Success = 3,
        /// <summary>
        /// The subscription failed the maximum number of retries and will no longer be retried
        /// </summary>
        Failure = 4,
        /// <summary>
        /// The subscription has been stopped
        /// </summary>
        Stopped = 5,
        Pending = Ready,
        InProgress = Processing,
        Retry = PendingRetry,
        Failed = Failure
    };

    /// <summary>
    /// Indications Database New Event structure
    /// </summary>
    public struct EventData
    {
        /// <summary>
        /// Unique identifier for this event
        /// </summary>
        public long EventId;
        /// <summary>
        /// CIM Message Identifier that indicates the what happened to cause the event
        /// </summary>
        public string MessageId;
        /// <summary>
        /// A human readable interpretation or a short update on the incident information associated with this event
        /// </summary>
        public string Description;
        /// <summary>
        /// The identifier for the device that generated the event
        /// </summary>
        public string Sender;
        /// <summary>
        /// The event's alert type as defined by CIM
        /// </summary>
        public int AlertType;
        /// <summary>
        /// The event's severity as defined by CIM
        /// </summary>
        public int Severity;
        /// <summary>
        /// The timestamp of the event as reported by the managed system
        /// </summary>
        public DateTime TimeStamp;
    }    

    /// <summary>
    /// Indications Database New Filter structure
    /// </summary>
    public struct FilterData
    {
        /// <summary>
        /// The unique identifier (primary key) for the filter
        /// </summary>
        public int ID;
        /// <summary>
        /// The name of the filter
        /// </summary>
        public string Name;
        /// <summary>
        /// The filter type, which is a value taken from FilterTypes
        /// </summary>
        public int FilterType;
        /// <summary>
        /// The minimum version of the Intel AMT that supports this filter
        /// </summary>
        public Version AMTVersion;
        /// <summary>
        /// The minimum version of the Remote Configuration client that supports this filter
        /// </summary>
        public Version ApplicationVersion;
        /// <summary>
        /// Priority of the filter.
        /// </summary>
        public int Priority;
    }

    /// <summary>
    /// Indications Database New Policy structure
    /// </summary>
    public struct PolicyData
    {
        /// <summary>
        /// The unique identifier (primary key) for the policy
        /// </summary>
        public int ID;
        /// <summary>
        /// The name of the policy
        /// </summary>
        public string Name;
        /// <summary>
        /// The list of filters contained in this policy
        /// </summary>
        public List<string> Filters;
        /// <summary>
        /// The list of filter ids contained in this policy
        /// </summary>
        public List<int> FilterIds;
    }

    /// <summary>
    /// Indications Database New Status structure
    /// </summary>
    public struct StatusData
    {
        /// <summary>
        /// The unique identifier (primary key) for the status
        /// </summary>
        public long ID;
        /// <summary>
        /// The name of the subscription that belongs to this status
        /// </summary>
        public string SubscriptionName;
        /// <summary>
        /// The name of the filter that belongs to this status
        /// </summary>
        public string FilterName;
        /// <summary>
        /// The unique identifier (primary key) for the filter
        /// </summary>
        public int FilterId;
        /// <summary>
        /// The name of the client that belongs to this subscription
        /// </summary>
        public string ClientName;
        /// <summary>
        /// The operation to perform based upon the type of subscription
        /// </summary>
        public int Operation;
        /// <summary>
        /// The operation modifier to perform upon completion of this operation
        /// </summary>
        public int OperationModifier;
        /// <summary>
        /// The current status
        /// </summary>
        public int Status;
        /// <summary>
        /// The number of retries performed today
        /// </summary>
        public int RetriesToday;
        /// <summary>
        /// The total number of days on which retries were recorded
        /// </summary>
        public int DaysRetried;
        /// <summary>
        /// Priority of the Filter referenced in this subscription
        /// </summary>
        public int FilterPriority;
        /// <summary>
        /// The time at which this status was last updated
        /// </summary>
        public DateTime TimeStamp;
    }

    /// <summary>
    /// Indications Database New Subscription structure
    /// </summary>
    public struct SubscriptionData
    {
        /// <summary>
        /// The unique identifier (primary key) for the subscription
        /// </summary>
        public int ID;
        /// <summary>
        /// The name of the subscription
        /// </summary>
        public string Name;
        /// <summary>
        /// The policy to which this subscription maps
        /// </summary>
        public string Policy;
        /// <summary>
        /// The clients (targets) to which this subscription maps
        /// </summary>
        public List<string> Clients;
    }

}
