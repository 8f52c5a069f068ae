///////////////////////////////////////////////////////////////////////////////////////////////
// AssociationTraversalTypedUtils.cs
//
// Finds the Intel AMT and managed host systems and follows CIM associations over the typed classes.
///////////////////////////////////////////////////////////////////////////////////////////////

namespace Torritix.Command.vProOutOfBand.Execution.AMTUtils
{
    using System;
    using System.Collections.ObjectModel;
    using Intel.Manageability.Cim;
    using Intel.Manageability.Cim.Typed;
    using Intel.Manageability.WSManagement;
    using Torritix.CommonFramework.Logging;

    /// <summary>
    /// Association traversal over the typed CIM classes. A traversal that fails is logged and gives
    /// null, so callers test the result instead of catching.
    /// </summary>
    public static class AssociationTraversalTypedUtils
    {
        private const string INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const string INSTANCE_MANAGED_SYSTEM = "ManagedSystem";

        /// <summary>
        /// The reference of the Intel AMT computer system, or null; error then holds the reason (the
        /// message of the failed request).
        /// </summary>
        public static CimReference DiscoverIntelAMT(IWSManClient wsmanClient, out string error)
        {
            error = string.Empty;
            try
            {
                return DiscoverComputerSystem(wsmanClient, INSTANCE_INTEL_AMT);
            }
            catch (Exception e)
            {
                error = e.Message;
                Log.Write(LogLevelEnum.Debug, "ATTU-DIA1", "Unable to discover the Intel AMT system: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The reference of the managed host computer system, or null.
        /// </summary>
        public static CimReference DiscoverManagedHost(IWSManClient wsmanClient)
        {
            try
            {
                return DiscoverComputerSystem(wsmanClient, INSTANCE_MANAGED_SYSTEM);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Debug, "ATTU-DMH1", "Unable to discover the managed host: " + e.Message);
                return null;
            }
        }

        private static CimReference DiscoverComputerSystem(IWSManClient wsmanClient, string name)
        {
            CIM_ComputerSystem.CimKeys keys = new CIM_ComputerSystem.CimKeys();
            keys.Name = name;
            Collection<CIM_ComputerSystem> systems = CIM_ComputerSystem.Enumerate(wsmanClient, keys);
            return systems.Count > 0 ? systems[0].Reference : null;
        }

        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference objectReference, Type resultClass, Type associationClass)
        {
            return EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass, null, null);
        }

        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference objectReference, Type resultClass, Type associationClass, string role)
        {
            return EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass, role, null);
        }

        /// <summary>
        /// The instances of resultClass associated with the referenced object through associationClass,
        /// or null when the reference is null or the traversal fails.
        /// </summary>
        public static Collection<CimBase> EnumerateAssociated(IWSManClient wsmanClient, CimReference objectReference, Type resultClass, Type associationClass, string role, string resultRole)
        {
            if (objectReference == null)
            {
                return null;
            }
            try
            {
                return CimBase.EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass, role, resultRole);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Debug, "ATTU-EAD1", "Unable to enumerate " + resultClass.Name + " through " + associationClass.Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The association instances of associationClass that refer to the referenced object, or null.
        /// </summary>
        public static Collection<CimBase> EnumerateAssociations(IWSManClient wsmanClient, CimReference objectReference, Type associationClass)
        {
            if (objectReference == null)
            {
                return null;
            }
            try
            {
                return CimBase.EnumerateAssociations(wsmanClient, objectReference, associationClass, null);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Debug, "ATTU-EAS1", "Unable to enumerate " + associationClass.Name + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The first instance of resultClass associated with the referenced object, or null.
        /// </summary>
        public static CimBase GetAssociated(IWSManClient wsmanClient, CimReference objectReference, Type resultClass, Type associationClass)
        {
            Collection<CimBase> associated = EnumerateAssociated(wsmanClient, objectReference, resultClass, associationClass);
            return associated != null && associated.Count > 0 ? associated[0] : null;
        }

        /// <summary>
        /// The first association instance of associationClass that refers to the referenced object, or null.
        /// </summary>
        public static CimBase GetAssociation(IWSManClient wsmanClient, CimReference objectReference, Type associationClass)
        {
            Collection<CimBase> associations = EnumerateAssociations(wsmanClient, objectReference, associationClass);
            return associations != null && associations.Count > 0 ? associations[0] : null;
        }
    }
}
