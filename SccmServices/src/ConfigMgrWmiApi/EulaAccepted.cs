/*
 * Implicitly numbered 0 to 2, so Declined is the default value.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum EulaAccepted
    {
        Declined,
        Accepted,
        Undetermined
    }
}
