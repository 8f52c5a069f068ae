/*
 * Six states numbered 0 to 5, with Unknown as 0, the enum's default.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum TransformReadiness
    {
        Unknown       = 0,
        NotApplicable = 1,
        NotReady      = 2,
        Ready         = 3,
        Transformed   = 4,
        Error         = 5
    }
}
