/*
 * Checks the three warranty filters on entitlement end dates just either side of their boundaries,
 * and checks that filtering leaves the caller's assets untouched.
 */
using System;
using System.Collections.Generic;
using Torritix.Command.Warranty.Api;
using Torritix.Command.Warranty.Data;
using Xunit;

namespace Warranty.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// Each row holds a filter, the offset of the end date from now, and whether the asset
        /// survives. The one-minute margin keeps each row clear of the time that passes between
        /// building the asset and filtering it. The thirty-day filter is expected to keep end dates
        /// from now up to thirty days ahead and to drop past or later ones.
        /// </summary>
        public static IEnumerable<object[]> Edges()
        {
            var minute = TimeSpan.FromMinutes(1);
            yield return new object[] { new ActiveWarrantyFilter(), minute, true };
            yield return new object[] { new ActiveWarrantyFilter(), -minute, false };
            yield return new object[] { new ExpiredWarrantyFilter(), -minute, true };
            yield return new object[] { new ExpiredWarrantyFilter(), minute, false };
            yield return new object[] { new WarrantyExpiringInThirtyDaysFilter(), minute, true };
            yield return new object[] { new WarrantyExpiringInThirtyDaysFilter(), TimeSpan.FromDays(30) - minute, true };
            yield return new object[] { new WarrantyExpiringInThirtyDaysFilter(), TimeSpan.FromDays(30) + minute, false };
            yield return new object[] { new WarrantyExpiringInThirtyDaysFilter(), -minute, false };
        }

        [Theory]
        [MemberData(nameof(Edges))]
        public void EndDateNearNowIsKeptOnlyOnTheFiltersSide(IDcwAssetFilter filter, TimeSpan fromNow, bool kept)
        {
            // The second entitlement has no end date; when the asset is kept, only the dated one
            // may remain.
            var asset = new DcwAsset
            {
                ServiceTag = "T1",
                Entitlements = new List<DcwEntitlement>
                {
                    new DcwEntitlement { ItemNumber = "edge", EndDate = DateTime.Now + fromNow },
                    new DcwEntitlement { ItemNumber = "open" }
                }
            };

            var result = filter.Filter(new[] { asset });

            // A dropped asset means an empty result; a kept one means exactly one asset.
            Assert.Equal(kept, result.Count == 1);
            if (kept)
            {
                Assert.Equal("edge", Assert.Single(result[0].Entitlements).ItemNumber);
            }
        }

        [Fact]
        public void EachFilterLeavesTheCallersAssetsForTheNext()
        {
            var asset = new DcwAsset
            {
                ServiceTag = "T1",
                Entitlements = new List<DcwEntitlement>
                {
                    new DcwEntitlement { ItemNumber = "live", EndDate = DateTime.Now.AddDays(10) },
                    new DcwEntitlement { ItemNumber = "ended", EndDate = DateTime.Now.AddDays(-10) }
                }
            };

            Assert.Equal("live", Assert.Single(Assert.Single(new ActiveWarrantyFilter().Filter(new[] { asset })).Entitlements).ItemNumber);
            Assert.Equal("ended", Assert.Single(Assert.Single(new ExpiredWarrantyFilter().Filter(new[] { asset })).Entitlements).ItemNumber);
            Assert.Equal("live", Assert.Single(Assert.Single(new WarrantyExpiringInThirtyDaysFilter().Filter(new[] { asset })).Entitlements).ItemNumber);
            // Three filters ran on this asset, yet it still holds both entitlements, so each
            // filter returned its own trimmed copy.
            Assert.Equal(2, asset.Entitlements.Count);
        }
    }
}
