// Stand-in for WMI (System.Management): reads object paths such as
// \\server\root\sms\site_ABC:SMS_Package.PackageID="ABC00001", SMS_Driver.CI_ID=12 or
// SMS_Identification=@.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Management.StandIn
{
    internal sealed partial class ObjectPathParser
    {
        internal ObjectPathParser(string path)
        {
            path = (path ?? string.Empty).Trim();
            int colon = FindColon(path);
            if (colon >= 0)
            {
                string ns = path.Substring(0, colon);
                path = path.Substring(colon + 1);
                if (ns.StartsWith("\\\\", StringComparison.Ordinal) || ns.StartsWith("//", StringComparison.Ordinal))
                {
                    ns = ns.Substring(2).Replace('/', '\\');
                    int slash = ns.IndexOf('\\');
                    Server = slash < 0 ? ns : ns.Substring(0, slash);
                    NamespacePath = slash < 0 ? null : ns.Substring(slash + 1);
                }
                else
                {
                    NamespacePath = ns;
                }
            }

            int dot = path.IndexOfAny(new[] { '.', '=' });
            ClassName = dot < 0 ? path : path.Substring(0, dot);
            if (dot < 0)
            {
                return;
            }
            string rest = path.Substring(dot);
            if (rest == "=@")
            {
                Singleton = true;
                return;
            }
            int i = 0;
            while (i < rest.Length)
            {
                string name = null;
                if (rest[i] == '.' || rest[i] == ',')
                {
                    i++;
                    int eq = rest.IndexOf('=', i);
                    name = rest.Substring(i, eq - i).Trim();
                    i = eq;
                }
                i++; // '='
                object value = ReadValue(rest, ref i);
                Keys.Add(new KeyValuePair<string, object>(name, value));
                while (i < rest.Length && rest[i] == ' ') i++;
            }
        }

        internal string Server { get; }
        internal string NamespacePath { get; }
        internal string ClassName { get; }
        internal bool Singleton { get; }

        /// <summary>Key name (null for the one-key short form) and value.</summary>
        internal List<KeyValuePair<string, object>> Keys { get; } = new List<KeyValuePair<string, object>>();

        private static int FindColon(string path)
        {
            bool quoted = false;
            for (int i = 0; i < path.Length; i++)
            {
                char c = path[i];
                if (c == '"' || c == '\'') quoted = !quoted;
                if (c == ':' && !quoted) return i;
                if (c == '=' && !quoted) return -1;
            }
            return -1;
        }

        private static object ReadValue(string s, ref int i)
        {
            while (i < s.Length && s[i] == ' ') i++;
            if (i < s.Length && (s[i] == '"' || s[i] == '\''))
            {
                char quote = s[i++];
                var sb = new StringBuilder();
                while (i < s.Length && s[i] != quote)
                {
                    if (s[i] == '\\' && i + 1 < s.Length)
                    {
                        i++;
                    }
                    sb.Append(s[i++]);
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < s.Length && s[i] != ',') i++;
            string text = s.Substring(start, i - start).Trim();
            long n;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
            if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            return text;
        }
    }
}
