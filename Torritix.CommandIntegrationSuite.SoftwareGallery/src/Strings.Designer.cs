namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    /// <summary>
    /// Contains strings.
    /// </summary>
    internal static class Strings
    {
        internal static string Instructions = "Welcome to Torritix Command | Software Gallery. Here you can select software from the Torritix Software Gallery catalog and convert them to Configuration Manager applications that can be deployed to device collections.\r\n\r\n" +
                    "\r\n\r\nInstructions:\r\n" +
                    "Select an action, and then select Next.\r\n\r\n" +
                    "Publish - Create Configuration Manager applications using selected Torritix applications as content.\r\n" +
                    "Sync - Retire or supersede existing Configuration Manager applications based on data in the latest Software Gallery catalog.";

        internal static string PublishToolTip = "Create Configuration Manager applications from the Software Gallery catalog.";
        internal static string SyncToolTip = "Retire or supersede existing Configuration Manager applications based\r\n" +
            "on comparing them with the current versions of Torritix applications available via the latest\r\n" +
            "Software Gallery catalog.";
    }
}
