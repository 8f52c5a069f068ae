// Stand-in for WMI (System.Management) and the SMS provider's query engine: evaluates the WQL the
// code sends over the repository. SELECT * | properties FROM class [[INNER] JOIN class ON a = b]
// [WHERE ...] [ORDER BY ...]; conditions with =, <>, !=, <, >, <=, >=, [NOT] LIKE, IS [NOT] NULL,
// AND, OR, NOT and parentheses. Strings compare without regard to case, as WMI does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management.StandIn
{
    internal sealed partial class WqlEvaluator
    {
        private readonly List<string> _tokens;
        private int _pos;

        private sealed class Source
        {
            public string ClassName;
            public string Alias;
            public string[] JoinLeft;
            public string[] JoinRight;
        }

        private WqlEvaluator(string wql)
        {
            _tokens = Tokenize(wql);
        }

        private readonly List<Source> _sources = new List<Source>();
        private Func<Dictionary<string, WmiObject>, object> _where;
        private readonly List<KeyValuePair<string[], bool>> _orderBy = new List<KeyValuePair<string[], bool>>();

        /// <summary>Parses the query; throws FormatException when it is not WQL this engine reads.</summary>
        internal static WqlEvaluator Parse(string wql)
        {
            // Malformed or unsupported WQL fails here with a FormatException when the query is
            // parsed; System.Management instead reports an invalid query as a ManagementException
            // with the InvalidQuery code, and only once the results are fetched.
            var q = new WqlEvaluator(wql ?? string.Empty);
            q.ParseQuery();
            return q;
        }

        internal static bool IsValid(string wql)
        {
            try
            {
                Parse(wql);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// The matching instances. A query over one class gives the stored instances; a join gives
        /// one object per row holding each class's instance as an embedded object named after the
        /// class.
        /// </summary>
        internal List<WmiObject> Execute(WmiRepository repository, WmiNamespace ns)
        {
            var rows = new List<Dictionary<string, WmiObject>>();
            foreach (WmiObject first in repository.InstancesOf(ns, _sources[0].ClassName))
            {
                rows.Add(new Dictionary<string, WmiObject>(StringComparer.OrdinalIgnoreCase) { { _sources[0].Alias, first } });
            }
            for (int s = 1; s < _sources.Count; s++)
            {
                Source src = _sources[s];
                var joined = new List<Dictionary<string, WmiObject>>();
                List<WmiObject> others = repository.InstancesOf(ns, src.ClassName).ToList();
                foreach (Dictionary<string, WmiObject> row in rows)
                {
                    foreach (WmiObject other in others)
                    {
                        var candidate = new Dictionary<string, WmiObject>(row, StringComparer.OrdinalIgnoreCase) { { src.Alias, other } };
                        if (ValuesEqual(Resolve(candidate, src.JoinLeft), Resolve(candidate, src.JoinRight)))
                        {
                            joined.Add(candidate);
                        }
                    }
                }
                rows = joined;
            }
            if (_where != null)
            {
                rows = rows.Where(r => Truth(_where(r))).ToList();
            }
            foreach (KeyValuePair<string[], bool> order in Enumerable.Reverse(_orderBy))
            {
                var comparer = Comparer<object>.Create(Compare);
                rows = (order.Value
                    ? rows.OrderByDescending(r => Resolve(r, order.Key), comparer)
                    : rows.OrderBy(r => Resolve(r, order.Key), comparer)).ToList();
            }
            if (_sources.Count == 1)
            {
                return rows.Select(r => r.Values.First()).ToList();
            }
            var result = new List<WmiObject>();
            foreach (Dictionary<string, WmiObject> row in rows)
            {
                var combined = new WmiObject("__JOIN", ns.Key);
                foreach (Source src in _sources)
                {
                    combined[src.ClassName] = row[src.Alias];
                }
                result.Add(combined);
            }
            return result;
        }

        #region parsing

        private void ParseQuery()
        {
            Expect("SELECT");
            if (!Accept("*"))
            {
                do
                {
                    Name();
                }
                while (Accept(","));
            }
            Expect("FROM");
            _sources.Add(ParseSource());
            while (Peek("INNER") || Peek("JOIN"))
            {
                Accept("INNER");
                Expect("JOIN");
                Source src = ParseSource();
                Expect("ON");
                src.JoinLeft = Name().Split('.');
                Expect("=");
                src.JoinRight = Name().Split('.');
                _sources.Add(src);
            }
            if (Accept("WHERE"))
            {
                _where = ParseOr();
            }
            if (Accept("ORDER"))
            {
                Expect("BY");
                do
                {
                    string[] name = Name().Split('.');
                    bool desc = Accept("DESC");
                    if (!desc) Accept("ASC");
                    _orderBy.Add(new KeyValuePair<string[], bool>(name, desc));
                }
                while (Accept(","));
            }
            if (_pos < _tokens.Count)
            {
                throw new FormatException("Unexpected '" + _tokens[_pos] + "' in the query.");
            }
        }

        private Source ParseSource()
        {
            var src = new Source { ClassName = Identifier() };
            src.Alias = src.ClassName;
            if (Accept("AS"))
            {
                src.Alias = Identifier();
            }
            else if (_pos < _tokens.Count && IsIdentifier(_tokens[_pos]) && !IsKeyword(_tokens[_pos]))
            {
                src.Alias = Identifier();
            }
            return src;
        }

        private Func<Dictionary<string, WmiObject>, object> ParseOr()
        {
            var left = ParseAnd();
            while (Accept("OR"))
            {
                var l = left;
                var r = ParseAnd();
                left = row => Truth(l(row)) || Truth(r(row));
            }
            return left;
        }

        private Func<Dictionary<string, WmiObject>, object> ParseAnd()
        {
            var left = ParseNot();
            while (Accept("AND"))
            {
                var l = left;
                var r = ParseNot();
                left = row => Truth(l(row)) && Truth(r(row));
            }
            return left;
        }

        private Func<Dictionary<string, WmiObject>, object> ParseNot()
        {
            if (Accept("NOT"))
            {
                var inner = ParseNot();
                return row => !Truth(inner(row));
            }
            if (Accept("("))
            {
                var inner = ParseOr();
                Expect(")");
                return inner;
            }
            return ParseComparison();
        }

        private Func<Dictionary<string, WmiObject>, object> ParseComparison()
        {
            var left = ParseOperand();
            if (Accept("IS"))
            {
                bool not = Accept("NOT");
                Expect("NULL");
                return row => (left(row) == null) != not;
            }
            bool negate = Accept("NOT");
            if (Accept("LIKE"))
            {
                var pattern = ParseOperand();
                return row =>
                {
                    object v = left(row);
                    return v != null && LikeToRegex(Convert.ToString(pattern(row), CultureInfo.InvariantCulture)).IsMatch(ToText(v)) != negate;
                };
            }
            if (negate)
            {
                throw new FormatException("NOT must be followed by LIKE here.");
            }
            string op = Next();
            var right = ParseOperand();
            switch (op)
            {
                case "=": return row => ValuesEqual(left(row), right(row));
                case "<>":
                case "!=": return row => { object a = left(row), b = right(row); return a != null && b != null && !ValuesEqual(a, b); };
                case "<": return row => Ordered(left(row), right(row), c => c < 0);
                case ">": return row => Ordered(left(row), right(row), c => c > 0);
                case "<=": return row => Ordered(left(row), right(row), c => c <= 0);
                case ">=": return row => Ordered(left(row), right(row), c => c >= 0);
            }
            throw new FormatException("Unknown operator '" + op + "'.");
        }

        private Func<Dictionary<string, WmiObject>, object> ParseOperand()
        {
            string t = Next();
            if (t.Length > 0 && (t[0] == '\'' || t[0] == '"'))
            {
                string text = t.Substring(1);
                return row => text;
            }
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                object value = t.Contains(".") ? (object)number : (long)number;
                return row => value;
            }
            if (string.Equals(t, "TRUE", StringComparison.OrdinalIgnoreCase)) return row => true;
            if (string.Equals(t, "FALSE", StringComparison.OrdinalIgnoreCase)) return row => false;
            if (string.Equals(t, "NULL", StringComparison.OrdinalIgnoreCase)) return row => null;
            if (!IsIdentifier(t))
            {
                throw new FormatException("Unexpected '" + t + "' in the query.");
            }
            string[] name = t.Split('.');
            return row => Resolve(row, name);
        }

        private static object Resolve(Dictionary<string, WmiObject> row, string[] name)
        {
            if (name.Length == 2)
            {
                WmiObject obj;
                if (row.TryGetValue(name[0], out obj))
                {
                    return obj[name[1]];
                }
                obj = row.Values.FirstOrDefault(o => string.Equals(o.ClassName, name[0], StringComparison.OrdinalIgnoreCase));
                return obj?[name[1]];
            }
            WmiObject holder = row.Values.FirstOrDefault(o => o.Has(name[0])) ?? row.Values.First();
            return holder[name[0]];
        }

        #endregion

        #region values

        internal static bool Truth(object value)
        {
            switch (value)
            {
                case bool b: return b;
                case null: return false;
                case long l: return l != 0;
                case string s: return s.Length > 0;
            }
            return true;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            return Compare(a, b) == 0;
        }

        private static bool Ordered(object a, object b, Func<int, bool> test)
        {
            return a != null && b != null && test(Compare(a, b));
        }

        internal static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            if (a is object[] arr)
            {
                // An array property matches when one of its items does.
                return arr.Any(item => Compare(item, b) == 0) ? 0 : 1;
            }
            if (a is bool || b is bool)
            {
                return AsBool(a).CompareTo(AsBool(b));
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
            }
            if (IsNumber(a) || IsNumber(b))
            {
                double x, y;
                if (double.TryParse(ToText(a), NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && double.TryParse(ToText(b), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    return x.CompareTo(y);
                }
            }
            return string.Compare(ToText(a), ToText(b), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(object v) => v is long || v is double || v is int;

        private static bool AsBool(object v)
        {
            switch (v)
            {
                case bool b: return b;
                case long l: return l != 0;
                case string s: return string.Equals(s, "TRUE", StringComparison.OrdinalIgnoreCase) || s == "1";
            }
            return v != null;
        }

        private static string ToText(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);

        /// <summary>WQL LIKE: % any run, _ one character, [abc] [a-z] [^abc] a set; without regard to case.</summary>
        internal static Regex LikeToRegex(string pattern)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (c == '[')
                {
                    int end = pattern.IndexOf(']', i + 2 <= pattern.Length ? i + 2 : i + 1);
                    if (end < 0)
                    {
                        sb.Append(Regex.Escape("["));
                        continue;
                    }
                    string set = pattern.Substring(i + 1, end - i - 1);
                    bool not = set.StartsWith("^", StringComparison.Ordinal) && set.Length > 1;
                    if (not) set = set.Substring(1);
                    sb.Append('[').Append(not ? "^" : string.Empty);
                    foreach (char sc in set)
                    {
                        sb.Append(sc == '-' ? "-" : Regex.Escape(sc.ToString()).Replace("]", "\\]"));
                    }
                    sb.Append(']');
                    i = end;
                }
                else sb.Append(Regex.Escape(c.ToString()));
            }
            return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        #endregion

        #region tokens

        private static readonly string[] _keywords = { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "LIKE", "IS", "NULL", "JOIN", "INNER", "ON", "AS", "ORDER", "BY", "ASC", "DESC" };

        private static bool IsKeyword(string t) => _keywords.Any(k => string.Equals(k, t, StringComparison.OrdinalIgnoreCase));

        private static bool IsIdentifier(string t) => t.Length > 0 && (char.IsLetter(t[0]) || t[0] == '_');

        /// <summary>Splits the query; a string token keeps its opening quote and has its escapes undone.</summary>
        private static List<string> Tokenize(string s)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'' || c == '"')
                {
                    var sb = new StringBuilder().Append(c);
                    i++;
                    while (true)
                    {
                        if (i >= s.Length) throw new FormatException("Unterminated string in the query.");
                        if (s[i] == '\\' && i + 1 < s.Length) { sb.Append(s[i + 1]); i += 2; continue; }
                        if (s[i] == c)
                        {
                            if (i + 1 < s.Length && s[i + 1] == c) { sb.Append(c); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(s[i++]);
                    }
                    tokens.Add(sb.ToString());
                    continue;
                }
                if (char.IsLetterOrDigit(c) || c == '_' || c == '-' && i + 1 < s.Length && char.IsDigit(s[i + 1]))
                {
                    int start = i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '.')) i++;
                    tokens.Add(s.Substring(start, i - start));
                    continue;
                }
                if ((c == '<' || c == '>' || c == '!') && i + 1 < s.Length && (s[i + 1] == '=' || (c == '<' && s[i + 1] == '>')))
                {
                    tokens.Add(s.Substring(i, 2));
                    i += 2;
                    continue;
                }
                tokens.Add(c.ToString());
                i++;
            }
            return tokens;
        }

        private string Next()
        {
            if (_pos >= _tokens.Count) throw new FormatException("The query ends too early.");
            return _tokens[_pos++];
        }

        private bool Peek(string word) => _pos < _tokens.Count && string.Equals(_tokens[_pos], word, StringComparison.OrdinalIgnoreCase);

        private bool Accept(string word)
        {
            if (Peek(word))
            {
                _pos++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word)) throw new FormatException("'" + word + "' expected in the query.");
        }

        private string Identifier()
        {
            string t = Next();
            if (!IsIdentifier(t) || t.Contains(".")) throw new FormatException("A class name was expected, not '" + t + "'.");
            return t;
        }

        private string Name()
        {
            string t = Next();
            if (!IsIdentifier(t)) throw new FormatException("A property name was expected, not '" + t + "'.");
            return t;
        }

        #endregion
    }
}
