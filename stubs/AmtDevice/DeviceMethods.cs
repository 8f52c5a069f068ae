// Stands in for an Intel AMT device: the extrinsic CIM methods the device runs (power, boot order, boot
// role, BIOS attributes, power scheme, time, system defense timeout, remote access). Each changes the device's state and
// answers with the return codes of the CIM method (0 completed, 1 not supported, 2 unknown error,
// 4 invalid reference / failed, 5 invalid parameter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace AmtDevice
{
    public sealed partial class Device
    {
        /// <summary>Invokes method on the selected instance; input and output are the method's _INPUT / _OUTPUT XML.</summary>
        public string Invoke(string resourceUri, IDictionary<string, string> selectors, string method, string inputXml)
        {
            var target = Single(resourceUri, selectors);
            var input = string.IsNullOrEmpty(inputXml) ? new CimInstance(method + "_INPUT") : CimInstance.FromXml(null, inputXml);
            var output = new CimInstance(method + "_OUTPUT");
            uint rc;
            switch (method)
            {
                case "RequestPowerStateChange": rc = RequestPowerStateChange(target, input); break;
                case "SetPowerScheme": rc = SetPowerScheme(target); break;
                case "ChangeBootOrder": rc = ChangeBootOrder(target, input); break;
                case "SetBootConfigRole": rc = SetBootConfigRole(input); break;
                case "SetBIOSAttribute": rc = SetBIOSAttribute(input); break;
                case "GetLowAccuracyTimeSynch":
                    output.Set("Ta0", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString());
                    rc = 0; break;
                case "SetHighAccuracyTimeSynch":
                    rc = input.Value("Ta0") == null || input.Value("Tm1") == null || input.Value("Tm2") == null ? 5u : 0u; break;
                case "EnableLocalTimeSync":
                    target.Set("LocalTimeSyncEnabled", string.Equals(input.Value("Enable"), "true", StringComparison.OrdinalIgnoreCase) ? "1" : "2");
                    Changed = true; rc = 0; break;
                case "GetTimeout": output.Set("Timeout", target.Value("Timeout") ?? "0"); rc = 0; break;
                case "SetTimeout": target.Set("Timeout", input.Value("Timeout") ?? "0"); Changed = true; rc = 0; break;
                case "UpdateStatistics": rc = 0; break;
                case "AddMpServer": rc = AddMpServer(target, input, output); break;
                case "AddRemoteAccessPolicyRule": rc = AddRemoteAccessPolicyRule(target, input, output); break;
                case "CloseRemoteAccessConnection": rc = 0; break;
                default: throw new WsmanFault("ActionNotSupported", "The device has no method " + method + " on " + target.ClassName);
            }
            output.Properties.Insert(0, new KeyValuePair<string, List<object>>("ReturnValue", new List<object> { rc.ToString() }));
            XNamespace h = CimRef.ResourceUriOf(target.ClassName);
            var root = new XElement(h + (method + "_OUTPUT"), new XAttribute(XNamespace.Xmlns + "h", h.NamespaceName),
                output.Properties.SelectMany(p => p.Value.Select(v => new XElement(h + p.Key, v is CimRef r ? (object)r.ToElements() : v))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        IEnumerable<CimInstance> Associations(string assocClass, string role, CimInstance end)
        {
            return Instances.Where(a => IsA(a.ClassName, assocClass) && a[role] != null && a[role].OfType<CimRef>().Any(r => Resolve(r) == end)).ToList();
        }

        CimInstance Other(CimInstance assoc, string role) => Resolve(assoc[role]?.OfType<CimRef>().FirstOrDefault());

        /// <summary>
        /// CIM_PowerManagementService.RequestPowerStateChange(PowerState, ManagedElement): the power state on the
        /// CIM_AssociatedPowerManagementService of the element becomes the state the request leads to.
        /// A reset or power cycle applies pending BIOS attribute values, as a reboot does.
        /// </summary>
        uint RequestPowerStateChange(CimInstance service, CimInstance input)
        {
            ushort requested;
            if (!ushort.TryParse(input.Value("PowerState"), out requested)) return 5;
            var element = Resolve(input["ManagedElement"]?.OfType<CimRef>().FirstOrDefault());
            if (element == null) return 5;
            var link = Associations("CIM_AssociatedPowerManagementService", "UserOfService", element).FirstOrDefault(a => Other(a, "ServiceProvided") == service);
            if (link == null) return 4;
            var available = link["AvailableRequestedPowerStates"];
            if (available != null && available.Count > 0 && !available.Contains(requested.ToString())) return 1;
            string current = link.Value("PowerState");
            string next;
            switch (requested)
            {
                case 5: case 9: case 10: case 14: case 15: case 16: next = "2"; ApplyPendingBios(); break;
                case 12: next = "8"; break;
                case 13: next = "6"; break;
                case 11: next = current ?? "2"; break;
                default: next = requested.ToString(); break;
            }
            if (requested == 2 && current == "2") return 2;   // already on
            link.Set("PowerState", next);
            link.Set("RequestedPowerState", requested.ToString());
            if (current != "2" && next == "2") ApplyPendingBios();
            Changed = true;
            return 0;
        }

        void ApplyPendingBios()
        {
            foreach (var attr in Instances.Where(i => IsA(i.ClassName, "CIM_BIOSAttribute") && i[("PendingValue")] != null && i.Value("PendingValue") != null))
            {
                attr.Set("CurrentValue", attr["PendingValue"].ToArray());
                attr.Properties.RemoveAll(p => string.Equals(p.Key, "PendingValue", StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// AMT_SystemPowerScheme.SetPowerScheme(): the scheme becomes the current one, that is the
        /// CIM_ElementSettingData links to it get IsCurrent 1 and those to the other schemes IsCurrent 2.
        /// </summary>
        uint SetPowerScheme(CimInstance scheme)
        {
            foreach (var esd in Instances.Where(a => IsA(a.ClassName, "CIM_ElementSettingData")))
            {
                var setting = Other(esd, "SettingData");
                if (setting == null || !IsA(setting.ClassName, "AMT_SystemPowerScheme")) continue;
                esd.Set("IsCurrent", setting == scheme ? "1" : "2");
            }
            Changed = true;
            return 0;
        }

        /// <summary>
        /// CIM_BootConfigSetting.ChangeBootOrder(Source[]): the CIM_OrderedComponent links from the setting to
        /// its boot sources get AssignedSequence 1, 2... in the order given, 0 for the sources left out.
        /// </summary>
        uint ChangeBootOrder(CimInstance config, CimInstance input)
        {
            var sources = (input["Source"] ?? new List<object>()).Select(v => Resolve(RefValue(v))).ToList();
            if (sources.Any(s => s == null)) return 4;
            var links = Associations("CIM_OrderedComponent", "GroupComponent", config);
            if (sources.Any(s => !links.Any(l => Other(l, "PartComponent") == s))) return 4;
            foreach (var link in links)
            {
                int at = sources.IndexOf(Other(link, "PartComponent"));
                link.Set("AssignedSequence", (at + 1).ToString());
            }
            Changed = true;
            return 0;
        }

        /// <summary>
        /// CIM_BootService.SetBootConfigRole(BootConfigSetting, Role): role 0 makes the setting the default
        /// (IsDefault 1), role 1 the next one (IsNext 1), role 2 the next one for a single use (IsNext 3), on the
        /// CIM_ElementSettingData that links it to its system.
        /// </summary>
        uint SetBootConfigRole(CimInstance input)
        {
            var setting = Resolve(input["BootConfigSetting"]?.Select(RefValue).FirstOrDefault());
            if (setting == null) return 4;
            string role = input.Value("Role");
            if (role != "0" && role != "1" && role != "2") return 5;
            var links = Associations("CIM_ElementSettingData", "SettingData", setting);
            if (!links.Any()) return 4;
            foreach (var esd in links)
            {
                if (role == "0") esd.Set("IsDefault", "1");
                else esd.Set("IsNext", role == "1" ? "1" : "3");
            }
            Changed = true;
            return 0;
        }

        /// <summary>
        /// CIM_BIOSService.SetBIOSAttribute(AttributeName, AttributeValue): the value becomes the attribute's
        /// PendingValue (the BIOS takes it at the next boot). An unknown attribute is not supported (1), a
        /// read-only one fails (4), a value outside PossibleValues is an invalid parameter (5).
        /// </summary>
        uint SetBIOSAttribute(CimInstance input)
        {
            string name = input.Value("AttributeName"), value = input.Value("AttributeValue");
            var attr = Instances.FirstOrDefault(i => IsA(i.ClassName, "CIM_BIOSAttribute") && i.Value("AttributeName") == name);
            if (attr == null) return 1;
            if (string.Equals(attr.Value("IsReadOnly"), "true", StringComparison.OrdinalIgnoreCase)) return 4;
            var possible = attr["PossibleValues"];
            if (possible != null && possible.Count > 0 && !possible.Contains(value)) return 5;
            attr.Set("PendingValue", value);
            Changed = true;
            return 0;
        }

        static CimRef RefValue(object v) => v as CimRef ?? (CimRef.LooksLikeXml(v as string) ? CimRef.Parse((string)v) : null);

        /// <summary>
        /// AMT_RemoteAccessService.AddMpServer: creates the AMT_ManagementPresenceRemoteSAP for the MPS at
        /// AccessInfo:Port and returns it as MpServer; without AccessInfo the parameters are invalid (5).
        /// </summary>
        uint AddMpServer(CimInstance service, CimInstance input, CimInstance output)
        {
            if (string.IsNullOrEmpty(input.Value("AccessInfo"))) return 5;
            var sap = new CimInstance("AMT_ManagementPresenceRemoteSAP");
            int n = Instances.Count(i => i.ClassName == sap.ClassName);
            sap.Set("CreationClassName", sap.ClassName);
            sap.Set("Name", "Intel(r) AMT:Management Presence Server " + n);
            sap.Set("SystemCreationClassName", service.Value("SystemCreationClassName") ?? "CIM_ComputerSystem");
            sap.Set("SystemName", service.Value("SystemName") ?? "Intel(r) AMT");
            foreach (var name in new[] { "AccessInfo", "InfoFormat", "Port", "AuthMethod", "Username", "CN" })
                if (input.Value(name) != null) sap.Set(name, input.Value(name));
            sap.Keys.AddRange(new[] { "CreationClassName", "Name", "SystemCreationClassName", "SystemName" });
            output.Set("MpServer", Add(sap));
            return 0;
        }

        /// <summary>
        /// AMT_RemoteAccessService.AddRemoteAccessPolicyRule: creates the AMT_RemoteAccessPolicyRule for the
        /// Trigger (0 user initiated, 1 alert, 2 periodic) and links it to each MpServer and InternalMpServer;
        /// an MPS that does not exist is an invalid reference (4).
        /// </summary>
        uint AddRemoteAccessPolicyRule(CimInstance service, CimInstance input, CimInstance output)
        {
            var servers = (input["MpServer"] ?? new List<object>()).Select(v => Resolve(RefValue(v))).ToList();
            var internals = (input["InternalMpServer"] ?? new List<object>()).Select(v => Resolve(RefValue(v))).ToList();
            if (servers.Concat(internals).Any(s => s == null)) return 4;
            string[] names = { "User Initiated", "Alert", "Periodic" };
            int trigger;
            if (!int.TryParse(input.Value("Trigger"), out trigger) || trigger < 0 || trigger >= names.Length) return 5;
            var rule = new CimInstance("AMT_RemoteAccessPolicyRule");
            rule.Set("CreationClassName", rule.ClassName);
            rule.Set("PolicyRuleName", names[trigger]);
            rule.Set("SystemCreationClassName", service.Value("SystemCreationClassName") ?? "CIM_ComputerSystem");
            rule.Set("SystemName", service.Value("SystemName") ?? "Intel(r) AMT");
            rule.Set("Trigger", trigger.ToString());
            foreach (var name in new[] { "TunnelLifeTime", "ExtendedData" })
                if (input.Value(name) != null) rule.Set(name, input.Value(name));
            rule.Keys.AddRange(new[] { "CreationClassName", "PolicyRuleName", "SystemCreationClassName", "SystemName" });
            var reference = Add(rule);
            foreach (var server in servers.Concat(internals))
            {
                var link = new CimInstance("AMT_RemoteAccessPolicyAppliesToMPS");
                link.Set("PolicySet", reference);
                link.Set("ManagedElement", server.Reference());
                link.Set("MpsType", internals.Contains(server) ? "1" : "0");
                Add(link);
            }
            output.Set("PolicyRule", reference);
            return 0;
        }
    }
}
