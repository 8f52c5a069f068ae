/*
 * Keeps each asset that has any entitlement ending now or later, and returns copies that hold only
 * those entitlements. Assets left with no such entitlement are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    public class ActiveWarrantyFilter : IDcwAssetFilter
    {
        public List<DcwAsset> Filter(IEnumerable<DcwAsset> assets)
        {
            var externalFilteredAssets = new List<DcwAsset>();

            foreach (var asset in assets)
            {
                // An entitlement with a null end date compares false, so it is dropped.
                var filteredEntitlements = asset.Entitlements.Select(ent => new { ent, new_asset = new DcwEntitlement() }).Where(a => (a.ent.EndDate >= DateTime.Now)).Select(a => a.ent).ToList();

                // The copy gets the new list, so the caller's asset and its entitlement list stay
                // unchanged.
                var asset_new = ShallowCopy(asset);
                asset_new.Entitlements = filteredEntitlements;

                if (asset_new.Entitlements.Count > 0)
                {
                    externalFilteredAssets.Add(asset_new);
                }
            }

            return externalFilteredAssets;
        }

        /// <summary>
        /// Reflection reaches object's protected MemberwiseClone; reference fields stay shared with
        /// the source asset.
        /// </summary>
        internal static DcwAsset ShallowCopy(DcwAsset asset)
        {
            return (DcwAsset)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(asset, null);
        }
    }
}
