/*
 * Others is 0 and LogonRequired 1, numbered implicitly.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum LogonRequired
    {
        Others = 0,
        LogonRequired
    }
}
