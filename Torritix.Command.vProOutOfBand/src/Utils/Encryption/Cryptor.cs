using System;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.Command.vProOutOfBand.Utils.Encryption
{
    public static class Cryptor
    {
        /// “Encrypt” using the Data Protection API. The encrypted data is specific to the currently logged on user.
        public static string ProtectPassword(string password)
        {
            // Null and empty input both give an empty string, so an empty string never makes a
            // round trip as protected data.
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }
            // The text is encoded as UTF-16 before protecting, and the unprotect methods decode it
            // the same way, for example "ab" becomes 4 bytes.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(password), null, DataProtectionScope.CurrentUser));
        }

        /// “Decrypt” using the Data Protection API. The encrypted data is specific to the currently logged on user.
        public static string UnprotectPassword(string protectedPassword)
        {
            if (string.IsNullOrEmpty(protectedPassword))
            {
                return string.Empty;
            }

            byte[] dataBytes = Convert.FromBase64String(protectedPassword);
            byte[] decryptedBytes = ProtectedData.Unprotect(dataBytes, null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(decryptedBytes);
        }

        /// <summary>
        /// This only opens data protected with machine scope; data protected by ProtectPassword
        /// needs UnprotectPassword instead.
        /// </summary>
        public static string UnprotectPasswordMachineLevel(string protectedPassword)
        {
            if (string.IsNullOrEmpty(protectedPassword))
            {
                return string.Empty;
            }

            byte[] dataBytes = Convert.FromBase64String(protectedPassword);
            byte[] decryptedBytes = ProtectedData.Unprotect(dataBytes, null, DataProtectionScope.LocalMachine);
            return Encoding.Unicode.GetString(decryptedBytes);
        }
    }
}
