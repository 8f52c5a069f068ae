namespace RcsServices
{
    using ServiceContracts.Rcs;
    using System.Security;

    /// <summary>
    /// Provides methods for installer scripts data validation.
    /// </summary>
    /// <remarks>This interface contains only methods that are to be called from the installer scripts.</remarks>
    public interface ICertificateValidator
    {
        /// <summary>
        /// Validates some critical (system files do not exist, permission problems etc.) outcomes of operation 
        /// "Add certificate to personal store". Tries to provide the most detailed error possible if something went wrong (so it can return those details). 
        /// </summary>
        /// <param name="logFilePath">Path to the log file.</param>
        /// <returns>Returns <c>RcsReturnCodes.SUCCESSFUL</c> if the certificate is successfully added, error code otherwise.</returns>
        RcsReturnCodes ValidateUsingLogFileCertificateAdded(string logFilePath);

        /// <summary>
        /// Gets the certificate SHA1 fingerprint.
        /// </summary>
        /// <param name="certificateFilePath">Certificate file path.</param>
        /// <param name="certificatePassword">Certificate password.</param>
        /// <returns>Returns SHA1 hash as string.</returns>
        string GetCertificateThumbprint(string certificateFilePath, SecureString certificatePassword);

        /// <summary>
        /// Validates that RCS certificate is successfully removed.
        /// </summary>
        /// <param name="logFilePath">Path to the log file.</param>
        /// <returns>Returns <c>RcsReturnCodes.SUCCESSFUL</c> if successfully removed, error code otherwise.</returns>
        RcsReturnCodes ValidateUsingLogFileCertificateForRcsPKI(string logFilePath);

        /// <summary>
        /// Validates that the RCS root certificate or/and the device root certificate are successfully removed.
        /// </summary>
        /// <param name="logFilePath">Path to the log file.</param>
        /// <returns>Returns <c>RcsReturnCodes.SUCCESSFUL</c> if successfully removed, error code otherwise.</returns>
        RcsReturnCodes ValidateUsingLogFileCertificateRemoved(string logFilePath);
    }
}
