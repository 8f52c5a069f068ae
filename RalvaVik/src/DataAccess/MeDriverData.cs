/*
 * Reads firmware details from the management engine through a HeciWrapper during construction and
 * exposes them as properties with private setters. The constructor opens the "AMTHI" handle,
 * builds FwVersion from the handle's version table, and calls GatherAmthiData only when the handle
 * reports Connected. GatherAmthiData groups its queries by firmware version: 6.0 and later gets
 * the account, SKU, audit, provisioning, hash, network and remote-access data, and 8.1.20 and
 * later also gets EHBC state and security settings. Any exception that reaches the constructor is
 * logged and swallowed, so properties not reached keep their defaults.
 */
using System;
using RalvaVik.DataAccess.MeData;

namespace RalvaVik.DataAccess
{
    public class MeDriverData
    {
        public  IntelManageabilitySku ManageabilitySku { get; private set; }
        public Version FwVersion { get; private set; }

        public bool IsEhbcEnabled { get; private set; }
        public MeAuditRecord LastConfigurationRecord { get; private set; }
        public string PkiDnsSuffix { get; private set; }
        public string BiosVersion { get; private set; }
        public string UUID { get; private set; }
        public MeHashEntry[] RootHashEntries { get; private set; }
        public LanInterface WiredInterfaceSettings { get; private set; }
        public LanInterface WirelessInterfaceSettings { get; private set; }
        public bool IsAmthiConnected { get; }

        public AmtControlMode CurrentControlMode { get; private set; }


        /// <summary>
        /// WsmanData reads element 0 as the WS-Management user name and element 1 as its password.
        /// </summary>
        public string[] LocalSystemAccount { get; private set; }
        public RemoteAccessStatus CIRAStatus { get; private set; }
        public MeSecuritySettings MeCaps { get; private set; }
        /// <summary>
        /// Starts as None, so it stays None when the firmware is older than 6.0 or when a query
        /// before this one throws.
        /// </summary>
        public HeciMeInfo.ProvisioningStateEnum ProvisioningState { get; private set; } = HeciMeInfo.ProvisioningStateEnum.None;
        
        public MeDriverData()
        {
            try
            {
                var heciHandle = new HeciWrapper("AMTHI");
                IsAmthiConnected = heciHandle.Status == HeciWrapper.HeciStatus.Connected;
                // The version table is read even when the handle is not Connected, so a failed
                // handle usually throws here and goes to the catch.
                var version = heciHandle.MeInfo.GetVersions();
                // Joins two table entries, for example "11.8" and "55" into Version 11.8.55. A
                // missing key or non-numeric text throws, and GatherAmthiData is then skipped.
                FwVersion = new Version(version.Versions["AMT"] + "." + version.Versions["Build Number"]);
                // FwVersion must be set before this call because every branch in GatherAmthiData
                // compares against it.
                if (IsAmthiConnected) GatherAmthiData(heciHandle);
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to communicate with the AMT device. Limited data will be retrieved.");
                //in case of an error, just move on.
            }
        }

        private void GatherAmthiData(HeciWrapper meiHandle)
        {
            if (FwVersion == null)
            {
                FwVersion = null;
            }
            
            if (FwVersion >= new Version("6.0"))
            {
                // These eight calls have no try block, so an exception in any of them propagates
                // to the constructor's catch and every later property stays at its default.
                LocalSystemAccount = meiHandle.MeInfo.GetLocalSystemAccount();
                ManageabilitySku = GetMeManSkuValue(meiHandle);
                LastConfigurationRecord = meiHandle.MeInfo.GetAuditRecord();
                ProvisioningState = meiHandle.MeInfo.GetProvisioningState();
                CurrentControlMode = meiHandle.MeInfo.GetCurrentControlMode();
                RootHashEntries = meiHandle.MeInfo.EnumerateHashHandles();
                PkiDnsSuffix = meiHandle.MeInfo.GetPkiFqdnSuffix();
                UUID = meiHandle.MeInfo.GetUUID();

                // The three calls below each have their own try block, so a failure leaves only
                // that one property null and is written to the console.
                try
                {
                    CIRAStatus = meiHandle.ClientConnect.GetConnectionStatus();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

                try
                {
                    WiredInterfaceSettings = meiHandle.MeInfo.GetNetworkInterfaceSettings(false);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

                try
                {
                    WirelessInterfaceSettings = meiHandle.MeInfo.GetNetworkInterfaceSettings(true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                BiosVersion = meiHandle.Versions.BiosVersion;
            }
            // Version compares component by component. Version 7.0 runs only the block above,
            // while 8.1.20 or later runs both blocks. A two-part 8.1 counts as lower than 8.1.20
            // because its missing build component sorts first.
            if (FwVersion >= new Version("8.1.20"))
            {
                // If GetEhbcState returns null, the ?. gives null, the comparison is false, and
                // IsEhbcEnabled becomes false.
                IsEhbcEnabled = meiHandle.MeInfo.GetEhbcState()?.EhbcState == MeEhbcState.EhbcStateEnum.EHBCStateEnabled;
                MeCaps = meiHandle.MeInfo.GetMeSecuritySettings();
            }
        }
        
        /// <summary>
        /// Parses the "Sku" entry as a decimal int and tests the masks in a fixed order, returning
        /// on the first match. For example, 16392 (0x4008) has both the 0x4000 and 0x0008 bits and
        /// returns AMT, because that test runs before the consumer test. Consumer is returned only
        /// when none of the other four masks match. Unknown is returned for a null string or when
        /// no mask matches. Text that is not a decimal int makes int.Parse throw out of this
        /// method.
        /// </summary>
        private IntelManageabilitySku GetMeManSkuValue(HeciWrapper heciHandle)
        {
            const int consumerBoardEnable = 0x4000;
            const int amtSkuMask = 0x0008;
            const int amtThreeSkuMask = 0x0010;
            // Evaluates to 0x10000, which is 65536.
            const int sbaSkuMask = 0x0001 << 16;
            const int standardSkuMask = 0x8000;

            string skuString = heciHandle.Versions?.Versions[(object) "Sku"].ToString();
            if (skuString != null)
            {
                int sku = int.Parse(skuString);
                bool isConsumerSku = (consumerBoardEnable & sku) == consumerBoardEnable;
                if ((amtSkuMask & sku) == amtSkuMask) return IntelManageabilitySku.AMT;
                if ((amtThreeSkuMask & sku) == amtThreeSkuMask) return IntelManageabilitySku.ISM;
                if ((sbaSkuMask & sku) == sbaSkuMask) return IntelManageabilitySku.SBA;
                if ((standardSkuMask & sku) == standardSkuMask) return IntelManageabilitySku.LVL3;
                if (isConsumerSku) return IntelManageabilitySku.Consumer;
            }

            return IntelManageabilitySku.Unknown;
        }
    }
}
