/*
 * A service name, its firewall profile, and whether it is enabled.
 */
namespace ServiceContracts.Firewall
{
    public struct FirewallServiceData
    {
        public string ServiceName { get; set; }
        public Profile FirewallProfile { get; set; }
        public bool ServiceEnabled { get; set; }
    }
}
