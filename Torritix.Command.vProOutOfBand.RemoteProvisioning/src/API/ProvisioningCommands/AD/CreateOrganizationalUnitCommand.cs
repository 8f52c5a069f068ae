/*
 * Creates an organizational unit by handing it to CreateGroupCommand, whose Execute and
 * non-undoable behaviour it inherits unchanged.
 */
using ServiceContracts.Ad;
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class CreateOrganizationalUnitCommand : CreateGroupCommand
    {
        public CreateOrganizationalUnitCommand(IAdService adService, AdOrganizationalUnit ou)
            : base(adService, ou)
        {
        }
    }
}
