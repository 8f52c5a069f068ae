using System.Collections.Generic;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Intel.Manageability.WSManagement;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    /// System information, remote wipe, and the tables the other parts of the executor look up.
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// ElementName of the Intel AMT computer system for each kind of manageability.
        /// </summary>
        private const string MANAGEABILITY_STANDARD = "Intel(r) Standard Manageability Subsystem";
        private const string MANAGEABILITY_AMT = "Intel(r) AMT Subsystem";

        /// <summary>
        /// The firmware version of the client a boot configuration is prepared for.
        /// </summary>
        private string firmwareVersion;

        /// <summary>
        /// Attributes whose names contain "password" but whose values are no secret (lengths and
        /// the strong password switch), logged in clear.
        /// </summary>
        private static readonly ICollection<string> attributeSafeList = new[]
            {
                AttributeIDMap.AdminPswdMinLength, AttributeIDMap.AdminPswdMaxLength,
                AttributeIDMap.SysPswdMinLength, AttributeIDMap.SysPswdMaxLength, AttributeIDMap.StrongPassword
            }.SelectMany(id => new[] { GetAttributeName(id), GetLegacyAttributeName(id) }).Where(name => name != string.Empty).ToList();

        /// <summary>
        /// The AMT_SystemPowerScheme SchemeGUID of each power package, by its index in
        /// ConfigureIntelManageability.MobilePowerPackages ("No Change" has none).
        /// </summary>
        private static readonly IDictionary<int, string> MobilePowerPackageGUIDs = new Dictionary<int, string>
            {
                { 1, "PiqGgLp5sEO678x1mLWWWg==" },
                { 2, "5TKzLOHmBk+9P+FyYHl/oA==" },
                { 3, "ugoYh673lUavMTx/89oogA==" },
                { 4, "DLwiDQmr/Um4w5I2whaoAg==" },
                { 5, "e7Mh7/EpIE2pRQE/Bx8u9A==" }
            };

        /// <summary>
        /// The AMT_SystemPowerScheme SchemeGUID of each power package, by its index in
        /// ConfigureIntelManageability.DesktopPowerPackages ("No Change" has none).
        /// </summary>
        private static readonly IDictionary<int, string> DesktopPowerPackageGUIDs = new Dictionary<int, string>
            {
                { 1, "xwpZBEiBokuNtjODLAwbmQ==" },
                { 2, "XjVav5wVBkif6F1dfEsxew==" },
                { 3, "+Th6ikacGU+F8dW4KJ2UGQ==" },
                { 4, "+ZFoZB1TTEyllRsHp1m1bw==" },
                { 5, "K3az3hUEK0Odx2M/mZyuMA==" },
                { 6, "RrIbtW+lzUqg35aN/SszMQ==" },
                { 7, "8HZE/ZdzL0aqeOp/GsAefw==" }
            };

        /// <summary>
        /// Fills systemInfo with firmware, host, BIOS and chassis details of the client.
        /// </summary>
        public TaskResults QuerySystemInfo(Connection connection, SystemInfo systemInfo)
        {
            return new AMTUtils.QuerySystemInfo().GetSystemInfo(connection, systemInfo);
        }

        private static bool querySystemInfo(IWSManClient wsmanClient, SystemInfo systemInfo, Connection connection)
        {
            return AMTUtils.QuerySystemInfo.querySystemInfo(wsmanClient, systemInfo, connection);
        }

        /// <summary>
        ///     Arms the remote wipe of the internal drives; the BIOS wipes them when the system restarts
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="systemInfo"></param>
        /// <param name="command"></param>
        public TaskResults WipeHdd(Connection connection, SystemInfo systemInfo, WipeHdd command)
        {
            Log.Write(LogLevelEnum.Debug, "EXECUT-WHD1", $"connection: {connection}{Log.STR_DELIM}systemInfo: {systemInfo}{Log.STR_DELIM}command: {command}");

            var returnValue = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            var wsManClient = GetWsManClient(connection);
            if (wsManClient == null)
            {
                returnValue.ResultCode = TaskResultCode.ClientUnavailable;
                returnValue.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
                return returnValue;
            }

            var biosAttribs = EnumerateBIOSAttributes(connection, returnValue);
            if (biosAttribs == null)
            {
                returnValue.ResultCode = TaskResultCode.NotSupported;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                return returnValue;
            }

            var attributeName = GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.WipeHddReadWrite);
            var wipeHDDBios = GetBIOSAttributePropertyValue(biosAttribs, attributeName, BIOS_CURRENT_VALUE)?.CurrentValue;
            if (wipeHDDBios == null || wipeHDDBios == BIOS_WIPE_HDD_UNSUPPORTED)
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-WHD2", "HDD Wipe not supported on the target system");
                returnValue.ResultCode = TaskResultCode.NotSupported;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                return returnValue;
            }

            if (!DoesTrustRelationshipExist(biosAttribs, wsManClient))
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-WHD3", "No Trust Relationship exists");
                returnValue.ResultCode = TaskResultCode.BiosReject;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                return returnValue;
            }

            SetBIOSAttribute(connection, attributeName, BIOS_WIPE_HDD_ARMED, false, true, biosAttribs, returnValue);
            if (returnValue.ResultCode == TaskResultCode.Success)
            {
                GracefulReboot(wsManClient, connection, returnValue);
            }
            Log.Write(LogLevelEnum.Debug, "EXECUT-WHD4", $"TaskResults : {returnValue}");
            return returnValue;
        }
    }
}
