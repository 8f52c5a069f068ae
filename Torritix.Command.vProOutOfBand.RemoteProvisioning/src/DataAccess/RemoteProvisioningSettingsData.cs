/*
 * Carries the remote provisioning settings and credentials as one object, which
 * RemoteProvisioningDataAccessor fills from or writes to the stored configuration in a single
 * call. Passwords are carried as SecureString and every other value as a plain string or bool.
 */
namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess
{
    using System.Security;

    /// <summary>
    /// A plain holder with no checks, so any property may be null until a caller sets it.
    /// </summary>
    public class RemoteProvisioningSettingsData
    {
        public RemoteProvisioningSettingsData()
        {
        }

        public string RcsAdminUserName { get; set; }

        /// <summary>
        /// The accessor stores a null or empty SecureString as an empty value and returns an empty
        /// SecureString for it when read back.
        /// </summary>
        public SecureString SecureRcsAdminUserPassword { get; set; }

        public string AmtAdminsSecurityGroupName { get; set; }

        public string AmtComputersOrganizationalUnitName { get; set; }

        public string CertificationAuthorityName { get; set; }

        public string AmtWebServerCertificateTemplateName { get; set; }

        public string PathToScsInstallerFile { get; set; }

        /// <summary>
        /// An independent flag. This class does not tie it to AmtProvSelfSignedCertOption.
        /// </summary>
        public bool AmtProvTrustedCertOption { get; set; }

        public string PathToRootCertificateFile { get; set; }

        public string PathToChainCertificateFile { get; set; }

        public string PathToAmtProvTrustedCertPfxFile { get; set; }

        public SecureString SecureAmtProvTrustedCertPfxFilePwd { get; set; }

        public bool AmtProvSelfSignedCertOption { get; set; }

        public string PathToAmtProvSelfSignedCertPfxFile { get; set; }

        public SecureString SecureAmtProvSelfSignedCertPfxFilePwd { get; set; }

        public string AmtProfileName { get; set; }

        public SecureString SecureAmtAdminUserPassword { get; set; }        

        public SecureString SecureMebxPassword { get; set; }

        public string ConfigureClientTaskSequenceName { get; set; }

        public string UnconfigureClientTaskSequenceName { get; set; }
    }
}
