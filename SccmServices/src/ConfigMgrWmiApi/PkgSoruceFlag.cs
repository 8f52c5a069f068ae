/*
 * Members numbered 0 to 4; TaskSequencePackage casts an int to it.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum PkgSoruceFlag
    {
        StorageNeedsSpecifying = 0,
        StorageNoSource,
        StorageDirect,
        StorageCompress,
        StorageLocal
    }
}
