/*
 * Evalutaion is 0, the default, and NonEvaltion 1.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum License
    {
        Evalutaion   = 0,
        NonEvaltion  = 1
    }
}
