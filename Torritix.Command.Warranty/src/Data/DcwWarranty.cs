/*
 * Groups assets into one warranty set; the constructor makes Assets an empty, non-null list.
 */
using System.Collections.Generic;

namespace Torritix.Command.Warranty.Data
{
    public class DcwWarranty
    {
        public List<DcwAsset> Assets { get; set; }

        public DcwWarranty()
        {
            Assets = new List<DcwAsset>();
        }
    }
}
