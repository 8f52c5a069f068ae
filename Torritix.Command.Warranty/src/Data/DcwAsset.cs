/*
 * Holds one asset's warranty data, with its entitlements kept as DcwEntitlement records. Every
 * string property sends its setter through the inherited helper, so assigning null stores an empty
 * string. The dates and the integer stay nullable.
 */
using System;
using System.Collections.Generic;

namespace Torritix.Command.Warranty.Data
{
    public class DcwAsset : Dcw
    {
        // These fields should not be the same as null. Use empty string instead.
        public string ServiceTag { set { _serviceTag = ReplaceNullStringWithEmptyString(value); } get { return _serviceTag; } }
        public string ProductId { set { _productId = ReplaceNullStringWithEmptyString(value); } get { return _productId; } }
        /// <summary>
        /// Buid and ShipDate skip the helper, so null here means the value is absent rather than
        /// empty.
        /// </summary>
        public int? Buid { get; set; }
        public string CountryLookupCode { set { _countryLookupCode = ReplaceNullStringWithEmptyString(value); } get { return _countryLookupCode; } }
        public string CountryLookupCodeDescription { set { _countryLookupCodeDescription = ReplaceNullStringWithEmptyString(value); } get { return _countryLookupCodeDescription; } }
        public string Lob { set { _lob = ReplaceNullStringWithEmptyString(value); } get { return _lob; } }
        public string MachineDescription { set { _machineDescription = ReplaceNullStringWithEmptyString(value); } get { return _machineDescription; } }
        public DateTime? ShipDate { get; set; }

        // Entitlements
        public List<DcwEntitlement> Entitlements { get; set; }

        // These fields should not be the same as null. Use empty string instead.
        private string _serviceTag = string.Empty;
        /// <summary>
        /// Starting each backing field as empty keeps the getters non-null before any setter runs;
        /// for example, a new asset's ProductId reads as an empty string.
        /// </summary>
        private string _productId = string.Empty;
        private string _countryLookupCode = string.Empty;
        private string _countryLookupCodeDescription = string.Empty;
        private string _lob = string.Empty;
        private string _machineDescription = string.Empty;
    }
}
