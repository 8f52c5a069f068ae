/*
 * Holds the values a remote provisioning run needs: RCS admin credentials, directory group and
 * organizational unit names, certificate authority and template names, the SCS installer path,
 * certificate files for a trusted and a self-signed option, AMT profile and passwords, and client
 * task sequence names. Setting a property only stores the value.
 */
using System.Security;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    /// <summary>
    /// Data values used for remote provisioning
    /// </summary>
    public class RemoteProvisioningSettings
    {
        public string RcsAdminUserName { get; set; }
        /// <summary>
        /// Passwords are held as SecureString, while the user names beside them are plain strings.
        /// </summary>
        public SecureString SecureRcsAdminUserPassword { get; set; }

        public string AmtAdminsSecurityGroupName { get; set; }
        public string AmtComputersOrganizationalUnitName { get; set; }

        public string CertificationAuthorityName { get; set; }
        public string AmtWebServerCertificateTemplateName { get; set; }

        public string PathToScsInstallerFile { get; set; }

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
