/*
 * Setting is 1 and Expression 2; 0 has no member.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum GlobalConditionType
    {
        Setting    = 1,
        Expression = 2
    }
}
