/*
 * Tests the typed and untyped CIM classes over a WS-Management client against a file-backed device
 * whose state lives in a JSON file. The constructor copies devices.json to a unique temp file and
 * points AMT_DEVICES_FILE at it, so every test starts from the same device state and a test's
 * changes never reach another test. Each test reads instances by keys or follows associations,
 * invokes a method, then reads the result back. The final theory checks the two error messages
 * that callers match on.
 */
using System;
using System.IO;
using System.Linq;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;
using Xunit;

namespace Amt.Tests
{
    /// <summary>
    /// The typed CIM classes against a stand-in AMT device (devices.json, copied for each test), called the way
    /// the executor calls them. One class, so the tests never share the device file variable at once.
    /// </summary>
    public class AmtDeviceTests : IDisposable
    {
        /// <summary>
        /// The host name the devices file answers for; the failure theory passes a different name.
        /// </summary>
        const string HostName = "amt-pc1.lab.test";
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own copy
        /// under a new GUID.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "amt-devices-" + Guid.NewGuid().ToString("N") + ".json");

        public AmtDeviceTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.json"), file);
            // The variable is process-wide, so each constructor points it at its own copy.
            Environment.SetEnvironmentVariable("AMT_DEVICES_FILE", file);
        }

        /// <summary>
        /// Deletes the copy; the variable still names the deleted file until the next constructor
        /// sets it again.
        /// </summary>
        public void Dispose() => File.Delete(file);

        /// <summary>
        /// The defaults give the known host and account; the failure theory overrides the host or
        /// the password.
        /// </summary>
        static IWSManClient Client(string host = HostName, string password = "P@ssw0rd") => new DotNetWSManClient(host, "admin", password, false, false);

        /// <summary>
        /// Finds a computer system by its Name key and returns its reference for association calls;
        /// Single throws if the file holds none or several.
        /// </summary>
        static CimReference System(IWSManClient client, string name) =>
            CIM_ComputerSystem.Enumerate(client, new CIM_ComputerSystem.CimKeys { Name = name }).Single().Reference;

        [Fact]
        public void ReadsInstancesByKeys()
        {
            var client = Client();
            Assert.Equal("Intel(r) AMT Subsystem", CIM_ComputerSystem.Enumerate(client, new CIM_ComputerSystem.CimKeys { Name = "Intel(r) AMT" }).Single().ElementName);

            // Only the key is set before Get, which then fills the other properties from the
            // device.
            var capabilities = new CIM_PowerManagementCapabilities(client) { InstanceID = "Intel(r) AMT:PowerManagementCapabilities 0" };
            capabilities.Get();
            // Compared element by element in order; the power-state test requests 8, which is in
            // this list, and 4, which is not.
            Assert.Equal(new ushort[] { 2, 5, 8, 10 }, capabilities.PowerStatesSupported);
        }

        [Fact]
        public void RequestPowerStateChangeChangesThePowerStateOrRefusesAStateNotOffered()
        {
            var client = Client();
            var host = System(client, "ManagedSystem");
            // Follows CIM_HostedService from the managed system to its power service; the cast
            // fails if another class comes back.
            var service = (CIM_PowerManagementService)CimBase.EnumerateAssociated(client, host, typeof(CIM_PowerManagementService), typeof(CIM_HostedService), null, null).Single();
            CimReference job;

            Assert.Equal(0u, service.RequestPowerStateChange(8, host, null, null, out job));
            // Any nonzero code passes, and the state read below must still be 8, so the refused
            // request changed nothing.
            Assert.NotEqual(0u, service.RequestPowerStateChange(4, host, null, null, out job));

            // A new client reads the link, so the asserted state comes from the stored device.
            var link = (CIM_AssociatedPowerManagementService)CimBase.EnumerateAssociations(Client(), host, typeof(CIM_AssociatedPowerManagementService), null).Single();
            Assert.Equal((ushort)8, link.PowerState);
        }

        [Fact]
        public void SetPowerSchemeMakesTheSchemeTheCurrentOne()
        {
            var client = Client();
            var schemes = CimBase.EnumerateAssociated(client, System(client, "Intel(r) AMT"), typeof(AMT_SystemPowerScheme), typeof(CIM_ElementSettingData), null, null).Cast<AMT_SystemPowerScheme>().ToList();
            Assert.Equal(2, schemes.Count);

            // Picks one scheme by its SchemeGUID string as stored in the file and invokes
            // SetPowerScheme on it.
            Assert.Equal(0u, schemes.Single(s => s.SchemeGUID == "Ag==").SetPowerScheme());

            foreach (var scheme in schemes)
            {
                var setting = (CIM_ElementSettingData)CimBase.EnumerateAssociations(client, scheme.Reference, typeof(CIM_ElementSettingData), null).Single();
                var current = new AMT_SystemPowerScheme(client);
                // Loads the scheme the link points to, to learn which scheme this link belongs to.
                current.Get(setting.SettingData);
                // The chosen scheme must carry 1 and the other 2, so the call both marks the new
                // scheme and clears the old one.
                Assert.Equal(current.SchemeGUID == "Ag==" ? 1 : 2, setting.IsCurrent);
            }
        }

        [Fact]
        public void ChangeBootOrderAndSetBootConfigRoleRewriteTheBootConfiguration()
        {
            var client = Client();
            // The untyped layer uses string keys and parameters, and GetField returns every value
            // of a property as an array.
            var keys = new CimObject.CimKeys();
            keys.cimKeys.Add(new Key("Name", "ManagedSystem"));
            var host = CimObject.Enumerate(client, "CIM_ComputerSystem", keys).Single().cimReference;
            var config = CimObject.EnumerateAssociated(client, host, "CIM_BootConfigSetting", "CIM_ElementSettingData", null, null).Single();
            // Picks the boot source whose first StructuredBootString is the CD/DVD entry; Single
            // fails on zero or several matches.
            var cd = CimObject.EnumerateAssociated(client, config.cimReference, "CIM_BootSourceSetting", "CIM_OrderedComponent", null, null)
                .Single(s => s.cimObject.GetField("StructuredBootString")[0] == "CIM:CD/DVD:1");

            var order = new CimParams(config.cimObject.XmlNamespace);
            // Only the CD/DVD source is named in the new order.
            order.SetOrAddField("Source", new[] { cd.cimReference.Serialize(false) });
            var configKeys = new CimObject.CimKeys();
            configKeys.cimKeys.Add(new Key("InstanceID", config.cimObject.GetField("InstanceID")[0]));
            CimParams output;
            Assert.Equal(0u, config.cimObject.Invoke("ChangeBootOrder", configKeys, order, out output));

            var bootService = CimObject.EnumerateAssociated(client, host, "CIM_BootService", "CIM_ServiceAffectsElement", null, null).Single();
            var role = new CimParams(bootService.cimObject.XmlNamespace);
            role.SetOrAddField("BootConfigSetting", new[] { config.cimReference.Serialize(false) });
            role.SetOrAddField("Role", new[] { "1" });
            var serviceKeys = new CimObject.CimKeys();
            // The boot service is addressed by all four of its keys, each copied from the
            // enumerated instance.
            foreach (var name in new[] { "CreationClassName", "Name", "SystemCreationClassName", "SystemName" })
                serviceKeys.cimKeys.Add(new Key(name, bootService.cimObject.GetField(name)[0]));
            Assert.Equal(0u, bootService.cimObject.Invoke("SetBootConfigRole", serviceKeys, role, out output));
            Assert.True(output.ContainsField("ReturnValue"));

            var ordered = CimObject.EnumerateAssociations(client, config.cimReference, "CIM_OrderedComponent", null);
            // Sorts the two links so the CD/DVD one comes first, then reads AssignedSequence: the
            // source named in ChangeBootOrder must be 1 and the one left out 0.
            Assert.Equal(new[] { "1", "0" }, ordered.OrderBy(o => o.cimObject.GetField("PartComponent")[0].Contains("CD/DVD") ? 0 : 1).Select(o => o.cimObject.GetField("AssignedSequence")[0]));
            var setting = (CIM_ElementSettingData)CimBase.EnumerateAssociations(client, config.cimReference, typeof(CIM_ElementSettingData), null).Single();
            // Role 1 from SetBootConfigRole must appear as IsNext 1 on the configuration's setting
            // link.
            Assert.Equal((ushort)1, setting.IsNext);
        }

        [Fact]
        public void PutWritesBootSettingDataThatTheTypedClassReadsBack()
        {
            var client = Client();
            var keys = new CimObject.CimKeys();
            keys.cimKeys.Add(new Key("InstanceID", "Intel(r) AMT: Boot Configuration 0"));
            var config = new CimObject("CIM_BootConfigSetting", client);
            config.Get(keys);
            // A reference built by hand with only the InstanceID key, used as the start of the
            // association walk.
            var reference = new CimReference("BootConfigSetting", config.XmlNamespace, config.XmlNamespace, new[] { new System.Collections.Generic.KeyValuePair<string, string>("InstanceID", "Intel(r) AMT: Boot Configuration 0") });
            var data = CimObject.EnumerateAssociated(client, reference, "AMT_BootSettingData", "CIM_ConcreteComponent", null, null).Single().cimObject;

            var dataKeys = new CimObject.CimKeys();
            dataKeys.cimKeys.Add(new Key("InstanceID", data.GetField("InstanceID")[0]));
            // The field is written as the string true, and the typed class reads it back as a
            // bool.
            data.SetOrAddField("BIOSSetup", "true");
            data.Put(dataKeys);

            // The literal InstanceID must match the one the association returned.
            var typed = new AMT_BootSettingData(client) { InstanceID = "Intel(r) AMT:BootSettingData 0" };
            typed.Get();
            Assert.True(typed.BIOSSetup);
            Assert.False(typed.BIOSPause);
        }

        [Fact]
        public void ProvisioningRecordIsTraversedToItsDerivedClass()
        {
            var client = Client();
            var setup = (AMT_SetupAndConfigurationService)CimBase.EnumerateAssociated(client, System(client, "Intel(r) AMT"), typeof(AMT_SetupAndConfigurationService), typeof(CIM_HostedService), null, null).Single();
            var log = (IPS_ProvisioningRecordLog)CimBase.EnumerateAssociated(client, setup.Reference, typeof(IPS_ProvisioningRecordLog), typeof(CIM_UseOfLog), null, null).Single();

            // Asks for the base record class, but IsType requires exactly the TLS subclass, so the
            // typed layer must build the derived class.
            var record = Assert.IsType<IPS_TLSProvisioningRecord>(CimBase.EnumerateAssociated(client, log.Reference, typeof(IPS_ProvisioningAuditRecord), typeof(CIM_LogManagesRecord), null, null).Single());
            Assert.Equal(1, record.ProvisioningTLSMode);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, record.SelectedHashData);
            Assert.Equal(2023, record.CreationTimeStamp.Years);
        }

        [Fact]
        public void AddMpServerAndPolicyRuleCreateTheInstancesTheyReturn()
        {
            var client = Client();
            var service = AMT_RemoteAccessService.Enumerate(client).Single();
            // A reference to an MpServer named none, which the file does not hold.
            CimReference server, rule, missing = new CimReference("MpServer", service.XmlNamespace, "http://intel.com/wbem/wscim/1/amt-schema/1/AMT_ManagementPresenceRemoteSAP",
                new[] { new System.Collections.Generic.KeyValuePair<string, string>("Name", "none") });

            Assert.Equal(0u, service.AddMpServer("mps.lab.test", 201, 4433, 2, null, "mps", "secret", null, out server));
            // Naming the absent server returns 4, and the Single below shows that no link was
            // created.
            Assert.Equal(4u, service.AddRemoteAccessPolicyRule(1, 300, null, new[] { missing }, null, out rule));
            Assert.Equal(0u, service.AddRemoteAccessPolicyRule(1, 300, null, new[] { server }, null, out rule));

            var link = AMT_RemoteAccessPolicyAppliesToMPS.Enumerate(client).Single();
            // References are compared in serialized form: the one link must join the server and
            // the rule just returned.
            Assert.Equal(server.Serialize(false), link.ManagedElement.Serialize(false));
            Assert.Equal(rule.Serialize(false), link.PolicySet.Serialize(false));
        }

        [Theory]
        [InlineData("unknown-pc.lab.test", "P@ssw0rd", "Unable to connect to the remote server")]
        [InlineData(HostName, "wrong", "401")]
        public void UnknownHostAndWrongPasswordFailAsTheExecutorExpects(string host, string password, string expected)
        {
            // Any first call would do; connection and authentication errors both arrive as
            // WSManException with the expected text in the message.
            var error = Assert.Throws<WSManException>(() => CIM_PhysicalMemory.Enumerate(Client(host, password)));
            Assert.Contains(expected, error.Message);
        }
    }
}
