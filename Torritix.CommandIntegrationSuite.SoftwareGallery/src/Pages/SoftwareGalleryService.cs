namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using ConfigMgr.SoftwareGalleryApi;

    /// <summary>
    /// Software gallery client service
    /// </summary>
    class SoftwareGalleryService
    {
        /// <summary>
        /// Created once when the type is first used and shared by every page, so any state it keeps
        /// is shared as well.
        /// </summary>
        private static readonly SoftwareGalleryApi instance = new SoftwareGalleryApi();
        /// <summary>
        /// Gets the common instance for the service
        /// </summary>
        internal static ISoftwareGalleryApi Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SoftwareGalleryService" /> class from being created.
        /// </summary>
        private SoftwareGalleryService()
        {
            
        }
    }
}
