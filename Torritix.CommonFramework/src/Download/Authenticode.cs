using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Wraps WinVerifyTrust for one file path and collects every signer of the primary and any
    /// secondary signatures. Instances are immutable once built.
    /// </summary>
    internal sealed class Authenticode
    {
        #region Native API Consts
        /// <summary>
        /// Asks WinVerifyTrust to report how many secondary signatures exist, filling
        /// cSecondarySigs, so the loop below knows how many indexes to visit.
        /// </summary>
        public const int WSS_GET_SECONDARY_SIG_COUNT = 0x00000002;
        /// <summary>
        /// Makes WinVerifyTrust check only the signature at dwIndex, which is how each signature is
        /// visited in turn.
        /// </summary>
        public const int WSS_VERIFY_SPECIFIC = 0x00000001;
        public const int WTD_UI_NONE = 2;
        public const int SGNR_TYPE_TIMESTAMP = 0x00000010;
        public const int WTD_CHOICE_FILE = 1;
        public const int WTD_REVOKE_NONE = 0;
        public const int WTD_REVOKE_WHOLECHAIN = 1;
        public const int WTD_STATEACTION_IGNORE = 0;
        public const int WTD_STATEACTION_VERIFY = 1;
        public const int WTD_STATEACTION_CLOSE = 2;
        public const int WTD_REVOCATION_CHECK_NONE = 0x00000010;
        public const int WTD_REVOCATION_CHECK_CHAIN = 0x00000040;
        public const int WTD_SAFER_FLAG = 256;
        /// <summary>
        /// Revocation data is fetched only from the local URL cache, so verification does not go to
        /// the network for revocation lists.
        /// </summary>
        public const int WTD_CACHE_ONLY_URL_RETRIEVAL = 4096;
        public const int WTD_UICONTEXT_EXECUTE = 0;
        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/win32/api/wintrust/ns-wintrust-wintrust_data
        /// </summary>
        public const string WINTRUST_ACTION_GENERIC_VERIFY_V2 = "{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}";
        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/win32/api/winbase/nf-winbase-createfilea#parameters
        /// </summary>
        public static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        #endregion


        #region Native API Methods

        /// <summary>
        /// Verifies an Authenticode signature
        /// </summary>
        [DllImport("wintrust.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern Int32 WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWVTData);

        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/win32/api/wintrust/nf-wintrust-wthelperprovdatafromstatedata
        /// </summary>
        [DllImport("wintrust.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/win32/api/wintrust/nf-wintrust-wthelpergetprovsignerfromchain
        /// </summary>
        [DllImport("wintrust.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern IntPtr WTHelperGetProvSignerFromChain(IntPtr pProvData,int idxSigner,bool fCounterSigner,int idxCounterSigner);

        /// <summary>
        /// https://docs.microsoft.com/en-us/windows/win32/api/wintrust/nf-wintrust-wthelpergetprovcertfromchain
        /// </summary>
        [DllImport("wintrust.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern IntPtr WTHelperGetProvCertFromChain(IntPtr pSgnr,int idxCert);
        #endregion


        /// <summary>
        /// Field containing the path to the file to verify
        /// </summary>
        private readonly string _PathName;
        /// <summary>
        /// Create a new instance of the authenticode class
        /// </summary>
        /// <param name="strPathName">file path to the image file</param>
        public Authenticode(string strPathName)
        {
            // The path is checked eagerly so later native calls never get a null or missing file.
            if (strPathName == null) {
                throw new ArgumentNullException("strPathName");
            }
            if (File.Exists(strPathName) == false) {
                throw new ArgumentException("File '" + strPathName + "' does not exist");
            }
            _PathName = strPathName;
        }
        /// <summary>
        /// Verify the signing certificate on the file
        /// </summary>
        public List<SigningInfo> GetSigningInfo()
        {
            // Stays empty when no signer yields a certificate; a failed verification throws
            // instead of returning a partial list.
            var lstRetVal = new List<SigningInfo>();
            using (HGlobalString hgsPathName = new HGlobalString(this._PathName))
            using (var fileInfo = new HGlobalStructure<WINTRUST_FILE_INFO>(value => value.cbStruct,
                                                                           new WINTRUST_FILE_INFO {
                                                                                pcwszFilePath = hgsPathName,
                                                                                hFile         = IntPtr.Zero,
                                                                                pgKnownSubject = IntPtr.Zero,
                                                                           })) {
                WINTRUST_SIGNATURE_SETTINGS signSettings = new WINTRUST_SIGNATURE_SETTINGS {
                    dwIndex           = 0,
                    dwFlags           = WSS_GET_SECONDARY_SIG_COUNT,
                    cSecondarySigs    = 0,
                    dwVerifiedSigIndex = 0,
                    pCryptoPolicy      = IntPtr.Zero,
                };
                // Signature settings are only passed on versions above 6.2; elsewhere an empty
                // buffer with a zero pointer is passed, which leaves pSignatureSettings null.
                using (UnmanagedBuffer sigSettings = Environment.OSVersion.Version > new Version(6, 2, 0, 0) ? (UnmanagedBuffer)new HGlobalStructure<WINTRUST_SIGNATURE_SETTINGS>(value => value.cbStruct, ref signSettings)
                                                                                                 : new HGlobalBuffer(0)) {
                    WINTRUST_DATA trustData = new WINTRUST_DATA
                    {
                        pPolicyCallbackData = IntPtr.Zero,
                        pSIPClientData = IntPtr.Zero,
                        dwUIChoice = WTD_UI_NONE,
                        fdwRevocationChecks = WTD_REVOKE_WHOLECHAIN,
                        dwUnionChoice = WTD_CHOICE_FILE,
                        pFile = fileInfo,
                        dwStateAction = WTD_STATEACTION_IGNORE,
                        hWVTStateData = IntPtr.Zero,
                        pwszURLReference = IntPtr.Zero,
                        dwProvFlags = WTD_CACHE_ONLY_URL_RETRIEVAL,
                        dwUIContext = WTD_UICONTEXT_EXECUTE,
                        pSignatureSettings = sigSettings,
                    };


                    // The structure's cbStruct is set from the marshalled size, as WinVerifyTrust
                    // expects.
                    using (HGlobalStructure<WINTRUST_DATA> wvtData = new HGlobalStructure<WINTRUST_DATA>(value => value.cbStruct, ref trustData))
                    using (HGlobalBuffer hgbVerify = new HGlobalBuffer(new Guid(WINTRUST_ACTION_GENERIC_VERIFY_V2).ToByteArray()))
                    {
                        // This first call uses WTD_STATEACTION_IGNORE, so it verifies the whole
                        // file and, on newer systems, fills in the secondary signature count
                        // without keeping state to close.
                        Int32 iRes = WinVerifyTrust(INVALID_HANDLE_VALUE, hgbVerify, wvtData);
                        //Verify the overall file.
                        if (iRes != 0)
                        {
							CommonFramework.Logging.Log.Write(CommonFramework.Logging.LogLevelEnum.NORMAL
															 ,"CSCV2-GSI01"
															 ,"WinVerifyTrust failed with : {0}"
															 ,iRes);
                            // Any nonzero result aborts the whole call, so an unsigned or
                            // untrusted file never produces signer data.
                            throw new ExternalException("WinVerifyTrust failed", iRes);
                        }
                        // Reads back what WinVerifyTrust wrote into native memory; the managed
                        // copy still holds the values from before the call.
                        if (sigSettings != IntPtr.Zero)
                        {
                            signSettings = ((HGlobalStructure<WINTRUST_SIGNATURE_SETTINGS>)sigSettings).AsStructure();
                        }

                        // The primary signature plus each secondary one; with no settings buffer
                        // cSecondarySigs stays 0, so exactly one pass runs. For example, 2
                        // secondary signatures give 3 passes, indexes 0 to 2.
                        for (int iSign = signSettings.cSecondarySigs + 1, i = 0; i < iSign; i++)
                        {
                            if (sigSettings != IntPtr.Zero)
                            {
                                // Selects which signature this pass checks; the count-only flag is
                                // replaced so the call does not just count again.
                                signSettings.dwIndex = i;
                                signSettings.dwFlags = WSS_VERIFY_SPECIFIC;
                                ((HGlobalStructure<WINTRUST_SIGNATURE_SETTINGS>)sigSettings).Update(ref signSettings);
                            }
                            // VERIFY keeps state data open so the provider data can be read; the
                            // state handle must start at zero for every pass.
                            trustData.dwStateAction = WTD_STATEACTION_VERIFY;
                            trustData.hWVTStateData = IntPtr.Zero;
                            wvtData.Update(ref trustData);
                            iRes = WinVerifyTrust(INVALID_HANDLE_VALUE, hgbVerify, wvtData);
                            // The finally block closes the state even when this pass throws, so
                            // every VERIFY call is matched by a CLOSE.
                            try
                            {
                                //Anything besides '0' is an error.
                                if (iRes != 0)
                                {
                                    CommonFramework.Logging.Log.Write(CommonFramework.Logging.LogLevelEnum.NORMAL
                                                                     ,"CSCV2-GSI02"
                                                                     ,"WinVerifyTrust for signature index {0} failed with {1}"
                                                                     ,i
                                                                     ,iRes);
                                    throw new ExternalException(string.Format("WinVerifyTrust for signature index {0}", i), iRes);
                                }

                                //At this point, the Signing information is avilable to be retrieved.
                                trustData = wvtData.AsStructure();
                                // The state handle is only valid in the structure read back after
                                // the call, which is why trustData is refreshed first.
                                IntPtr ptrTrust = WTHelperProvDataFromStateData(trustData.hWVTStateData);
                                var provData = (CRYPT_PROVIDER_DATA)Marshal.PtrToStructure(ptrTrust, typeof(CRYPT_PROVIDER_DATA));
                                //Lets iterate the provider data chain to look for all Signers
                                for (int c = 0; c < provData.csSigners; c++)
                                {
                                    // Counter-signers are not asked for; only primary signers at
                                    // each index are read.
                                    IntPtr ptrSigner = WTHelperGetProvSignerFromChain(ptrTrust, c, false, 0);
                                    var provSigner = (CRYPT_PROVIDER_SGNR)Marshal.PtrToStructure(ptrSigner, typeof(CRYPT_PROVIDER_SGNR));
                                    var sigInfo = (CMSG_SIGNER_INFO)Marshal.PtrToStructure(provSigner.psSigner, typeof(CMSG_SIGNER_INFO));

                                    //This is the Hash Algorithm used on the Cerificate.
                                    string strHashAlgo = null;
                                    if (sigInfo.HashAlgorithm.pszObjId != IntPtr.Zero)
                                    {
                                        // The hash algorithm is stored as an ANSI OID string and
                                        // mapped to a name such as sha256 where the system knows
                                        // it.
                                        string strOid = Marshal.PtrToStringAnsi(sigInfo.HashAlgorithm.pszObjId);
                                        if (strOid != null)
                                        {
                                            strHashAlgo = new System.Security.Cryptography.Oid(strOid).FriendlyName;
                                        }
                                    }
                                    //This is the Signature Timestamp, if there is one.
                                    DateTime dtTimestamp;
                                    // A verify time that differs from the system time is treated
                                    // as a timestamp. Both halves must differ, so a timestamp
                                    // whose high or low part matches the current time falls back
                                    // to MinValue.
                                    if ((provSigner.sftVerifyAsOf.dwHighDateTime != provData.sftSystemTime.dwHighDateTime) &&
                                        (provSigner.sftVerifyAsOf.dwLowDateTime != provData.sftSystemTime.dwLowDateTime))
                                    {
                                        // FILETIME counts 100 ns ticks in two 32-bit halves; the
                                        // low half is cast to uint so its top bit does not
                                        // sign-extend over the high half.
                                        dtTimestamp = DateTime.FromFileTime(((long)provSigner.sftVerifyAsOf.dwHighDateTime << 32) | (uint)provSigner.sftVerifyAsOf.dwLowDateTime);
                                    }
                                    else
                                    {
                                        // MinValue marks a signature with no usable timestamp.
                                        dtTimestamp = DateTime.MinValue;
                                    }
                                    // Index 0 is the signer's own certificate, the leaf of its
                                    // chain.
                                    var cert = (CRYPT_PROVIDER_CERT)Marshal.PtrToStructure(WTHelperGetProvCertFromChain(ptrSigner, 0), typeof(CRYPT_PROVIDER_CERT));
                                    // A zero cbStruct means no certificate structure was returned,
                                    // and the signer is skipped.
                                    if (cert.cbStruct > 0)
                                    {
                                        // The certificate is built from the native handle while
                                        // the state data is still open, before the finally block
                                        // closes it.
                                        var xCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(cert.pCert);
                                        lstRetVal.Add(new SigningInfo(xCert, dtTimestamp, strHashAlgo));
                                    }
                                }
                            }
                            finally
                            {
                                //Close out the state data
                                trustData.dwStateAction = WTD_STATEACTION_CLOSE;
                                wvtData.Update(ref trustData);
                                // Closes the state data; the result is ignored because the pass is
                                // already finished or failing.
                                WinVerifyTrust(INVALID_HANDLE_VALUE, hgbVerify, wvtData);
                            }
                        }
                    }
                }
            }
            return lstRetVal;
        }
    }
    /// <summary>
    /// Represents an HGlobal structure
    /// </summary>
    /// <typeparam name="T">Type of structure to store</typeparam>
    public sealed class HGlobalStructure<T> : UnmanagedBuffer
        where T : struct
    {
        /// <summary>
        /// The native size of T is measured once per closed type and used both to allocate the
        /// buffer and as the value written into the size member.
        /// </summary>
        private static readonly int _Size = Marshal.SizeOf(typeof(T));
        private delegate void SetSizeDelegate(ref T sValue, int iSize);
        /// <summary>
        /// Compiled once per closed type, so every caller must name the same size field; a
        /// different field passed later would be ignored.
        /// </summary>
        private static SetSizeDelegate _SetSize;
        private static readonly object _SetSizeSync = new object();
		/// <summary>
		/// Create a new instance of <see cref="HGlobalStructure{T}"/>.
		/// </summary>
		/// <param name="sizeMember">The expression to find the Size member</param>
		/// <param name="sValue">The structure to store.</param>
		public HGlobalStructure(Expression<Func<T, int>> sizeMember, T sValue) : base(Allocate(_Size), _Size, true)
        {
            UpdateSize(sizeMember, ref sValue);
            // fDeleteOld is false because freshly allocated memory holds no structure to destroy.
            Marshal.StructureToPtr(sValue, Pointer, false);
        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalStructure{T}"/>.
        /// </summary>
        /// <param name="sizeMember">The expression to find the Size member</param>
        /// <param name="sValue">The structure to store.</param>
        public HGlobalStructure(Expression<Func<T, int>> sizeMember, ref T sValue) : base(Allocate(_Size), _Size, true)
        {
            UpdateSize(sizeMember, ref sValue);
            Marshal.StructureToPtr(sValue, Pointer, false);
        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalStructure{T}"/>.
        /// </summary>
        public HGlobalStructure() : base(Allocate(_Size), _Size, true)
        {

        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalStructure{T}"/>.
        /// </summary>
        /// <param name="sValue">The structure to store.</param>
        public HGlobalStructure(ref T sValue) : base(Allocate(_Size), _Size, true)
        {
            Marshal.StructureToPtr(sValue, Pointer, false);
        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalStructure{T}"/>.
        /// </summary>
        public HGlobalStructure(IntPtr sPointer, bool freeBuffer) : base(sPointer, _Size, freeBuffer)
        {

        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalStructure{T}"/>.
        /// </summary>
        public HGlobalStructure(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (Pointer != IntPtr.Zero)
            {
                // Frees any memory referenced by fields of the marshalled structure before the
                // block itself is released.
                Marshal.DestroyStructure<T>(Pointer);
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Replace the structure in memory
        /// </summary>
        /// <param name="sValue">The structure to store.</param>
        public void Update(ref T sValue)
        {
            // When there is a buffer, the old contents are destroyed before overwriting, so fields
            // that own memory do not leak.
            Marshal.StructureToPtr(sValue, Pointer, Pointer != IntPtr.Zero);
        }
        /// <summary>
        /// Convert the <see cref="HGlobalStructure{T}"/> type to the structure it encapsulates.
        /// </summary>
        public T AsStructure()
        {
            return (T)Marshal.PtrToStructure(Pointer, typeof(T));
        }

        protected override void Free(IntPtr objPointer)
        {
            Marshal.FreeHGlobal(objPointer);
        }
        private static IntPtr Allocate(int size)
        {
            // A zero or negative size gives a zero pointer instead of an allocation.
            if (size <= 0)
            {
                return IntPtr.Zero;
            }
            return Marshal.AllocHGlobal(size);
        }
        /// <summary>
        /// Update the Size member with the current Size of the structure.
        /// </summary>
        private static void UpdateSize(Expression<Func<T, int>> sizeMember, ref T sValue)
        {
            // Double-checked lock: the setter is compiled at most once even if several threads
            // build the first instance together.
            if (_SetSize == null)
            {
                lock (_SetSizeSync)
                {
                    if (_SetSize == null)
                    {
                        // The expression body must be a plain field access such as value =>
                        // value.cbStruct; anything else fails the cast.
                        var fMemberInfo = (System.Reflection.FieldInfo)((MemberExpression)sizeMember.Body).Member;
                        var objExpression = Expression.Parameter(typeof(T).MakeByRefType(), "Structure");
                        var sizeExpression = Expression.Parameter(typeof(int), "Size");
                        _SetSize = Expression.Lambda<SetSizeDelegate>(Expression.Assign(Expression.Field(objExpression, fMemberInfo), sizeExpression), objExpression, sizeExpression).Compile();
                    }
                }
            }
            // A ref setter is needed because assigning a field through Func on a struct would only
            // change a copy.
            _SetSize(ref sValue, _Size);
        }
    }
    /// <summary>
    /// Represents a string term encapsulated in an Unmanaged Buffer
    /// </summary>
    public sealed class HGlobalString : UnmanagedBuffer
    {
		/// <summary>
		/// Create a new instance of <see cref="HGlobalString"/>.
		/// </summary>
		/// <param name="strValue">The string instance to create the native Buffer with.</param>
		public HGlobalString(string strValue) : base(Allocate(strValue), strValue.Length * 2 + 2, true)
        {

        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalString"/>.
        /// </summary>
		/// <param name="freeBuffer">True to free the HGlobal Buffer upon disposal.</param>
		public HGlobalString(IntPtr pointer, bool freeBuffer) : base(pointer, Marshal.PtrToStringUni(pointer).Length * 2 + 2, freeBuffer)
        {
        }
        /// <summary>
        /// Create a new instance of <see cref="HGlobalString"/> from an existing <see cref="UnmanagedBuffer"/>
        /// </summary>
        public HGlobalString(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer)
        {

        }
        /// <summary>
        /// Convert the Native string buffer representation of the string back to a managed string instance
        /// </summary>
        public string AsString()
        {
            return Marshal.PtrToStringUni(Pointer);
        }
        protected override void Free(IntPtr objPointer)
        {
            Marshal.FreeHGlobal(objPointer);
        }
        private static IntPtr Allocate(string value)
        {
            return Marshal.StringToHGlobalUni(value);
        }
    }
    /// <summary>
    /// Information about the signature
    /// </summary>
    internal class  SigningInfo
    {
        /// <summary>
        /// The certificate associated with the signature
        /// </summary>
        public  System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate
        {
            get;
        }
        /// <summary>
        /// The timestamp associated with when the image was signed.
        /// </summary>
        public  DateTime Timestamp
        {
            get;
        }
        /// <summary>
        /// The hash algorithm used to encode the signature
        /// </summary>
        public string HashAlgorithm
        {
            get;
        }
		/// <summary>
		/// Create a new instance of <see cref="SigningInfo"/>.
		/// </summary>
		public SigningInfo(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate,DateTime timestamp,string hashAlgorithm)
        {
            Certificate = certificate;
            Timestamp = timestamp;
            HashAlgorithm = hashAlgorithm;
        }
    }

}
