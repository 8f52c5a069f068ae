/*
 * Only 0 and 2 are named; 1 has no member.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum DefaultImage
    {
        Other = 0,
        Usmt  = 2
    }
}
