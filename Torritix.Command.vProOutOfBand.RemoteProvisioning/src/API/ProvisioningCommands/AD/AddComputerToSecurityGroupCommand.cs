/*
 * Command that asks the AD service to add a computer to a security group; Execute succeeds only
 * when that call returns AdReturnCodes.Success. It reports that it cannot be undone, and its Undo
 * throws NotSupportedException, which ProvisioningCommandSequence's retry wrapper turns into a
 * failed attempt.
 */
using System;
using System.Security;
using ServiceContracts.Ad;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class AddComputerToSecurityGroupCommand : IProvisioningCommand
    {
        private AdSecurityGroup _group;
        private AdComputer _computer;
        private IAdService _adService;

        public AddComputerToSecurityGroupCommand(IAdService adService, AdComputer user, AdSecurityGroup group)
        {
            _adService = adService;
            _computer = user;
            _group = group;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            return (_adService.AddComputerToGroup(_computer, _group, null) == AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
