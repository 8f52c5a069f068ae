/*
 * Pairs a column header name with a function that turns one record of type T into that column's
 * cell text.
 */
using System;

namespace CsvExport
{
    public class CsvColumnInfo<T>
    {
        public CsvColumnInfo(string columnName, Func<T, string> valueExtractor)
        {
            ColumnName = columnName;
            ValueExtractor = valueExtractor;
        }

        public string ColumnName { get; }
        public Func<T, string> ValueExtractor { get; }
        public string ExtractValue(T subject)
        {
            return ValueExtractor(subject);
        }
    }
}
