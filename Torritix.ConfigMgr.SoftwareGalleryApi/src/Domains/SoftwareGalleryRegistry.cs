/*
 * Reads and writes the last distribution point path in the 32-bit registry view, under a value
 * name taken from SoftwareGalleryInternalSettings. It also reads the software catalog path from a
 * fixed local-machine key.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains
{
    using CommandIntegrationSuite.SccmUtils;

    internal class SoftwareGalleryRegistry
    {
        internal string GetLastDistributionPointPath()
        {
            string defaultDir = null;
            // Null is passed as the default for when the value is absent.
            return Registry.GetValue(RegSettingType.Node32Bit, SoftwareGalleryInternalSettings.Default.Registry_LastPackageSourceSysDvrLib, defaultDir);
        }

        internal void SetLastDistributionPointPath(string directory)
        {
            Registry.SetValue(RegSettingType.Node32Bit, SoftwareGalleryInternalSettings.Default.Registry_LastPackageSourceSysDvrLib, directory);
        }

        internal string GetCatalogPath()
        {
            string defaultString = string.Empty;
            // An empty string is the default here, unlike the null used for the distribution point
            // path.
            return Registry.GetLocalMachineRegValue("SOFTWARE\\Torritix\\CommandIntegrationSuite\\ConfigManagerExtensions", "SoftwareCatalogPath", defaultString);
        }
    }
}
