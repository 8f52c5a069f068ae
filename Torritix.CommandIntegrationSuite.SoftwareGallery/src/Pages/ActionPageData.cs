/*
 * Holds the catalog action and proxy choices made on the action page.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using CommonFramework.Download;

    class ActionPageData
    {
        internal CatalogActions Action;
        internal bool IsCustomProxy;
        internal ProxySettings ProxySettings;
    }
}
