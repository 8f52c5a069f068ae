/*
 * Each member is a single bit from 0x01000000 up to 0x40000000, so values can be OR-ed, e.g.
 * DoNotDownload | PersistInCache is 0x03000000.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    /// <summary>
    /// PkgFlags
    /// </summary>
    internal enum PkgFlags
    {
        DoNotDownload         = 0x01000000,
        PersistInCache        = 0x02000000,
        UseBinaryDeltaRep     = 0x04000000,
        NoPackage             = 0x10000000,
        UseSpecialMif         = 0x20000000,
        DistributeOnDemand    = 0x40000000
    }
}
