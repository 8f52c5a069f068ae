/*
 * Outcome of the last fetch; Error and Current alias Failure and Success.
 */
namespace Torritix.Command.Warranty.Data
{
    public enum LastRetrieval
    {
        None,
        Failure,
        Success,
        Error = Failure,
        Current = Success
    }
}
