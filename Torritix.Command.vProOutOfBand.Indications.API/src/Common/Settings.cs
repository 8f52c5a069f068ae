namespace Torritix.Command.vProOutOfBand.Indications.API.Common
{
    /// <summary>
    /// The settings helper the Core imports (as SettingsHelper); no member of it is called.
    /// </summary>
    public static class Settings
    {
    }
}
