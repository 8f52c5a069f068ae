/*
 * Numbers the kinds of task that can be scheduled. Most members carry display text in a
 * Description attribute, and a few extra names reuse existing values.
 */
using System.ComponentModel;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// hold the task type of a task (<see cref="Task"/>).
    /// </summary>
    public enum TaskType
    {
        [Description("Intel Manageability Configuration")]
        ConfigureIntelManageability = 1,

        [Description("Boot Configuration")]
        ConfigureBoot = 2,

        [Description("Advanced BIOS Configuration")]
        ConfigureBIOS = 3,
        
        [Description("Power Management")]
        ConfigureBIOSPassword = 4,

        [Description("IntelManageability Report")]
        ManagePower = 5,

        /// <summary>
        /// Value 6 has no member.
        /// </summary>
        [Description("Wipe Hard Drive")]
        WipeHDD = 7,

        /// <summary>
        /// Has no Description attribute, like RetrieveHDD, RetrieveHddStatus and Retrieve, so a
        /// description lookup finds none for them.
        /// </summary>
        QueryIntelManageability = 8,

        [Description("Provisioning Report")]
        QueryProvisioning = 9,

        [Description("Battery Health Report")]
        QueryBatteryHealth = 10,

        [Description("H/W Inventory Report")]
        QueryHardwareInventory = 11,

        RetrieveHDD = 12,

        // The names the callers use for the types above.
        RetrieveHddStatus = RetrieveHDD,
        [Description("Wipe Hard Drive")]
        Schedule = WipeHDD,
        Retrieve = RetrieveHDD,
    }
}
