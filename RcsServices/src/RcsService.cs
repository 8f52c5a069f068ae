/*
 * Facade that forwards certificate, permission and TLS profile requests unchanged to the injected
 * services, and coordinates SCS installation and upgrade through the installer. It keeps no state
 * beyond the four injected services; RcsUtilsExePath reads and writes the certificate service's
 * value. Install and upgrade first normalise the paths in the caller's data object, writing the
 * results back into it, before calling the installer.
 */
using System;
using System.Security;
using ServiceContracts.Logging;
using ServiceContracts.Rcs;

namespace RcsServices
{
    public class RcsService : IRcsService
    {
        private ICertificateService _certificateService;
        private ITlsProfileService _tlsProfileService;
        private IIntelSCSInstaller _scsInstaller;
        private IProvisioningLogger _logger;

        /// <summary>
        /// Setting this changes the path the certificate service uses for all later calls made
        /// through it.
        /// </summary>
        public Uri RcsUtilsExePath
        {
            get
            {
                return _certificateService.RcsUtilsExePath;
            }

            set
            {
                _certificateService.RcsUtilsExePath = value;
            }
        }

        public RcsService(ICertificateService certificateService, ITlsProfileService tlsProfileService, IIntelSCSInstaller scsInstaller, IProvisioningLogger logger)
        {
            _certificateService = certificateService;
            _tlsProfileService = tlsProfileService;
            _scsInstaller = scsInstaller;
            _logger = logger;
        }

        /// <summary>
        /// This and the certificate, permission and TLS methods below pass their data straight to
        /// one service and return its code unchanged.
        /// </summary>
        public RcsReturnCodes AddCertificate(AddCertificateData addCertData)
        {
            return _certificateService.AddCertificateToPersonalStore(addCertData);
        }

        public RcsReturnCodes ImportRootCertificate(CertificateData certData)
        {
            return _certificateService.AddCertificateToRootStore(certData);
        }

        public RcsReturnCodes ImportIntermediateCertificate(CertificateData certData)
        {
            return _certificateService.AddCertificateToIntermediateStore(certData);
        }

        public RcsReturnCodes RemoveRootCertificate(CertificateData certData)
        {
            return _certificateService.RemoveCertificateFromRootStore(certData);
        }

        public RcsReturnCodes RemoveIntermediateCertificate(CertificateData certData)
        {
            return _certificateService.RemoveCertificateFromIntermediateStore(certData);
        }

        public RcsReturnCodes CompleteCertificateRequest(string serverCertFilePath, out CompleteCertificateRequestErrorCodes detailedErrorCode)
        {
            return _certificateService.CompleteCertificateRequest(serverCertFilePath, out detailedErrorCode);
        }

        public RcsReturnCodes ExportServerCertToPfx(ExportCertToPfxData certData)
        {
            return _certificateService.ExportThirdPartyCertToPfx(certData);
        }

        public RcsReturnCodes AddRcsPermissions(AddRcsPermissionsData addRcsPermissionsData)
        {
            return _certificateService.AddRcsPermissions(addRcsPermissionsData);
        }

        public RcsReturnCodes RemoveRcsPermissions(AddRcsPermissionsData addRcsPermissionsData)
        {
            return _certificateService.RemoveRcsPermissions(addRcsPermissionsData);
        }

        public RcsReturnCodes AddTlsProfile(AddTlsProfileData addTlsProfileData)
        {
            return _tlsProfileService.AddProfile(addTlsProfileData);
        }

        public RcsReturnCodes RemoveCertificate(AddCertificateData addCertData)
        {
            return _certificateService.RemoveCertificateFromPersonalStore(addCertData);
        }

        /// <summary>
        /// Order matters here. Preparing the key path deletes any old key file so the database tool
        /// can create a new one, and the log path is prepared only when logging is on. The passkey
        /// the tool returns is stored in installerData for InstallSCS to pass as an MSI property.
        /// Exceptions from the installer propagate to the caller.
        /// </summary>
        public RcsReturnCodes InstallIntelSCS(IntelSCSInstallerData installerData, ref SecureString securePasskey)
        {
            installerData.RcsStorageKeyFilePath = _scsInstaller.PreprocessRcsStorageKeyFilePath(installerData.RcsStorageKeyFilePath);
            if (installerData.ShouldLogInstaller)
            {
                installerData.IntelSCSInstallerLogFilePath = _scsInstaller.PreprocessInstallerLogFilePath(installerData.IntelSCSInstallerLogFilePath);
            }
            installerData.SecurePasskey = _scsInstaller.CreateStorageKeyFile(installerData.RcsStorageKeyFilePath, installerData.IntelDatabaseToolFilePath);

            // A null or empty passkey returns Invalid without installing and leaves securePasskey
            // as the caller passed it.
            if (installerData.SecurePasskey != null && installerData.SecurePasskey.Length > 0)
            {
                // The passkey goes back through the ref parameter before installing, so the caller
                // already holds it if InstallSCS returns Invalid or throws.
                securePasskey = installerData.SecurePasskey;
                return _scsInstaller.InstallSCS(installerData);
            }

            return RcsReturnCodes.Invalid;
        }

        /// <summary>
        /// The upgrade command carries no storage key, so only the log path is prepared before the
        /// installer stops the service, upgrades and restarts it.
        /// </summary>
        public RcsReturnCodes UpgradeIntelSCS(IntelSCSUpgradeData upgradeData)
        {
            if (upgradeData.ShouldLogInstaller)
            {
                upgradeData.IntelSCSInstallerLogFilePath = _scsInstaller.PreprocessInstallerLogFilePath(upgradeData.IntelSCSInstallerLogFilePath);
            }
            return _scsInstaller.UpgradeSCS(upgradeData);
        }

        public bool IsIntelSCSInstalled()
        {
            return _scsInstaller.IsSCSInstalled();
        }

        /// <summary>
        /// version comes back null when the installer reports SCS is not installed or when the
        /// version lookup fails.
        /// </summary>
        public RcsReturnCodes GetVersionOfIntelScsInstalled(out Version version)
        {
            Version versionTemp;
            RcsReturnCodes returnCode = _scsInstaller.GetVersionOfIntelScsInstalled(out versionTemp);
            version = versionTemp;

            return returnCode;
        }
    }
}
