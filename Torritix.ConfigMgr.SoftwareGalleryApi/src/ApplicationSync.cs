/*
 * Wraps one ApplicationSyncData snapshot as the payload passed to sync progress callbacks.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class ApplicationSync
    {
        public ApplicationSyncData Data { get; }

        public ApplicationSync(ApplicationSyncData data)
        {
            Data = data;
        }
    }
}
