namespace Torritix.CommonFramework.Logging
{
    /// <summary>
    /// Values rise with detail, NONE 0 through DEBUG 2, so levels can be compared numerically.
    /// </summary>
    public enum LogLevelEnum
    {
        NONE = 0,
        NORMAL = 1,
        DEBUG = 2
    };
}
