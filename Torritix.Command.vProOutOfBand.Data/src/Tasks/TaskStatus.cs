using System.ComponentModel;


namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// hold the status of a task (<see cref="Task"/>) at the client (<see cref="Client"/>) given the networkAddress.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// The values have gaps, with 4 to 9 unused. Completed, Canceled and Aborted all have
        /// values of 10 or more, so a check of 10 or more tests for a finished task.
        /// </summary>
        Unknown = 0,
        [Description("On Hold")]
        OnHold = 1,
        [Description("Pending")]
        Pending = 2,
        [Description("Running")]
        Running = 3,
        [Description("Completed")]
        Completed_NoErrors = 10,
        [Description("Completed w/Errors")]
        Completed_WithErrors = 11,
        [Description("Canceled")]
        Canceled = 12,
        [Description("Aborted")]
        Aborted = 13,
        [Description("Power State Failed")]
        PowerStateFailed = 14,
        // The names the callers use for the statuses above.
        [Description("Pending")]
        NotStarted = Pending,
        [Description("Running")]
        Executing = Running,
        [Description("Completed")]
        Completed = Completed_NoErrors,
        [Description("Completed w/Errors")]
        CompletedWithErrors = Completed_WithErrors,
        [Description("Aborted")]
        CompletedWithFatalErrors = Aborted
    }
}
