/*
 * Match shares Success's value, so both names compare equal and convert to 0.
 */
namespace Torritix.CommonFramework.Download
{
    public enum Result
    {
        Success,
        Cancelled,
        FatalError,
        Error,
        Failure,
        Queued,
        Started,
        Match = Success
    }
}
