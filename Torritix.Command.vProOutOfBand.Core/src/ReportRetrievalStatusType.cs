namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Report status
    /// </summary>
    public enum ReportRetrievalStatusType
    {
        /// <summary>
        /// Success is 0, the default for an unset status.
        /// </summary>
        Success,
        NoClientDataFound,
        SucceededWithErrors,
        Error,
        // The names the GUI (015) uses for the members above.
        NoDataFound = NoClientDataFound,
        Warning = SucceededWithErrors,
        Failure = Error
    }
}
