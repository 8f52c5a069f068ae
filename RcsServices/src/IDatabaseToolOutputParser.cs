namespace RcsServices
{
    using System.Security;

    /// <summary>
    /// Parses the Intel SCS DatabaseTool's tool output.
    /// </summary>
    public interface IDatabaseToolOutputParser
    {
        /// <summary>
        /// Parses the create storage key output.
        /// </summary>
        /// <param name="storageKeyCommandOutput">The storage key command output.</param>
        /// <returns>Parsed passkey</returns>
        SecureString ParsePasskeyFromCreateStorageKeyOutput(string storageKeyCommandOutput);
    }
}
