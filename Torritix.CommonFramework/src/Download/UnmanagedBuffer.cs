using System;
using Torritix.CommonFramework;
using Torritix.CommonFramework.Download;
using Microsoft.Win32;

namespace Torritix.CommonFramework.Download
{
            /// <summary>
            /// A base class that is responsible for raw memory buffers that are not allocated by the managed runtime.
            /// The class hierarchy is purely to handle the destructor-generated finalization.
            /// Also, the destructor isn't guaranteed to be invoked until the next GC.Collect(); after all, it's nondeterministic.
            /// It can leak in the meantime.
            /// </summary>
            public abstract class UnmanagedBuffer : IDisposable
            {
                /// <summary>
                /// Frees the buffer associated with objPointer.
                /// </summary>
                /// <param name="objPointer">pointer to the system-managed memory</param>
                /// <remarks>It represents a thunking mechanism to expose System.Runtime.InteropServices.Marshal
                /// to derived classes</remarks>
                protected abstract void Free(IntPtr objPointer);
    
                /// <summary>
                /// Gets the objPointer for this instance
                /// </summary>
                protected IntPtr Pointer { get; private set; }
                /// <summary>
                /// Gets the size of the buffer
                /// </summary>
                public Int32 Size { get; private set; }
                /// <summary>
                /// Constructor called by our library
                /// </summary>
                /// <param name="sPointer">little-s prefix because the property Pointer is big-P!</param>
                /// <param name="size"></param>
                /// <param name="freeBuffer">should this object free the contents when the object is deleted</param>
                protected UnmanagedBuffer(IntPtr sPointer, int size, bool freeBuffer)
                {
                    Pointer = sPointer;
                    Size = size;
                    _FreeBuffer = freeBuffer;
                }
                /// <summary>
                /// Copy-constructor -- transfers ownership to the newly constructed object
                /// </summary>
                protected UnmanagedBuffer(UnmanagedBuffer unmanagedBuffer)
                {
                    Pointer = unmanagedBuffer.Pointer;
                    Size = unmanagedBuffer.Size;
                    _FreeBuffer = unmanagedBuffer._FreeBuffer;
                    // Clearing the source's address makes its Dispose and finalizer skip Free, so
                    // the block is released at most once, by the new owner.
                    unmanagedBuffer.Pointer = IntPtr.Zero;
                    unmanagedBuffer.Size = 0;
                }
                /// <summary>
                /// Destructor: this cleans up native code
                /// </summary>
                ~UnmanagedBuffer()
                {
                    Dispose(false);
                }
                /// <summary>
                /// Implements IDisposable
                /// </summary>
                public void Dispose()
                {
                    Dispose(true);
                    // Once disposed, the finalizer has nothing left to release.
                    GC.SuppressFinalize(this);
                }
    
                /// <summary>
                /// Implements IDisposable
                /// </summary>
                /// <param name="disposing"></param>
                protected virtual void Dispose(bool disposing)
                {
                    // A zero address means the block was already released or handed to another
                    // instance, so repeated Dispose calls and the later finalizer do nothing.
                    if (Pointer != IntPtr.Zero)
                    {
                        // When false, the block belongs to someone else, and this instance only
                        // forgets the address.
                        if (_FreeBuffer)
                        {
                            Free(Pointer);
                        }
                        // Cleared even when nothing was freed, so the implicit conversion then
                        // yields IntPtr.Zero. Size keeps its old value.
                        Pointer = IntPtr.Zero;
                    }
                }
                /// <summary>
                /// flag to indicate whether the object should be freed on disposal
                /// </summary>
                private readonly bool _FreeBuffer;
    
                /// <summary>
                /// Yields IntPtr.Zero after disposal or after ownership moved to another instance.
                /// The caller does not take ownership of the block.
                /// </summary>
                public static implicit operator IntPtr(UnmanagedBuffer objBuffer)
                {
                    return objBuffer.Pointer;
                }
        }
    }
