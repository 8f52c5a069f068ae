/*
 * Lists the catalog actions; Create shares Publish's value, so the two compare equal.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    internal enum CatalogActions
    {
        Publish,
        Sync,
        Create = Publish
    }
}
