/*
 * Command that adds a user to a security group through the AD service, returning true only when
 * the service reports AdReturnCodes.Success. Because CanUndo returns false, a sequence that
 * contains it skips rollback when a required step fails.
 */
using System;
using System.Security;
using ServiceContracts.Ad;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class AddUserToSecurityGroupCommand : IProvisioningCommand
    {
        private AdSecurityGroup _group;
        private AdUser _user;
        private IAdService _adService;

        public AddUserToSecurityGroupCommand(IAdService adService, AdUser user, AdSecurityGroup group)
        {
            _adService = adService;
            _user = user;
            _group = group;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            return (_adService.AddUserToGroup(_user, _group, null) == AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
