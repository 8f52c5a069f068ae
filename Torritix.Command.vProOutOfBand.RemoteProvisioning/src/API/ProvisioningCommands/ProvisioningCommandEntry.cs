/*
 * Pairs a command with whether it is required; ProvisioningCommandSequence stops, and may roll
 * back, only when a required command fails.
 */
namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands
{
    internal sealed class ProvisioningCommandEntry
    {
        public ProvisioningCommandEntry(IProvisioningCommand command, bool required)
        {
            Command = command;
            Required = required;
        }

        public bool Required { get; private set; }

        public IProvisioningCommand Command { get; private set; }
    }
}
