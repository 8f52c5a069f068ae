/*
 * Keeps each asset that has entitlements that have already ended, and returns copies that hold
 * only those entitlements. Assets with none are dropped. It mirrors the active filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    public class ExpiredWarrantyFilter : IDcwAssetFilter
    {
        public List<DcwAsset> Filter(IEnumerable<DcwAsset> assets)
        {
            var externalFilteredAssets = new List<DcwAsset>();

            foreach (var asset in assets)
            {
                // Null end dates compare false here too, so those entitlements appear in neither
                // this result nor the active filter's.
                var filteredEntitlements = asset.Entitlements.Where(ent => ent.EndDate < DateTime.Now).ToList();

                var asset_new = ActiveWarrantyFilter.ShallowCopy(asset);
                asset_new.Entitlements = filteredEntitlements;

                if (asset_new.Entitlements.Count > 0)
                {
                    externalFilteredAssets.Add(asset_new);
                }
            }

            return externalFilteredAssets;
        }
    }
}
