/*
 * Lists the three kinds of vPro-AMT ConfigMgr collection as an enum, and keeps a fixed display
 * name for each kind as an internal string constant.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects {
    public enum VProAmtConfigMgrCollectionTypes
    {
        Capable,
        ProvisionedCompliant,
        ProvisionedNotCompliant
    }

    internal static class VProAmtConfigMgrCollectionsConstants {
        internal const string CapableCollectionName = "vPro-AMT Capable";
        internal const string ProvisionedCompliantCollectionName = "vPro-AMT Provisioned - Compliant";
        internal const string ProvisionedNotCompliantCollectionName = "vPro-AMT Provisioned - not Compliant";
    }
}
