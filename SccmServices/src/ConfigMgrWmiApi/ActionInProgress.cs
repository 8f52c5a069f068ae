/*
 * Codes 0 to 3; TaskSequencePackage casts an int read from a query result to it.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum ActionInProgress
    {
        None   = 0,
        Update = 1,
        Add = 2,
        Delete = 3
    }
}
