// Stands in for the Intel AMT SDK untyped CIM key (Intel.Manageability.Cim.Untyped.Key): one selector.
using System;

namespace Intel.Manageability.Cim.Untyped
{
    [Serializable]
    public class Key
    {
        public Key(string name, string value) { Name = name; Value = value; }

        public string Name { get; set; }
        /// <summary>The key's value; a reference key holds its EPR XML.</summary>
        public string Value { get; set; }
    }
}
