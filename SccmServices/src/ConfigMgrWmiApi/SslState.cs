/*
 * Codes 0 to 4; SystemResourceList casts its stored uint to these.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum SslState
    {
        Http = 0,
        Https,
        NotClientFacing,
        AlwaysHttp,
        AlwaysHttps
    }
}
