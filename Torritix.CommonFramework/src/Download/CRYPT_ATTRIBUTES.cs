/*
 * Mirrors the CryptoAPI attribute list: a count and a pointer to that many attributes.
 */
using System;

namespace Torritix.CommonFramework.Download
{
    public struct CRYPT_ATTRIBUTES
    {
        public Int32 cAttr;
        public IntPtr rgAttr;
    }
}
