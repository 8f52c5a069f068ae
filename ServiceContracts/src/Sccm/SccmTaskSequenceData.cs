/*
 * Names a task sequence, its description and package, and the SCCM server and credentials it lives
 * on.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmTaskSequenceData {
        public string TaskSequenceName { get; set; }
        public string TaskSequenceDescription { get; set; }
        public string PackageName { get; set; }
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }
    }
}
