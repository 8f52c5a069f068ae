// Stands in for the Intel AMT SDK WS-Management client's connection details (IWSManClient.Connection).
namespace Intel.Manageability.WSManagement
{
    public class ConnectionInfo
    {
        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Secure { get; set; }

        public override string ToString() => (Secure ? "https://" : "http://") + Host + (Secure ? ":16993" : ":16992") + "/wsman";
    }
}
