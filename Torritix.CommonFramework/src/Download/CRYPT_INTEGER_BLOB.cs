/*
 * Mirrors the CryptoAPI blob: a byte count and a pointer to those bytes.
 */
using System;

namespace Torritix.CommonFramework.Download
{
    public struct CRYPT_INTEGER_BLOB
    {
        public Int32 cbData;
        public IntPtr pbData;
    }
}
