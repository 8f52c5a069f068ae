namespace Torritix.Command.vProOutOfBand.Core.OOB_Indications
{
    /// <summary>
    /// Messages in the CIM_AlertIndication class are categorized.  This enumeration defines the different 
    /// categories of event messages that this implementation supports.  
    /// </summary>
    public enum EventAlertTypes
    {
        /// <summary>
        /// Values are implicit after Other = 0, so inserting or reordering members shifts every
        /// later number stored or compared elsewhere.
        /// </summary>
        Other = 0,
        Communications,
        QualityOfService,
        ProcessingError,
        Device,
        Environmental,
        ModelChange,
        Security
    }

    /// <summary>
    /// Event severities
    /// </summary>
    public enum EventSeverityTypes
    {
        /// <summary>
        /// Unknown is 0, the default for an OOBiEvent whose Severity was never set; the order runs
        /// from least to most severe.
        /// </summary>
        Unknown = 0,
        Other,
        Information,
        Warning,
        Minor,
        Major,
        Critical,
        Fatal
    }

    /// <summary>
    /// The type of filter for the event query
    /// </summary>
    public enum EventsFilterType
    {
        /// <summary>
        /// None is 0, which is also the default argument of GetAllEvents.
        /// </summary>
        None = 0,
        Client,
        MessageId,
        ClientAndMessageId
    }
}
