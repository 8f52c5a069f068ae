/*
 * Members numbered 1 to 5; 0, the default value, has no name.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum Status
    {
        Active  = 1,
        Pending = 2,
        Failed  = 3,
        Deleted = 4,
        Upgrade = 5
    }
}
