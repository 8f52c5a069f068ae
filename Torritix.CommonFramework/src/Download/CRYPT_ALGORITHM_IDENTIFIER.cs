/*
 * Mirrors the CryptoAPI algorithm identifier: an OID string pointer plus a parameter blob.
 */
using System;

namespace Torritix.CommonFramework.Download
{
    public struct CRYPT_ALGORITHM_IDENTIFIER
    {
        public IntPtr pszObjId;
        public CRYPT_INTEGER_BLOB Parameters;
    }
}
