namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    /// What follows a reboot: the operating system, the BIOS setup or the diagnostics.
    /// </summary>
    public enum RebootOption
    {
        Reboot,
        RebootToBIOS,
        RebootToDiagnostics
    }
}
