/*
 * Static pass-throughs: one logs and asks the shared storage from StorageFacade to open a KVM
 * session for a client, and the other asks the Storage type directly whether the MeshCommander
 * application is installed.
 */
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.CommonFramework.Logging;
namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    public static class KVMFacade
    {
        public static bool EstablishKVMSession(Client client)
        {
            Log.Write(LogLevelEnum.Error, "RPOSIT-EKS1", "Init Establish KVM");
            return StorageFacade.GetStorage().EstablishKVMSession(client);
        }

        public static bool IsMeshCommanderAppInstalled()
        {
            return Storage.IsMeshCommanderApplicationInstalled();
        }
    }
}
