using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ServiceContracts.Security
{
    /// <summary>
    /// Converts passwords between plain strings and SecureString for the service calls.
    /// </summary>
    public static class SecureStringExtensions
    {
        public static SecureString ToSecureString(this string value)
        {
            var secureString = new SecureString();
            // A null string gives an empty read-only SecureString, not an exception.
            foreach (char c in value ?? string.Empty)
            {
                secureString.AppendChar(c);
            }
            // Later AppendChar or Clear on the result throw.
            secureString.MakeReadOnly();
            return secureString;
        }

        public static string ToUnsecureString(this SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            IntPtr pointer = IntPtr.Zero;
            try
            {
                pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                // Zeroes the unmanaged plain-text copy before freeing it, also when PtrToStringUni
                // throws.
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
