/*
 * Mirrors the WinTrust per-signer record: pasCertChain holds csCertChain certificate entries and
 * pasCounterSigners holds csCounterSigners nested signer records.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Torritix.CommonFramework.Download
{
    public struct CRYPT_PROVIDER_SGNR
    {
        public int cbStruct;
        public FILETIME sftVerifyAsOf;
        public int csCertChain;
        public IntPtr pasCertChain;
        public Int32 dwSignerType;
        public IntPtr psSigner;
        public Int32 dwError;
        public Int32 csCounterSigners;
        public IntPtr pasCounterSigners;
        public IntPtr pChainContext;
    }
}
