/*
 * Server name and credentials for the SCCM server, plus the name of the collection to act on.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmCollectionData {
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }
        public string CollectionName { get; set; }
    }
}
