/*
 * Checks executables three ways: by delegating to a Secure object's Verify, by calling the native
 * WinVerifyTrust through P/Invoke, and by matching the product name and original file name in the
 * file's version resource against two fixed strings. The native path builds a WINTRUST_FILE_INFO,
 * copies it into an unmanaged block owned by a WINTRUST_DATA, marshals that data and an action
 * GUID into HGlobal blocks held by UnmanagedPointer wrappers, and passes their addresses to the
 * call. The enums supply the numbers written into WINTRUST_DATA, so their members' values, not
 * only their names, matter to the native code.
 */
using System;
using System.Runtime.InteropServices;
using Torritix.CommonFramework.Logging;

using System.IO;
using Torritix.CommonFramework.Download;
namespace Utilities.Security
{
    public class SignedBinaryChecker : ISignedBinaryChecker
    {
        /// <summary>
        /// Needed for distributing as software distribution package and for testing purpose
        /// </summary>
        private static string PROPERTY_PRODUCT_NAME
        {
            // VerifyDUPFileMetaData accepts any ProductName that contains this text anywhere,
            // matched case-sensitively.
            get { return "Command Deploy Driver Pack"; }
        }

        private static string PROPERTY_ORIGINAL_FILENAME
        {
            // Compared with OriginalFilename using OrdinalIgnoreCase, so the whole name must match
            // but letter case may differ.
            get { return "DUPFramework.exe"; }
        }

        /// <summary>
        /// Returns zero when the file passes the requested trust check; IsAuthenticodeSigned treats
        /// any other status as unsigned.
        /// </summary>
        [DllImport("Wintrust.dll", PreserveSig = true, SetLastError = false)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        #region ISignedBinaryChecker Members

        /// <summary>
        /// A new Secure is made for each call, its Verify result is returned unchanged, and no
        /// exception is caught here.
        /// </summary>
        public bool IsTorritixSigned(string binaryFileName)
        {
            bool IsSignatureVerified = false;
            Secure downloadSecure= new Secure();
            IsSignatureVerified = downloadSecure.Verify(binaryFileName);
            return IsSignatureVerified;
        }

        public bool IsAuthenticodeSigned(string binaryFileName)
        {
            // Goes through the string overload below, which allocates and frees all unmanaged
            // buffers; only a zero status counts as signed.
            return(WinVerifyTrust(binaryFileName) == 0);
        }

        public bool VerifyFileMetaData(string binaryFileName)
        {
            return (VerifyDUPFileMetaData(binaryFileName));
           
        }

        /// <summary>
        /// This function checks if the given filename is a valid DUP executable file based on the extended file properties.
        /// Driver Update Package is identified for using specific extended file properties set during building the executable file.
        /// </summary>
        /// <param name="filePath">Complete file path</param>
        /// <returns>True if the extended file properties match, otherwise false</returns>
        private bool VerifyDUPFileMetaData(string filePath)
        {
            bool returnStatus = false;
            try
            {
                System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                // If either version property is null, Trim throws and the catch below logs
                // SBC-VFMD04 and returns false.
                var fileName = fileVersionInfo.OriginalFilename.Trim();
                string fileProductName = fileVersionInfo.ProductName.Trim();
                // Values made only of whitespace are empty after Trim and are rejected here.
                if (String.IsNullOrWhiteSpace(fileName) || String.IsNullOrWhiteSpace(fileProductName))
                {
                    Log.Write(LogLevelEnum.NORMAL, "SBC-VFMD01", "Required extended properties does not exist for the file.");
                    return returnStatus;
                }
                // Example: ProductName "Command Deploy Driver Pack A01" with OriginalFilename
                // "dupframework.EXE" passes, while ProductName "command deploy driver pack" fails
                // because Contains is case-sensitive.
                if ((fileProductName.Contains(PROPERTY_PRODUCT_NAME)) &&
                    (fileName.Equals(PROPERTY_ORIGINAL_FILENAME, StringComparison.OrdinalIgnoreCase)))
                {
                    Log.Write(LogLevelEnum.NORMAL, "SBC-VFMD02", "Extended file properties check completed successfully.");
                    return true;
                }
                Log.Write(LogLevelEnum.NORMAL, "SBC-VFMD03", "Extended file property values are incorrect.");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "SBC-VFMD04", "Unable to read extended file property values.", new object[] { ex });
            }
            return returnStatus;
        }

        #endregion

        #region Helper Classes

        private static uint WinVerifyTrust(string fileName)
        {
            Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            uint returnStatus = 0;

            // Guid.Empty leaves _knownSubject at zero, so this file info holds no unmanaged memory
            // of its own; the two wrappers own the blocks for the GUID and the WINTRUST_DATA.
            using (WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO(fileName, Guid.Empty))
            using (UnmanagedPointer guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
            using (UnmanagedPointer wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))), AllocMethod.HGlobal))
            {
                // The constructor copies fileInfo into its own HGlobal block, which the marshaled
                // data then points at through _infoStruct.
                WINTRUST_DATA data = new WINTRUST_DATA(fileInfo);
                // The implicit operator on UnmanagedPointer yields the raw address; the wrappers
                // still free these blocks when the using scope ends.
                IntPtr pGuid = guidPtr;
                IntPtr pData = wvtDataPtr;

                // The action GUID goes into unmanaged memory because the native call takes it by
                // pointer.
                Marshal.StructureToPtr(WINTRUST_ACTION_GENERIC_VERIFY_V2, pGuid, true);
                Marshal.StructureToPtr(data, pData, true);

                // No window handle is passed, and the data asks for UiChoice.NoUI, so no dialog is
                // requested.
                returnStatus = WinVerifyTrust(IntPtr.Zero, pGuid, pData);
                fileInfo.Dispose();
            }
            return returnStatus;
        }

        /// <summary>
        /// Owns one unmanaged block and frees it with the routine that matches its AllocMethod,
        /// either on Dispose or from the finalizer when Dispose was never called.
        /// </summary>
        public sealed class UnmanagedPointer : IDisposable
        {
            IntPtr _unmanagedPointer;
            AllocMethod _allocMethod;

            public UnmanagedPointer(IntPtr unmanagedPointer, AllocMethod allocMethod)
            {
                _allocMethod = allocMethod;
                _unmanagedPointer = unmanagedPointer;
            }

            ~UnmanagedPointer() { Dispose(false); }

            private void Dispose(bool disposing)
            {
                if (_unmanagedPointer != IntPtr.Zero)
                {
                    switch (_allocMethod)
                    {
                        case AllocMethod.HGlobal:
                            {
                                Marshal.FreeHGlobal(_unmanagedPointer);
                                break;
                            }
                        case AllocMethod.CoTaskMem:
                            {
                                Marshal.FreeCoTaskMem(_unmanagedPointer);
                                break;
                            }
                    }

                    // Zeroing the pointer after freeing makes repeated Dispose calls a no-op.
                    _unmanagedPointer = IntPtr.Zero;
                }

                // Only the explicit Dispose path suppresses finalization; the finalizer passes
                // false.
                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }

            public void Dispose() { Dispose(true); }

            /// <summary>
            /// Lets the wrapper be assigned or passed wherever an IntPtr is expected; after
            /// disposal it yields IntPtr.Zero.
            /// </summary>
            public static implicit operator IntPtr(UnmanagedPointer ptr)
            {
                return (ptr._unmanagedPointer);
            }
        }

        /// <summary>
        /// Records which Marshal allocator produced a block so Dispose calls the matching free.
        /// </summary>
        public enum AllocMethod
        {
            HGlobal,
            CoTaskMem
        };

        /// <summary>
        /// Members count up from 1 and are written as-is into WINTRUST_DATA, so inserting or
        /// reordering members changes what the native code receives.
        /// </summary>
        public enum UnionChoice
        {
            File = 1,
            Catalog,
            Blob,
            Signer,
            Cert
        };

        public enum UiChoice
        {
            All = 1,
            NoUI,
            NoBad,
            NoGood
        };

        public enum RevocationCheckFlags
        {
            None = 0,
            WholeChain
        };

        public enum StateAction
        {
            Ignore = 0,
            Verify,
            Close,
            AutoCache,
            AutoCacheFlush
        };

        /// <summary>
        /// Bit values that can be combined with |; the shown code sets only CacheOnlyUrlRetrieval.
        /// </summary>
        public enum TrustProviderFlags
        {
            UseIE4Trust            = 0x00000001,
            NoIE4Chain             = 0x00000002,
            NoPolicyUsage          = 0x00000004,
            RevocationCheckNone    = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain   = 0x00000040,
            RecovationCheckChainExcludeRoot = 0x00000080,
            Safer                  = 0x00000100,
            HashOnly               = 0x00000200,
            UseDefaultOSVerCheck   = 0x00000400,
            LifetimeSigning        = 0x00000800,
            CacheOnlyUrlRetrieval  = 0x00001000 // affects CRL retrieval and AIA retrieval     
        };

        public enum UIContext
        {
            Execute = 0,
            Install
        };

        /// <summary>
        /// Sequential Unicode layout whose size field is filled from Marshal.SizeOf; the string
        /// field becomes an unmanaged wide-string pointer when the struct is marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINTRUST_FILE_INFO : IDisposable
        {
            public UInt32 _wintrustFileInfoStructSize;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string _fileName;
            public IntPtr _fileHandle;
            public IntPtr _knownSubject;

            public WINTRUST_FILE_INFO(string fileName, Guid subject)
            {
                _wintrustFileInfoStructSize = (UInt32)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
                _fileName = fileName;

                // A subject GUID is optional; a non-empty one gets its own HGlobal copy, which
                // Dispose frees.
                if (subject != Guid.Empty)
                {
                    _knownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                    Marshal.StructureToPtr(subject, _knownSubject, true);
                }
                else { _knownSubject = IntPtr.Zero; }

                _fileHandle = IntPtr.Zero;
            }

            public void Dispose() { Dispose(true); }

            private void Dispose(bool disposing)
            {
                if (_knownSubject != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(_knownSubject, typeof(Guid));
                    Marshal.FreeHGlobal(_knownSubject);
                }
            }
        }

        /// <summary>
        /// Field order sets the unmanaged layout that the native call reads through the pointer, so
        /// no field, including the private _urlReference, may be reordered, added or removed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINTRUST_DATA : IDisposable
        {
            public UInt32 _wintrustDataStructSize;
            public IntPtr _policyCallbackData;
            public IntPtr _sipCallbackData;

            public UiChoice _uiChoice;
            public RevocationCheckFlags _revocationChecks;
            public UnionChoice _unionChoice;

            public IntPtr _infoStruct; //Actually a union

            public StateAction _stateAction;
            public IntPtr _winVerifyTrustStateData;
            IntPtr _urlReference;
            public TrustProviderFlags _trustProviderFlags;
            public UIContext _uiContext;

            public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
            {
                _wintrustDataStructSize = (UInt32)Marshal.SizeOf(typeof(WINTRUST_DATA));
                // The file info is copied into a new HGlobal block rather than referenced, so the
                // caller's struct and this copy are separate and Dispose frees the copy.
                _infoStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                Marshal.StructureToPtr(fileInfo, _infoStruct, false);

                _unionChoice = UnionChoice.File;

                _policyCallbackData = IntPtr.Zero;
                _sipCallbackData = IntPtr.Zero;

                // No UI and no revocation checks are requested, and the only provider flag set is
                // CacheOnlyUrlRetrieval.
                _uiChoice = UiChoice.NoUI;
                _revocationChecks = RevocationCheckFlags.None;
                _stateAction = StateAction.Ignore;
                _winVerifyTrustStateData = IntPtr.Zero;
                _urlReference = IntPtr.Zero;
                _trustProviderFlags = TrustProviderFlags.CacheOnlyUrlRetrieval;
                _uiContext = UIContext.Execute;
            }

            public void Dispose() { Dispose(true); }

            private void Dispose(bool disposing)
            {
                // Reads the copy back to free its subject GUID, then DestroyStructure releases the
                // unmanaged string made for _fileName before the block itself is freed.
                if (_unionChoice == UnionChoice.File)
                {
                    WINTRUST_FILE_INFO info = new WINTRUST_FILE_INFO();
                    info = (WINTRUST_FILE_INFO)Marshal.PtrToStructure(_infoStruct, typeof(WINTRUST_FILE_INFO));
                    info.Dispose();
                    Marshal.DestroyStructure(_infoStruct, typeof(WINTRUST_FILE_INFO));
                }

                Marshal.FreeHGlobal(_infoStruct);
            }
        }
        #endregion
    }
}
