/*
 * Builds CSV text from assets and their entitlements, using column definitions supplied by the
 * caller. The header line lists all asset column names, then all entitlement column names. After
 * that, every entitlement of every asset yields one line, with the asset's cells repeated before
 * that entitlement's cells. Every cell goes through FormatCell, which quotes it and appends a
 * comma; PrepareForNextLine then trims the last comma and ends the line, so each line needs at
 * least one cell. The whole text is built in one StringBuilder before it is returned or written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Torritix.Command.Warranty.Data;

namespace CsvExport
{
    public class DcwCsvAssetExporter
    {
        const string DoubleQuote = "\"";
        const string Delimiter = ",";
        const string EscapeSequenceForDoubleQuote = "\"\"";

        IEnumerable<CsvColumnInfo<DcwAsset>> AssetColumns { get; }
        IEnumerable<CsvColumnInfo<DcwEntitlement>> EntitlementColumns { get; }

        public DcwCsvAssetExporter(IEnumerable<CsvColumnInfo<DcwAsset>> assetColumnInfos, IEnumerable<CsvColumnInfo<DcwEntitlement>> entitlementColumnInfos)
        {
            if (assetColumnInfos == null)
            {
                throw new ArgumentNullException(nameof(assetColumnInfos));
            }

            if (entitlementColumnInfos == null)
            {
                throw new ArgumentNullException(nameof(entitlementColumnInfos));
            }

            // Copying into lists fixes the column sets, so they can be enumerated once per row
            // without re-running a lazy source.
            AssetColumns = assetColumnInfos.ToList();
            EntitlementColumns = entitlementColumnInfos.ToList();
        }

        public void ExportToFile(IEnumerable<DcwAsset> rowDataSources, string path)
        {
            string csvText = ExportToString(rowDataSources);
            // File.WriteAllText creates the file at path, or overwrites it if it already exists.
            File.WriteAllText(path, csvText);
        }

        public string ExportToString(IEnumerable<DcwAsset> rowDataSources)
        {
            var output = new StringBuilder();
            WriteHeaders(output);

            WriteAssetData(rowDataSources, output);

            return output.ToString();
        }

        private void WriteAssetData(IEnumerable<DcwAsset> rowDataSources, StringBuilder sb)
        {
            foreach (DcwAsset rowDataSource in rowDataSources)
            {
                AppendRow(rowDataSource, sb);
            }
        }

        private void WriteHeaders(StringBuilder sb)
        {
            foreach (var columnInfo in AssetColumns)
            {
                InsertFormattedCell(sb, columnInfo.ColumnName);
            }

            foreach (var columnInfo in EntitlementColumns)
            {
                InsertFormattedCell(sb, columnInfo.ColumnName);
            }

            PrepareForNextLine(sb);
        }

        private void AppendRow(DcwAsset rowDataSource, StringBuilder sb)
        {
            // An asset with no entitlements adds no line at all; an asset with three entitlements
            // gives three lines with identical asset cells.
            foreach (DcwEntitlement entitlement in rowDataSource.Entitlements)
            {
                AppendAssetCells(rowDataSource, sb);
                AppendEntitlementCells(entitlement, sb);
                PrepareForNextLine(sb);
            }
        }

        private void AppendAssetCells(DcwAsset rowDataSource, StringBuilder sb)
        {
            foreach (var columnInfo in this.AssetColumns)
            {
                AppendAssetCell(rowDataSource, columnInfo, sb);
            }
        }

        private void AppendEntitlementCells(DcwEntitlement entitlement, StringBuilder sb)
        {
            foreach (var columnInfo in this.EntitlementColumns)
            {
                AppendEntitlementCell(entitlement, columnInfo, sb);
            }
        }

        private void AppendAssetCell(DcwAsset rowDataSource, CsvColumnInfo<DcwAsset> column, StringBuilder sb)
        {
            var cell = column.ExtractValue(rowDataSource);
            InsertFormattedCell(sb, cell);
        }

        private void InsertFormattedCell(StringBuilder sb, string cell)
        {
            var formattedCell = FormatCell(cell);
            sb.Append(formattedCell);
        }

        private void AppendEntitlementCell(DcwEntitlement rowDataSource, CsvColumnInfo<DcwEntitlement> column, StringBuilder sb)
        {
            var cell = column.ExtractValue(rowDataSource);
            InsertFormattedCell(sb, cell);
        }

        private string FormatCell(string cell)
        {
            string escapedCell = EscapeCsvString(cell);
            // For example, the value say "hi" becomes "say ""hi""" plus a trailing comma, which
            // PrepareForNextLine later strips from the line's last cell.
            return $"{DoubleQuote}{escapedCell}{DoubleQuote}{Delimiter}";
        }

        private string EscapeCsvString(string cell)
        {
            // The extractor must return a non-null string, since Replace is called on the result
            // directly.
            return cell.Replace(DoubleQuote, EscapeSequenceForDoubleQuote);
        }

        private void PrepareForNextLine(StringBuilder sb)
        {
            // Drops the comma left by the line's final cell; if the line has no cell, the start
            // index would be negative and Remove would throw.
            sb.Remove(sb.Length - Delimiter.Length, Delimiter.Length);
            sb.AppendLine();
        }
    }
}
