/*
 * Returns every asset unfiltered, in a new list that holds the same asset objects.
 */
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    public class AllWarrantyFilter : IDcwAssetFilter
    {
        public List<DcwAsset> Filter(IEnumerable<DcwAsset> assets)
        {
            return assets.ToList();
        }
    }
}
