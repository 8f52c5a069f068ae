/*
 * Gives managed code a connection to a Management Engine client over HECI through a native wrapper
 * library built in 32-bit and 64-bit forms. HeciWrapper32 and HeciWrapper64 import the same entry
 * points from the two DLLs, and HeciWrapperGen forwards each call to one of them according to
 * Utils.is64Bit. HeciWrapper initialises a client from a GUID looked up by name in its constructor
 * and records the outcome in Status. Sending and receiving reach the native library only while
 * Status is Connected. ExecuteCommand pairs one send with one receive under MasterLock, so callers
 * that take that lock cannot interleave their requests and replies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RalvaVik.DataAccess.MeData
{
    /// <summary>
    /// P/Invoke bindings to the 32-bit wrapper DLL, which the runtime loads on the first call;
    /// HeciWrapperGen chooses between this class and HeciWrapper64 so that only the DLL picked by
    /// Utils.is64Bit gets loaded.
    /// </summary>
    internal class HeciWrapper32
    {
        [DllImport("HeciWrapper32.dll")]
        public static extern int HECI_Init(byte[] guid);

        [DllImport("HeciWrapper32.dll")]
        public static extern void HECI_Deinit();

        [DllImport("HeciWrapper32.dll")]
        public static extern int HECI_doIoctl(int code, IntPtr inbuf, int inlen, IntPtr outbuf, int outlen);

        [DllImport("HeciWrapper32.dll")]
        public static extern int HECI_ReceiveMessage(IntPtr buffer, int len, int timeout);

        [DllImport("HeciWrapper32.dll")]
        public static extern int HECI_SendMessage(IntPtr buffer, int len, int timeout);

        [DllImport("HeciWrapper32.dll")]
        public static extern UInt64 HECI_GetBufferSize();

        [DllImport("HeciWrapper32.dll")]
        public static extern IntPtr HECI_GetHandle();
    }

    /// <summary>
    /// Same entry points as HeciWrapper32, bound to the 64-bit build of the library.
    /// </summary>
    internal class HeciWrapper64
    {
        [DllImport("HeciWrapper64.dll")]
        public static extern int HECI_Init(byte[] guid);

        [DllImport("HeciWrapper64.dll")]
        public static extern void HECI_Deinit();

        [DllImport("HeciWrapper64.dll")]
        public static extern int HECI_doIoctl(int code, IntPtr inbuf, int inlen, IntPtr outbuf, int outlen);

        [DllImport("HeciWrapper64.dll")]
        public static extern int HECI_ReceiveMessage(IntPtr buffer, int len, int timeout);

        [DllImport("HeciWrapper64.dll")]
        public static extern int HECI_SendMessage(IntPtr buffer, int len, int timeout);

        [DllImport("HeciWrapper64.dll")]
        public static extern UInt64 HECI_GetBufferSize();

        [DllImport("HeciWrapper64.dll")]
        public static extern IntPtr HECI_GetHandle();
    }

    /// <summary>
    /// Checks Utils.is64Bit on every call, not once. Only HECI_Init catches exceptions; the other
    /// methods let a load or marshalling failure propagate to the caller.
    /// </summary>
    internal class HeciWrapperGen
    {
        private static void DEBUGSTMT(string str)
        {
        }


        public static int HECI_Init(byte[] guid)
        {
            DEBUGSTMT("In HeciWrapperGen:HECI_Init");

            // Stays the result when the native call throws, because the catch block falls through
            // to the return below; since this call first loads the DLL, a missing library surfaces
            // here.
            int status = 0xDEAD;
            try
            {
                if (Utils.is64Bit())
                {
                    DEBUGSTMT("Loading HeciWrapper64.HECI_Init");
                    status = HeciWrapper64.HECI_Init(guid);
                }
                else
                {
                    DEBUGSTMT("Loading HeciWrapper32.HECI_Init");
                    status = HeciWrapper32.HECI_Init(guid);
                }
                DEBUGSTMT(string.Format("In HeciWrapperGen:HECI_Init. After calling the heciwrapper. Status = {0}",
                    status)); return status;
            }
            catch (Exception ex)
            {
                DEBUGSTMT("In HeciWrapperGen:HECI_Init. Caught an exception loading the dll method. exception = " +
                          ex.Message + "\n stack = " + ex.StackTrace);
            }
            return status;
        }

        public static void HECI_Deinit()
        {
            if (Utils.is64Bit())
            {
                HeciWrapper64.HECI_Deinit();
                return;
            }

            HeciWrapper32.HECI_Deinit();
        }

        public static int HECI_doIoctl(int code, IntPtr inbuf, int inlen, IntPtr outbuf, int outlen)
        {
            if (Utils.is64Bit())
            {
                return HeciWrapper64.HECI_doIoctl(code, inbuf, inlen, outbuf, outlen);
            }

            return HeciWrapper32.HECI_doIoctl(code, inbuf, inlen, outbuf, outlen);
        }

        public static int HECI_ReceiveMessage(IntPtr buffer, int len, int timeout)
        {
            if (Utils.is64Bit())
            {
                return HeciWrapper64.HECI_ReceiveMessage(buffer, len, timeout);
            }

            return HeciWrapper32.HECI_ReceiveMessage(buffer, len, timeout);
        }

        public static int HECI_SendMessage(IntPtr buffer, int len, int timeout)
        {
            if (Utils.is64Bit())
            {
                return HeciWrapper64.HECI_SendMessage(buffer, len, timeout);
            }

            return HeciWrapper32.HECI_SendMessage(buffer, len, timeout);
        }

        public static ulong HECI_GetBufferSize()
        {
            if (Utils.is64Bit())
            {
                return HeciWrapper64.HECI_GetBufferSize();
            }

            return HeciWrapper32.HECI_GetBufferSize();
        }

        public static IntPtr HECI_GetHandle()
        {
            if (Utils.is64Bit())
            {
                return HeciWrapper64.HECI_GetHandle();
            }

            return HeciWrapper32.HECI_GetHandle();
        }
    }

    /// <summary>
    /// Connection to one ME client through the HECI wrapper library. The protocol classes built on
    /// it hold MasterLock across each request and its reply.
    /// </summary>
    public class HeciWrapper
    {
        public enum HeciStatus
        {
            NotConnected,
            Connected
        }

        /// <summary>
        /// Status word of an AMTHI reply (offset 12).
        /// </summary>
        public enum AMTSTATUS
        {
            SUCCESS = 0,
            NOT_READY = 2
        }

        /// <summary>
        /// Maps the names accepted by the constructor to ME client GUIDs; only "AMTHI" is present,
        /// so any other name makes the constructor throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, Guid> ClientGuids = new Dictionary<string, Guid>
        {
            { "AMTHI", new Guid("12F80028-B4B7-4B2D-ACA8-46E0FF65814C") }
        };

        /// <summary>
        /// C# lock is reentrant, so code already holding MasterLock may still call ExecuteCommand
        /// on the same thread.
        /// </summary>
        public readonly object MasterLock = new object();
        public HeciStatus Status { get; private set; }
        public HeciMeInfo MeInfo { get; private set; }
        public AmthiClientConnection ClientConnect { get; private set; }

        /// <summary>
        /// Read once from the ME and cached by MeInfo; null when the ME does not answer.
        /// </summary>
        public MeCoreVersions Versions
        {
            get { return MeInfo.GetVersions(); }
        }

        /// <summary>
        /// MeInfo and ClientConnect receive this object before HECI_Init runs, so anything they
        /// send during their construction sees Status at its default NotConnected and is refused.
        /// </summary>
        public HeciWrapper(string clientName)
        {
            MeInfo = new HeciMeInfo(this);
            ClientConnect = new AmthiClientConnection(this);
            // HECI_Init answers 0 once the client is connected; any other value, 0xDEAD when the
            // library cannot be loaded, means there is no such ME client on this machine.
            Status = HeciWrapperGen.HECI_Init(ClientGuids[clientName].ToByteArray()) == 0 ? HeciStatus.Connected : HeciStatus.NotConnected;
        }

        /// <summary>
        /// Returns the number of bytes sent, or -1 without a connection.
        /// </summary>
        public int SendHeciMessage(byte[] buffer, int timeout)
        {
            // Returns before allocating, so an unconnected wrapper never calls the native library;
            // a null buffer throws at buffer.Length.
            if (Status != HeciStatus.Connected) { return -1; }
            // The array is copied into unmanaged memory because the native call takes a raw
            // pointer; finally frees it even when the call throws.
            IntPtr native = Marshal.AllocHGlobal(buffer.Length);
            try
            {
                Marshal.Copy(buffer, 0, native, buffer.Length);
                return HeciWrapperGen.HECI_SendMessage(native, buffer.Length, timeout);
            }
            finally
            {
                Marshal.FreeHGlobal(native);
            }
        }

        /// <summary>
        /// Returns the next reply, or null when none arrives within the timeout.
        /// </summary>
        public byte[] ReceiveMessage(int timeout)
        {
            if (Status != HeciStatus.Connected) { return null; }
            // The buffer is sized by HECI_GetBufferSize, but only the bytes actually received are
            // copied out, e.g. a 60-byte reply yields a 60-element array.
            int size = (int)HeciWrapperGen.HECI_GetBufferSize();
            IntPtr native = Marshal.AllocHGlobal(size);
            try
            {
                int received = HeciWrapperGen.HECI_ReceiveMessage(native, size, timeout);
                // Zero and negative counts both map to null, and finally still frees the buffer.
                if (received <= 0) { return null; }
                byte[] buffer = new byte[received];
                Marshal.Copy(native, buffer, 0, received);
                return buffer;
            }
            finally
            {
                Marshal.FreeHGlobal(native);
            }
        }

        /// <summary>
        /// Sends a request and returns its reply, or null.
        /// </summary>
        public byte[] ExecuteCommand(byte[] request, int timeout)
        {
            // Holding the lock across both steps keeps another thread using MasterLock from
            // sending in between or reading this request's reply.
            lock (MasterLock)
            {
                // A failed or empty send returns null at once instead of waiting a full timeout
                // for a reply.
                if (SendHeciMessage(request, timeout) <= 0) { return null; }
                return ReceiveMessage(timeout);
            }
        }
    }
}
