// Stands in for the Intel AMT SDK CIM framework's method parameters (Intel.Manageability.Cim.CimParams):
// the input or output fields of a CIM method call, in the class's XML namespace.
using System;

namespace Intel.Manageability.Cim
{
    [Serializable]
    public class CimParams : CimData
    {
        public CimParams(string xmlNamespace) { XmlNamespace = xmlNamespace; }

        public string XmlNamespace { get; set; }
    }
}
