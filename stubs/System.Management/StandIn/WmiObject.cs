// Stand-in for WMI (System.Management): one class object, instance or embedded object of the
// in-memory repository. Values are kept as string, long, double, bool, WmiObject or object[]
// (arrays of those); dates as DMTF strings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Management.StandIn
{
    internal sealed partial class WmiObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _names = new List<string>();

        internal WmiObject(string className, string nameSpace)
        {
            ClassName = className;
            Namespace = nameSpace;
        }

        internal string ClassName { get; }

        /// <summary>Repository namespace key of a stored instance or class object; null for an embedded object.</summary>
        internal string Namespace { get; set; }

        /// <summary>True for a class object, the target of static methods.</summary>
        internal bool IsClass { get; set; }

        internal IEnumerable<string> Names => _names;

        internal bool Has(string name) => _values.ContainsKey(name);

        internal object this[string name]
        {
            get { object v; return name != null && _values.TryGetValue(name, out v) ? v : null; }
            // Setting a name the object does not have yet adds it as a new property, whereas
            // System.Management throws a ManagementException for a property that the class does
            // not declare.
            set
            {
                string existing = _names.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                if (existing == null)
                {
                    _names.Add(name);
                }
                _values[name] = Normalize(value);
            }
        }

        internal void Declare(string name)
        {
            if (!Has(name))
            {
                this[name] = null;
            }
        }

        internal void Remove(string name)
        {
            _values.Remove(name);
            _names.RemoveAll(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        internal WmiObject Clone()
        {
            var copy = new WmiObject(ClassName, Namespace) { IsClass = IsClass };
            foreach (string name in _names)
            {
                copy[name] = CloneValue(_values[name]);
            }
            return copy;
        }

        internal void CopyFrom(WmiObject other)
        {
            foreach (string name in other.Names)
            {
                this[name] = CloneValue(other[name]);
            }
        }

        private static object CloneValue(object value)
        {
            if (value is WmiObject o) return o.Clone();
            if (value is object[] a) return a.Select(CloneValue).ToArray();
            return value;
        }

        /// <summary>Brings a CLR value to the kinds the repository keeps.</summary>
        internal static object Normalize(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case WmiObject o: return o;
                case DateTime d: return ManagementDateTimeConverter.ToDmtfDateTime(d);
                case TimeSpan t: return ManagementDateTimeConverter.ToDmtfTimeInterval(t);
                case float f: return (double)f;
                case double d2: return d2;
                case decimal m: return (double)m;
                case char c: return (long)c;
                case Enum e: return Convert.ToInt64(e);
                case ManagementBaseObject mbo: return mbo.Object;
                case Array arr: return arr.Cast<object>().Select(Normalize).ToArray();
            }
            if (value is IConvertible conv)
            {
                TypeCode code = conv.GetTypeCode();
                // Every integer kind becomes long here, and a UInt64 above long.MaxValue wraps to
                // a negative number, whereas System.Management hands out the CLR type that matches
                // the CIM type, such as UInt32 for uint32 or Single for real32.
                if (code >= TypeCode.SByte && code <= TypeCode.UInt64)
                {
                    return code == TypeCode.UInt64 ? (long)(ulong)value : Convert.ToInt64(value);
                }
            }
            if (value is System.Collections.IEnumerable seq)
            {
                return seq.Cast<object>().Select(Normalize).ToArray();
            }
            return value.ToString();
        }

        /// <summary>Relative object path, e.g. SMS_Package.PackageID="ABC00001".</summary>
        internal string RelativePath(IList<string> keys)
        {
            if (keys == null || keys.Count == 0)
            {
                return ClassName + "=@";
            }
            var sb = new StringBuilder(ClassName).Append('.');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                object v = this[keys[i]];
                sb.Append(keys[i]).Append('=');
                if (v is string s)
                {
                    sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
                }
                else if (v is bool b)
                {
                    sb.Append(b ? "TRUE" : "FALSE");
                }
                else
                {
                    sb.Append(Convert.ToString(v, Globalization.CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }

        public override string ToString() => "instance of " + ClassName;
    }
}
