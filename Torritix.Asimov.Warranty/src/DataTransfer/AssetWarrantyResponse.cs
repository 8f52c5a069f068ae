/*
 * One asset record from the entitlements JSON, filled by JavaScriptSerializer, which matches the
 * properties by name. Absent nullable fields stay null, and the two flags default to false.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;

namespace Torritix.Asimov.Warranty.DataTransfer
{
    public class AssetWarrantyResponse
    {
        public int? Id { get; set; }
        public string ServiceTag { get; set; }
        public int? OrderBuid { get; set; }
        public DateTime? ShipDate { get; set; }
        public string ProductCode { get; set; }
        public string LocalChannel { get; set; }
        public string ProductId { get; set; }
        public string ProductLineDescription { get; set; }
        public string ProductFamily { get; set; }
        public string SystemDescription { get; set; }
        public string ProductLobDescription { get; set; }
        public string CountryCode { get; set; }
        public bool Duplicated { get; set; }
        public bool Invalid { get; set; }
        /// <summary>
        /// Nested entitlement objects are deserialized into AssetEntitlementData items.
        /// </summary>
        public IList<AssetEntitlementData> Entitlements { get; set; }
    }
}
