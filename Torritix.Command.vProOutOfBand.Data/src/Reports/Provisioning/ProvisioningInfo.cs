/*
 * Holds one machine's provisioning details and renders them as a bracketed log string: mode,
 * address and FQDN, provisioning time, DNS and host-initiated flags, certificate hash and
 * algorithm, CA serial number and validity result.
 */
using System;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Data.Reports.Provisioning
{
    public class ProvisioningInfo
    {
        #region Public Properties

        public DateTime LastUpdated { get; set; }
        public ProvisioningMode Mode { get; set; }
        public string IpAddress { get; set; }
        public string Fqdn { get; set; }
        public DateTime ProvDT { get; set; }
        public bool Dns { get; set; }
        public bool HostInitiated { get; set; }
        public string HashData { get; set; }
        public HashAlgorithmType hashAlgorithm { get; set; }
        public bool IsDefault { get; set; }
        public string CaSerialNumber { get; set; }
        public bool TimeValidityPass { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Mode is held but left out of the string. The other fields print in declaration order,
        /// with dates in the current culture's format and the hash algorithm by enum member name.
        /// The string is self-contained, opening with CLASS_BEGIN and closing with CLASS_END.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "ipAddress: " + IpAddress + Log.STR_DELIM +
                "fqdn: " + Fqdn + Log.STR_DELIM +
                "provDT: " + ProvDT.ToString() + Log.STR_DELIM +
                "dns: " + Dns + Log.STR_DELIM +
                "hostInitiated: " + HostInitiated + Log.STR_DELIM +
                "hashData: " + HashData + Log.STR_DELIM +
                "hashAlgorithm: " + hashAlgorithm.ToString() + Log.STR_DELIM +
                "isDefault: " + IsDefault + Log.STR_DELIM +
                "caSerialNumber: " + CaSerialNumber + Log.STR_DELIM +
                "timeValidityPass: " + TimeValidityPass + Log.CLASS_END;
        }
        #endregion

    }
}
