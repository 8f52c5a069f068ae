/*
 * 0 means defined on site and 1 not; TaskSequencePackage casts an int to it.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum TaskSequencePackageFlags
    {
        PackageNotDefinedOnSite = 1,
        PackageDefinedOnSite    = 0
    }
}
