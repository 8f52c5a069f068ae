/*
 * Hands out storage access by building a new Data.Storage.Storage on every call; the parameterless
 * overload always turns logging on.
 */
using Torritix.Command.vProOutOfBand.Data.Storage;

namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    public class StorageFacade
    {
        public static IStorage GetStorage()
        {
            return GetStorage(log: true);
        }

        public static IStorage GetStorage(bool log)
        {
            return new Data.Storage.Storage(log, true);
        }
    }
}
