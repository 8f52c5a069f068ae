using System;
using ServiceContracts.Ad;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    // sealed: There shouldn't be a need for someone to inherit from this class since in the
    //         RemoteProvisioning.API, it is instantiated via the ProvisioningCommandSequenceBuilder
    //         and added as a provisioning command to be executed. Making the class sealed shows
    //         this intent.
    public sealed class AddAclForEntityToOuCommand : IProvisioningCommand
    {
        /// <summary>
        /// Grants OU permissions through the AD service. It cannot be undone, so a sequence
        /// containing it will not roll back.
        /// </summary>
        ServiceContracts.Ad.AdUserPermissionsData _data;
        ServiceContracts.Ad.IAdService _adService;

        public AddAclForEntityToOuCommand(IAdService adService, AdUserPermissionsData addPermissionsData)
        {
            _adService = adService;
            _data = addPermissionsData;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            // Only AdReturnCodes.Success counts; every other code becomes a retryable failure.
            return (_adService.AddOuUserPermissions(_data) == ServiceContracts.Ad.AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
