// Stands in for the Intel AMT SDK untyped association result (Intel.Manageability.Cim.Untyped.CimObjectReferencePair):
// an instance found on the device together with its reference.
using System;
using Intel.Manageability.Cim;

namespace Intel.Manageability.Cim.Untyped
{
    [Serializable]
    public class CimObjectReferencePair
    {
        public CimObject cimObject;
        public CimReference cimReference;

        public CimObjectReferencePair(CimObject cimObject, CimReference cimReference)
        {
            this.cimObject = cimObject;
            this.cimReference = cimReference;
        }
    }
}
