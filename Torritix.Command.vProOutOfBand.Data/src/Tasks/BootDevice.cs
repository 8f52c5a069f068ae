/*
 * Names the device to boot from next, with a readable label on each member. The later members are
 * alternative names that reuse the same device values, with zero meaning none.
 */
using System.ComponentModel;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Next boot device for boot configuration
    /// </summary>
    public enum BootDevice
    {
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

        // The names the callers use for the devices above.
        [Description("Undefined")]
        None = Undefined,
        /// <summary>
        /// Each alias repeats its target's Description because Enum.ToString on a shared value may
        /// return any of its names. Whichever name comes back, a label lookup by that name gives
        /// the same text.
        /// </summary>
        [Description("Internal HDD (IRRT)")]
        InternalHdd = InternalHDD,
        [Description("Internal HDD (IRRT)")]
        HardDrive = InternalHDD,
        [Description("CD/DVD/CD-RW Drive")]
        CdDvd = CdDvdDrive,
        [Description("Onboard NIC")]
        OnboardNic = OnboardNIC,
        [Description("Onboard NIC")]
        Nic = OnboardNIC,
        [Description("USB Storage Device")]
        UsbStorageDevice = USBDevice,
        [Description("USB Storage Device")]
        Usb = USBDevice,
        [Description("Diskette Drive")]
        FloppyDiskDrive = DisketteDrive,
        [Description("Diskette Drive")]
        Diskette = DisketteDrive,
    }

}
