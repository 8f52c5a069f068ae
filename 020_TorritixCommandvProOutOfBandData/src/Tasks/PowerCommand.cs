namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// commands supported by AMT power action
    /// </summary>
    public enum PowerCommand
    {
        /// <summary>
        /// Zero is the default value, so Undefined marks a power command that was never set.
        /// </summary>
        Undefined = 0,
        AMTPowerOn = 1,
        AMTPowerOff = 2,
        GracefulShutdown = 3,
        GracefulRestart = 4,
        GetSystemPowerState = 5

    }
}
