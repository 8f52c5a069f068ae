/*
 * Sends requests over the parent HeciWrapper and turns the replies into typed results for
 * remote-access status, enrollment state, profiles and user-initiated connections. Each public
 * method takes the parent's MasterLock, writes one request with SendCommand, then reads one reply
 * with ReadCommand, so no other caller's exchange can come between them. ReadCommand picks the
 * result type from the command code in the reply, not from the request that was sent. The profile
 * list is built inside ReadCommand, which sends one more request per handle and reads each of
 * those replies by calling itself.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace RalvaVik.DataAccess.MeData
{
    /// <summary>
    /// Abstraction around AMTHI HECI protocol
    /// </summary>
    public class AmthiClientConnection
    {
        private readonly HeciWrapper parent;
        /// <summary>
        /// These two constants are written as the first two bytes of every request header.
        /// </summary>
        private const byte CP_MAJOR_VERSION = 1;
        private const byte CP_MINOR_VERSION = 1;

        /// <summary>
        /// Each code packs a group byte, a direction byte and a command byte. A reply differs from
        /// its request only by 0x80 in the second byte. For example, the GET_ENROLLMENT_STATE
        /// request is 0x07000006 and its reply is 0x07800006.
        /// </summary>
        public enum HeciCommands : int
        {
            GET_ENROLLMENT_STATE_REQUEST_COMMAND = (0x07 << 24) | (0x00 << 16) | (0 << 8) | 0x06,
            GET_ENROLLMENT_STATE_RESPONSE_COMMAND = (0x07 << 24) | (0x80 << 16) | (0 << 8) | 0x06,

            ENUMERATE_PROFILES_REQUEST_COMMAND = (0x07 << 24) | (0x00 << 16) | (0 << 8) | 0x00,
            ENUMERATE_PROFILES_RESPONSE_COMMAND = (0x07 << 24) | (0x80 << 16) | (0 << 8) | 0x00,

            GET_PROFILE_REQUEST_COMMAND = (0x07 << 24) | (0x00 << 16) | (0 << 8) | 0x01,
            GET_PROFILE_RESPONSE_COMMAND = (0x07 << 24) | (0x80 << 16) | (0 << 8) | 0x01,

            SET_ACTIVE_PROFILE_REQUEST_COMMAND = (0x07 << 24) | (0x00 << 16) | (0 << 8) | 0x05,
            SET_ACTIVE_PROFILE_RESPONSE_COMMAND = (0x07 << 24) | (0x80 << 16) | (0 << 8) | 0x05,

            UNENROLL_REQUEST_COMMAND = (0x07 << 24) | (0x00 << 16) | (0 << 8) | 0x08,
            UNENROLL_RESPONSE_COMMAND = (0x07 << 24) | (0x80 << 16) | (0 << 8) | 0x08,

            GET_REMOTE_ACCESS_CONNECTION_STATUS_REQUEST_COMMAND = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x46,
            GET_REMOTE_ACCESS_CONNECTION_STATUS_RESPONSE_COMMAND = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x46,

            OPEN_USER_INITIATED_CONNECTION_REQUEST_COMMAND = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x44,
            OPEN_USER_INITIATED_CONNECTION_RESPONSE_COMMAND = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x44,

            CLOSE_USER_INITIATED_CONNECTION_REQUEST_COMMAND = (0x04 << 24) | (0x00 << 16) | (0 << 8) | 0x45,
            CLOSE_USER_INITIATED_CONNECTION_RESPONSE_COMMAND = (0x04 << 24) | (0x80 << 16) | (0 << 8) | 0x45,
        }

        public AmthiClientConnection(HeciWrapper parent) { this.parent = parent; }
        
        /// <summary>
        /// Builds a 12-byte little-endian header and appends the payload. The header holds the
        /// major and minor version bytes, two zero bytes, the 4-byte command and the 4-byte payload
        /// length. A null payload is sent with length 0. The bytes are copied out with ToArray
        /// before the writer is handed back to Utils. The method returns the result of the parent's
        /// send, which gets 2000 as its timeout argument.
        /// </summary>
        private int SendCommand(HeciCommands command, byte[] data)
        {
            if (data == null) { data = new byte[0]; }
            BinaryWriter writer = Utils.GetBinaryWriter();
            writer.Write(CP_MAJOR_VERSION);
            writer.Write(CP_MINOR_VERSION);
            writer.Write((Int16)0);
            writer.Write((uint)command);
            writer.Write(data.Length);
            writer.Write(data, 0, data.Length);
            byte[] buffer = ((MemoryStream)writer.BaseStream).ToArray();
            Utils.RecycleBinaryWriter(writer);
            return parent.SendHeciMessage(buffer, 2000);
        }

        private object ReadCommand() {
            // Any exception while reading or parsing is written to the console and ends in null,
            // the same result as an unmatched command code.
            try{
                // The receive gets 4000 as its timeout argument. If it returns null, the whole
                // read returns null.
                byte[] buf = parent.ReceiveMessage(4000);
                if (buf == null) { return null; }

                // Reply header: the command is at offset 4, the length at 8 and the status at 12.
                // The payload starts at 16.
                HeciCommands resp_command = (HeciCommands)BitConverter.ToInt32(buf, 4);
                int length = BitConverter.ToInt32(buf, 8);
                int status = BitConverter.ToInt32(buf, 12);

                switch (resp_command)
                {
                    case HeciCommands.GET_REMOTE_ACCESS_CONNECTION_STATUS_RESPONSE_COMMAND:
                        return new RemoteAccessStatus(buf);

                    case HeciCommands.GET_ENROLLMENT_STATE_RESPONSE_COMMAND:
                        return new EnrollementState(buf);

                    // Byte 16 holds the profile count, and 4-byte handles follow from offset 17.
                    // For example, a count of 2 puts the handles at 17 and 21. Each handle is
                    // fetched with a further GET_PROFILE request, whose reply this same method
                    // reads before moving to the next handle. The caller still holds the lock, so
                    // these nested exchanges stay in order.
                    case HeciCommands.ENUMERATE_PROFILES_RESPONSE_COMMAND:
                        int count = buf[16];
                        MspProfile[] list = new MspProfile[count];
                        for (int i = 0; i < list.Length; i++)
                        {
                            uint handle = (uint)BitConverter.ToInt32(buf, (17 + (i * 4)));
                            SendCommand(HeciCommands.GET_PROFILE_REQUEST_COMMAND, BitConverter.GetBytes(handle));
                            list[i] = (MspProfile)ReadCommand();
                            list[i].Handle = handle;
                        }
                        return list;

                    case HeciCommands.GET_PROFILE_RESPONSE_COMMAND:
                        // A non-zero status gives null instead of a profile.
                        if (status != 0) { return null; }
                        return new MspProfile(buf);

                    // These four replies carry only a status, and a status of zero is returned as
                    // true.
                    case HeciCommands.SET_ACTIVE_PROFILE_RESPONSE_COMMAND:
                        return status == 0;

                    case HeciCommands.UNENROLL_RESPONSE_COMMAND:
                        return status == 0;

                    case HeciCommands.OPEN_USER_INITIATED_CONNECTION_RESPONSE_COMMAND:
                        return status == 0;

                    case HeciCommands.CLOSE_USER_INITIATED_CONNECTION_RESPONSE_COMMAND:
                        return status == 0;
                }
            }catch(Exception ex)
            { Console.WriteLine(String.Format("Exception in ReadCommand. {0}", ex)); }
            return null;
        }

        /// <summary>
        /// Casting a null reply gives null, so callers get null when nothing was read or parsing
        /// failed.
        /// </summary>
        public RemoteAccessStatus GetConnectionStatus()
        {
            lock (parent.MasterLock)
            {

                SendCommand(HeciCommands.GET_REMOTE_ACCESS_CONNECTION_STATUS_REQUEST_COMMAND, null);
                return (RemoteAccessStatus)ReadCommand();
            }
        }

        public EnrollementState GetEnrollmentState()
        {
            lock (parent.MasterLock)
            {

                SendCommand(HeciCommands.GET_ENROLLMENT_STATE_REQUEST_COMMAND, null);
                return (EnrollementState)ReadCommand();
            }
        }

        /// <summary>
        /// The array is filled by the nested profile reads in ReadCommand. It is null if the
        /// enumeration reply was not read.
        /// </summary>
        public MspProfile[] GetProfiles()
        {
            lock (parent.MasterLock)
            {
                SendCommand(HeciCommands.ENUMERATE_PROFILES_REQUEST_COMMAND, null);
                return (MspProfile[])ReadCommand();
            }
        }

        public bool Unenroll()
        {
            lock (parent.MasterLock)
            {
                // The reply is read to take it off the interface. The result is true only when the
                // reply reports success.
                SendCommand(HeciCommands.UNENROLL_REQUEST_COMMAND, null);
                return (ReadCommand() as bool?) ?? false;
            }
        }

        public bool OpenConnection()
        {
            lock (parent.MasterLock)
            {
                SendCommand(HeciCommands.OPEN_USER_INITIATED_CONNECTION_REQUEST_COMMAND, null);
                // A null reply yields false.
                return (ReadCommand() as bool?) ?? false;
            }
        }

        /// <summary>
        /// Like OpenConnection, any result other than a true boolean reply becomes false.
        /// </summary>
        public bool CloseConnection()
        {
            lock (parent.MasterLock)
            {
                SendCommand(HeciCommands.CLOSE_USER_INITIATED_CONNECTION_REQUEST_COMMAND, null);
                return (ReadCommand() as bool?) ?? false;
            }
        }
    }
}
