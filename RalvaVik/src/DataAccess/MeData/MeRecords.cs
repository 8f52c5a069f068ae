using System;
using System.Collections;
using System.Net;
using System.Text;

namespace RalvaVik.DataAccess.MeData
{
    /// <summary>
    /// Replies of the AMTHI commands HeciMeInfo parses. Every reply has the 12-byte header, the
    /// status at offset 12 and the payload from offset 16.
    /// </summary>
    public enum AmtControlMode
    {
        NotProvisioned = 0,
        ClientControlMode = 1,
        AdminControlMode = 2
    }

    public class MeCoreVersions
    {
        /// <summary>
        /// Version text by name, e.g. "AMT" = "11.8", "Build Number" = "3425", "Sku" = "16392".
        /// </summary>
        public Hashtable Versions = new Hashtable();
        public string BiosVersion;

        /// <summary>
        /// Payload: the BIOS version in 65 bytes, a 4-byte count, then per entry a name and a value,
        /// each a 2-byte length and 20 bytes of text.
        /// </summary>
        public MeCoreVersions(byte[] buffer)
        {
            BiosVersion = Encoding.ASCII.GetString(buffer, 16, 65).Split('\0')[0];
            int count = BitConverter.ToInt32(buffer, 81);
            for (int i = 0; i < count; i++)
            {
                int offset = 85 + (i * 44);
                string name = Encoding.ASCII.GetString(buffer, offset + 2, BitConverter.ToUInt16(buffer, offset));
                Versions[name] = Encoding.ASCII.GetString(buffer, offset + 24, BitConverter.ToUInt16(buffer, offset + 22));
            }
        }
    }

    public class MeProvisioningMode
    {
        public enum ProvisioningModeEnum
        {
            Unknown = -1,
            None = 0,
            Enterprise = 1,
            SmallBusiness = 2,
            RemoteConnectivity = 3
        }

        public ProvisioningModeEnum ProvisioningMode;

        public MeProvisioningMode() { }

        public MeProvisioningMode(byte[] buffer)
        {
            ProvisioningMode = (ProvisioningModeEnum)BitConverter.ToInt32(buffer, 16);
        }
    }

    public class MeMacAddresses
    {
        public byte[] Dedicated;
        public byte[] Host;
    }

    public class MeHashEntry
    {
        public uint Handle;
        public string Name;
        public HeciMeInfo.HashAlgorithmEnum HashAlgorithm;
        public byte[] Hash;
        public bool IsActive;
        public bool IsDefault;

        /// <summary>
        /// Payload: default flag and active flag (4 bytes each), the hash in 64 bytes, the
        /// algorithm byte, then the name as a 2-byte length and its text.
        /// </summary>
        public MeHashEntry(byte[] buffer)
        {
            IsDefault = BitConverter.ToUInt32(buffer, 16) != 0;
            IsActive = BitConverter.ToUInt32(buffer, 20) != 0;
            HashAlgorithm = (HeciMeInfo.HashAlgorithmEnum)buffer[88];
            Hash = new byte[HeciMeInfo.GetHashSize(HashAlgorithm)];
            Array.Copy(buffer, 24, Hash, 0, Hash.Length);
            Name = Encoding.UTF8.GetString(buffer, 91, BitConverter.ToUInt16(buffer, 89));
        }
    }

    public class MeAuditRecord
    {
        public HeciMeInfo.ProvisioningTlsModeEnum ProvisioningTLSMode;
        public bool SecureDNS;
        public bool HostInitiated;
        public HeciMeInfo.HashAlgorithmEnum SelectedHashType;
        public byte[] SelectedHashData;
        public byte[] CaCertificateSerial1 = new byte[16];
        public byte[] CaCertificateSerial2 = new byte[16];
        public byte[] CaCertificateSerial3 = new byte[16];
        public bool AdditionalCaSerialNums;
        public string ProvServerIP;
        public DateTime TlsStartTime;
        public string ProvServerFQDN;

        /// <summary>
        /// Payload: TLS mode, secure DNS, host initiated and hash type (a byte each), the hash in
        /// 64 bytes, three 16-byte CA serials, the additional-serials byte, two flag bytes, the
        /// server IP as 16 bytes of text, the TLS start time as seven 2-byte fields (year, month,
        /// day of week, day, hour, minute, second), and the server FQDN as a length byte and text.
        /// </summary>
        public MeAuditRecord(byte[] buffer)
        {
            ProvisioningTLSMode = (HeciMeInfo.ProvisioningTlsModeEnum)buffer[16];
            SecureDNS = buffer[17] != 0;
            HostInitiated = buffer[18] != 0;
            SelectedHashType = (HeciMeInfo.HashAlgorithmEnum)buffer[19];
            SelectedHashData = new byte[HeciMeInfo.GetHashSize(SelectedHashType)];
            Array.Copy(buffer, 20, SelectedHashData, 0, SelectedHashData.Length);
            Array.Copy(buffer, 84, CaCertificateSerial1, 0, 16);
            Array.Copy(buffer, 100, CaCertificateSerial2, 0, 16);
            Array.Copy(buffer, 116, CaCertificateSerial3, 0, 16);
            AdditionalCaSerialNums = buffer[132] != 0;
            ProvServerIP = Encoding.ASCII.GetString(buffer, 135, 16);
            ushort year = BitConverter.ToUInt16(buffer, 151);
            if (year > 0)
            {
                TlsStartTime = new DateTime(year, BitConverter.ToUInt16(buffer, 153), BitConverter.ToUInt16(buffer, 157),
                    BitConverter.ToUInt16(buffer, 159), BitConverter.ToUInt16(buffer, 161), BitConverter.ToUInt16(buffer, 163));
            }
            ProvServerFQDN = Encoding.ASCII.GetString(buffer, 166, buffer[165]);
        }
    }

    public class MeEhbcState
    {
        public enum EhbcStateEnum
        {
            EHBCStateDisabled = 0,
            EHBCStateEnabled = 1
        }

        public EhbcStateEnum EhbcState;

        public MeEhbcState(byte[] buffer)
        {
            EhbcState = (EhbcStateEnum)BitConverter.ToInt32(buffer, 16);
        }
    }

    public class LanInterface
    {
        public enum DhcpModeEnum
        {
            Unknown = 0,
            Passive = 1,
            Active = 2
        }

        public bool IsEnabled;
        public IPAddress Ipv4Address;
        public bool IsDhcpEnabled;
        public DhcpModeEnum DhcpMode;
        public bool IsLinkUp;
        public byte[] MacAddress = new byte[6];

        /// <summary>
        /// "00:1A:2B:3C:4D:5E", the form Win32_NetworkAdapterConfiguration gives.
        /// </summary>
        public string MacAddressDisplayString
        {
            get { return BitConverter.ToString(MacAddress).Replace("-", ":"); }
        }

        /// <summary>
        /// Payload: enabled flag, IPv4 address (first octet in the high byte) and DHCP flag, 4
        /// bytes each; the DHCP mode byte, the link byte, and the 6-byte MAC address.
        /// </summary>
        public LanInterface(byte[] buffer)
        {
            IsEnabled = BitConverter.ToUInt32(buffer, 16) != 0;
            uint address = BitConverter.ToUInt32(buffer, 20);
            Ipv4Address = new IPAddress(new[] { (byte)(address >> 24), (byte)(address >> 16), (byte)(address >> 8), (byte)address });
            IsDhcpEnabled = BitConverter.ToUInt32(buffer, 24) != 0;
            DhcpMode = (DhcpModeEnum)buffer[28];
            IsLinkUp = buffer[29] != 0;
            Array.Copy(buffer, 30, MacAddress, 0, 6);
        }
    }

    public class MeSecuritySettings
    {
        public uint EnterpriseMode;
        public uint TLSEnabled;
        public uint HWCryptoEnabled;
        public HeciMeInfo.ProvisioningStateEnum ProvisioningState;
        public uint NetworkInterfaceEnabled;
        public uint SOLEnabled;
        public uint IDEREnabled;
        public uint FWUpdateEnabled;
        public uint LinkIsUp;
        public uint KvmEnabled;

        /// <summary>
        /// Payload: ten 4-byte values in the order of the fields.
        /// </summary>
        public MeSecuritySettings(byte[] buffer)
        {
            EnterpriseMode = BitConverter.ToUInt32(buffer, 16);
            TLSEnabled = BitConverter.ToUInt32(buffer, 20);
            HWCryptoEnabled = BitConverter.ToUInt32(buffer, 24);
            ProvisioningState = (HeciMeInfo.ProvisioningStateEnum)BitConverter.ToInt32(buffer, 28);
            NetworkInterfaceEnabled = BitConverter.ToUInt32(buffer, 32);
            SOLEnabled = BitConverter.ToUInt32(buffer, 36);
            IDEREnabled = BitConverter.ToUInt32(buffer, 40);
            FWUpdateEnabled = BitConverter.ToUInt32(buffer, 44);
            LinkIsUp = BitConverter.ToUInt32(buffer, 48);
            KvmEnabled = BitConverter.ToUInt32(buffer, 52);
        }
    }
}
