/*
 * Holds a fixed set of eight lowercase hexadecimal strings that other code can test a value
 * against; the set ignores letter case, so an uppercase hex string like the one HashProvider
 * produces still matches.
 */
using System.Collections.Generic;
using System;

namespace Torritix.CommonFramework.Download {
    public static class TorritixHash {
        /// <summary>
        /// Each constant is forty hex digits and is used only to fill the set below, so adding a
        /// value means declaring a constant and listing it in the initializer.
        /// </summary>
        private const string hashTorritixCert1 = "caab9e9426a51b824535a971c8a6d378198438ef";
        private const string hashTorritixCert2 = "cd3b5303faa8a1f70e3aefcbbee5d752c986b6b3";
        private const string hashTorritixCert3 = "90e57a2774bff7b1c96b47ae4ebf5913fca90538";
        private const string hashTorritixCert4 = "51fe48326e806645ab55a778b4c862dbdff8ab33";
        private const string hashTorritixCert5 = "a1ccf979ec008b6c4d5f1b5fd03e400e1b349a6e";
        private const string hashTorritixCert6 = "a3cb4966be3369ea090f2bac13f0ec2d7ee5a377";
        private const string hashTorritixCert7 = "29fbbc20bdf0c85759a38cfa2ecfab1af68f6f0e";
        private const string hashTorritixCert8 = "9d9226959f8070281a8e7670c67e62819318d346";
        /// <summary>
        /// Typed as IEnumerable, so callers cannot add or remove entries without casting back;
        /// Enumerable.Contains with no comparer argument still reaches the HashSet's own Contains
        /// and its InvariantCultureIgnoreCase comparer, while a call passing another comparer does
        /// not; duplicate entries would collapse into one.
        /// </summary>
        public static readonly IEnumerable<String> InternalHashes = new HashSet<String>(StringComparer.InvariantCultureIgnoreCase) {
                                                                                                                            hashTorritixCert1
                                                                                                                           ,hashTorritixCert2 
                                                                                                                           ,hashTorritixCert3 
                                                                                                                           ,hashTorritixCert4 
                                                                                                                           ,hashTorritixCert5 
                                                                                                                           ,hashTorritixCert6 
                                                                                                                           ,hashTorritixCert7 
                                                                                                                           ,hashTorritixCert8
                                                                                                                          };
    }
}
