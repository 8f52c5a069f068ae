namespace RcsServices
{
    using ServiceContracts.Rcs;
    using System;
    using System.Security;

    /// <summary>
    /// Provides methods for Intel SCS management.
    /// </summary>
    public interface IIntelSCSInstaller
    {
        /// <summary>
        /// Resolves the RCS storage key file path.
        /// </summary>
        /// <param name="rcsStorageKeyFilePath">The RCS storage key file path.</param>
        /// <returns>Final path to storage key file</returns>
        string PreprocessRcsStorageKeyFilePath(string rcsStorageKeyFilePath);

        /// <summary>
        /// Creates the storage key file.
        /// </summary>
        /// <param name="rcsStorageKeyFilePath">The RCS storage key file path.</param>
        /// <param name="intelDatabaseToolFilePath">The intel database tool file path.</param>
        /// <returns>Storage Db26 file passkey</returns>
        SecureString CreateStorageKeyFile(string rcsStorageKeyFilePath, string intelDatabaseToolFilePath);

        /// <summary>
        /// Preprocesses the intel SCS installer log file path.
        /// </summary>
        /// <param name="IntelSCSInstallerLogFilePath">The intel SCS installer log file path.</param>
        /// <returns>Final file path to intel installer log file</returns>
        string PreprocessInstallerLogFilePath(string IntelSCSInstallerLogFilePath);

        /// <summary>
        /// Installs the SCS with the provided installation data.
        /// </summary>
        /// <param name="intelSCSInstallerData">The intel SCS installer data.</param>
        /// <returns>Installation result code</returns>
        RcsReturnCodes InstallSCS(IntelSCSInstallerData intelSCSInstallerData);

        /// <summary>
        /// Upgrades the SCS with the provided installation data.
        /// </summary>
        /// <param name="intelSCSUpgradeData">The intel SCS upgrade data.</param>
        /// <returns>Result code of the upgrade</returns>
        RcsReturnCodes UpgradeSCS(IntelSCSUpgradeData intelSCSUpgradeData);

        /// <summary>
        /// Determines whether the SCS is installed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is SCS installed]; otherwise, <c>false</c>.
        /// </returns>
        bool IsSCSInstalled();

        /// <summary>
        /// Gets the version of intel SCS installed, outputs the version.
        /// </summary>
        /// <param name="version">Provides installed intel SCS version</param>
        /// <returns>Service operation result code</returns>
        RcsReturnCodes GetVersionOfIntelScsInstalled(out Version version);
    }
}
