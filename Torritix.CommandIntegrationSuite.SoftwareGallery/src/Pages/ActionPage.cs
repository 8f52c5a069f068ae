/*
 * Gives the action page three yes/no checks, each passed straight to a shared service: program
 * configuration setup, runtime permission for a named app, and presence of the application folder.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using CommonFramework.Download;
    using SccmUtils;
    using ServiceContracts.Sccm;
    using UiCommon;

    class ActionPage
    {
        internal ActionPageData Data = new ActionPageData();

        internal bool IsLogAndActivityManagerSet()
        {
            return ProgramConfigData.InitProgramConfigData(true);
        }

        internal bool IsUserPermitted(string appName)
        {
            // A fresh validator is built on each call from the app name and a message that has a
            // {0} format slot.
            RuntimePermissionsValidator runtimePermissionsValidator = 
                new RuntimePermissionsValidator(appName, "Error launching the Torritix Command | Software Gallery feature: {0}");
            return runtimePermissionsValidator.CheckRuntimePermissions();
        }

        internal bool DoesApplicationFolderExists()
        {
            return SoftwareGalleryService.Instance.DoesApplicationFolderExist();
        }
    }
}
