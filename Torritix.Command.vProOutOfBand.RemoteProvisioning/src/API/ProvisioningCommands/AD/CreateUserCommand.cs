/*
 * Command that creates an AD user with the given password through the AD service; Execute returns
 * true only for AdReturnCodes.Success. The SecureString is held by reference from construction
 * until Execute, so the caller must not dispose of it before then. The command cannot be undone.
 */
using ServiceContracts.Ad;
using System;
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.AD
{
    public sealed class CreateUserCommand : IProvisioningCommand
    {
        private AdUser user;
        private SecureString securePassword;
        private IAdService adService;

        public CreateUserCommand(IAdService adService, AdUser user, SecureString securePassword)
        {
            this.adService = adService;
            this.user = user;
            this.securePassword = securePassword;
        }

        public bool CanUndo()
        {
            return false;
        }

        public bool Execute()
        {
            return (adService.CreateUser(user, securePassword, null, true) == AdReturnCodes.Success);
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
