using System.Security;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// The KACE appliance and the account used to read its inventory.
    /// </summary>
    public class KACESettings
    {
        public string KACEServerName { get; set; }

        public string UserName { get; set; }

        public SecureString SecurePassword { get; set; }
    }
}
