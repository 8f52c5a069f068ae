/*
 * Contract for looking up asset warranties by tag, returning one list per processed batch.
 */
using System.Collections.Generic;
using Torritix.Asimov.Warranty.DataTransfer;

namespace Torritix.Asimov.Warranty.Client
{
    public interface IWarrantyClient
    {
        IEnumerable<List<AssetWarrantyResponse>> GetAssetWarranty(IEnumerable<string> tags);
    }
}
