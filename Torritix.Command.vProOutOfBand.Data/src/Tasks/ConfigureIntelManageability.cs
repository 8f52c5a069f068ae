using System;
using System.Collections.Generic;
using System.Linq;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Represents a task to change Intel Manageability settings on the remote system.
    /// </summary>
    public class ConfigureIntelManageability : Task
    {
        private int _desktopPowerPackage;
        private int _mobilePowerPackage;

        /// <summary>predefined AMT vPro POWER PACKAGE enumeration -- desktop
        /// </summary>
        public static List<String> DesktopPowerPackages = new List<String>
                { "No Change",
                "ON in S0",
                "ON in S0, S3",
                "ON in S0, S3, S4-S5",
                "ON in S0; ME Wake in S3",
                "ON in S0; ME Wake in S3, S4-S5",
                "ON in S0, S3, S4-S5; OFF after Power Loss",
                "ON in S0; ME Wake in S3, S4-S5; OFF after Power Loss"
                };

        /// <summary>predefined AMT vPro POWER PACKAGE enumeration -- laptop
        /// </summary>
        public static List<String> MobilePowerPackages = new List<String>
                { "No Change",
                "ON in S0",
                "ON in S0, S3/AC",
                "ON in S0, S3/AC, S4-S5/AC",
                "ON in S0; ME Wake in S3/AC",
                "ON in S0; ME Wake in S3/AC, S4-S5/AC",
                };

        /// <summary>get/set the desired desktop power package index
        /// </summary>
        public int DesktopPowerPackage
        {
            get { return _desktopPowerPackage; }
            // Values outside the list are ignored silently, so the index always stays valid for
            // the lookup in ToString. For example, 8 is dropped because the desktop list has 8
            // entries (indexes 0 to 7).
            set { if (value >= 0 && value < DesktopPowerPackages.Count()) _desktopPowerPackage = value; }
        }

        /// <summary>get/set the desired mobile power package index
        /// </summary>
        public int MobilePowerPackage
        {
            get { return _mobilePowerPackage; }
            // The mobile list has 6 entries, so only 0 to 5 are kept. Any other value leaves the
            // previous index in place.
            set { if (value >= 0 && value < MobilePowerPackages.Count()) _mobilePowerPackage = value; }
        }

        /// <summary>
        /// class constructor with defaults
        /// </summary>
        public ConfigureIntelManageability()
        {
            TaskType = TaskType.ConfigureIntelManageability;
            // Index 0 is "No Change" in both lists, so a new task leaves the power settings as
            // they are.
            DesktopPowerPackage = 0;
            MobilePowerPackage = 0;
        }

        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Writes the package text rather than the index; this relies on the setters having
            // kept both indexes in range.
            return base.ToString() +
                mylog.Log.STR_DELIM +
                "desktopPowerPackage: " + DesktopPowerPackages[DesktopPowerPackage] + mylog.Log.STR_DELIM +
                "mobilePowerPackage: " + MobilePowerPackages[MobilePowerPackage] + mylog.Log.CLASS_END;
        }
    }
}
