/*
 * Mirrors WinTrust signature settings: dwIndex selects a signature, cSecondarySigs reports how
 * many secondary signatures exist, and dwVerifiedSigIndex names the one checked.
 */
using System;

namespace Torritix.CommonFramework.Download
{
    public struct WINTRUST_SIGNATURE_SETTINGS
    {
        public int cbStruct;
        public Int32 dwIndex;
        public Int32 dwFlags;
        public Int32 cSecondarySigs;
        public Int32 dwVerifiedSigIndex;
        public IntPtr pCryptoPolicy;
    }
}
