/*
 * Returns the SCCM systems straight from the shared storage that StorageFacade supplies, with no
 * filtering or caching.
 */
using System.Collections.Generic;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Data.Storage;

namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    public static class SccmSystemFacade
    {
        public static IEnumerable<SccmSystem> GetSccmSystems()
        {
            return StorageFacade.GetStorage().GetSccmSystems();
        }

    }
}
