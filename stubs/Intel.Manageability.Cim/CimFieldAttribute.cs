// Stands in for the Intel AMT SDK CIM framework's field marker (Intel.Manageability.Cim.CimFieldAttribute):
// marks a typed property as a CIM field, and whether it is a key and whether it is required.
using System;

namespace Intel.Manageability.Cim
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class CimFieldAttribute : Attribute
    {
        public CimFieldAttribute() { }
        public CimFieldAttribute(bool isKey) { IsKey = isKey; }
        public CimFieldAttribute(bool isKey, bool isRequired) { IsKey = isKey; IsRequired = isRequired; }

        public bool IsKey { get; }
        public bool IsRequired { get; }
    }
}
