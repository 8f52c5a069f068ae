/*
 * Mirrors the native CRYPT_PROVIDER_CERT structure field for field so that unmanaged memory can be
 * read into it; each int flag holds a Win32 BOOL, where nonzero means true.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Native provider certificate layout; pCert points at the certificate context.
    /// </summary>
    public struct CRYPT_PROVIDER_CERT
    {
        public int cbStruct;
        /// <summary>
        /// IntPtr fields take the process's pointer size, so the layout differs between 32-bit and
        /// 64-bit processes.
        /// </summary>
        public IntPtr pCert;
        public int fCommercial;
        public int fTrustedRoot;
        public int fSelfSigned;
        public int fTestCert;
        public Int32 dwRevokedReason;
        public Int32 dwConfidence;
        public Int32 dwError;
        public IntPtr pTrustListContext;
        public int fTrustListSignerCert;
        public IntPtr pCtlContext;
        public Int32 dwCtlError;
        public int fIsCyclic;
        public IntPtr pChainElement;
    }
}
