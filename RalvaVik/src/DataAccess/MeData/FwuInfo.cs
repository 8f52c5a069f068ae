/*
 * Talks to the firmware update interface through a HECI wrapper given at construction. Each public
 * query calls ExecuteCommand, which holds the parent's MasterLock while SendHeciRequest turns the
 * command code into a four-byte request and hands it to the parent. ExecuteCommand then checks the
 * reply header: a 32-bit command code at offset 0 and a 32-bit status at offset 4, with the
 * payload from offset 8. Callers get a decoded value, or null or zero when the exchange fails or
 * the reply type is not one ExecuteCommand passes back.
 */
using System;
using System.IO;

namespace RalvaVik.DataAccess.MeData
{
    /// <summary>
    /// FWU/GET information
    /// </summary>
    public class FwuInfo
    {
        /// <summary>
        /// FWU Status
        /// </summary>
        public enum FWU_STATUS
        {
            /// <summary>
            /// SUCCESS takes the implicit value 0, and every other status has an explicit number,
            /// so reordering the members changes no value.
            /// </summary>
            FWU_STATUS_SUCCESS,
            FWU_STATUS_SIZE_ERROR = 5,
            FWU_STATUS_NOT_AVAILABLE = 29,
            FWU_STATUS_NOT_FOUND = 129,
            FWU_STATUS_INVALID_ACCESS = 132,
            FWU_STATUS_INVALID_HANDLE = 131,
            FWU_STATUS_INVALID_PARAMS = 133,
            FWU_STATUS_DEVICE_ERROR = 139,
            FWU_STATUS_BUFFER_TOO_SMALL = 143,
            FWU_STATUS_INVALID_COMMAND = 141,
            FWU_STATUS_INVALID_BUFFER = 145,
            FWU_STATUS_ALREADY_STARTED = 149,
            FWU_STATUS_FAILURE = 158,
            FWU_STATUS_IMAGE_INVALID = 165,
            FWU_STATUS_OUT_OF_MEMORY = 190,
            FWU_STATUS_UPDATE_IMAGE_INVALID = 513,
            FWU_STATUS_UPDATE_INTEGRITY_FAILURE = 514,
            FWU_STATUS_UPDATE_SKU_MISMATCH = 515,
            FWU_STATUS_UPDATE_FW_VERSION_MISMATCH = 516,
            FWU_STATUS_UPDATE_GENERAL_FAILURE = 517,
            FWU_STATUS_UPDATE_OUT_OF_RESOURCES = 518,
            FWU_STATUS_UPDATE_ERROR_CREATING_FT = 520,
            FWU_STATUS_UPDATE_SAL_NOTIFICATION_ERROR = 521,
            FWU_STATUS_UPDATE_FLASH_CODE_PARTITION_INVALID = 528,
            FWU_STATUS_UPDATE_FLASH_NFT_PARTITION_INVALID = 529,
            FWU_STATUS_UPDATE_ILLEGAL_IMAGE_LENGTH = 530,
            FWU_STATUS_UPDATE_HOST_RESET_REQUIRED = 532,
            FWU_STATUS_UPDATE_DOWNGRADE_VETOED = 537,
            FWU_STATUS_UPDATE_WRITE_FILE_FAILURE = 554,
            FWU_STATUS_UPDATE_READ_FILE_FAILURE = 555,
            FWU_STATUS_UPDATE_PARTITION_LAYOUT_NOT_COMPATIBLE = 557,
            FWU_STATUS_UPDATE_FW_UPDATE_IS_DISABLED = 559,
            FWU_STATUS_UPDATE_PASSWORD_NOT_MATCHED = 560,
            FWU_STATUS_UPDATE_PASSWORD_EXCEED_MAXIMUM_RETRY = 561,
            FWU_STATUS_UPDATE_UPV_VERSION_MISMATCHED = 563,
            FWU_STATUS_UPDATE_REJ_IPU_FULL_UPDATE_NEEDED = 566,
            FWU_STATUS_UPDATE_IPU_NAMEID_NOT_FOUND = 567,
            FWU_STATUS_UPDATE_RESTORE_POINT_INVALID = 568,
            FWU_STATUS_UPDATE_RESTORE_POINT_OPERATION_NOT_ALLOWED = 570,
            FWU_STATUS_UPDATE_REJECT_RESTORE_POINT_REQUEST_FLASH_IN_RECOVERY = 575,
            FWU_STATUS_UPDATE_REJECTED_WRONG_UPDATE_OPERATION = 581,
            FWU_STATUS_UPDATE_REJECT_UPDATE_PG_IN_PROGRESS = 589,
        }

        /// <summary>
        /// FWU HECI Command
        /// </summary>
        public enum HeciCommand
        {
            /// <summary>
            /// Values start at 0 and rise by one, so each request has an even value and its reply
            /// the next odd one, e.g. FWU_GET_VERSION is 0 and FWU_GET_VERSION_REPLY is 1.
            /// </summary>
            FWU_GET_VERSION,
            FWU_GET_VERSION_REPLY,
            FWU_START,
            FWU_START_REPLY,
            FWU_DATA,
            FWU_DATA_REPLY,
            FWU_END,
            FWU_END_REPLY,
            FWU_GET_INFO,
            FWU_GET_INFO_REPLY,
            FWU_GET_FEATURE_STATE,
            FWU_GET_FEATURE_STATE_REPLY,
            FWU_GET_FEATURE_CAPABILITY,
            FWU_GET_FEATURE_CAPABILITY_REPLY,
            FWU_GET_PLATFORM_TYPE,
            FWU_GET_PLATFORM_TYPE_REPLY,
            FWU_VERIFY_OEMID,
            FWU_VERIFY_OEMID_REPLY,
            FWU_GET_OEMID,
            FWU_GET_OEMID_REPLY,
            FWU_IMAGE_COMPATABILITY_CHECK,
            FWU_IMAGE_COMPATABILITY_CHECK_REPLY,
            FWU_GET_UPDATE_DATA_EXTENSION,
            FWU_GET_UPDATE_DATA_EXTENSION_REPLY,
            FWU_GET_RESTORE_POINT_IMAGE,
            FWU_GET_RESTORE_POINT_IMAGE_REPLY,
            FWU_GET_IPU_PT_ATTRB,
            FWU_GET_IPU_PT_ATTRB_REPLY,
            FWU_GET_FWU_INFO_STATUS,
            FWU_GET_FWU_INFO_STATUS_REPLY,
            GET_ME_FWU_INFO,
            GET_ME_FWU_INFO_REPLY,

            /// <summary>
            /// GET_ME_FWU_INFO_REPLY ends the implicit run at 31, so these explicit values continue
            /// the same even-request, odd-reply numbering from 32.
            /// </summary>
            FWU_CONFIRM_LIVE_PING = 32,
            FWU_CONFIRM_LIVE_PING_REPLY = 33,
            FWU_VERIFY_PWD = 34,
            FWU_VERIFY_PWD_REPLY = 35,
            FWU_GET_RESTORE_POINT_IMAGE_DATA = 36,
            FWU_GET_RESTORE_POINT_IMAGE_DATA_REPLY = 37,
        }

        /// <summary>
        /// HECI Obj.
        /// </summary>
        private readonly HeciWrapper parent;

        /// <summary>
        ///  .ctor
        /// </summary>
        /// <param name="parent">the parent heci wrapper</param>
        public FwuInfo(HeciWrapper parent)
        {
            // Kept for its MasterLock and its ExecuteCommand, which every request goes through.
            this.parent = parent;
        }

        /// <summary>
        /// Execute the given command on the heci 
        /// </summary>
        /// <param name="command">the command</param>
        /// <param name="data">extra data to send</param>
        /// <returns>the response or null upon error</returns>
        private object ExecuteCommand(HeciCommand command, byte[] data)
        {
            // The lock covers both the send and the parsing of the reply, so other code locking
            // the same object cannot interleave its requests with this one.
            lock (parent.MasterLock)
            {
                byte[] response = SendHeciRequest(command, data);
                if (response == null)
                    return null;
                // The reply code and the status are read as 32-bit integers in the machine's byte
                // order; the reply must be at least 8 bytes long or BitConverter throws.
                HeciCommand c = (HeciCommand)BitConverter.ToInt32(response, 0);

                /* check status */
                int status = BitConverter.ToInt32(response, 4);
                // Any nonzero status yields null, so callers cannot tell a firmware error from a
                // failed transport or an unexpected reply.
                if (status != 0)
                {
                    return null;
                }

                // Only these two reply types are passed back; any other reply code yields null
                // even when its status is zero.
                if (c == HeciCommand.FWU_GET_VERSION_REPLY ||
                    c == HeciCommand.FWU_GET_FEATURE_CAPABILITY_REPLY)
                {
                    return response;
                }

                return null;
            }
        }

        /// <summary>
        ///  sends the an heci command
        /// </summary>
        /// <param name="command">the command</param>
        /// <param name="data">the data if any</param>
        /// <returns>the response</returns>
        private byte[] SendHeciRequest(HeciCommand command, byte[] data)
        {
            if (data == null)
                data = new byte[0];

            // The writer comes from Utils and its base stream must be a MemoryStream for the cast
            // below; the command is written as a four-byte uint, e.g. FWU_GET_FEATURE_CAPABILITY
            // as 12.
            BinaryWriter writer = Utils.GetBinaryWriter();
            writer.Write((uint)command);

            // The bytes are copied out with ToArray before the writer is recycled, because a
            // recycled writer may be handed out and reused.
            byte[] tmp = ((MemoryStream)writer.BaseStream).ToArray();
            Utils.RecycleBinaryWriter(writer);

            // The parent returns the raw reply bytes, and ExecuteCommand treats a null result as
            // failure.
            tmp = parent.ExecuteCommand(tmp, 2000);

            return tmp;
        }

        /// <summary>
        /// Gets the ME FW Capabilities
        /// </summary>
        /// <returns>the capabilities</returns>
        public uint FWU_GetMeFwCapabilities()
        {
            object response = ExecuteCommand(HeciCommand.FWU_GET_FEATURE_CAPABILITY, null);
            if (response != null)
            {
                // The capability word sits right after the 8-byte header, at offset 8.
                return BitConverter.ToUInt32((byte[])response, 8);
            }

            // Zero is returned on any failure, which a caller cannot tell apart from a device that
            // reports no capabilities.
            return 0;
        }

        /// <summary>
        /// Gets the FW Version from the ME
        /// </summary>
        /// <returns>the FW version if found, otherwise null</returns>
        public object FWU_GetVersion()
        {
            // Declared dynamic so the byte[] returned as object can go to BitConverter without a
            // cast; those calls are bound at run time.
            dynamic response = ExecuteCommand(HeciCommand.FWU_GET_VERSION, null);
            if (response == null)
            {
                return null;
            }

            // The payload after the 8-byte header holds a status word at 8, four words at 12 to 24
            // kept under their Unknown names, and the version at 28.
            uint status = BitConverter.ToUInt32(response, 8);

            uint unknown1 = BitConverter.ToUInt32(response, 12);
            uint unknown2 = BitConverter.ToUInt32(response, 16);
            uint unknown3 = BitConverter.ToUInt32(response, 20);
            uint unknown4 = BitConverter.ToUInt32(response, 24);
            // The 16-bit parts at offsets 28, 30, 32 and 34 become major, minor, build and
            // revision, so the reply must be at least 36 bytes long or BitConverter throws.
            Version version = new Version(BitConverter.ToUInt16(response, 28),
                BitConverter.ToUInt16(response, 30),
                BitConverter.ToUInt16(response, 32),
                BitConverter.ToUInt16(response, 34));

            // An anonymous type is returned as object, so callers can read its members only
            // through dynamic or reflection.
            return new
            {
                Status = status,
                Unknown1 = unknown1,
                Unknown2 = unknown2,
                Unknown3 = unknown3,
                Unknown4 = unknown4,
                Version = version
            };
        }

        /// <summary>
        /// FWU/GET info
        /// </summary>
        /// <returns></returns>
        public object FWU_GetMeFwuInfo()
        {
            return null;
        }
    }
}
