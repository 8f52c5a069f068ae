using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
	/// Represents a byte array specifically encapsulated in an Unmanaged Buffer
	/// </summary>
	public sealed class HGlobalBuffer : UnmanagedBuffer
    {
		/// <summary>
		/// Create a new instance of <see cref="HGlobalBuffer"/> with the specified size.
		/// </summary>
		/// <param name="iSize">The exact size in bytes to initialize the HGlobal Buffer with.</param>
		public HGlobalBuffer(int iSize) : base(Allocate(iSize), iSize, true)
        {
        }
		/// <summary>
		/// Create a new instance of <see cref="HGlobalBuffer"/> with the specified byte array.
		/// </summary>
		/// <param name="btarrValue">The byte array instance to create the emory buffer with.</param>
		public HGlobalBuffer(byte[] btarrValue) : base(Allocate(btarrValue.Length), btarrValue.Length, true)
        {
            // The byte array is copied, so later changes to it do not reach the native buffer.
            Marshal.Copy(btarrValue,0,Pointer,btarrValue.Length);
        }
		/// <summary>
		/// Create a new instance of the <see cref="HGlobalBuffer"/> with the specified Native memory location values.
		/// </summary>
		/// <param name="pointer">The pointer to the location in native memory of the buffer.</param>
		/// <param name="size">The size of the allocated buffer.</param>
		/// <param name="freeBuffer">True to deallocate the buffer from the native environment on disposal.</param>
		public HGlobalBuffer(System.IntPtr pointer, int size, bool freeBuffer) : base(pointer, size, freeBuffer)
        {
        }
		/// <summary>
		/// Create a new instance of the <see cref="HGlobalBuffer"/> from an existing <see cref="UnmanagedBuffer"/>.
		/// </summary>
		/// <param name="unmanagedBuffer">The <see cref="UnmanagedBuffer"/> instance to wrap.</param>
		public HGlobalBuffer(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer)
        {
        }
		/// <summary>
		/// Tranform the native buffer instance to a managed byte array.
		/// </summary>
		public byte[] AsArray()
        {
            // Copies exactly Size bytes from native memory, so Size must not be larger than the
            // allocation.
            byte[] btRetVal = new byte[Size];
            Marshal.Copy(Pointer,btRetVal,0,btRetVal.Length);
            return btRetVal;
        }
        protected override void Free(System.IntPtr objPointer)
        {
            Marshal.FreeHGlobal(objPointer);
        }
        private static System.IntPtr Allocate(int size)
        {
            if (size <= 0)
            {
                return System.IntPtr.Zero;
            }
            return Marshal.AllocHGlobal(size);
        }
    }
}
