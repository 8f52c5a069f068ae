/*
 * Values 1 and 2, cast from an int by TaskSequencePackage; 0 is unnamed.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum TaskSequencePackageType
    {
        GenericTaskSequence                    = 1,
        OperatingSystemDeploymentTaskSequence = 2
    }
}
