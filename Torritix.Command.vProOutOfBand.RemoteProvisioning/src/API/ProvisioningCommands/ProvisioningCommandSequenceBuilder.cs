/*
 * Collects commands in the order they are added, each flagged as required or optional, and hands
 * the list to a new ProvisioningCommandSequence. Build passes the same list rather than a copy, so
 * commands added afterwards also appear in sequences that were already built.
 */
using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands
{
    public class ProvisioningCommandSequenceBuilder
    {
        private readonly IList<ProvisioningCommandEntry> _commandEntries = new List<ProvisioningCommandEntry>();

        public void AddRequiredCommand(IProvisioningCommand command)
        {
            ProvisioningCommandEntry commandEntry = new ProvisioningCommandEntry(command, true);
            _commandEntries.Add(commandEntry);
        }

        public void AddOptionalCommand(IProvisioningCommand command)
        {
            ProvisioningCommandEntry commandEntry = new ProvisioningCommandEntry(command, false);
            _commandEntries.Add(commandEntry);
        }

        public ProvisioningCommandSequence Build()
        {
            return new ProvisioningCommandSequence(_commandEntries);
        }
    }
}
