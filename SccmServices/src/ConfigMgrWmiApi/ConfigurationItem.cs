/*
 * Numbers 1 to 11 run consecutively, then 13, 14, 21 and 25 to 28; 12 and the other gaps have no
 * member.
 */
namespace SccmServices.ConfigMgrWmiApi
{
    internal enum ConfigurationItem
    {
        SoftwareUpdate = 1,
        Baseline,
        OperatingSystem,
        GeneralBusinessPolicy,
        Application,
        Driver,
        Other,
        SoftwareUpdateBundle,
        SoftwareUpdateAuthorizationList,
        AppModel,
        GlobalSetting,
        GlobalExpression=13,
        Platform,
        DeploymentType=21,
        DeploymentTechnology=25,
        HostingTechnology,
        InstallerTechnology,
        Abstract
    }
}
