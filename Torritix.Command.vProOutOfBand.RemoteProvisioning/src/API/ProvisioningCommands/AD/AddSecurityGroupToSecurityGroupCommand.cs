/*
 * Command that nests one security group inside another through the AD service, making the child a
 * member of the parent. Execute is true only for AdReturnCodes.Success. CanUndo is false and Undo
 * throws, so a sequence holding this command does not roll back after a failure.
 */
using ServiceContracts.Ad;
using System;
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class AddSecurityGroupToSecurityGroupCommand : IProvisioningCommand
    {
        IAdService _adService;
        AdSecurityGroup _child, _parent;
        public AddSecurityGroupToSecurityGroupCommand(IAdService adService, AdSecurityGroup child, AdSecurityGroup parent)
        {
            _adService = adService;
            _child = child;
            _parent = parent;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            return (_adService.AddGroupToGroup(_child, _parent, null) == AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
