/*
 * Holds one machine's manageability settings and renders them as a single bracketed log string:
 * management type, user-consent mode and timeout, KVM, SOL and IDER switches, and power package.
 */
using System;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability
{
    public class IntelManageabilityInfo
    {
        #region Public Properties

        public DateTime LastUpdated { get; set; }
        public ManagementType ManagementType { get; set; }
        public UserConsent UserConsent { get; set; }
        public int UserConsentTimeout { get; set; }
        public bool KVMEnabled { get; set; }
        public bool SolEnabled { get; set; }
        public bool IderEnabled { get; set; }
        public string PowerPackage { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Enums print by member name, booleans as True or False, and LastUpdated in the current
        /// culture's date format. The string opens with CLASS_BEGIN and closes with CLASS_END
        /// itself, since there is no base class to extend.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "managementType: " + ManagementType.ToString() + Log.STR_DELIM +
                "userConsent: " + UserConsent.ToString() + Log.STR_DELIM +
                "userConsentTimeout: " + UserConsentTimeout.ToString() + Log.STR_DELIM +
                "kvmEnabled: " + KVMEnabled + Log.STR_DELIM +
                "solEnabled: " + SolEnabled + Log.STR_DELIM +
                "iderEnabled: " + IderEnabled + Log.STR_DELIM +
                "powerPackage: " + PowerPackage + Log.CLASS_END;
        }
        #endregion

    }
}
