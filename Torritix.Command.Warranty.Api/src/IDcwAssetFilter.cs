/*
 * Contract for turning a sequence of assets into a filtered list of assets.
 */
using System.Collections.Generic;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    public interface IDcwAssetFilter
    {
        List<DcwAsset> Filter(IEnumerable<DcwAsset> assets);
    }
}
