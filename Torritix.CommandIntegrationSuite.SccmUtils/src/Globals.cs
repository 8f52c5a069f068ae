namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Values shared by the suite's package helpers.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Folder of the suite's client packages under the site share.
        /// </summary>
        public const string OSDPackageFolderPath = @"OSD\lib\Packages\Deployment\Torritix\Client";
    }
}
