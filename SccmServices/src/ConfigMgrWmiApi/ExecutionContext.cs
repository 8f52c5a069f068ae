/*
 * Implicitly numbered: System is 0, the default, and User 1.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum ExecutionContext
    {
        System,
        User
    }
}
