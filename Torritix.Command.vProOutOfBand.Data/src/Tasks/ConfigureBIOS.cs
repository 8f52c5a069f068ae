using System;
using System.Collections.Generic;
using System.Text;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Task to allow BIOS attribute settings to be configured
    /// </summary>
    public class ConfigureBIOS : Task
    {
        /// <summary>
        /// class constructor
        /// </summary>
        public ConfigureBIOS()
        {
            // New BIOS tasks default to tolerating failures and unavailable attributes, and to
            // rebooting afterwards.
            TaskType = TaskType.ConfigureBIOS;

            // Starts empty rather than null, so ToString and callers can enumerate it without a
            // null check. Keys are attribute names and are unique per task.
            SelectedBIOSAttributes = new Dictionary<string, string>();
            ContinueOnError = true;
            ContinueOnUnavailableBiosAttribute = true;
            Reboot = true;
        }

        /// <summary>
        /// bios name/value pair dictionary
        /// </summary>
        public Dictionary<string, string> SelectedBIOSAttributes { get; set; }
        
        private bool _continueOnError;

        /// <summary>
        /// whether or not to continue on error
        /// </summary>
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set { _continueOnError = value; }
        }

        private bool _continueOnUnavailableBiosAttribute;

        /// <summary>
        /// whether or not to continue on unavailable BIOS attribute
        /// </summary>
        public bool ContinueOnUnavailableBiosAttribute 
        {
            get { return _continueOnUnavailableBiosAttribute; }
            set { _continueOnUnavailableBiosAttribute = value; }
        }
        
        private bool _reboot;
        
        /// <summary>whether or not to reboot after apply attributes 
        /// </summary>
        public bool Reboot
        {
            get { return _reboot; }
            set { _reboot = value; }
        }

        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString() + mylog.Log.STR_DELIM);
            // Each attribute is written as "name = value" followed by the delimiter, in dictionary
            // enumeration order.
            foreach (KeyValuePair<string, string> pair in SelectedBIOSAttributes)
            {
                sb.Append(pair.Key);
                sb.Append(" = ");
                sb.Append(pair.Value);
                sb.Append(mylog.Log.STR_DELIM);
            }
            sb.Append("ContinueOnError: " + ContinueOnError.ToString() + mylog.Log.STR_DELIM);
            sb.Append("Reboot: " + Reboot.ToString() + mylog.Log.CLASS_END);
            return sb.ToString();
        }
    }
}
