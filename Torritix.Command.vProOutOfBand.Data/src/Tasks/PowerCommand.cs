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
        GetSystemPowerState = 5,

        // The names the callers use for the commands above.
        PowerOn = AMTPowerOn,
        ON = AMTPowerOn,
        PowerOff = AMTPowerOff,
        OFF_HARD = AMTPowerOff,
        Shutdown = GracefulShutdown,
        SHUTDOWN = GracefulShutdown,
        Restart = GracefulRestart,
        REBOOT = GracefulRestart,
        GetPwrState = GetSystemPowerState,
        GET = GetSystemPowerState
    }
}
