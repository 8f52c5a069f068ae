/*
 * High is 1, Normal 2, Low 3; 0 has no member.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum Priority
    {
        High = 1,
        Normal,
        Low
    }
}
