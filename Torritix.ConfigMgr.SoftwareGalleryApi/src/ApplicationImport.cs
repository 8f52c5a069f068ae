/*
 * Wraps one ApplicationImportData snapshot as the read-only payload passed to import progress
 * callbacks.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class ApplicationImport
    {
        public ApplicationImportData Data { get; }

        public ApplicationImport(ApplicationImportData data)
        {
            Data = data;
        }
    }
}
