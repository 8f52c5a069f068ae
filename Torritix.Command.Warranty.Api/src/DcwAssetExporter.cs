/*
 * Defines the CSV columns for assets and for their entitlements, then writes a set of assets to a
 * file through an exporter built from those two column lists.
 */
using System.Collections.Generic;
using CsvExport;
using Torritix.Command.Warranty.Data;

namespace Torritix.Command.Warranty.Api
{
    internal class DcwAssetExporter
    {
        /// <summary>
        /// Month/day/year with a twelve-hour clock and an AM/PM marker; the separators and the
        /// marker text follow the current culture.
        /// </summary>
        private const string DateFormat = "MM/dd/yyyy hh:mm:ss tt";

        /// <summary>
        /// Asset-level columns in output order. A missing BUID or ship date becomes an empty cell
        /// rather than a null value.
        /// </summary>
        private static readonly List<CsvColumnInfo<DcwAsset>> _assetColumns = new List<CsvColumnInfo<DcwAsset>>
        {
            new CsvColumnInfo<DcwAsset>("Service Tag", asset => asset.ServiceTag),
            new CsvColumnInfo<DcwAsset>("BUID", asset => asset.Buid.HasValue ? asset.Buid.Value.ToString() : string.Empty),
            new CsvColumnInfo<DcwAsset>("Product ID", asset => asset.ProductId),
            new CsvColumnInfo<DcwAsset>("Country Code", asset => asset.CountryLookupCode),
            new CsvColumnInfo<DcwAsset>("LOB", asset => asset.Lob),
            new CsvColumnInfo<DcwAsset>("Machine Description", asset => asset.MachineDescription),
            new CsvColumnInfo<DcwAsset>("Ship Date", asset => asset.ShipDate.HasValue ? asset.ShipDate.Value.ToString(DateFormat) : string.Empty)
        };

        /// <summary>
        /// Entitlement-level columns in output order. Each null start, end or last-updated date is
        /// written as an empty cell.
        /// </summary>
        private static readonly List<CsvColumnInfo<DcwEntitlement>> _entitlementColumns = new List<CsvColumnInfo<DcwEntitlement>>
        {
            new CsvColumnInfo<DcwEntitlement>("Item number", ent => ent.ItemNumber),
            new CsvColumnInfo<DcwEntitlement>("Start Date", ent => ent.StartDate.HasValue ? ent.StartDate.Value.ToString(DateFormat) : string.Empty),
            new CsvColumnInfo<DcwEntitlement>("End Date", ent => ent.EndDate.HasValue ? ent.EndDate.Value.ToString(DateFormat) : string.Empty),
            new CsvColumnInfo<DcwEntitlement>("Service Level Description", ent => ent.ServiceLevelDescription),
            new CsvColumnInfo<DcwEntitlement>("Entitlement Type", ent => ent.EntitlementType),
            new CsvColumnInfo<DcwEntitlement>("Service Provider", ent => ent.ServiceProvider),
            new CsvColumnInfo<DcwEntitlement>("Last Updated", ent => ent.LastUpdated.HasValue ? ent.LastUpdated.Value.ToString(DateFormat) : string.Empty)
        };

        /// <summary>
        /// Each call builds a fresh exporter that reuses the static column lists. That exporter
        /// decides how asset rows and entitlement rows combine in the file.
        /// </summary>
        internal static void Export(IEnumerable<DcwAsset> assets, string filePath)
        {
            var exporter = new DcwCsvAssetExporter(_assetColumns, _entitlementColumns);
            exporter.ExportToFile(assets, filePath);
        }
    }
}
