// Part of the stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0): rewrites the SQL CE
// forms that SQLite lacks into SQLite's own (IDENTITY columns, TOP, OFFSET..FETCH, GETDATE, DATEADD,
// DATEDIFF, @@IDENTITY, INFORMATION_SCHEMA views, sp_rename). Literals are left alone.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeTranslator
    {
        private const char Mark = '\u0001';
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private const string DateFormat = "'%Y-%m-%d %H:%M:%f'";

        /// <summary>
        /// Any seed and increment, as in IDENTITY(100,5), are dropped here: SQLite's AUTOINCREMENT
        /// starts at 1 and steps by 1, whereas SQL CE honours both values.
        /// </summary>
        private static readonly Regex IdentityPrimaryKey = new Regex(@"\b(?:big)?int\s+IDENTITY(?:\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))?((?:[^,()])*?)\bPRIMARY\s+KEY\b", Options);
        /// <summary>
        /// An IDENTITY column that is not the primary key becomes a plain INTEGER here and gets no
        /// automatic values, whereas SQL CE still numbers it.
        /// </summary>
        private static readonly Regex Identity = new Regex(@"\b(?:big)?int\s+IDENTITY(?:\s*\(\s*\d+\s*(?:,\s*\d+\s*)?\))?", Options);
        private static readonly Regex OffsetFetch = new Regex(@"\bOFFSET\s+(@?\w+)\s+ROWS?\s+FETCH\s+(?:NEXT|FIRST)\s+(@?\w+)\s+ROWS?\s+ONLY\b", Options);
        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(\(\s*[^)]+\)|\d+|@\w+)", Options);
        private static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", Options);
        private static readonly Regex LastIdentity = new Regex(@"@@IDENTITY\b", Options);
        private static readonly Regex DateFunction = new Regex(@"\b(DATEADD|DATEDIFF)\s*\(", Options);
        private static readonly Regex SchemaTables = new Regex(@"\bINFORMATION_SCHEMA\.TABLES\b", Options);
        private static readonly Regex SchemaColumns = new Regex(@"\bINFORMATION_SCHEMA\.COLUMNS\b", Options);
        private static readonly Regex Rename = new Regex(@"^\s*EXEC(?:UTE)?\s+sp_rename\s+" + Mark + @"(\d+)" + Mark + @"\s*,\s*" + Mark + @"(\d+)" + Mark + @"\s*$", Options);
        private static readonly Regex FromTable = new Regex(@"\bFROM\s+\[?(\w+)\]?", Options);
        private static readonly Regex FirstSelect = new Regex(@"^\s*SELECT\s+", Options);

        private const string TablesView = "(SELECT name AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type='table')";
        /// <summary>
        /// This view has only five of the columns that SQL CE's INFORMATION_SCHEMA.COLUMNS
        /// provides, and DATA_TYPE is the lower-cased declared type.
        /// </summary>
        private const string ColumnsView = "(SELECT m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, " +
            "lower(CASE WHEN instr(p.type,'(') > 0 THEN substr(p.type, 1, instr(p.type,'(') - 1) ELSE p.type END) AS DATA_TYPE, " +
            "CASE WHEN instr(p.type,'(') > 0 THEN CAST(substr(p.type, instr(p.type,'(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH " +
            "FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type='table')";

        /// <summary>
        /// Returns sql in the form SQLite runs.
        /// </summary>
        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }
            List<string> literals = new List<string>();
            string text = MaskLiterals(sql, literals);

            Match rename = Rename.Match(text);
            if (rename.Success)
            {
                text = "ALTER TABLE [" + Unquote(literals[int.Parse(rename.Groups[1].Value)]) + "] RENAME TO [" + Unquote(literals[int.Parse(rename.Groups[2].Value)]) + "]";
            }
            text = IdentityPrimaryKey.Replace(text, "INTEGER$1PRIMARY KEY AUTOINCREMENT");
            text = Identity.Replace(text, "INTEGER");
            text = OffsetFetch.Replace(text, "LIMIT $2 OFFSET $1");
            text = TranslateTop(text);
            // GETDATE gives text with fractional seconds in this stub, whereas SQL CE gives a
            // datetime value.
            text = GetDate.Replace(text, "(strftime(" + DateFormat + ",'now','localtime'))");
            text = LastIdentity.Replace(text, "last_insert_rowid()");
            text = TranslateDateFunctions(text);
            text = SchemaTables.Replace(text, TablesView);
            text = SchemaColumns.Replace(text, ColumnsView);

            return UnmaskLiterals(text, literals);
        }

        /// <summary>
        /// The table a single-table SELECT reads.
        /// </summary>
        public static string SingleTableOf(string sql)
        {
            Match match = FromTable.Match(sql);
            if (!match.Success)
            {
                throw new InvalidOperationException("An updatable result set needs a SELECT from one table.");
            }
            return match.Groups[1].Value;
        }

        /// <summary>
        /// The SELECT with the rowid put first, for writing rows back.
        /// </summary>
        public static string WithRowId(string sql)
        {
            return FirstSelect.Replace(sql, "SELECT rowid, ", 1);
        }

        private static string MaskLiterals(string sql, List<string> literals)
        {
            StringBuilder masked = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                if (sql[i] == '\'')
                {
                    int end = i + 1;
                    while (end < sql.Length && !(sql[end] == '\'' && (end + 1 >= sql.Length || sql[end + 1] != '\'')))
                    {
                        end += sql[end] == '\'' ? 2 : 1;
                    }
                    literals.Add(sql.Substring(i, Math.Min(end + 1, sql.Length) - i));
                    masked.Append(Mark).Append((literals.Count - 1).ToString(CultureInfo.InvariantCulture)).Append(Mark);
                    i = end + 1;
                }
                else
                {
                    masked.Append(sql[i]);
                    i++;
                }
            }
            return masked.ToString();
        }

        private static string UnmaskLiterals(string text, List<string> literals)
        {
            return Regex.Replace(text, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        private static string Unquote(string literal)
        {
            return literal.Substring(1, literal.Length - 2).Replace("''", "'");
        }

        /// <summary>
        /// SELECT TOP n ... becomes SELECT ... LIMIT n, the LIMIT closing that SELECT's own scope
        /// (the end of the statement or of the bracketed subquery it stands in).
        /// </summary>
        private static string TranslateTop(string text)
        {
            MatchCollection matches = Top.Matches(text);
            for (int m = matches.Count - 1; m >= 0; m--)
            {
                Match match = matches[m];
                string count = match.Groups[2].Value.Trim();
                if (count.StartsWith("("))
                {
                    count = count.Substring(1, count.Length - 2).Trim();
                }
                int end = ScopeEnd(text, match.Index + match.Length);
                text = text.Substring(0, end).TrimEnd() + " LIMIT " + count + text.Substring(end);
                text = text.Substring(0, match.Index) + "SELECT" + match.Groups[1].Value + text.Substring(match.Index + match.Length);
            }
            return text;
        }

        private static int ScopeEnd(string text, int start)
        {
            int depth = 0;
            for (int i = start; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    if (depth == 0)
                    {
                        return i;
                    }
                    depth--;
                }
                else if (text[i] == ';' && depth == 0)
                {
                    return i;
                }
            }
            return text.Length;
        }

        /// <summary>
        /// DATEADD(day, n, d) and DATEDIFF(day, a, b), the date arithmetic the tree's SQL does, in
        /// SQLite's date functions.
        /// </summary>
        private static string TranslateDateFunctions(string text)
        {
            Match match;
            while ((match = DateFunction.Match(text)).Success)
            {
                int open = match.Index + match.Length;
                int close = ScopeEnd(text, open);
                List<string> args = SplitArguments(text.Substring(open, close - open));
                if (args.Count != 3)
                {
                    throw new SqlCeException(match.Groups[1].Value + " takes three arguments.");
                }
                // Only the day part is accepted here, whereas SQL CE's DATEADD and DATEDIFF also
                // take parts such as year, month, hour and minute; a DATEADD result here is text
                // rather than a datetime.
                if (!string.Equals(args[0], "day", StringComparison.OrdinalIgnoreCase))
                {
                    throw new SqlCeException("The date part " + args[0] + " is not supported.");
                }
                string replacement = match.Groups[1].Value.Equals("DATEADD", StringComparison.OrdinalIgnoreCase)
                    ? "strftime(" + DateFormat + ", " + args[2] + ", (" + args[1] + ") || ' days')"
                    : "CAST(julianday(date(" + args[2] + ")) - julianday(date(" + args[1] + ")) AS INTEGER)";
                text = text.Substring(0, match.Index) + replacement + text.Substring(close + 1);
            }
            return text;
        }

        private static List<string> SplitArguments(string text)
        {
            List<string> args = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    depth--;
                }
                else if (text[i] == ',' && depth == 0)
                {
                    args.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            args.Add(text.Substring(start).Trim());
            return args;
        }
    }
}
