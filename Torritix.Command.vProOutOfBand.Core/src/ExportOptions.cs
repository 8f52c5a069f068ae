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
        IncludeHeaders = 0x1,
        // Layout hints the GUI (015) gives its sections; the spreadsheet writer does not act on them.
        AutoFitColumns = 0x2,
        IncludeChildData = 0x4,
        SpansPages = 0x8,
        XLSAutoWidthDisabled = 0x10,
        // The name the GUI uses for the member above.
        IncludeColumnHeadings = IncludeHeaders
    }
}
