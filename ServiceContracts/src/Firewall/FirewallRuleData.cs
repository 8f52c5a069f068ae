/*
 * Describes a firewall rule by name, profile, protocol, list of ports, enabled state and
 * direction, the last using the NetFwTypeLib direction enum.
 */
using System.Collections.Generic;
using NetFwTypeLib;

namespace ServiceContracts.Firewall {
    public struct FirewallRuleData {
        public string FirewallRuleName { get; set; }
        public Profile FirewallProfile { get; set; }
        public Protocol FirewallProtocol { get; set; }
        public List<int> PortNumber { get; set; }
        public bool IsFirewallRuleEnabled { get; set; }
        public NET_FW_RULE_DIRECTION_ FirewallRuleDirection { get; set; }
    }
}
