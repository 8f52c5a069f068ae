/*
 * Download status codes with explicit numbers, so casts to and from int stay fixed.
 */
using Torritix.CommonFramework.Xml;

namespace Torritix.CommonFramework.Download
{
    public enum DownloadStatusValue
    {
        SUCCESS = 0,
        ERROR = 1,
        WARNING = 2,
        EXECUTION_EXCEPTION = 3,
        COMMAND_UNAVAILABLE = 4,
        CANCELLED = 5,
    }
}
