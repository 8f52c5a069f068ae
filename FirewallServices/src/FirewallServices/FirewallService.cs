/*
 * Adds, removes, enables and searches Windows Firewall rules, and switches rule groups on or off,
 * through COM objects created from program and class identifiers. Each operation creates its own
 * policy object through GetFirewallPolicy or Activator, and the class holds only constants, so no
 * COM state carries over between calls and the operations can be called in any order. Rules are
 * found by walking the policy's Rules collection and comparing names, port strings or profile
 * values. Matches are converted back into FirewallRuleData, with ParseLocalPorts turning the
 * stored port text into numbers. Each operation catches its exceptions and reports ERROR or an
 * empty list instead of throwing.
 */
using NetFwTypeLib;
using ServiceContracts.Firewall;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace FirewallServices
{
    public class FirewallService : IFirewallService
    {
        /// <summary>
        /// Class identifier that GetFirewallManager uses to create the manager object read by
        /// FirewallEnabled.
        /// </summary>
        private const string CLSID_FIREWALL_MANAGER = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        /// <summary>
        /// ProgID of the policy object that owns the rule collection and the rule groups; every
        /// lookup and change goes through an instance of it.
        /// </summary>
        private const string FIREWALL_POLICY = "HNetCfg.FwPolicy2";
        /// <summary>
        /// ProgID of a blank rule object that AddFirewallRule fills in before handing it to the
        /// policy.
        /// </summary>
        private const string FIREWALL_RULE = "HNetCfg.FWRule";
        /// <summary>
        /// Display name reported by ServiceController that EnableFirewallService replaces with
        /// RULE_GROUP_NAME before calling EnableRuleGroup.
        /// </summary>
        private const string SERVICE_CONTROLLER_GROUP_NAME = "Windows Management Instrumentation";
        private const string RULE_GROUP_NAME = "Windows Management Instrumentation (WMI)";
        public FirewallService() { }

        //************************** START Required ************************************ //
        public FirewallReturnCodes AddFirewallRule(FirewallRuleData firewallRuleData)
        {
            // Builds one inbound or outbound TCP or UDP rule from firewallRuleData and adds it to
            // the policy. Every rejected field returns ERROR before Rules.Add is reached, so a
            // failed call leaves the policy unchanged.
            FirewallReturnCodes rtnVal = FirewallReturnCodes.SUCCESS;
            INetFwPolicy2 firewallPolicy = null;
            INetFwRule fireWallRules = null;

            // Called outside the try because FirewallEnabled catches its own exceptions and
            // answers false on any failure, which makes this method return ERROR whenever the
            // firewall state cannot be read.
            bool firewallEnabled = FirewallEnabled();
            try
            {
                if (!firewallEnabled)
                {
                    return FirewallReturnCodes.ERROR;
                }

                firewallPolicy = GetFirewallPolicy();

                if (firewallPolicy == null)
                {
                    return FirewallReturnCodes.ERROR;
                }

                //This initialize the object dynamically from the firewall class. which will then be used to set all the properties specific to a firewall rule
                fireWallRules = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID(FIREWALL_RULE));

                // A null or empty name is not written, so the rule keeps whatever name the new
                // rule object starts with.
                if (!String.IsNullOrEmpty(firewallRuleData.FirewallRuleName))
                {
                    //Setting the name of the Firewall Rule to be added + information about the rule
                    fireWallRules.Name = firewallRuleData.FirewallRuleName;
                }

                fireWallRules.Enabled = firewallRuleData.IsFirewallRuleEnabled;

                //Setting the protocol of the Firewall Rule to be added
                //TCP(6) - UDP(17) on the firewallRuleData
                if (firewallRuleData.FirewallProtocol != Protocol.TCP && firewallRuleData.FirewallProtocol != Protocol.UDP)
                {
                    // Any Protocol value other than TCP or UDP is rejected here.
                    return FirewallReturnCodes.ERROR;
                }

                fireWallRules.Protocol = (int)firewallRuleData.FirewallProtocol;

                // Only 1 (IN) and 2 (OUT) pass; NET_FW_RULE_DIR_MAX (3) and any unlisted value
                // return ERROR.
                if (firewallRuleData.FirewallRuleDirection != NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN && firewallRuleData.FirewallRuleDirection != NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT)
                {
                    return FirewallReturnCodes.ERROR;
                }

                //Setting the direction (In or Out) of the network flow going through the port
                fireWallRules.Direction = firewallRuleData.FirewallRuleDirection;

                //Setting the profile (Private, Domain, Public) to which to apply this Firewall Rule to
                fireWallRules.Profiles = (int)firewallRuleData.FirewallProfile;


                // Out-of-range ports are dropped without failing the call: [80, 443, 70000]
                // becomes "80,443". The query is lazy and runs when ToArray is called below.
                IEnumerable<string> validatedPortNumbers = firewallRuleData.PortNumber.Where(port => ValidatePortNumber(port)).Select(port => port.ToString());
                if (validatedPortNumbers == null)
                {
                    return FirewallReturnCodes.ERROR;
                }

                // Joined with commas and no spaces, the same form RemoveFirewallRule builds when
                // it compares LocalPorts.
                String portString = String.Join(",", validatedPortNumbers.ToArray());

                //Setting the port to be added to the Firewall Rule
                fireWallRules.LocalPorts = portString;

                //Adding the Firewall Rule to the Firewall Policy
                firewallPolicy.Rules.Add(fireWallRules);
            }
            catch (Exception ex)
            {
                return FirewallReturnCodes.ERROR;
            }
            return rtnVal;
        }

        /// <summary>
        /// Deletes the first rule whose name, port string and profile all equal the request. The
        /// result is SUCCESS only when such a rule was found and removed, and ERROR when none
        /// matched, the policy was null or an exception occurred.
        /// </summary>
        public FirewallReturnCodes RemoveFirewallRule(FirewallRuleData firewallRuleData)
        {
            FirewallReturnCodes rtnVal = FirewallReturnCodes.SUCCESS;
            bool found = false;
            INetFwRule fireWallRules = null;

            try
            {
                INetFwPolicy2 firewallPolicy = this.GetFirewallPolicy();

                if (firewallPolicy != null)
                {
                    var ruleEnumerator = firewallPolicy.Rules.GetEnumerator();
        
                    while (ruleEnumerator.MoveNext())
                    {
                        fireWallRules = (INetFwRule)ruleEnumerator.Current;

                        // A profile other than Private, Domain, Public or All leaves 0, which
                        // matches only rules whose Profiles value is 0.
                        int firewallProfile = 0;
                        if (firewallRuleData.FirewallProfile == Profile.Private || firewallRuleData.FirewallProfile == Profile.Domain
                            || firewallRuleData.FirewallProfile == Profile.Public || firewallRuleData.FirewallProfile == Profile.All)
                        {
                            firewallProfile = (int)firewallRuleData.FirewallProfile;
                        }

                        // Ports are compared as one exact string: a request for [80, 443] builds
                        // "80,443" and does not match a rule stored as "443,80" or "80, 443".
                        string portNumberString = string.Join(",", firewallRuleData.PortNumber);


                        if (fireWallRules.Name == firewallRuleData.FirewallRuleName &&
                            fireWallRules.LocalPorts == portNumberString &&
                            fireWallRules.Profiles == firewallProfile)
                        {
                            // Removal is by name, so the port and profile checks above only decide
                            // whether to remove; break leaves the loop right after, before the
                            // collection is walked further.
                            firewallPolicy.Rules.Remove(fireWallRules.Name);
                            found = true;
                            break;
                        }
                    }

                }
                if (found)
                {
                    rtnVal = FirewallReturnCodes.SUCCESS;
                }
                else
                {
                    rtnVal = FirewallReturnCodes.ERROR;
                }
            }
            catch (Exception ex)
            {
                rtnVal = FirewallReturnCodes.ERROR;
            }

            return rtnVal;
        }

        /// <summary>
        /// Sets Enabled on the first rule whose name equals FirewallRuleName. The result reflects
        /// only whether an exception occurred: a null policy or no matching name still returns
        /// SUCCESS.
        /// </summary>
        public FirewallReturnCodes EnableFirewallRule(FirewallRuleData firewallRuleData)
        {
            FirewallReturnCodes rtnVal = FirewallReturnCodes.SUCCESS;
            INetFwRule fireWallRules = null;

            try
            {
                INetFwPolicy2 firewallPolicy = this.GetFirewallPolicy();

                if (firewallPolicy != null)
                {
                    System.Collections.IEnumerator ruleEnumerator =
                     firewallPolicy.Rules.GetEnumerator();
                    while (ruleEnumerator.MoveNext())
                    {
                        fireWallRules = (INetFwRule)ruleEnumerator.Current;

                        if (fireWallRules.Name == firewallRuleData.FirewallRuleName)
                        {
                            fireWallRules.Enabled = firewallRuleData.IsFirewallRuleEnabled;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Unlike the other operations, this one writes the exception message to the
                // console before returning ERROR.
                Console.WriteLine(String.Format("An exception occurred: {0}", ex.Message));

                rtnVal = FirewallReturnCodes.ERROR;
            }

            return rtnVal;
        }

        /// <summary>
        /// Returns every rule whose name equals the requested name, each converted to
        /// FirewallRuleData, so the list can hold several entries.
        /// </summary>
        public List<FirewallRuleData> SearchFirewallRuleName(FirewallRuleData firewallRuleData)
        {

            List<FirewallRuleData> firewallRules = new List<FirewallRuleData>();

            try
            {
                INetFwPolicy2 firewallPolicy = this.GetFirewallPolicy();

                if (firewallPolicy != null && firewallPolicy.Rules.Count > 0)
                {

                    foreach (INetFwRule firewallObject in firewallPolicy.Rules)
                    {
                        // Only "\r\n" pairs are removed, so a lone "\n" or trailing spaces still
                        // make the names differ. A null FirewallRuleName throws here, and the
                        // method returns an empty list.
                        if (firewallObject.Name == firewallRuleData.FirewallRuleName.Replace("\r\n", String.Empty))
                        {
                            //Grabbing the FirewallRule attributes to return back to the PRISARIX interface
                            FirewallRuleData convertedFirewallRule = new FirewallRuleData();

                            convertedFirewallRule.FirewallRuleName = firewallObject.Name;
                            // Profiles and Protocol come back as raw ints and are cast without
                            // checks, so a value with no matching enum member is returned as that
                            // number.
                            convertedFirewallRule.FirewallProfile = (Profile)firewallObject.Profiles;
                            convertedFirewallRule.FirewallProtocol = (Protocol)firewallObject.Protocol;
                            convertedFirewallRule.FirewallRuleDirection = firewallObject.Direction;
                            // A port range such as "5000-5010" is expanded, and entries that are
                            // not port numbers, such as "*", are skipped.
                            convertedFirewallRule.PortNumber = ParseLocalPorts(firewallObject.LocalPorts);

                            firewallRules.Add(convertedFirewallRule);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure discards the rules already collected, so callers cannot tell an
                // error from no match.
                firewallRules = new List<FirewallRuleData>();
            }

            return firewallRules;
        }

        /// <summary>
        /// Returns each rule whose LocalPorts holds any requested port as a whole comma-separated
        /// entry. Ranges are not expanded for matching: port 5001 does not match a rule holding
        /// "5000-5010".
        /// </summary>
        public List<FirewallRuleData> SearchFirewallRulePort(FirewallRuleData firewallRuleData)
        {

            List<FirewallRuleData> firewallRules = new List<FirewallRuleData>();

            try
            {
                INetFwPolicy2 firewallPolicy = this.GetFirewallPolicy();

                if (firewallPolicy != null && firewallPolicy.Rules.Count > 0)
                {
                    // Join and then Split turn the int list into decimal strings, e.g. [80, 443]
                    // becomes ["80", "443"]; an empty list yields a single empty string.
                    string[] portStringArray = string.Join(",", firewallRuleData.PortNumber).Split(',');
                    foreach (INetFwRule firewallObject in firewallPolicy.Rules)
                    {
                        bool added = false;
                        foreach (string portValue in portStringArray)
                        {
                            // Each stored port is compared whole, so port 80 does not match a rule
                            // holding "8080". A rule is added at most once.
                            if (!added && firewallObject != null && firewallObject.LocalPorts.Split(',').Select(p => p.Trim()).Contains(portValue))
                            {
                                // Finds the int that produced portValue; with an empty request
                                // this loop has no items, so nothing is added.
                                foreach (int portNumberValue in firewallRuleData.PortNumber)
                                {
                                    if (portNumberValue.ToString() == portValue)
                                    {
                                        //Grabbing the FirewallRule attributes to return back to the PRISARIX interface
                                        FirewallRuleData convertedFirewallRule = new FirewallRuleData();

                                        convertedFirewallRule.FirewallRuleName = firewallObject.Name;
                                        convertedFirewallRule.FirewallProfile = (Profile)firewallObject.Profiles;
                                        convertedFirewallRule.FirewallProtocol = (Protocol)firewallObject.Protocol;
                                        convertedFirewallRule.FirewallRuleDirection = firewallObject.Direction;
                                        convertedFirewallRule.PortNumber = ParseLocalPorts(firewallObject.LocalPorts);

                                        firewallRules.Add(convertedFirewallRule);
                                        added = true;
                                        break;
                                    }                                
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                firewallRules = new List<FirewallRuleData>();
            }

            return firewallRules;
        }

        /// <summary>
        /// Enables or disables the rule group of the service whose ServiceName equals the request,
        /// using that service's display name as the group name for the chosen profiles. When no
        /// installed service has that name, nothing changes and SUCCESS is still returned.
        /// </summary>
        public FirewallReturnCodes EnableFirewallService(FirewallServiceData firewallServiceData)
        {
            FirewallReturnCodes rtnVal = FirewallReturnCodes.SUCCESS;
            try
            {
                INetFwPolicy2 firewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID(FIREWALL_POLICY));

                var currentProfiles = firewallPolicy.CurrentProfileTypes;
                // An unlisted profile leaves a bitmask of 0, which is passed to EnableRuleGroup as
                // is.
                int firewallProfile = 0;

                if (firewallServiceData.FirewallProfile == Profile.Private ||
                    firewallServiceData.FirewallProfile == Profile.Domain ||
                    firewallServiceData.FirewallProfile == Profile.Public ||
                    firewallServiceData.FirewallProfile == Profile.All)
                {
                    firewallProfile = (int)firewallServiceData.FirewallProfile;
                }

                ServiceController[] servicesList = ServiceController.GetServices();
                foreach (var service in servicesList)
                {
                    string serviceName = String.Empty;

                    // ServiceName is compared with ==, so the match is case-sensitive.
                    if (service.ServiceName == firewallServiceData.ServiceName)
                    {
                        serviceName = service.DisplayName.ToString();

                        //The service display name differs from its firewall rule group name, so translate it
                        if (serviceName == SERVICE_CONTROLLER_GROUP_NAME)
                        {
                            serviceName = RULE_GROUP_NAME;
                        }

                        firewallPolicy.EnableRuleGroup(firewallProfile, serviceName, firewallServiceData.ServiceEnabled);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                rtnVal = FirewallReturnCodes.ERROR;
            }

            return rtnVal;
        }

        //************************** END Required ************************************ //

        //************************** START Helper Functions ************************************ //
        private bool FirewallEnabled()
        {
            // Reads whether the firewall is on for the current profile through the manager
            // interface. A failure to create the manager, a null result from the as cast, or a
            // failed read all end as false rather than an exception.
            bool firewallEnabled = false;
            try
            {
                INetFwMgr mgr = this.GetFirewallManager();
                firewallEnabled = mgr.LocalPolicy.CurrentProfile.FirewallEnabled;
            }
            catch (Exception ex)
            {
                firewallEnabled = false;
            }
            return firewallEnabled;
        }

        private INetFwPolicy2 GetFirewallPolicy()
        {
            Type objectType = Type.GetTypeFromProgID(FIREWALL_POLICY);
            // Each call creates a new policy object; if the ProgID cannot be resolved,
            // CreateInstance receives null and throws, and the callers catch that.
            INetFwPolicy2 result = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID(FIREWALL_POLICY));
            return result;
        }

        private INetFwMgr GetFirewallManager()
        {
            Type objectType = Type.GetTypeFromCLSID(new Guid(CLSID_FIREWALL_MANAGER));
            // as yields null instead of throwing when the object lacks INetFwMgr; FirewallEnabled
            // then fails on LocalPolicy and reports false.
            INetFwMgr mgr = Activator.CreateInstance(objectType) as INetFwMgr;
            return mgr;
        }

        private bool ValidatePortNumber(int portNum)
        {
            bool result = false;

            try
            {
                // Accepts 0 through 65535 inclusive: 0 and 65535 pass, while -1 and 65536 fail.
                result = portNum >= 0 && portNum <= 65535 ? true : false;

                return result;
            }
            catch(Exception ex)
            {
            }

            return result;
        }
        /// <summary>
        /// Each comma-separated entry is trimmed and then parsed as one number, or expanded as an
        /// inclusive range when it holds one dash. Example: "80, 5000-5002, *" gives 80, 5000,
        /// 5001, 5002. A reversed range such as "10-5" adds nothing, and a null string throws.
        /// </summary>
        private static List<int> ParseLocalPorts(string localPorts)
        {
            List<int> ports = new List<int>();
            foreach (string token in localPorts.Split(','))
            {
                string[] bounds = token.Trim().Split('-');
                int low;
                int high;
                if (bounds.Length == 1 && int.TryParse(bounds[0], out low))
                {
                    ports.Add(low);
                }
                else if (bounds.Length == 2 && int.TryParse(bounds[0], out low) && int.TryParse(bounds[1], out high))
                {
                    for (int port = low; port <= high; port++)
                    {
                        ports.Add(port);
                    }
                }
            }
            return ports;
        }
        //************************** END Helper Functions ************************************ //
    }
}
