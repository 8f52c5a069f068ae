namespace Torritix.Command.vProOutOfBand.Data.Settings.KVM
{
    /// <summary>
    /// The KVM (remote desktop) settings kept in storage.
    /// </summary>
    public class KVMSettings
    {
        /// <summary>
        /// Session timeout, in minutes.
        /// </summary>
        public int SessionTimeout { get; set; }

        /// <summary>
        /// User consent timeout, in seconds.
        /// </summary>
        public int UserConsentTimeout { get; set; }

        /// <summary>
        /// Licence key of the VNC viewer used for KVM sessions.
        /// </summary>
        public string VncLicenseKey { get; set; }
    }
}
