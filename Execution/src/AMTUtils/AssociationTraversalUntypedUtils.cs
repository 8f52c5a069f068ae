///////////////////////////////////////////////////////////////////////////////////////////////
// AssociationTraversalUntypedUtils.cs
//
// Finds the managed host and follows CIM associations over untyped CIM objects named at run time.
///////////////////////////////////////////////////////////////////////////////////////////////

namespace Torritix.Command.vProOutOfBand.Execution.AMTUtils
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Intel.Manageability.Cim;
    using Intel.Manageability.Cim.Untyped;
    using Intel.Manageability.WSManagement;

    /// <summary>
    /// Association traversal over untyped CIM objects. Failed requests throw to the caller.
    /// </summary>
    public static class AssociationTraversalUntypedUtils
    {
        /// <summary>
        /// The reference of the managed host computer system, or null.
        /// </summary>
        public static CimReference DiscoverManagedHost(IWSManClient wsmanClient)
        {
            return AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
        }

        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient wsmanClient, CimReference objectReference, string resultClass, string associationClass)
        {
            return CimObject.EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass, null, null);
        }

        /// <summary>
        /// The associated instances whose fields hold each of the given values.
        /// </summary>
        public static Collection<CimObjectReferencePair> EnumerateAssociated(IWSManClient wsmanClient, CimReference objectReference, string resultClass, string associationClass, List<KeyValuePair<string, string>> fieldValues)
        {
            Collection<CimObjectReferencePair> matching = new Collection<CimObjectReferencePair>();
            foreach (CimObjectReferencePair pair in EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass))
            {
                if (fieldValues.All(f => pair.cimObject.ContainsField(f.Key) && pair.cimObject.GetField(f.Key).Contains(f.Value)))
                {
                    matching.Add(pair);
                }
            }
            return matching;
        }

        public static Collection<CimObjectReferencePair> EnumerateAssociations(IWSManClient wsmanClient, CimReference objectReference, string associationClass)
        {
            return CimObject.EnumerateAssociations(wsmanClient, objectReference, associationClass, null);
        }

        /// <summary>
        /// The first associated instance, or a pair holding nulls when there is none.
        /// </summary>
        public static CimObjectReferencePair GetAssociated(IWSManClient wsmanClient, CimReference objectReference, string resultClass, string associationClass)
        {
            Collection<CimObjectReferencePair> associated = EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass);
            return associated.Count > 0 ? associated[0] : new CimObjectReferencePair(null, null);
        }
    }
}
