// Stand-in for the ConfigMgr SDK's WQL query engine (AdminUI.WqlQueryEngine): result objects over
// the stand-in repository. WqlResultObject is one instance, class or embedded object (changes stay
// local until Put); WqlPropertyObject is the view of one of its properties; WqlQueryResultsObject
// is a query's result set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Management.StandIn;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    /// <summary>Members that make no sense for a kind of result object fail as the SDK fails them.</summary>
    public abstract partial class WqlResultObjectBase : IResultObject
    {
        protected static InvalidOperationException NotHere(string member) =>
            new InvalidOperationException(member + " is not available on this kind of result object.");

        public virtual IResultObject this[string propertyName] => throw NotHere("The indexer");
        public virtual IResultObject Properties => this;
        public virtual Dictionary<string, string> PropertyList => throw NotHere(nameof(PropertyList));
        public virtual string[] PropertyNames => throw NotHere(nameof(PropertyNames));
        public virtual string ObjectClass => throw NotHere(nameof(ObjectClass));
        public virtual int Count => 1;
        public virtual bool AutoCommit { get; set; }
        public virtual bool AutoRefresh { get; set; }
        public virtual string StringValue { get => throw NotHere(nameof(StringValue)); set => throw NotHere(nameof(StringValue)); }
        public virtual int IntegerValue { get => throw NotHere(nameof(IntegerValue)); set => throw NotHere(nameof(IntegerValue)); }
        public virtual long LongValue { get => throw NotHere(nameof(LongValue)); set => throw NotHere(nameof(LongValue)); }
        public virtual bool BooleanValue { get => throw NotHere(nameof(BooleanValue)); set => throw NotHere(nameof(BooleanValue)); }
        public virtual DateTime DateTimeValue { get => throw NotHere(nameof(DateTimeValue)); set => throw NotHere(nameof(DateTimeValue)); }
        public virtual byte[] ByteArrayValue { get => throw NotHere(nameof(ByteArrayValue)); set => throw NotHere(nameof(ByteArrayValue)); }
        public virtual string[] StringArrayValue { get => throw NotHere(nameof(StringArrayValue)); set => throw NotHere(nameof(StringArrayValue)); }
        public virtual object ObjectValue { get => throw NotHere(nameof(ObjectValue)); set => throw NotHere(nameof(ObjectValue)); }
        public virtual object[] ObjectArrayValue { get => throw NotHere(nameof(ObjectArrayValue)); set => throw NotHere(nameof(ObjectArrayValue)); }
        public virtual bool IsArray => false;
        public virtual ManagementClassPropertyDescription.TypeOfData DataType => ManagementClassPropertyDescription.TypeOfData.Object;
        public virtual bool ContainsObjectClass(string className) => false;
        public virtual void Get() => throw NotHere(nameof(Get));
        public virtual void Put() => throw NotHere(nameof(Put));
        public virtual void Delete() => throw NotHere(nameof(Delete));
        public virtual List<IResultObject> GetArrayItems(string propertyName) => throw NotHere(nameof(GetArrayItems));
        public virtual void SetArrayItems(string propertyName, List<IResultObject> items) => throw NotHere(nameof(SetArrayItems));
        public virtual IResultObject GetSingleItem(string propertyName) => throw NotHere(nameof(GetSingleItem));
        public virtual void SetSingleItem(string propertyName, IResultObject item) => throw NotHere(nameof(SetSingleItem));
        public virtual IResultObject ExecuteMethod(string methodName, Dictionary<string, object> methodParameters) => throw NotHere(nameof(ExecuteMethod));

        public virtual IEnumerator<IResultObject> GetEnumerator()
        {
            yield return this;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// This stub leaves Dispose empty, so disposing releases nothing. The SDK's result objects
        /// dispose of the WMI object they wrap.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>One instance, class object or embedded object.</summary>
    public partial class WqlResultObject : WqlResultObjectBase
    {
        private readonly WqlConnectionManager _connection;
        private readonly string _namespaceKey;
        private readonly bool _embedded;

        internal WqlResultObject(WqlConnectionManager connection, WmiNamespace ns, WmiObject obj, bool embedded)
        {
            _connection = connection;
            _namespaceKey = ns.Key;
            Object = obj;
            _embedded = embedded;
        }

        internal WmiObject Object { get; private set; }

        /// <summary>The namespace as the repository holds it now (it is read again when its file changes).</summary>
        internal WmiNamespace Namespace => WmiRepository.Current.GetNamespace(_namespaceKey, true);

        public override IResultObject this[string propertyName] => new WqlPropertyObject(this, propertyName);

        public override Dictionary<string, string> PropertyList =>
            Object.Names.ToDictionary(n => n, n => new WqlPropertyObject(this, n).DataType.ToString(), StringComparer.OrdinalIgnoreCase);

        public override string[] PropertyNames => Object.Names.ToArray();

        public override string ObjectClass => Object.ClassName;

        public override bool ContainsObjectClass(string className)
        {
            return WmiRepository.Current.IsA(Namespace, Object.ClassName, className);
        }

        /// <summary>Reads the stored object again (all its properties).</summary>
        public override void Get()
        {
            if (_embedded || Object.IsClass)
            {
                return;
            }
            _connection.Run(() =>
            {
                IList<string> keys = WmiRepository.Current.KeysOf(Namespace, Object.ClassName);
                WmiObject stored = WmiRepository.Current.Find(Namespace, new ObjectPathParser(Object.RelativePath(keys)));
                if (stored == null)
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found: " + Object.RelativePath(keys));
                }
                Object = WmiRepository.Current.Complete(Namespace, stored);
                return true;
            });
        }

        /// <summary>Stores the object; keys the provider assigns (e.g. a new PackageID) appear on it.</summary>
        public override void Put()
        {
            if (_embedded)
            {
                throw new SmsQueryException("An embedded object cannot be saved on its own.", null);
            }
            _connection.Run(() =>
            {
                _connection.SiteNamespace();
                WmiRepository.Current.Put(Namespace, Object);
                return true;
            });
        }

        public override void Delete()
        {
            _connection.Run(() =>
            {
                _connection.SiteNamespace();
                if (!WmiRepository.Current.Delete(Namespace, Object))
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found");
                }
                return true;
            });
        }

        public override List<IResultObject> GetArrayItems(string propertyName)
        {
            var items = Object[propertyName] as object[] ?? new object[0];
            return items.OfType<WmiObject>().Select(o => (IResultObject)new WqlResultObject(_connection, Namespace, o, true)).ToList();
        }

        public override void SetArrayItems(string propertyName, List<IResultObject> items)
        {
            Object[propertyName] = (items ?? new List<IResultObject>()).Select(i => (object)((WqlResultObject)i).Object).ToArray();
            CommitIfAuto();
        }

        public override IResultObject GetSingleItem(string propertyName)
        {
            return Object[propertyName] is WmiObject o ? new WqlResultObject(_connection, Namespace, o, true) : null;
        }

        public override void SetSingleItem(string propertyName, IResultObject item)
        {
            Object[propertyName] = (item as WqlResultObject)?.Object;
            CommitIfAuto();
        }

        /// <summary>Runs an instance method (or a static one on a class object).</summary>
        public override IResultObject ExecuteMethod(string methodName, Dictionary<string, object> methodParameters)
        {
            return _connection.Run(() =>
            {
                _connection.SiteNamespace();
                WmiObject outParams = ProviderMethods.Invoke(WmiRepository.Current, Namespace, Object.ClassName, Object.IsClass ? null : Object,
                    methodName, WqlConnectionManager.ToParameters(methodParameters));
                return (IResultObject)new WqlResultObject(_connection, Namespace, outParams, true);
            });
        }

        internal void CommitIfAuto()
        {
            if (AutoCommit && !_embedded)
            {
                Put();
            }
        }

        public override string ToString() => Object.ToString();
    }

    /// <summary>The view of one property: its value in every typed form, read and written on the owner.</summary>
    public partial class WqlPropertyObject : WqlResultObjectBase
    {
        private readonly WqlResultObject _owner;
        private readonly string _name;

        internal WqlPropertyObject(WqlResultObject owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        private object Value
        {
            get
            {
                switch (_name.ToUpperInvariant())
                {
                    case "__CLASS": return _owner.Object.ClassName;
                    case "__RELPATH": return _owner.Object.RelativePath(WmiRepository.Current.KeysOf(_owner.Namespace, _owner.Object.ClassName));
                    case "__PATH": return ProviderMethods.FullPath(WmiRepository.Current, _owner.Namespace, _owner.Object);
                    case "__NAMESPACE": return _owner.Namespace.Key;
                }
                return _owner.Object[_name];
            }
            set
            {
                _owner.Object[_name] = value;
                _owner.CommitIfAuto();
            }
        }

        public override IResultObject this[string propertyName] => GetSingleItem(_name)?[propertyName] ?? throw NotHere("The indexer");

        public override string StringValue
        {
            get { object v = Value; return v == null ? null : v is bool b ? (b ? "True" : "False") : Convert.ToString(v, CultureInfo.InvariantCulture); }
            set { Value = value; }
        }

        public override int IntegerValue
        {
            get { return (int)LongValue; }
            set { Value = value; }
        }

        public override long LongValue
        {
            get
            {
                switch (Value)
                {
                    case null: return 0;
                    case long l: return l;
                    case double d: return (long)d;
                    case bool b: return b ? 1 : 0;
                    case string s: return long.Parse(s, CultureInfo.InvariantCulture);
                }
                throw new InvalidCastException("Property " + _name + " is not a number.");
            }
            set { Value = value; }
        }

        public override bool BooleanValue
        {
            get
            {
                switch (Value)
                {
                    case null: return false;
                    case bool b: return b;
                    case long l: return l != 0;
                    case string s: return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase) || s == "1";
                }
                throw new InvalidCastException("Property " + _name + " is not a boolean.");
            }
            set { Value = value; }
        }

        public override DateTime DateTimeValue
        {
            get { return Value is string s && s.Length > 0 ? ManagementDateTimeConverter.ToDateTime(s) : DateTime.MinValue; }
            set { Value = ManagementDateTimeConverter.ToDmtfDateTime(value); }
        }

        public override byte[] ByteArrayValue
        {
            get { return (Value as object[])?.Select(b => Convert.ToByte(b, CultureInfo.InvariantCulture)).ToArray(); }
            set { Value = value; }
        }

        public override string[] StringArrayValue
        {
            get { return (Value as object[] ?? new object[0]).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray(); }
            set { Value = value; }
        }

        /// <summary>The plain value; an embedded object comes as a ManagementBaseObject.</summary>
        public override object ObjectValue
        {
            get { return Value is WmiObject o ? new ManagementBaseObject(o) : Value is object[] a ? ObjectArrayValue : Value; }
            set { Value = value is WqlResultObject r ? r.Object : value; }
        }

        public override object[] ObjectArrayValue
        {
            get { return (Value as object[])?.Select(v => v is WmiObject o ? new ManagementBaseObject(o) : v).ToArray(); }
            set { Value = value?.Select(v => v is WqlResultObject r ? r.Object : v).ToArray(); }
        }

        public override bool IsArray => Value is object[] || (CimType?.EndsWith("[]", StringComparison.Ordinal) ?? false);

        private string CimType => WmiRepository.Current.CimTypeOf(_owner.Namespace, _owner.Object.ClassName, _name);

        public override ManagementClassPropertyDescription.TypeOfData DataType
        {
            get
            {
                string cim = CimType?.TrimEnd('[', ']').ToLowerInvariant();
                object v = Value is object[] a ? a.FirstOrDefault() : Value;
                if (cim == "datetime" || cim == null && v is string s && s.Length == 25 && s[14] == '.' && char.IsDigit(s[0]))
                    return ManagementClassPropertyDescription.TypeOfData.DateTime;
                if (cim == "string" || cim == null && v is string) return ManagementClassPropertyDescription.TypeOfData.String;
                if (cim == "boolean" || cim == null && v is bool) return ManagementClassPropertyDescription.TypeOfData.Boolean;
                if (cim == "sint64" || cim == "uint64") return ManagementClassPropertyDescription.TypeOfData.Long;
                if (cim != null && cim.Contains("int") || cim == null && v is long) return ManagementClassPropertyDescription.TypeOfData.Integer;
                if (cim != null && cim.StartsWith("real", StringComparison.Ordinal) || v is double) return ManagementClassPropertyDescription.TypeOfData.Real;
                if (cim == null && v == null) return ManagementClassPropertyDescription.TypeOfData.String;
                return ManagementClassPropertyDescription.TypeOfData.Object;
            }
        }

        public override List<IResultObject> GetArrayItems(string propertyName) => _owner.GetArrayItems(propertyName);

        public override IResultObject GetSingleItem(string propertyName) => _owner.GetSingleItem(propertyName);

        public override string ToString() => StringValue;
    }

    /// <summary>A query's result set: enumerates the matching objects.</summary>
    public partial class WqlQueryResultsObject : WqlResultObjectBase
    {
        private readonly List<IResultObject> _items;

        internal WqlQueryResultsObject(List<IResultObject> items)
        {
            _items = items;
        }

        public override int Count => _items.Count;

        public override IEnumerator<IResultObject> GetEnumerator() => _items.GetEnumerator();
    }
}
