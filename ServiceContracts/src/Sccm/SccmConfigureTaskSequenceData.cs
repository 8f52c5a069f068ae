/*
 * Task sequence data plus the RCS address, profile, WMI credentials and trusted host used to
 * configure it.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmConfigureTaskSequenceData {
        public string TaskSequenceName { get; set; }
        public string TaskSequenceDescription { get; set; }
        public string PackageName { get; set; }
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }

        /// <summary>
        /// These fields extend the six above, which repeat SccmTaskSequenceData because structs
        /// cannot inherit.
        /// </summary>
        public string RcsAddress { get; set; }
        public string Profile { get; set; }
        public string WMIUser { get; set; }
        public SecureString WMIPassword { get; set; }
        public string TrustedHost { get; set; }
    }
}
