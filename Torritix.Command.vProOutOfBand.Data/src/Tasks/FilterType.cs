namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// defines the valid filtering criteria given a TaskFilter relative to the filter property
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Numbering starts at 1, so a default of zero matches no criterion. Status, Client and
        /// ScheduledTime follow as 2, 3 and 4.
        /// </summary>
        TaskType = 1,
        Status,
        Client,
        ScheduledTime,
        // The names the callers use: the status, and the time a task falls due by.
        DisplayStatus = Status,
        DueDateTime = ScheduledTime
    }

}
