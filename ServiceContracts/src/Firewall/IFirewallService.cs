/*
 * Contract for adding, removing, enabling and searching firewall rules and enabling a service. The
 * search methods take a FirewallRuleData as the filter and return the matching rules as a list.
 */
using System.Collections.Generic;

namespace ServiceContracts.Firewall {
    public interface IFirewallService {
        FirewallReturnCodes AddFirewallRule(FirewallRuleData fwAddFirewallRuleData);

        FirewallReturnCodes RemoveFirewallRule(FirewallRuleData fwRemoveFirewallRuleData);

        List<FirewallRuleData> SearchFirewallRuleName(FirewallRuleData fwSearchFirewallRuleData);

        List<FirewallRuleData> SearchFirewallRulePort(FirewallRuleData fwSerachFirewallRuleData);
        
        FirewallReturnCodes EnableFirewallRule(FirewallRuleData fwEnableFirewallRuleData);

        FirewallReturnCodes EnableFirewallService(FirewallServiceData fwEnableFirewallService);
    }
}
