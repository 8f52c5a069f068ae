namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    /// <summary>The state of a client system in a client list.</summary>
    public enum ClientSystemStatus
    {
        Current,
        New,
        NotCurrent,
    }
}
