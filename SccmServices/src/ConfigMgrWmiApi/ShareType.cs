/*
 * Values 1 and 2, cast from an int in TaskSequencePackage's mapping.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum ShareType
    {
        ShareCommon   = 1,
        ShareSpecific = 2
    }
}
