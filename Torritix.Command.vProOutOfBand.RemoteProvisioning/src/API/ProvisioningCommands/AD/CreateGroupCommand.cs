/*
 * Abstract base for commands that create an AD group object. The subclass passes in the service
 * and the group, and Execute returns true only when CreateGroup reports AdReturnCodes.Success.
 * None of these creations can be undone.
 */
using ServiceContracts.Ad;
using System;
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public abstract class CreateGroupCommand : IProvisioningCommand
    {
        private IAdService _adService;
        private AdGroup _group;

        protected CreateGroupCommand(IAdService adService, AdGroup group)
        {
            _adService = adService;
            _group = group;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            return (_adService.CreateGroup(_group, null) == AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
