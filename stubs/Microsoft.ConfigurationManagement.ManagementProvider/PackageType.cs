// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): the kinds
// of package, valued as the SMS_PackageBase PackageType property.
namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public enum PackageType
    {
        Package = 0,
        SmsPackage = Package,
        TaskSequence = 4,
        SmsPackageForOsInstalls = TaskSequence,
    }
}
