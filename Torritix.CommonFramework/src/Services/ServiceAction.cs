/*
 * None has the value 0, so an unset ServiceAction field reads as None.
 */
namespace Torritix.CommonFramework.Services
{
    public enum ServiceAction
    {
        None,
        StartService,
        StopService
    };
}
