/*
 * Answers three questions about a file: whether it carries any Authenticode signing entry, whether
 * a signer certificate's subject has a common name from a fixed list, and whether its contents
 * match an expected hash. IsTorritixSigned hands a predicate to Exist, which reads each signing
 * entry, turns the certificate Subject into a key-to-values map with ParseCertificate, and returns
 * true at the first entry the predicate accepts. In the signature checks an ExternalException is
 * logged and becomes false, while any other exception is logged and rethrown. VerifyHash checks
 * its inputs and then hands off to HashProvider for the chosen algorithm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.Download
{
    public static class VerificationProvider
    {
        /// <summary>
        /// Every entry uses the key "CN". A subject matches when one of its CN values equals a
        /// listed value exactly, ignoring case. This is a whole-value comparison, not a substring
        /// search.
        /// </summary>
        private static List<KeyValuePair<string, string>> attributesTorritixSigned = new List<KeyValuePair<string, string>>
                { new KeyValuePair<string, string>("CN", "Torritix"),
                    new KeyValuePair<string, string>("CN", "Torritix Inc"),
                    new KeyValuePair<string, string>("CN", "Torritix Inc."),
                    new KeyValuePair<string, string>("CN", "Torritix Technologies Inc."),
                    new KeyValuePair<string, string>("CN", "Torritix Technologies Inc")
                };

        /// <summary>
        /// Splits the subject first on ',' and then on '='. Any piece that does not give exactly
        /// two parts is dropped. For example, "CN=A, O=B, C=US" becomes {CN:[A], O:[B], C:[US]}. A
        /// quoted value that itself contains a comma is cut at that comma.
        /// </summary>
        private static IReadOnlyDictionary<string, List<string>> ParseCertificate(X509Certificate2 certificate)
        {
            var result = new Dictionary<string, List<string>>();
            foreach (var array in certificate.Subject.Split(',')
                                             .Select(item => item.Split('='))
                                             .Where(items => items.Length == 2))
            {
                var key = array[0].Trim();
                var value = array[1].Trim();

                // A repeated key such as two OU parts adds to the existing list, so "OU=X, OU=Y"
                // gives OU:[X, Y].
                if (result.ContainsKey(key))
                {
                    result[key].Add(value);
                }
                else
                {
                    result.Add(key, new List<string> { value });
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as any signing entry's parsed subject satisfies the predicate, and
        /// false if none does or there are no entries.
        /// </summary>
        private static Boolean Exist(string path, Predicate<IReadOnlyDictionary<string, List<string>>> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("Invalid predicate");
            }

            try
            {
                var authenticodeSigner = new Authenticode(path);

                foreach (var signingInfo in authenticodeSigner.GetSigningInfo())
                {
                    var parsedCertificate = ParseCertificate(signingInfo.Certificate);
                    // A subject that produced no key=value pairs is skipped without calling the
                    // predicate.
                    if (parsedCertificate.Count() > 0 && predicate(parsedCertificate))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "CSCV2-E01", "Exception {0}", ex.Message);

                // Win32Exception and COMException derive from ExternalException, so failures of
                // that kind read as "not matched" rather than surfacing to the caller.
                if (ex is ExternalException)
                {
                    return false;
                }
                throw;
            }
        }

        /// <summary>
        /// This method for comparing hash value with given file.
        /// </summary>
        /// <param name="path">Path of a file</param>
        /// <param name="hashValue">Hash Value to compare with given file.</param>
        /// <param name="hashType">Pass the Hash Type to Compare</param>
        /// <returns>true if matches,else false</returns>
        public static bool VerifyHash(string path, string hashValue, HashType hashType)
        {
            // Checks run in this order: whitespace path, then whitespace hash, then missing file.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("path");
            }
            if (string.IsNullOrWhiteSpace(hashValue))
            {
                throw new ArgumentNullException("hashValue");
            }
            if (!System.IO.File.Exists(path))
            {
                throw new System.ArgumentException("File '" + path + "' does not exists");
            }

            // Only these five algorithms are accepted. Any other enum value throws instead of
            // returning false.
            switch (hashType)
            {
                case HashType.MD5:
                    return HashProvider<MD5CryptoServiceProvider>.Verify(hashValue, path);
                case HashType.SHA1:
                    return HashProvider<SHA1CryptoServiceProvider>.Verify(hashValue, path);
                case HashType.SHA256:
                    return HashProvider<SHA256CryptoServiceProvider>.Verify(hashValue, path);
                case HashType.SHA384:
                    return HashProvider<SHA384CryptoServiceProvider>.Verify(hashValue, path);
                case HashType.SHA512:
                    return HashProvider<SHA512CryptoServiceProvider>.Verify(hashValue, path);
                default:
                    throw new ArgumentException("Invalid hashType");
            }

        }

        /// <summary>
        /// Checks whether a file was signed
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>true if signed, false if not</returns>
        public static bool IsSigned(string path)
        {
            var exists = false;
            try
            {
                var authenticodeSigner = new Authenticode(path);
                // True when the signer returns at least one signing entry. An ExternalException
                // gives false, and anything else is rethrown.
                exists = authenticodeSigner.GetSigningInfo().Count() > 0;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "CSCV2-IS01",
                              "Exception {0}", ex.Message);

                if (ex is ExternalException)
                {
                    return false;
                }
                throw;
            }

            return exists;
        }

        public static Boolean IsTorritixSigned(string path)
        {
            return Exist(path, parsedAttrs =>
            {
                foreach (var expected in attributesTorritixSigned)
                {
                    // Keys are compared after upper-casing both sides, so "cn" in a subject still
                    // matches. The loop returns at the first listed pair found.
                    if (parsedAttrs.Any(attr => attr.Key.ToUpperInvariant().Equals(expected.Key.ToUpperInvariant())
                                                && attr.Value.Contains(expected.Value, StringComparer.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }

                return false;
            });
        }
    }
}
