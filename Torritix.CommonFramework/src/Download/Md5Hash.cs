using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Exceptions;
using System.IO;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Provides an MD5 implementation
    /// </summary>
    [ComVisible(false)]
    public static class Md5Hash
    {

        /// <summary>
        /// Gets the MD5 hash value for a file
        /// </summary>
        /// <param name="path">a valid path to the file</param>
        /// <returns>The md5 hash</returns>
        /// <exception cref="IOException">Throw when a file cannot be opened or an invalid path is supplied</exception>
        public static string GetMD5HashString(string path)
        {
            // The reader is used only for its BaseStream, so the hash covers the raw file bytes
            // and no text decoding happens.
            using (StreamReader stream = new StreamReader(path))
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    byte[] valueBytes = md5.ComputeHash(stream.BaseStream);
                    // BitConverter gives pairs like "0A-1F"; dropping the dashes leaves 32
                    // uppercase hex characters for a 16-byte hash.
                    return BitConverter.ToString(valueBytes).Replace("-", "");
                }
            }
        }

        /// <summary>
        /// Verifies a supplied MD5 hash against the computed hash for a file
        /// </summary>
        /// <param name="expected">an expected md5 hash value</param>
        /// <param name="path">path to the file</param>
        /// <returns>True, when the computed hash equals the expected hash</returns>
        public static bool Verify(string expected, string path)
        {
            string hashOfDownloadedFile = GetMD5HashString(path);
            // The comparison ignores case, so a lowercase expected hash still matches the
            // uppercase computed one.
            return string.Equals(expected, hashOfDownloadedFile, StringComparison.OrdinalIgnoreCase);
        }
    }
}
