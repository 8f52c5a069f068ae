// Stand-in for System.Management: a WMI object's properties (an instance, a class, an embedded
// object or method parameters), held as a stand-in repository object.
using System;
using System.ComponentModel;
using System.Linq;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementBaseObject : Component
    {
        internal ManagementBaseObject(WmiObject obj)
        {
            Object = obj;
        }

        internal WmiObject Object { get; set; }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
            set { Object[propertyName] = value; }
        }

        public object GetPropertyValue(string propertyName)
        {
            if (!Object.Has(propertyName))
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found: property " + propertyName);
            }
            return ToClr(Object[propertyName], CimTypeOf(propertyName));
        }

        /// <summary>The property's CIM type name where the repository or the provider schema gives it.</summary>
        internal string CimTypeOf(string propertyName)
        {
            lock (WmiRepository.Sync)
            {
                WmiRepository repository = WmiRepository.Current;
                WmiNamespace ns = Object.Namespace == null ? null : repository.GetNamespace(Object.Namespace, false);
                return repository.CimTypeOf(ns, Object.ClassName, propertyName);
            }
        }

        public override string ToString() => Object.ToString();

        /// <summary>
        /// A repository value as WMI hands it out: numbers in the CIM type the class gives (uint32
        /// where it gives none), arrays typed, embedded objects as objects, dates as DMTF text.
        /// </summary>
        internal static object ToClr(object value, string cimType)
        {
            string type = cimType?.TrimEnd('[', ']').ToLowerInvariant();
            switch (value)
            {
                case WmiObject o: return new ManagementBaseObject(o);
                case object[] a:
                    object[] items = a.Select(x => ToClr(x, type)).ToArray();
                    Type element = items.Length > 0 && items.All(x => x != null && x.GetType() == items[0].GetType()) ? items[0].GetType()
                        : type != null ? Scalar(type) : null;
                    if (element == null) return items;
                    Array typed = Array.CreateInstance(element, items.Length);
                    Array.Copy(items, typed, items.Length);
                    return typed;
                case long l:
                    switch (type)
                    {
                        case "uint8": return (byte)l;
                        case "sint8": return (sbyte)l;
                        case "uint16": return (ushort)l;
                        case "sint16": return (short)l;
                        case "sint32": return (int)l;
                        case "uint64": return (ulong)l;
                        case "sint64": return l;
                        case "real32": return (float)l;
                        case "real64": return (double)l;
                        case "char16": return (char)l;
                    }
                    return l >= 0 && l <= uint.MaxValue ? (object)(uint)l : l;
            }
            return value;
        }

        /// <summary>
        /// Types absent from this table, such as real32, real64, sint8 and char16, leave an empty
        /// or mixed-type array as object[] here, whereas WMI gives an array of the property's own
        /// type.
        /// </summary>
        private static Type Scalar(string type)
        {
            switch (type)
            {
                case "uint8": return typeof(byte);
                case "uint16": return typeof(ushort);
                case "sint16": return typeof(short);
                case "uint32": return typeof(uint);
                case "sint32": return typeof(int);
                case "uint64": return typeof(ulong);
                case "sint64": return typeof(long);
                case "boolean": return typeof(bool);
                case "string":
                case "datetime": return typeof(string);
            }
            return null;
        }
    }
}
