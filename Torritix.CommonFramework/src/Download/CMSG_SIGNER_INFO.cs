using System;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Native signer information layout of a signed message; fields must keep their order.
    /// </summary>
    public struct CMSG_SIGNER_INFO
    {
        public Int32 dwVersion;
        public CRYPT_INTEGER_BLOB Issuer;
        public CRYPT_INTEGER_BLOB SerialNumber;
        public CRYPT_ALGORITHM_IDENTIFIER HashAlgorithm;
        public CRYPT_ALGORITHM_IDENTIFIER HashEncryptionAlgorithm;
        public CRYPT_INTEGER_BLOB EncryptedHash;
        public CRYPT_ATTRIBUTES AuthAttrs;
        public CRYPT_ATTRIBUTES UnauthAttrs;
    }
}
