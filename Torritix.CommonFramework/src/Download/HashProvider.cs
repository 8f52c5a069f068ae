/*
 * Hashes a file's full contents with algorithm T and compares the result, written as uppercase hex
 * without dashes, against an expected string while ignoring case.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Torritix.CommonFramework.Download
{
    internal static class HashProvider<T>
        where T : HashAlgorithm, new()
    {
        private static string GetHashString(string path)
        {
            using (var sr = new StreamReader(path)) using (var provider = new T())
            {
                // Reads the raw base stream, so the reader's text decoding plays no part; bytes
                // 0xAB, 0x01 become "AB01".
                string payloadHash = BitConverter.ToString(provider.ComputeHash(sr.BaseStream)).Replace("-", "");
                
                return payloadHash;
            }
        }
        internal static bool Verify(string expected, string path)
        {
            var actual = GetHashString(path);
            return string.Equals(expected, actual, StringComparison.OrdinalIgnoreCase);
        }
    }
}
