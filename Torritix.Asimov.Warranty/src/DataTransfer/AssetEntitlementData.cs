/*
 * One entitlement period of an asset, filled by deserialization. Absent dates or group stay null.
 */
using Torritix.CommonFramework.Logging;
using System;

namespace Torritix.Asimov.Warranty.DataTransfer
{
    public class AssetEntitlementData
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ServiceLevelDescription { get; set; }
        public string ServiceLevelCode { get; set; }
        public int? ServiceLevelGroup { get; set; }
        public string EntitlementType { get; set; }
        public string ItemNumber { get; set; }
    }
}
