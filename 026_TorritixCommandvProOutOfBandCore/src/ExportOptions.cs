using System;

namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Hint to indicate what to do about headers.
    /// </summary>
    [Flags]
    public enum ExportOptions
    {
        /// <summary>
        /// Flags enum: values are bits and may be combined with |; None means no bits set.
        /// </summary>
        None = 0x0,
        IncludeHeaders = 0x1
    }
}
