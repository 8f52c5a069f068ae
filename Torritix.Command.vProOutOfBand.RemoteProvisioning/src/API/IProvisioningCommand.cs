/*
 * Provisioning step contract: Execute runs it, Undo reverses, CanUndo reports reversibility.
 */
namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    public interface IProvisioningCommand
    {
        bool Execute();
        bool Undo();
        bool CanUndo();
    }
}
