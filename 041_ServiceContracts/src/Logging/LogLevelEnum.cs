namespace ServiceContracts.Logging {
    /// <summary>
    /// LogLevelEnum is the main parameter used to specify the level of log messages that will actually be written to the log file.
    /// </summary>
    public enum LogLevelEnum {
        /// <summary>
        /// Ordered by verbosity. DEBUG is the most detailed.
        /// </summary>
        NONE,
        NORMAL,
        DEBUG
    }
}
