/*
 * Names the navigation directions Next and Previous, plus separate None and Undefined values.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    internal enum NavigationDirection
    {
        None,
        Next,
        Previous,
        Undefined
    }
}
