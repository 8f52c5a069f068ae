namespace Torritix.CommonFramework.Logging
{
    /// <summary>
    /// Values rise with detail, NONE 0 through DEBUG 4, so levels can be compared numerically.
    /// Each tier also carries the other spellings that callers use for it.
    /// </summary>
    public enum LogLevelEnum
    {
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
    };
}
