/*
 * Decides whether a binary file is acceptable using three separate checks: the common framework's
 * Secure.Verify, an Authenticode check through the native WinVerifyTrust function, and a match of
 * the file's version resource fields against expected values. The Authenticode path wraps the file
 * name in WINTRUST_FILE_INFO and lets WINTRUST_DATA copy that into unmanaged memory. It then
 * writes the data and the action GUID into buffers owned by UnmanagedPointer and passes those
 * pointers to the native call. The checks do not call each other, and callers combine them.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Runtime.InteropServices;
using ServiceContracts.Security;

namespace AdminToolkit
{
    public class SignedBinaryChecker : ISignedBinaryChecker
    {
        /// <summary>
        /// The native status code comes back as the return value instead of being turned into an
        /// exception, and a zero status means the file's signature was trusted.
        /// </summary>
        [DllImport("Wintrust.dll", PreserveSig = true, SetLastError = false)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        /// <summary>
        /// These numbers are passed straight to the native API inside WINTRUST_DATA, so the
        /// explicit starting value and the member order must stay as they are.
        /// </summary>
        public enum UnionChoice
        {
            File = 1,
            Catalog,
            Blob,
            Signer,
            Cert
        }

        public enum UiChoice
        {
            All = 1,
            NoUI,
            NoBad,
            NoGood
        }

        public enum RevocationCheckFlags
        {
            None = 0x00000000,
            WholeChain = 0x00000001
        }

        public enum StateAction
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
            AutoCache = 0x00000003,
            AutoCacheFlush = 0x00000004
        }

        public enum TrustProviderFlags
        {
            UseIE4Trust = 0x00000001,
            NoIE4Chain = 0x00000002,
            NoPolicyUsage = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RecovationCheckChainExcludeRoot = 0x00000080,
            Safer = 0x00000100,
            HashOnly = 0x00000200,
            UseDefaultOSVerCheck = 0x00000400,
            LifetimeSigning = 0x00000800,
            CacheOnlyUrlRetrieval = 0x00001000
        }

        public enum UIContext
        {
            Execute = 0,
            Install = 1
        }

        /// <summary>
        /// Records which allocator produced a pointer, so that UnmanagedPointer frees it with the
        /// matching function.
        /// </summary>
        public enum AllocMethod
        {
            HGlobal,
            CoTaskMem
        };

        /// <summary>
        /// WINTRUST_FILE_INFO structure.
        /// </summary>
        public struct WINTRUST_FILE_INFO : IDisposable
        {
            /// <summary>
            /// Field order and types mirror the native structure because the struct is copied field
            /// by field into unmanaged memory, and the size field tells the native side which
            /// layout it received.
            /// </summary>
            public uint _wintrustFileInfoStructSize;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string _fileName;

            public IntPtr _fileHandle;

            /// <summary>
            /// Either null or an HGlobal block holding a subject GUID that this struct owns and
            /// frees in Dispose.
            /// </summary>
            public IntPtr _knownSubject;

            public WINTRUST_FILE_INFO(string fileName, Guid subject)
            {
                _wintrustFileInfoStructSize = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
                _fileName = fileName;

                // An empty GUID means no known subject, which leaves the pointer null so that
                // Dispose has nothing to free.
                if (subject != Guid.Empty)
                {
                    _knownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                    Marshal.StructureToPtr(subject, _knownSubject, true);
                }
                else
                {
                    _knownSubject = IntPtr.Zero;
                }

                _fileHandle = IntPtr.Zero;
            }

            public void Dispose()
            {
                Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                // Releases only the subject GUID block, because the native copy of the file name
                // is owned by WINTRUST_DATA and destroyed there.
                if (_knownSubject != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(_knownSubject, typeof(Guid));
                    Marshal.FreeHGlobal(_knownSubject);
                }
            }
        }

        /// <summary>
        /// Owns one unmanaged block and frees it on Dispose or, if Dispose is never called, from
        /// the finalizer.
        /// </summary>
        public sealed class UnmanagedPointer : IDisposable
        {
            private IntPtr _unmanagedPointer;
            private AllocMethod _allocMethod;

            public UnmanagedPointer(IntPtr unmanagedPointer, AllocMethod allocMethod)
            {
                _allocMethod = allocMethod;
                _unmanagedPointer = unmanagedPointer;
            }

            ~UnmanagedPointer()
            {
                Dispose(false);
            }

            private void Dispose(bool disposing)
            {
                if (_unmanagedPointer != IntPtr.Zero)
                {
                    if (_allocMethod == AllocMethod.HGlobal)
                    {
                        Marshal.FreeHGlobal(_unmanagedPointer);
                    }
                    else if (_allocMethod == AllocMethod.CoTaskMem)
                    {
                        Marshal.FreeCoTaskMem(_unmanagedPointer);
                    }
                    // Zeroing the field turns a second Dispose into a no-op instead of a second
                    // free.
                    _unmanagedPointer = IntPtr.Zero;
                }

                // Only an explicit Dispose suppresses finalization, while the finalizer passes
                // false because its object is already being finalized.
                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }

            public static implicit operator IntPtr(UnmanagedPointer ptr)
            {
                return ptr._unmanagedPointer;
            }
        }

        /// <summary>
        /// WINTRUST_DATA structure.
        /// </summary>
        public struct WINTRUST_DATA : IDisposable
        {
            public uint _wintrustDataStructSize;

            public IntPtr _policyCallbackData;

            public IntPtr _sipCallbackData;

            public UiChoice _uiChoice;

            public RevocationCheckFlags _revocationChecks;

            public UnionChoice _unionChoice;

            public IntPtr _infoStruct;

            public StateAction _stateAction;

            public IntPtr _winVerifyTrustStateData;

#pragma warning disable IDE0052
            /// <summary>
            /// Never read by managed code, but kept so that the field layout and size match the
            /// native structure the API expects.
            /// </summary>
            private IntPtr _urlReference;
#pragma warning restore IDE0052

            public TrustProviderFlags _trustProviderFlags;

            public UIContext _uiContext;

            public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
            {
                _wintrustDataStructSize = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));

                // Copies the file info into a new HGlobal block that this struct owns, and the
                // native copy holds its own marshaled file name.
                _infoStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                Marshal.StructureToPtr(fileInfo, _infoStruct, false);

                _unionChoice = UnionChoice.File;
                _policyCallbackData = IntPtr.Zero;
                _sipCallbackData = IntPtr.Zero;
                // Set for unattended use: no UI, no revocation checking, no kept state, and URL
                // retrieval limited to the cache.
                _uiChoice = UiChoice.NoUI;
                _revocationChecks = RevocationCheckFlags.None;
                _stateAction = StateAction.Ignore;
                _winVerifyTrustStateData = IntPtr.Zero;
                _urlReference = IntPtr.Zero;
                _trustProviderFlags = TrustProviderFlags.CacheOnlyUrlRetrieval;
                _uiContext = UIContext.Execute;
            }

            public void Dispose()
            {
                Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                // Reading the file info back recovers its subject pointer so that it can be freed,
                // and DestroyStructure then frees the marshaled file name before the block itself
                // is released.
                if (_unionChoice == UnionChoice.File)
                {
                    var wtfiData = new WINTRUST_FILE_INFO();
                    wtfiData = (WINTRUST_FILE_INFO)Marshal.PtrToStructure(_infoStruct, typeof(WINTRUST_FILE_INFO));
                    wtfiData.Dispose();
                    Marshal.DestroyStructure(_infoStruct, typeof(WINTRUST_FILE_INFO));
                }
                Marshal.FreeHGlobal(_infoStruct);
            }
        }

        private static string PROPERTY_PRODUCT_NAME
        {
            get
            {
                return "Command Deploy Driver Pack";
            }
        }

        private static string PROPERTY_ORIGINAL_FILENAME
        {
            get
            {
                return "DUPFramework.exe";
            }
        }

        public bool IsTorritixSigned(string binaryFileName)
        {
            // Delegates entirely to the common framework's Secure.Verify and creates a new
            // verifier on each call.
            Torritix.CommonFramework.Download.Secure cdu = new Torritix.CommonFramework.Download.Secure();
            return cdu.Verify(binaryFileName);
        }

        public bool IsAuthenticodeSigned(string binaryFileName)
        {
            // Only a zero status counts as signed, so any nonzero code, whether from an untrusted
            // signature or a failed call, yields false.
            return (WinVerifyTrust(binaryFileName) == 0);
        }

        public bool VerifyFileMetaData(string binaryFileName)
        {
            return VerifyDUPFileMetaData(binaryFileName);
        }

        /// <summary>
        /// Passes only when the product name contains the expected product name and the original
        /// filename equals the expected one ignoring case. For example, a product name with extra
        /// words around the expected one passes, and so does a file renamed on disk whose version
        /// resource still carries the expected original filename.
        /// </summary>
        private bool VerifyDUPFileMetaData(string filePath)
        {
            try
            {
                System.Diagnostics.FileVersionInfo fileVersioninfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                // Whitespace-only values trim to empty and fail the next check, and any exception
                // raised while reading or trimming is caught below and yields false.
                string fileInternalName = fileVersioninfo.OriginalFilename.Trim();
                string fileProductName = fileVersioninfo.ProductName.Trim();
                if (string.IsNullOrWhiteSpace(fileInternalName) || string.IsNullOrWhiteSpace(fileProductName))
                {
                    Log.Write(LogLevelEnum.INFO, "SBC-VFMD01", "Required extended properties does not exist for the file.");
                    return false;
                }
                else
                {
                    if (fileProductName.Contains(PROPERTY_PRODUCT_NAME) && fileInternalName.Equals(PROPERTY_ORIGINAL_FILENAME, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.Write(LogLevelEnum.INFO, "SBC-VFMD02", "Extended file properties check completed successfully.");
                        return true;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.INFO, "SBC-VFMD03", "Extended file property values are incorrect.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "SBC-VFMD04", "Unable to read extended file property values.", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds the native arguments in unmanaged memory, calls the API with no window handle and
        /// returns its raw status, and the two buffers are released by their using blocks even if
        /// the call throws.
        /// </summary>
        private static uint WinVerifyTrust(string fileName)
        {
            Guid wintrustActionGenericVerifyV2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            uint result = 0;
            // Guid.Empty leaves the subject type unspecified, so the API works out the file type
            // itself.
            using (WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO(fileName, Guid.Empty))
            using (UnmanagedPointer guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
            using (UnmanagedPointer wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))), AllocMethod.HGlobal))
            {
                WINTRUST_DATA wintrustData = new WINTRUST_DATA(fileInfo);
                IntPtr pGuid = (IntPtr)guidPtr;
                IntPtr pWvtData = (IntPtr)wvtDataPtr;
                Marshal.StructureToPtr(wintrustActionGenericVerifyV2, pGuid, true);
                // The native function reads these unmanaged copies, not the managed structs, so
                // both must be written before the call.
                Marshal.StructureToPtr(wintrustData, pWvtData, true);
                result = WinVerifyTrust(IntPtr.Zero, pGuid, pWvtData);
            }
            return result;
        }
    }
}
