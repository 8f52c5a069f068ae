/*
 * Describes one warranty entitlement: its service level, provider, type, date range and the tag
 * and item it refers to. As in DcwAsset, every string setter replaces null with an empty string,
 * and the dates stay nullable.
 */
using System;

namespace Torritix.Command.Warranty.Data
{
    public class DcwEntitlement : Dcw
    {
        // These fields should not be the same as null. Use empty string instead.
        public string ServiceLevelCode { set { _serviceLevelCode = ReplaceNullStringWithEmptyString(value); } get { return _serviceLevelCode; } }
        public string ServiceLevelDescription { set { _serviceLevelDescription = ReplaceNullStringWithEmptyString(value); } get { return _serviceLevelDescription; } }
        public string ServiceProvider { set { _serviceProvider = ReplaceNullStringWithEmptyString(value); } get { return _serviceProvider; } }
        /// <summary>
        /// A null StartDate or EndDate means the date is unknown; no check keeps StartDate before
        /// EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string EntitlementType { set { _entitlementType = ReplaceNullStringWithEmptyString(value); } get { return _entitlementType; } }

        /// <summary>
        /// This ServiceTag is stored separately from the owning asset's tag, and nothing in this
        /// class keeps the two equal.
        /// </summary>
        public string ServiceTag { set { _serviceTag = ReplaceNullStringWithEmptyString(value); } get { return _serviceTag; } }
        public string ItemNumber { set { _itemNumber = ReplaceNullStringWithEmptyString(value); } get { return _itemNumber; } }

        // These fields should not be the same as null. Use empty string instead.
        private string _serviceLevelCode = string.Empty;
        private string _serviceLevelDescription = string.Empty;
        private string _serviceProvider = string.Empty;
        private string _entitlementType = string.Empty;

        /// <summary>
        /// Because of the empty defaults, a freshly created entitlement reads every string as
        /// empty, never null.
        /// </summary>
        private string _serviceTag = string.Empty;
        private string _itemNumber = string.Empty;
    }
}
