namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>The "Out-of-Band Indications" section: its sub-screens, as the client configuration section holds them.</summary>
    public class OobIndicationsViewModel : ClientConfigurationViewModel
    {
    }

    /// <summary>The "Operations" section: its sub-screens, as the client configuration section holds them.</summary>
    public class OperationsViewModel : ClientConfigurationViewModel
    {
    }
}
