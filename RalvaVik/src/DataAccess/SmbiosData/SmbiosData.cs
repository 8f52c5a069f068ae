/*
 * Reads the Intel OEM SMBIOS records through WMI and exposes the manageability SKU, ME firmware
 * version and AMT feature switches they hold. The constructor first takes type 131 structures,
 * parsing the SKU and firmware version from each one that passes VerifyType131Struct, then takes
 * type 130 structures and sets the AMT flags from each that passes VerifyType130Struct. That order
 * matters because the IDE-R and SRoU flags compare against FwVersion. When no record matches or
 * the scope does not connect, the properties keep their defaults.
 */
using System;
using System.Linq;
using System.Management;
using System.Text;

namespace RalvaVik.DataAccess.SmbiosData
{
    public class SmbiosData
    {
        /// <summary>
        /// Offsets count from a structure's first byte; under the SMBIOS layout byte 0 is the type
        /// and byte 1 the formatted-area length, which must be 64 for the type 131 record, with its
        /// four-byte signature at offset 56.
        /// </summary>
        private const int OffsetSmbiosStructLength = 1;
        private const int OffsetSmbiosStructureId = 56;
        private const int SmbiosIntelOemType131Length = 64;
        private const int OffsetSmbiosIntelOemType131MeCapabilities = 24;
        private const int OffsetSmbiosIntelOemType131MeFwVersion = 28;

        private static void DEBUGSTMT(string str)
        {
        }

        public IntelManageabilitySku ManageabilitySku { get; private set; }
        public Version FwVersion { get; private set; }
        public bool IsSmbiosRecordFound { get; private set; }
        public bool IsRSEEnabledInBios { get; private set; }

        public bool AMTSupported { get; private set; }
        public bool AMTEnabled { get; private set; }
        public bool IDEREnabledInBios { get; private set; }
        public bool SRoUEnabledInBios { get; private set; }
        public bool SOLEnabledInBios { get; private set; }
        public bool KVMEnabledInBIOS { get; private set; }

        public SmbiosData()
        {
            var scope = new ManagementScope("root\\WMI");
            scope.Connect();
            if (scope.IsConnected)
            {
                var type131Structs = SmbiosReader.GetRawBiosStructByType(scope, 131);
                // Each matching structure overwrites the previous one's values, so with several
                // valid records the last one wins.
                foreach (var smbiosStruct in type131Structs)
                {
                    if (VerifyType131Struct(smbiosStruct))
                    {
                        ManageabilitySku = ParseManageabilitySku(smbiosStruct);

                        var intelOemMeCapabilities =
                            BitConverter.ToUInt32(smbiosStruct, OffsetSmbiosIntelOemType131MeCapabilities);

                        FwVersion = ParseMeFwVersion(smbiosStruct);
                        IsSmbiosRecordFound = true;
                    }
                }

                var type130Structs = SmbiosReader.GetRawBiosStructByType(scope, 130);
                foreach (var smbiosStruct in type130Structs)
                {
                    if (VerifyType130Struct(smbiosStruct))
                    {
                        ParseAMTSpecificOEMType130(smbiosStruct);
                    }
                }
            }
        }

        /// <summary>
        /// Skip and Take do not throw on a short array, so a structure ending before offset 60
        /// yields a shorter string and is rejected.
        /// </summary>
        private static bool VerifyType131Struct(byte[] rawBytes)
        {
            var dataLenPos = OffsetSmbiosStructLength;
            var lengthByte = rawBytes[dataLenPos];
            var signature = Encoding.ASCII.GetString(rawBytes.Skip(OffsetSmbiosStructureId).Take(4).ToArray());

            return lengthByte == SmbiosIntelOemType131Length && signature.Equals("vPro");
        }

        private bool VerifyType130Struct(byte[] smbiosStruct)
        {
            byte recType = smbiosStruct[0];
            string signature = Encoding.ASCII.GetString(smbiosStruct, 4, 4);
            DEBUGSTMT(string.Format("\nRecType = {0} and Signature = {1}", recType, signature));

            return recType == 130 && signature == "$AMT";
        }

        private void ParseAMTSpecificOEMType130(byte[] smbiosStruct)
        {
            byte oemCaps3 = smbiosStruct[0x10];
            byte rseBit = 0x40;
            byte[] objt = { oemCaps3, rseBit };

            DEBUGSTMT(string.Format(
                "oemCaps3 and RSEbit = {0} OemCaps3: {1} and RSEbit: {2}."
                , Utils.BytesToHex(objt, 1)
                , oemCaps3, rseBit));

            DEBUGSTMT("Type130 dump:\n" + Utils.BytesToHexReadable(smbiosStruct, 1));


            // RSE tests bit 0x40 of byte 0x10, so 0x41 gives true and 0x01 false; the other flags
            // need their byte to equal exactly 0x01, and any other nonzero value reads as
            // disabled.
            IsRSEEnabledInBios = (oemCaps3 & rseBit) == rseBit;
            AMTSupported = smbiosStruct[0x08] == 0x01;
            AMTEnabled = smbiosStruct[0x09] == 0x01;
            // Byte 0x0A feeds two flags split by firmware version: below 10.1 it sets IDER, from
            // 11.0 up it sets SRoU, and a version from 10.1 up to but not including 11.0 leaves
            // both false.
            IDEREnabledInBios = smbiosStruct[0x0A] == 0x01 && FwVersion < new Version("10.1");
            SRoUEnabledInBios = smbiosStruct[0x0A] == 0x01 && FwVersion >= new Version("11.0");
            SOLEnabledInBios = smbiosStruct[0x0B] == 0x01;
            KVMEnabledInBIOS = smbiosStruct[0x12] == 0x01;

            DEBUGSTMT(string.Format(
                "SMBIOS Type130  AMTSupported: {0} AMTEnabled: {1} IDEREnabledInBios: {2} " +
                "SRoUEnabledInBios: {3} SOLEnabledInBios: {4} KVMEnabledInBIOS: {5}"
                , AMTSupported, AMTEnabled, IDEREnabledInBios,
                SRoUEnabledInBios, SOLEnabledInBios, KVMEnabledInBIOS));
        }

        /// <summary>
        /// Tests bits 0x08, 0x10 and 0x20 of the 16-bit word at offset 24 in that order, so the
        /// first set bit wins: 0x0018 gives AMT, 0x0030 gives ISM, and none of the three gives
        /// Consumer.
        /// </summary>
        private static IntelManageabilitySku ParseManageabilitySku(byte[] smbiosStruct)
        {
            var intelOemMeCapabilities = BitConverter.ToUInt16(smbiosStruct, OffsetSmbiosIntelOemType131MeCapabilities);
            if ((intelOemMeCapabilities & 0x0008) == 0x0008)
            {
                return IntelManageabilitySku.AMT;
            }

            if ((intelOemMeCapabilities & 0x0010) == 0x0010)
            {
                return IntelManageabilitySku.ISM;
            }

            if ((intelOemMeCapabilities & 0x0020) == 0x0020)
            {
                return IntelManageabilitySku.SBA;
            }

            return IntelManageabilitySku.Consumer;
        }

        /// <summary>
        /// The version occupies four consecutive 16-bit words at offsets 28, 30, 32 and 34, read
        /// with BitConverter in machine byte order.
        /// </summary>
        private static Version ParseMeFwVersion(byte[] smbiosStruct)
        {
            ushort majorVer = BitConverter.ToUInt16(smbiosStruct, OffsetSmbiosIntelOemType131MeFwVersion);
            ushort minorVer = BitConverter.ToUInt16(smbiosStruct, (OffsetSmbiosIntelOemType131MeFwVersion + 2));
            ushort hotFixVer = BitConverter.ToUInt16(smbiosStruct, (OffsetSmbiosIntelOemType131MeFwVersion + 4));
            ushort buildVer = BitConverter.ToUInt16(smbiosStruct, (OffsetSmbiosIntelOemType131MeFwVersion + 6));

            return new Version(minorVer, majorVer, buildVer, hotFixVer);
        }
    }
}
