// Stand-in for System.Management: a uint8[] property (e.g. MSSmBios_RawSMBiosTables.SMBiosData) is
// handed out as byte[], as WMI does. The class entry of the repository file declares the type:
// "properties": { "SMBiosData": "uint8[]" }.
using System;
using System.Linq;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementObject
    {
        public new object this[string propertyName]
        {
            get
            {
                object value = base[propertyName];
                WmiRepository repository = WmiRepository.Current;
                WmiNamespace ns = Object.Namespace == null ? null : repository.GetNamespace(Object.Namespace, false);
                if (value is uint[] numbers && string.Equals(repository.CimTypeOf(ns, Object.ClassName, propertyName), "uint8[]", StringComparison.OrdinalIgnoreCase))
                {
                    return numbers.Select(n => (byte)n).ToArray();
                }
                return value;
            }
            set { base[propertyName] = value; }
        }
    }
}
