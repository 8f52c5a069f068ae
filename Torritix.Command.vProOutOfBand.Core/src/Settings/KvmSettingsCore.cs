/*
 * Plain data holder for the two KVM timeouts and the VNC license key.
 */
namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    public class KvmSettingsCore
    {
        public int UserConsentTimeOut { get; set; }
        public int SessionTimeOut { get; set; }
        public string VncLicenseKey { get; set; }
    }
}
