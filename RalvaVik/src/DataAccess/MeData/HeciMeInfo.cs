/*
 * Queries and configures the management engine through the parent HeciWrapper. Each public method
 * packs a request with SendHeciRequest, runs it through ExecuteCommand under the parent's
 * MasterLock, and casts the object that comes back. ExecuteCommand reads the command code, length
 * and status from the reply header and parses the payload according to the reply's code. It
 * returns typed objects, strings, enums, booleans, the raw buffer or the status itself. Some reply
 * cases check the status and return null on failure, while others ignore it. Getters that return a
 * value type replace a null reply with a fallback such as Unknown, None, false or NOT_READY.
 */
using System;
using System.Collections;
using System.IO;

namespace RalvaVik.DataAccess.MeData
{
    /// <summary>
    /// Abstraction around ME HECI (sol/ider/kvm) communication protocol
    /// </summary>
    public class HeciMeInfo
    {
        #region AMT Codes

        public enum HashAlgorithmEnum
        {
            MD5,
            SHA1,
            SHA256,
            SHA512
        }

        /// <summary>
        /// Every request and reply pair differs only by 0x80 in the second byte. For example,
        /// CODE_VERSIONS_REQUEST is 0x0400001A and its reply is 0x0480001A. STATE_GET_AMT_STATE
        /// uses group byte 0x01, and all the others use 0x04.
        /// </summary>
        public enum HeciCommand
        {
            STATE_GET_AMT_STATE_REQUEST = (0x01 << 24) | (0x00 << 16) | (0 << 8) | 0x01,
            STATE_GET_AMT_STATE_RESPONSE = (0x01 << 24) | (0x80 << 16) | (0 << 8) | 0x01,

            CODE_VERSIONS_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x1A,
            CODE_VERSIONS_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x1A,

            PROVISIONING_MODE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x08,
            PROVISIONING_MODE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x08,

            PROVISIONING_STATE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x11,
            PROVISIONING_STATE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x11,

            GET_MAC_ADDRESSES_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x25,
            GET_MAC_ADDRESSES_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x25,

            GENERATE_RNG_SEED_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x28,
            GENERATE_RNG_SEED_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x28,

            GET_RNG_SEED_STATUS_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2E, // get_RNG_Seed_Status_request
            GET_RNG_SEED_STATUS_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2E,// get_RNG_Seed_Status_response

            GET_ZERO_TOUCH_ENABLED_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x30, //get_Zero_Touch_Enabled_request;
            GET_ZERO_TOUCH_ENABLED_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x30, //get_Zero_Touch_Enabled_response;

            GET_PROVISIONING_TLS_MODE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2B,
            GET_PROVISIONING_TLS_MODE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2B,

            START_CONFIGURATION_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x29,
            START_CONFIGURATION_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x29,

            SET_PROVISIONING_SERVER_OTP_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2A,
            SET_PROVISIONING_SERVER_OTP_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2A,

            SET_DNS_SUFFIX_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2F,
            SET_DNS_SUFFIX_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2F,

            ENUMERATE_HASH_HANDLES_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2C,
            ENUMERATE_HASH_HANDLES_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2C,

            GET_CERTHASH_ENTRY_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x2D, // get_Hash_Request
            GET_CERTHASH_ENTRY_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x2D,

            GET_PKI_FQDN_SUFFIX_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x36,
            GET_PKI_FQDN_SUFFIX_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x36,

            GET_AUDIT_RECORD_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x50,
            GET_AUDIT_RECORD_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x50,

            GET_PID_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x3B,
            GET_PID_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x3B,

            SET_CONF_SERVER_FQDN_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x34,
            SET_CONF_SERVER_FQDN_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x34,

            GET_CONF_SERVER_FQDN_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x33,
            GET_CONF_SERVER_FQDN_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x33,

            SET_CERTHASH_STATE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x37,
            SET_CERTHASH_STATE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x37,

            ADD_CERTHASH_ENTRY_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x38,
            ADD_CERTHASH_ENTRY_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x38,

            DELETE_CERTHASH_ENTRY_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x39,
            DELETE_CERTHASH_ENTRY_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x39,

            SET_ZTC_MODE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x3A,
            SET_ZTC_MODE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x3A,

            GET_LOCAL_SYSTEM_ACCOUNT_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x67,
            GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x67,

            GET_CONTROL_MODE_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x6B,
            GET_CONTROL_MODE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x6B,

            GET_UUID_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x5C,
            GET_UUID_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x5C,

            UNPROVISION_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x10, //Heci_GetUnprovisionRequest;
            UNPROVISION_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x10, //Heci_GetUnprovisionResponse;

            GET_EHBC_STATE = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x84, /*get_ehbc_state_request*/
            GET_EHBC_STATE_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x84, /*get_ehbc_state_response*/

            GET_LAN_INTERFACE_SETTINGS = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x48, /*get_LAN_Interface_Settings_request*/
            GET_LAN_INTERFACE_SETTINGS_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x48, /*get_LAN_Interface_Settings_response */

            GET_SECURITY_PARAMETERS_REQUEST = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x1B,
            GET_SECURITY_PARAMETERS_RESPONSE = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x1B,
        }

        /// <summary>
        /// Unknown is the value GetRandomGeneratorStatus returns when no reply is parsed. The other
        /// values are cast from the reply's 4-byte field.
        /// </summary>
        public enum RandomGeneratorStatus
        {
            Unknown = -1,
            Exists = 0,
            InProgress = 1,
            NotExist = 2
        }

        /// <summary>
        /// None is the value GetProvisioningState returns when no reply is parsed.
        /// </summary>
        public enum ProvisioningStateEnum
        {
            None = -1,
            Pre = 0,
            In = 1,
            Post = 2
        }

        /// <summary>
        /// Cast directly from the 4-byte value at offset 16 of the reply.
        /// </summary>
        public enum ProvisioningTlsModeEnum
        {
            PKI = 0,
            PSK = 1
        }

        #endregion

        /// <summary>
        /// The parent supplies the MasterLock and the send-and-receive call used by every request.
        /// </summary>
        private readonly HeciWrapper parent;

        /// <summary>
        /// Each version is cast to a single byte when written, giving the first two bytes of the
        /// request header.
        /// </summary>
        private const uint AMT_MAJOR_VERSION = 1;
        private const uint AMT_MINOR_VERSION = 1;

        private static void DEBUGSTMT(string str)
        {
        }

        /// <summary>
        /// Maps an algorithm to its digest length in bytes, for example SHA256 gives 32. Any value
        /// not listed gives 0.
        /// </summary>
        public static int GetHashSize(HashAlgorithmEnum HashAlgorithm)
        {
            switch (HashAlgorithm)
            {
                case HashAlgorithmEnum.MD5:   // 128 bits
                    return 16;
                case HashAlgorithmEnum.SHA1:  // 160 bits
                    return 20;
                case HashAlgorithmEnum.SHA256: //256
                    return 32;
                case HashAlgorithmEnum.SHA512://512
                    return 64;
                default:
                    return 0;
            }
        }
        public HeciMeInfo(HeciWrapper parent) { this.parent = parent; }

        /* Executes the command and returns an object equivalent to type of command */
        private object ExecuteCommand(HeciCommand command, byte[] data)
        {
            // The lock covers the send, the receive and the parse, so another caller cannot take
            // this reply. C# locks are re-entrant, so GetAmtState can call in while it already
            // holds the same lock.
            lock (parent.MasterLock)
            {
                byte[] buf = SendHeciRequest(command, data);
                if (buf == null)
                    return null;

                // The switch uses the code taken from the reply, which overwrites the requested
                // one. The header has the command at 4, the content length at 8 and the status at
                // 12, and the payload starts at 16.
                command = (HeciCommand)BitConverter.ToInt32(buf, 4);
                int contentLength = BitConverter.ToInt32(buf, 8);
                HeciWrapper.AMTSTATUS status = (HeciWrapper.AMTSTATUS)BitConverter.ToInt32(buf, 12);
                DEBUGSTMT(String.Format("\nReceived HECI response: {0} and status: {1}", command, status));

                switch (command)
                {
                    case HeciCommand.STATE_GET_AMT_STATE_RESPONSE:
                        return true;

                    case HeciCommand.CODE_VERSIONS_RESPONSE:
                        return new MeCoreVersions(buf);

                    case HeciCommand.PROVISIONING_MODE_RESPONSE:
                        return new MeProvisioningMode(buf);

                    case HeciCommand.PROVISIONING_STATE_RESPONSE:
                        // The value at offset 16 is cast straight to the enum, so a number with no
                        // named member comes back as an unnamed enum value.
                        return (ProvisioningStateEnum)BitConverter.ToInt32(buf, 16);

                    case HeciCommand.GET_MAC_ADDRESSES_RESPONSE:
                        DEBUGSTMT(String.Format("{0} Buf Length = {1} Msg Length = {2}\nRaw Data:\n{3}", command, buf.Length, contentLength, Utils.BytesToHexReadable(buf, 8)));
                        MeMacAddresses rmac = new MeMacAddresses();
                        // A content length of 10 is enough for the dedicated address, which is
                        // copied from offset 16. A length of 16 is enough for the host address,
                        // copied from 22. A shorter reply leaves that field null, so a length of
                        // 10 fills only Dedicated.
                        if (contentLength >= 10)
                        {
                            rmac.Dedicated = new byte[6];
                            Array.Copy(buf, 16, rmac.Dedicated, 0, 6);
                        }
                        if (contentLength >= 16)
                        {
                            rmac.Host = new byte[6];
                            Array.Copy(buf, 22, rmac.Host, 0, 6);
                        }
                        return rmac;

                    // The generate-seed, start-configuration and OTP replies give true without
                    // reading the status.
                    case HeciCommand.GENERATE_RNG_SEED_RESPONSE:
                        return true;

                    case HeciCommand.GET_RNG_SEED_STATUS_RESPONSE:
                        return (RandomGeneratorStatus)BitConverter.ToInt32(buf, 16);

                    // Any non-zero value counts as enabled.
                    case HeciCommand.GET_ZERO_TOUCH_ENABLED_RESPONSE:
                        return BitConverter.ToInt32(buf, 16) == 0 ? false : true;

                    case HeciCommand.GET_PROVISIONING_TLS_MODE_RESPONSE:
                        return (ProvisioningTlsModeEnum)BitConverter.ToInt32(buf, 16);

                    case HeciCommand.START_CONFIGURATION_RESPONSE:
                        return true;

                    case HeciCommand.SET_PROVISIONING_SERVER_OTP_RESPONSE:
                        return true;

                    // This case turns the header status into the boolean result, so a failed
                    // request returns false.
                    case HeciCommand.SET_DNS_SUFFIX_RESPONSE:
                        return (status == HeciWrapper.AMTSTATUS.SUCCESS);

                    // The whole reply buffer is returned as it is. EnumerateHashHandles reads the
                    // count and the handles from it.
                    case HeciCommand.ENUMERATE_HASH_HANDLES_RESPONSE:
                        return buf;

                    case HeciCommand.GET_CERTHASH_ENTRY_RESPONSE:
                        return new MeHashEntry(buf);

                    case HeciCommand.GET_PKI_FQDN_SUFFIX_RESPONSE:
                        DEBUGSTMT(String.Format("{0} Buf Length = {1} Msg Length = {2}\nRaw Data:\n{3}", command, buf.Length, contentLength, Utils.BytesToHexReadable(buf, 8)));
                        if (status != HeciWrapper.AMTSTATUS.SUCCESS) { return null; }
                        // A 2-byte length at offset 16 gives the number of UTF-8 bytes that follow
                        // from offset 18. For example, a length of 7 decodes bytes 18 to 24.
                        ushort len = BitConverter.ToUInt16(buf, 16);
                        return System.Text.Encoding.UTF8.GetString(buf, 18, len);

                    case HeciCommand.GET_AUDIT_RECORD_RESPONSE:
                        DEBUGSTMT(String.Format("{0} Buf Length = {1} Msg Length = {2}\nRaw Data:\n{3}", command, buf.Length, contentLength, Utils.BytesToHexReadable(buf, 8)));
                        if (status != HeciWrapper.AMTSTATUS.SUCCESS) { return null; }
                        return new MeAuditRecord(buf);

                    case HeciCommand.GET_PID_RESPONSE:
                        if (status != HeciWrapper.AMTSTATUS.SUCCESS) { return null; }
                        // Everything after the 16-byte header is decoded, so any trailing bytes
                        // become part of the string.
                        return System.Text.Encoding.UTF8.GetString(buf, 16, buf.Length - 16);

                    case HeciCommand.GET_CONF_SERVER_FQDN_RESPONSE:
                        if (status != HeciWrapper.AMTSTATUS.SUCCESS) { return null; }
                        // This uses the same length-prefixed layout as the PKI suffix, but a zero
                        // length gives null instead of an empty string.
                        ushort clen = BitConverter.ToUInt16(buf, 16);
                        if (clen > 0)
                        {
                            return System.Text.Encoding.UTF8.GetString(buf, 18, clen);
                        }
                        else
                        {
                            return null;
                        }

                    case HeciCommand.GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE:
                        if (status != HeciWrapper.AMTSTATUS.SUCCESS) { return null; }
                        // Two fixed 33-byte UTF-8 fields, at offsets 16 and 49, are each cut at
                        // their first NUL. A NUL at index 0 is not cut, so an empty field stays as
                        // 33 NUL characters.
                        string a = System.Text.Encoding.UTF8.GetString(buf, 16, 33);
                        int i = a.IndexOf('\0');
                        if (i > 0) { a = a.Substring(0, i); }
                        string b = System.Text.Encoding.UTF8.GetString(buf, 49, 33);
                        i = b.IndexOf('\0');
                        if (i > 0) { b = b.Substring(0, i); }
                        return new string[] { a, b };

                    case HeciCommand.UNPROVISION_RESPONSE:
                        // Returns the header status itself, which Unprovision passes on to its
                        // caller.
                        return status;

                    case HeciCommand.GET_CONTROL_MODE_RESPONSE:
                        // The value is boxed as a uint, and GetCurrentControlMode converts it with
                        // Convert.ToInt32.
                        return BitConverter.ToUInt32(buf, 16);

                    case HeciCommand.GET_UUID_RESPONSE:
                        return ConvertUUIDResponseToString(buf);

                    case HeciCommand.GET_EHBC_STATE_RESPONSE:
                        // These three cases build their object only when the status is SUCCESS and
                        // return null otherwise.
                        return status.Equals(HeciWrapper.AMTSTATUS.SUCCESS) ? new MeEhbcState(buf) : null;

                    case HeciCommand.GET_LAN_INTERFACE_SETTINGS_RESPONSE:
                        DEBUGSTMT(String.Format("{0} Buf Length = {1} Msg Length = {2}\nRaw Data:\n{3}",
                            command, buf.Length, contentLength, Utils.BytesToHexReadable(buf, 8)));
                        return status.Equals(HeciWrapper.AMTSTATUS.SUCCESS) ? new LanInterface(buf) : null;

                    case HeciCommand.GET_SECURITY_PARAMETERS_RESPONSE:
                        DEBUGSTMT(String.Format("{0} Buf Length = {1} Msg Length = {2}\nRaw Data:\n{3}",
                            command, buf.Length, contentLength, Utils.BytesToHexReadable(buf, 8)));
                        return status.Equals(HeciWrapper.AMTSTATUS.SUCCESS) ? new MeSecuritySettings(buf) : null;

                    // Any other reply code gives null, including a code that does not belong to
                    // the request that was sent.
                    default:
                        return null;
                }
            }
        }

        /* Sends the request to ME and gets a reply, for some commands reply can be null  */
        private byte[] SendHeciRequest(HeciCommand command, byte[] data)
        {
            // The header has the version bytes, two zero bytes, the 4-byte command and the 4-byte
            // payload length, followed by the payload; null data is sent with length 0.
            // parent.ExecuteCommand sends and receives in one call, with 2000 as its timeout
            // argument, and returns the reply bytes or null.
            if (data == null) { data = new byte[0]; }
            BinaryWriter writer = Utils.GetBinaryWriter();
            writer.Write((byte)AMT_MAJOR_VERSION);
            writer.Write((byte)AMT_MINOR_VERSION);
            writer.Write((Int16)0);
            writer.Write((uint)command);
            writer.Write(data.Length);
            writer.Write(data, 0, data.Length);
            byte[] buffer = ((MemoryStream)writer.BaseStream).ToArray();
            Utils.RecycleBinaryWriter(writer);
            buffer = parent.ExecuteCommand(buffer, 2000);
            return buffer;
        }

        /* takes byte array received from HECI and returns readable string */
        private string ConvertUUIDResponseToString(byte[] uuidResponse)
        {
            // Takes bytes 16 to 31 of the reply. The first three groups are written with their
            // bytes reversed and the last two in order, all as uppercase hex. For example, a
            // payload of 00 01 02 … 0F gives 03020100-0504-0706-0809-0A0B0C0D0E0F.
            byte[] guid = new byte[16];
            Array.Copy(uuidResponse, 16, guid, 0, 16);

            return BitConverter.ToString(guid, 3, 1) + BitConverter.ToString(guid, 2, 1) + BitConverter.ToString(guid, 1, 1) + BitConverter.ToString(guid, 0, 1)
                + "-" + BitConverter.ToString(guid, 5, 1) + BitConverter.ToString(guid, 4, 1) + "-" + BitConverter.ToString(guid, 7, 1) + BitConverter.ToString(guid, 6, 1)
                + "-" + BitConverter.ToString(guid, 8, 1) + BitConverter.ToString(guid, 9, 1) + "-" + BitConverter.ToString(guid, 10, 1) + BitConverter.ToString(guid, 11, 1)
                + BitConverter.ToString(guid, 12, 1) + BitConverter.ToString(guid, 13, 1)
                + BitConverter.ToString(guid, 14, 1) + BitConverter.ToString(guid, 15, 1);
        }

        /* AMT NIC commands */

        public LanInterface GetNetworkInterfaceSettings(bool isWireless = false)
        {
            // The interface selector is a 4-byte int: 1 for wireless, 0 otherwise. A status other
            // than SUCCESS gives null.
            return (LanInterface)ExecuteCommand(HeciCommand.GET_LAN_INTERFACE_SETTINGS, BitConverter.GetBytes(isWireless ? 1 : 0));
        }

        /// <summary>
        /// Checking for AMT support Asks the ME if he supports AMT on specifed interface
        /// </summary>
        public bool GetAmtState()
        {
            lock (parent.MasterLock)
            {
                // The payload is the 16 bytes of this GUID in Guid.ToByteArray order. The reply
                // case returns true without reading the status, so false means only that no reply
                // was parsed.
                object r = ExecuteCommand(HeciCommand.STATE_GET_AMT_STATE_REQUEST, new Guid("{89EC5009-1CDE-41F2-880A-274BACBC1159}").ToByteArray());
                if (r == null) { return false; }
                return (bool)r;
            }
        }

        private MeCoreVersions VersionsCache = null;
        /// <summary>
        /// Returns the ME version installed on platform, cached after the first call
        /// </summary>
        public MeCoreVersions GetVersions()
        {
            // A null result is not stored, so the next call asks the engine again.
            if (VersionsCache != null) { return VersionsCache; }
            VersionsCache = (MeCoreVersions)ExecuteCommand(HeciCommand.CODE_VERSIONS_REQUEST, null);
            return VersionsCache;
        }

        /// <summary>
        /// returns provisioning mode
        /// </summary>
        public MeProvisioningMode GetProvisioningMode()
        {
            object mode = ExecuteCommand(HeciCommand.PROVISIONING_MODE_REQUEST, null);
            if (mode != null) { return (MeProvisioningMode)mode; }
            // A missing reply is returned as a new object with mode Unknown instead of null.
            return new MeProvisioningMode() { ProvisioningMode = MeProvisioningMode.ProvisioningModeEnum.Unknown };
        }

        /// <summary>
        /// returns provisioning state
        /// </summary>
        public ProvisioningStateEnum GetProvisioningState()
        {
            object state = ExecuteCommand(HeciCommand.PROVISIONING_STATE_REQUEST, null);
            if (state != null) { return (ProvisioningStateEnum)state; }
            return ProvisioningStateEnum.None;
        }

        /// <summary>
        /// Either address in the result may be null if the reply's content length is too short for
        /// it.
        /// </summary>
        public MeMacAddresses GetMacAddresses()
        {
            return (MeMacAddresses)ExecuteCommand(HeciCommand.GET_MAC_ADDRESSES_REQUEST, null);
        }

        public bool GenerateRandomSeed()
        {
            return (bool)ExecuteCommand(HeciCommand.GENERATE_RNG_SEED_REQUEST, null);
        }

        public RandomGeneratorStatus GetRandomGeneratorStatus()
        {
            object status = ExecuteCommand(HeciCommand.GET_RNG_SEED_STATUS_REQUEST, null);
            if (status == null) { return RandomGeneratorStatus.Unknown; }
            return (RandomGeneratorStatus)status;
        }

        public bool GetZeroTouchEnabled()
        {
            object enabled = ExecuteCommand(HeciCommand.GET_ZERO_TOUCH_ENABLED_REQUEST, null);
            // The type check also covers a reply whose code differed from the request, which
            // ExecuteCommand would have parsed into some other type.
            if (enabled == null || enabled.GetType() != typeof(bool)) { return false; }
            return (bool)enabled;
        }

        public RandomGeneratorStatus GetProvisioningTlsModeRequest()
        {
            return (RandomGeneratorStatus)ExecuteCommand(HeciCommand.GET_PROVISIONING_TLS_MODE_REQUEST, null);
        }

        public bool StartConfiguration()
        {
            return (bool)ExecuteCommand(HeciCommand.START_CONFIGURATION_REQUEST, null);
        }

        /* Sets provisoner password OTP */
        public bool SetProvisioningServerOTP(string password)
        {
            // The password is sent as raw UTF-8 bytes, and its length appears only in the header's
            // length field.
            return (bool)ExecuteCommand(HeciCommand.SET_PROVISIONING_SERVER_OTP_REQUEST, System.Text.Encoding.UTF8.GetBytes(password));
        }

        public bool SetDnsSuffix(string suffix)
        {
            BinaryWriter writer = Utils.GetBinaryWriter();
            // The 2-byte prefix counts the characters of suffix. For ASCII text this equals the
            // number of UTF-8 bytes that follow; for example, "ab.cd" is sent as 5 followed by 5
            // bytes.
            writer.Write(BitConverter.GetBytes((ushort)suffix.Length));
            writer.Write(System.Text.Encoding.UTF8.GetBytes(suffix));
            byte[] buffer = ((MemoryStream)writer.BaseStream).ToArray();
            Utils.RecycleBinaryWriter(writer);
            return (bool)ExecuteCommand(HeciCommand.SET_DNS_SUFFIX_REQUEST, buffer);
        }

        /// <summary>
        /// Enumerates hash handles and returns list of ids
        /// </summary>
        public MeHashEntry[] EnumerateHashHandles()
        {
            byte[] response = (byte[])ExecuteCommand(HeciCommand.ENUMERATE_HASH_HANDLES_REQUEST, null);
            if (response == null) { return (new MeHashEntry[0]); }
            int count = 0;
            ArrayList list = new ArrayList();
            // A reply of 16 bytes or fewer has no count field and gives an empty array.
            if (response.Length > 16)
            {
                // The count is at offset 16, and 4-byte handles follow from offset 20. For
                // example, a count of 3 reads handles at 20, 24 and 28. Each handle is fetched
                // with its own ExecuteCommand call, which takes the lock again each time. The
                // handle is then set on the returned entry.
                count = BitConverter.ToInt32(response, 16);
                for (int i = 0; i < count; i++)
                {
                    uint handle = BitConverter.ToUInt32(response, 20 + (i * 4));
                    MeHashEntry e = GetHashEntry(handle);
                    e.Handle = handle;
                    list.Add(e);
                }
            }
            return (MeHashEntry[])list.ToArray(typeof(MeHashEntry));
        }

        private MeHashEntry GetHashEntry(uint handle)
        {
            return (MeHashEntry)ExecuteCommand(HeciCommand.GET_CERTHASH_ENTRY_REQUEST, BitConverter.GetBytes(handle));
        }

        /// <summary>
        /// Returns null when the status is not SUCCESS.
        /// </summary>
        public string GetPkiFqdnSuffix()
        {
            return (string)ExecuteCommand(HeciCommand.GET_PKI_FQDN_SUFFIX_REQUEST, null);
        }

        public string GetUUID()
        {
            return (string)ExecuteCommand(HeciCommand.GET_UUID_REQUEST, null);
        }

        /// <returns>AuditRecord or null of does not exist</returns>
        public MeAuditRecord GetAuditRecord()
        {
            // Returns null when the status is not SUCCESS.
            return (MeAuditRecord)ExecuteCommand(HeciCommand.GET_AUDIT_RECORD_REQUEST, null);
        }

        public MeEhbcState GetEhbcState()
        {
            return (MeEhbcState)ExecuteCommand(HeciCommand.GET_EHBC_STATE, null);
        }

        public string GetPID()
        {
            return (string)ExecuteCommand(HeciCommand.GET_PID_REQUEST, null);
        }

        /// <summary>
        /// Returns null on a failed status and also when the reported length is zero.
        /// </summary>
        public string GetConfigurationServerFqdn()
        {
            return (string)ExecuteCommand(HeciCommand.GET_CONF_SERVER_FQDN_REQUEST, null);
        }

        public string[] GetLocalSystemAccount()
        {
            // The request carries 40 zero bytes as its payload.
            return (string[])ExecuteCommand(HeciCommand.GET_LOCAL_SYSTEM_ACCOUNT_REQUEST, new byte[40]);
        }

        public MeSecuritySettings GetMeSecuritySettings()
        {
            return (MeSecuritySettings)ExecuteCommand(HeciCommand.GET_SECURITY_PARAMETERS_REQUEST, null);
        }
        public HeciWrapper.AMTSTATUS Unprovision(MeProvisioningMode.ProvisioningModeEnum mode)
        {
            // The mode is sent as a 4-byte int. No reply maps to NOT_READY; otherwise the reply's
            // header status is returned.
            object o = ExecuteCommand(HeciCommand.UNPROVISION_REQUEST, BitConverter.GetBytes((int)mode));
            if (o == null) { return HeciWrapper.AMTSTATUS.NOT_READY; }
            return (HeciWrapper.AMTSTATUS)o;
        }

        public AmtControlMode GetCurrentControlMode()
        {
            // Convert.ToInt32 turns a null reply into 0, so a missing reply becomes the
            // AmtControlMode value 0 instead of an exception.
            return (AmtControlMode)System.Convert.ToInt32(ExecuteCommand(HeciCommand.GET_CONTROL_MODE_REQUEST, null));
        }
    }
}
