/*
 * Secondary is 1 and Primary 2; 0 has no member.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum SiteServerType
    {
        Secondary = 1,
        Primary
    }
}
