/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Torritix.Command.vProOutOfBand.Core
{
    class BiosPasswords
    {
        public BiosPasswords()
        {
        }
    }
}
