/*
 * Declares the contract for a service that adds and removes certificates, permissions and TLS
 * profiles, and installs, upgrades and queries a separate IntelSCS component, reporting each
 * outcome as an RcsReturnCodes value.
 */
using System;
using System.Security;

namespace ServiceContracts.Rcs
{
    /// <summary>
    /// Success is 0, Error is 1 and NotImplemented is 2; every other member is an alias of one of
    /// the first two, so default(RcsReturnCodes) is Success and ToString may print any name sharing
    /// a value.
    /// </summary>
    public enum RcsReturnCodes
    {
        Success,
        Error,
        NotImplemented,
        Successful = Success,
        SUCCESSFUL = Success,
        OperationSucceeded = Success,
        Unsuccessful = Error,
        Invalid = Error,
        ErrorCondition = Error
    }
    
    public interface IRcsService
    {
        Uri RcsUtilsExePath { get; set; }

        RcsReturnCodes AddCertificate(AddCertificateData addCertData);

        RcsReturnCodes RemoveCertificate(AddCertificateData addCertData);

        RcsReturnCodes ImportRootCertificate(CertificateData certData);

        RcsReturnCodes RemoveRootCertificate(CertificateData certData);

        RcsReturnCodes ImportIntermediateCertificate(CertificateData certData);

        RcsReturnCodes RemoveIntermediateCertificate(CertificateData certData);

        RcsReturnCodes CompleteCertificateRequest(string serverCertFilePath, out CompleteCertificateRequestErrorCodes detailedErrorCode);

        RcsReturnCodes ExportServerCertToPfx(ExportCertToPfxData certData);

        RcsReturnCodes AddRcsPermissions(AddRcsPermissionsData addRcsPermissionsData);

        RcsReturnCodes RemoveRcsPermissions(AddRcsPermissionsData addRcsPermissionsData);

        RcsReturnCodes AddTlsProfile(AddTlsProfileData addTlsProfileData);

        /// <summary>
        /// The passkey is passed by ref, so the method may replace the caller's SecureString
        /// reference.
        /// </summary>
        RcsReturnCodes InstallIntelSCS(IntelSCSInstallerData installerData, ref SecureString securePasskey);

        RcsReturnCodes UpgradeIntelSCS(IntelSCSUpgradeData upgradeData);

        bool IsIntelSCSInstalled();

        RcsReturnCodes GetVersionOfIntelScsInstalled(out Version version);
    }
}
