namespace ServiceContracts.Logging {
    /// <summary>
    /// LogLevelEnum is the main parameter used to specify the level of log messages that will actually be written to the log file.
    /// </summary>
    public enum LogLevelEnum {
        /// <summary>
        /// Ordered by verbosity. DEBUG is the most detailed.
        /// </summary>
        NONE = 0,
        None = NONE,

        Error = 1,
        ERROR = Error,
        error = Error,
        Exception = Error,

        Warning = 2,
        WARNING = Warning,
        WARN = Warning,

        NORMAL = 3,
        Normal = NORMAL,
        LOGLEVEL_NORMAL = NORMAL,
        Info = NORMAL,
        INFO = NORMAL,
        info = NORMAL,
        Information = NORMAL,
        INFORMATION = NORMAL,
        MajorInfo = NORMAL,
        Event = NORMAL,
        Req = NORMAL,
        Common_Terse = NORMAL,

        DEBUG = 4,
        Debug = DEBUG,
        Verbose = DEBUG,
        Vrb = DEBUG,
        Detailed = DEBUG,
        Detail = DEBUG,
        Method = DEBUG,
        Trace = DEBUG,
        TRACE = DEBUG,
        trace = DEBUG,
        INTERNAL = DEBUG
    }
}
