/*
 * Server name and the user name and password used to reach it.
 */
using System.Security;

namespace ServiceContracts.Sccm {
    public struct SccmServerData {
        public string ServerName { get; set; }
        public string ServerUserName { get; set; }
        public SecureString ServerPassword { get; set; }
    }
}
