using Torritix.CommonFramework.Activity;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    /// <summary>
    /// Writes the OS-deployment steps to the activity log, under the category of the import they
    /// belong to; the import dialog lists them by category.
    /// </summary>
    public static class OSDActivity
    {
        public enum DriverLibraryImportCategories
        {
            INFORMATION,
            WARNING,
            SystemLibrary,
            WinPE,
            SystemDriverLibrary = SystemLibrary,
            PreOSDriverLibrary = WinPE
        }

        public static void Write(string message, DriverLibraryImportCategories category = DriverLibraryImportCategories.WinPE)
        {
            new ActivityTracker().Write(message, category.ToString());
        }
    }
}
