/*
 * Creates a security group by passing it to CreateGroupCommand; it inherits the execution, success
 * test and undo rules unchanged.
 */
using ServiceContracts.Ad;
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class CreateSecurityGroupCommand : CreateGroupCommand
    {
        public CreateSecurityGroupCommand(IAdService adService, AdSecurityGroup group)
            : base(adService, group)
        {
        }
    }
}
