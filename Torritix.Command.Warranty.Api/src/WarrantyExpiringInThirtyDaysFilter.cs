using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    /// <summary>
    /// Keeps entitlements that end within the next 30 days. With now at day 40, it keeps end dates
    /// from day 40 up to just before day 70.
    /// </summary>
    public class WarrantyExpiringInThirtyDaysFilter : IDcwAssetFilter
    {
        public List<DcwAsset> Filter(IEnumerable<DcwAsset> assets)
        {
            var externalFilteredAssets = new List<DcwAsset>();

            foreach (var asset in assets)
            {
                // DateTime.Now is read again for each entitlement, so the window can shift
                // slightly during a long run. Entries with a null end date are excluded.
                var filteredEntitlements = asset.Entitlements.Where(ent => ent.EndDate >= DateTime.Now && ent.EndDate < DateTime.Now.AddDays(30)).ToList();

                var asset_new = ActiveWarrantyFilter.ShallowCopy(asset);
                asset_new.Entitlements = filteredEntitlements;

                // Machines with no entitlement in the window are omitted.
                if (asset_new.Entitlements.Count > 0)
                {
                    externalFilteredAssets.Add(asset_new);
                }
            }

            return externalFilteredAssets;
        }
    }
}
