/*
 * Selects the primary (0) or secondary (1) video screen.
 */
namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// Video Screen
    public enum VideoScreen
    {
        Primary = 0,
        Secondary = 1
    }

}
