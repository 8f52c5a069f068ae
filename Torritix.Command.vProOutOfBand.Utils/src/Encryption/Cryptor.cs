/*
 * Stores passwords as Base64 text protected by Windows DPAPI, and turns that text back into
 * passwords. ProtectPassword pairs with UnprotectPassword, and both use the current-user scope, so
 * only the same Windows account can read the text back. UnprotectPasswordMachineLevel reads text
 * that was protected with the machine-wide scope.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Torritix.Command.vProOutOfBand.Utils.Encryption
{
    public static class Cryptor
    {
        public static string ProtectPassword(string password)
        {
            // Null and empty input both give an empty string, so an empty password is stored as
            // empty text rather than as a protected blob.
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }
            else
            {
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(password), null, DataProtectionScope.CurrentUser));
            }
        }

        public static string UnprotectPassword(string protectedPassword)
        {
            if (string.IsNullOrEmpty(protectedPassword))
            {
                return string.Empty;
            }
            else
            {
                // Malformed Base64 throws here, and data protected under another account throws in
                // Unprotect; this class catches neither.
                byte[] protectedData = Convert.FromBase64String(protectedPassword);
                return Encoding.Unicode.GetString(ProtectedData.Unprotect(protectedData, null, DataProtectionScope.CurrentUser));
            }
        }

        public static string UnprotectPasswordMachineLevel(string protectedPassword)
        {
            if (string.IsNullOrEmpty(protectedPassword))
            {
                return string.Empty;
            }
            else
            {
                byte[] protectedData = Convert.FromBase64String(protectedPassword);
                return Encoding.Unicode.GetString(ProtectedData.Unprotect(protectedData, null, DataProtectionScope.LocalMachine));
            }
        }
    }
}
