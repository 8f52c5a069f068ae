/*
 * Maps a numeric processor architecture code to a display name such as x64.
 */
using System.Collections.Generic;
using System.Linq;

namespace ServiceContracts.Sccm {
    public class ProcessorArchitecture {
        public string Architecture { get; private set; }

        /// <summary>
        /// Leaves Architecture unchanged (null if never set) when the value is null or not a known
        /// code; for example, 9 yields x64 and 7 changes nothing.
        /// </summary>
        public void SetArchitecture(ushort? architecture) {
             if (architecture.HasValue && _architectures.Keys.Contains(architecture)) {
                Architecture = _architectures[architecture];
             }
        }

        /// <summary>
        /// Keys are nullable to match the argument type, so the lookup needs no conversion; each
        /// key is an Architectures value cast to ushort.
        /// </summary>
        private readonly Dictionary<ushort?, string> _architectures = new Dictionary<ushort?, string> {
            {(ushort)Architectures.X86, "x86"},
            {(ushort)Architectures.Arm, "Arm"},
            {(ushort)Architectures.Itanium, "Itanium"},
            {(ushort)Architectures.X64, "x64"},
            {(ushort)Architectures.ArmX64, "Arm x64"},
            {(ushort)Architectures.Unknown, "Unknown"}
        };
        // from https://msdn.microsoft.com/en-us/library/windows/desktop/aa394373(v=vs.85).aspx
        // reference guide has answer for x64, Arm and itanium in 32 bit, see that for referencing architecture
        public enum Architectures {
            X86 = 0,
            Arm = 5,
            Itanium = 6,
            X64 = 9,
            ArmX64 = 12,
            Unknown = 65535
        }
    }
}
