// Stands in for the Intel AMT SDK high-level API's connection details (Intel.Manageability.ConnectionInfoEX).
namespace Intel.Manageability
{
    public class ConnectionInfoEX
    {
        public enum AuthMethod { Digest, Kerberos }

        /// <summary>A SOCKS proxy (an MPS) through which the device is reached.</summary>
        public class SocksProxy
        {
            public string Host { get; set; }
            public int Port { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
        }

        public string Host { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool Secure { get; set; }
        public string Certificate { get; set; }
        public AuthMethod Auth { get; set; }
        public SocksProxy Proxy { get; set; }
    }
}
