namespace RcsServices
{
    using ServiceContracts.Rcs;
    using System;

    /// <summary>
    /// Provides methods for managing certificates.
    /// </summary>
    public interface ICertificateService
    {
        /// <summary>
        /// Gets or sets the path to the rcsUtils.exe executable file.
        /// </summary>
        Uri RcsUtilsExePath { get; set; }

        /// <summary>
        /// Adds the certificate to the local machine personal store.
        /// </summary>
        /// <param name="addCertData">Includes the operation id for the operation that is performed by the rcsUtils.exe.
        /// Includes operation data that is used for this operation.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes AddCertificateToPersonalStore(AddCertificateData addCertData);

        /// <summary>
        /// Removes the certificate from local machine Personal store.
        /// </summary>
        /// <param name="addCertData">Includes the operation id for the operation that is performed by the rcsUtils.exe.
        /// Includes operation data that is used for this operation.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes RemoveCertificateFromPersonalStore(AddCertificateData addCertData);

        /// <summary>
        /// Adds the certificate to local machine Intermediate Certificate Authorities store.
        /// </summary>
        /// <param name="certData">CertificateData which includes the operation data.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes AddCertificateToIntermediateStore(CertificateData certData);

        /// <summary>
        /// Adds the certificate to the local machine Trusted Root Certificate Authorities store.
        /// </summary>
        /// <param name="certData">CertificateData which includes the operation data.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes AddCertificateToRootStore(CertificateData certData);

        /// <summary>
        /// Removes the certificate from local machine Intermediate Certificate Authorities store.
        /// </summary>
        /// <param name="certData">CertificateData which includes the operation data.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes RemoveCertificateFromIntermediateStore(CertificateData certData);
        
        /// <summary>
        /// Removes the certificate from local machine Trusted Root Certificate Authorities store.
        /// </summary>
        /// <param name="certData">CertificateData which includes the operation data.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes RemoveCertificateFromRootStore(CertificateData certData);

        /// <summary>
        /// Adds the RCS related permissions to the Local Certificate Store (i.e. it adds permission to RCS private key, to read the RCS certificates stored on local machine).
        /// </summary>
        /// <param name="addRcsPermissionsData">Data containing information about the add permissions operation.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes AddRcsPermissions(AddRcsPermissionsData addRcsPermissionsData);

        /// <summary>
        /// Removes the RCS related permissions from the Local Certificate Store (i.e. it removes permission to RCS private key, to read the RCS certificates stored on local machine).
        /// </summary>
        /// <param name="addRcsPermissionsData">Data containing information about the permissions operation.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes RemoveRcsPermissions(AddRcsPermissionsData addRcsPermissionsData);

        /// <summary>
        /// Completes the pending certificate request using the .cer file from the local machine.
        /// </summary>
        /// <param name="certFileName">Absolute path and name of the .cer file that certifies completion of certificate request.</param>
        /// <param name="detailedErrorCode">Detailed error code.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes CompleteCertificateRequest(string certFileName, out CompleteCertificateRequestErrorCodes detailedErrorCode);

        /// <summary>
        /// Exports the third party certificate to the pfx file.
        /// </summary>
        /// <param name="certData">Contains details of the certificate that must be exported.</param>
        /// <returns>Returns status code: SUCCESSFUL or error code.</returns>
        RcsReturnCodes ExportThirdPartyCertToPfx(ExportCertToPfxData certData);
    }
}
