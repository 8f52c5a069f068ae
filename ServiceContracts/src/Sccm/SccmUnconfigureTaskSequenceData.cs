/*
 * Same task sequence and server fields as the configure data, with the RCS address and WMI
 * credentials but no profile or trusted host.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmUnconfigureTaskSequenceData {
        public string TaskSequenceName { get; set; }
        public string TaskSequenceDescription { get; set; }
        public string PackageName { get; set; }
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }

        public string RcsAddress { get; set; }
        public string WMIUser { get; set; }
        public SecureString WMIPassword { get; set; }
    }
}
