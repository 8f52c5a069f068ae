/*
 * Plain data holders for an endpoint-group record and its set of permission flags; PostCallEPG
 * holds one Permissions instance, and neither type has behavior of its own.
 */
namespace EMA_APIS
{
    class PostCallEPG
    {
        public string ID;
        public string Name;
        public string Description;
        public string Password;
        public int UserConsentKVM_Timeout;
        /// <summary>
        /// Null until assigned; a new Permissions has every flag false.
        /// </summary>
        public Permissions Permission;        
    }
    class Permissions
    {
        public bool AllowWakeup;
        public bool AllowSleep;
        public bool AllowReset;
        public bool AllowTcpCommunication;
        public bool AllowAlert;
        public bool AllowConsole;
        public bool AllowKvm;
        public bool AllowFileAccess;
        public bool AllowWmi;
        public bool AllowLocation;
        public bool AllowP2P;
        public bool AllowUserConsentKVM;
    }
}
