using System.ComponentModel;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Next boot device for boot configuration
    /// </summary>
    public enum BootDevice
    {
        /// <summary>
        /// The Description text is the display name shown to users; the numeric values are the
        /// stored codes and must stay fixed.
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,
        [Description("Internal HDD (IRRT)")]
        InternalHDD = 1,
        [Description("CD/DVD/CD-RW Drive")]
        CdDvdDrive = 2,
        [Description("Onboard NIC")]
        OnboardNIC = 3,
        [Description("USB Storage Device")]
        USBDevice = 4,
        [Description("Diskette Drive")]
        DisketteDrive = 5,

    }

}
