/*
 * Builds the certificate steps of provisioning on top of two lazily created services, a
 * certificate service and an RCS service, and maps their return codes to this API's own result
 * enums while logging each failure. Both services come from one shared ServiceFactory, created on
 * first use and cached for the instance's lifetime. CreateCsrFileString returns a certificate
 * signing request as an in-memory string built from caller-supplied subject fields. CreatePfxFile
 * then checks for a signed server certificate file, completes the certificate request with it, and
 * exports the result to a password-protected PFX file. The last-created CSR/PFX name and time
 * properties hold nothing locally; each get or set goes straight to the data accessor.
 */
using System;
using System.Security;
using System.IO;

using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess;

using AdminToolkit;
using ServiceContracts.Rcs;
using ServiceContracts.Cert;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    /// <summary>
    /// Apart from the cached collaborators an instance keeps no state, so repeated calls on one
    /// instance reuse the same factory, services and accessor.
    /// </summary>
    public class CertificateSetup
    {
        #region Private Members

        /// <summary>
        /// Stays null until one of the public last-created file properties is first used.
        /// </summary>
        private RemoteProvisioningDataAccessor _rpDataAccessor;
        /// <summary>
        /// Shared by both service getters, so the RCS and certificate services always come from the
        /// same factory instance.
        /// </summary>
        private ServiceFactory _serviceFactory;
        private IRcsService _rcsService;
        private ICertService _certService;
        #endregion

        #region Internal Property Accessors

        private RemoteProvisioningDataAccessor RemoteProvisioningDataAccessor
        {
            get
            {
                if (_rpDataAccessor == null)
                {
                    _rpDataAccessor = new RemoteProvisioningDataAccessor();
                }

                return _rpDataAccessor;
            }
        }

        private ServiceFactory ServiceFactory
        {
            get
            {
                if (_serviceFactory == null)
                {
                    _serviceFactory = new ServiceFactory();
                }
                return _serviceFactory;
            }
        }

        private IRcsService RcsService
        {
            get
            {
                if (_rcsService == null)
                {
                    // Reading ServiceFactory here creates the factory first if neither service has
                    // been requested yet.
                    _rcsService = ServiceFactory.CreateRcsService();
                }
                return _rcsService;
            }
        }

        private ICertService CertService
        {
            get
            {
                if (_certService == null)
                {
                    _certService = ServiceFactory.CreateCertService();
                }
                return _certService;
            }
        }

        #endregion

        /// <summary>
        /// Folds the service's return code and out flag into one three-way result: only
        /// CertReturnCodes.Error counts as failure, and any other code falls through to the flag;
        /// for example, a non-Error code with the flag false yields PrivateKeyDoesNotExist.
        /// </summary>
        public DoesPrivateKeyExistReturnCodes DoesPrivateKeyExist(string containerName)
        {
            bool privateKeyExists;
            CertReturnCodes returnCode = CertService.DoesPrivateKeyExist(containerName, out privateKeyExists);
            if (returnCode == CertReturnCodes.Error)
            {
                return DoesPrivateKeyExistReturnCodes.Error;
            }
            else
            {
                // The out flag is read only after Error has been ruled out.
                if (!privateKeyExists)
                {
                    return DoesPrivateKeyExistReturnCodes.PrivateKeyDoesNotExist;
                }
                else
                {
                    return DoesPrivateKeyExistReturnCodes.PrivateKeyExists;
                }

            }
        }

        /// <summary>
        /// The CreateCsrFileString method creates a CSR file string (in memory)
        /// </summary>
        public CreateCsrFileStringReturnCodes CreateCsrFileString(CreateCsrFileStringData createCsrFileStringData, out String csrString)
        {
            // Gives the out parameter a defined value before any path that can throw.
            csrString = string.Empty;

            try
            {
                Log.Write(LogLevelEnum.Verbose, "CS-CSFS01", "Creating a CSR file string");

                // Copies the caller's fields into the service's request type, renaming
                // CityOrLocality to Locality and StateOrProvince to StateProvince; a default
                // struct passes all six values through as null, unchecked.
                var certificateSigningRequestData = new CertificateSigningRequestData
                {
                    PrivateKeyContainerName = createCsrFileStringData.PrivateKeyContainerName,
                    CommonName = createCsrFileStringData.CommonName,
                    OrganizationName = createCsrFileStringData.OrganizationName,
                    Locality = createCsrFileStringData.CityOrLocality,
                    StateProvince = createCsrFileStringData.StateOrProvince,
                    CountryCode = createCsrFileStringData.CountryCode
                };

                CertReturnCodes createCsrReturnCode = CertService.CreateCSR(certificateSigningRequestData, out csrString);

                // Only Success and AlreadyExists get their own result codes; every other
                // CertReturnCodes value collapses into Error.
                if (createCsrReturnCode == CertReturnCodes.Success)
                {
                    return CreateCsrFileStringReturnCodes.Success;
                }
                else if (createCsrReturnCode == CertReturnCodes.AlreadyExists)
                {
                    // The message includes the common name so the log shows which key blocked the
                    // request.
                    Log.Write(LogLevelEnum.Error, "CS-DPFS02", "Unable to create CSR file string because a private key corresponding to the Common Name (" + certificateSigningRequestData.CommonName + ") already exists");

                    return CreateCsrFileStringReturnCodes.AlreadyExists;
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CS-CSFS03", "Failed to create CSR file string");

                    return CreateCsrFileStringReturnCodes.Error;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "CS-CSFS04", "Exception encountered while trying to create a CSR file string");

                // The second write records the exception details under the same message id as the
                // summary line above.
                Log.Write(LogLevelEnum.Error, ex, "CS-CSFS04");   // RemoteProvisioningAPI.CertificateSetup.CreateCsrFileString

                return CreateCsrFileStringReturnCodes.Error;
            }
        }

        /// <summary>
        /// Maps the service result to Success, DoesNotExist or Error; any exception is caught,
        /// logged and reported as Error rather than rethrown.
        /// </summary>
        public DeletePrivateKeyReturnCodes DeletePrivateKey(string containerName)
        {
            try
            {
                Log.Write(LogLevelEnum.Verbose, "CS-DPKS01", "Deleting a private key");

                CertReturnCodes deletePrivateKeyReturnCode = CertService.DeletePrivateKey(containerName);

                if (deletePrivateKeyReturnCode == CertReturnCodes.Success)
                {
                    return DeletePrivateKeyReturnCodes.Success;
                }
                else if (deletePrivateKeyReturnCode == CertReturnCodes.DoesNotExist)
                {
                    // Logged at error level, yet returned as its own code so callers can tell a
                    // missing key apart from a failed delete.
                    Log.Write(LogLevelEnum.Error, "CS-DPKS02", "Unable to delete private key because private key does not exist");

                    return DeletePrivateKeyReturnCodes.DoesNotExist;
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CS-DPKS03", "Failed to delete previously created private key");

                    return DeletePrivateKeyReturnCodes.Error;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "CS-DPKS04", "Exception encountered while trying to delete a previously created private key");

                Log.Write(LogLevelEnum.Error, ex, "CS-DPKS04");   // RemoteProvisioningAPI.CertificateSetup.DeletePrivateKey

                return DeletePrivateKeyReturnCodes.Error;
            }
        }


        /// <summary>
        /// The CreatePfxFile method does the following:
        /// (1) completes the CSR process using the supplied server cert file
        /// (2) creates a corresponding PFX file on the specified path
        /// </summary>
        public CreatePfxFileReturnCodes CreatePfxFile(CreatePfxFileData createPfxFileData)
        {
            // The three stages run in order (file check, request completion, PFX export), and each
            // failure returns at once, so a later stage never runs after an earlier one fails.
            try
            {
                Log.Write(LogLevelEnum.Verbose, "CS-CPF01", "Creating PFX file: {0}", createPfxFileData.PfxFilePath);

                // Checked before any RCS call; a null or empty path also makes File.Exists return
                // false and yields ServerCertificateFileDoesNotExist.
                if (!File.Exists(createPfxFileData.ServerCertFilePath))
                {
                    Log.Write(LogLevelEnum.Error, "CS-CPF02", "The server certificate file does not exist. Missing file is: " + createPfxFileData.ServerCertFilePath);

                    return CreatePfxFileReturnCodes.ServerCertificateFileDoesNotExist;
                }

                CompleteCertificateRequestErrorCodes completeCertificateRequestErrorCode;
                // The out error code is read only when the return code is not Success.
                RcsReturnCodes completeCertificateRequestReturnCode = RcsService.CompleteCertificateRequest(createPfxFileData.ServerCertFilePath, out completeCertificateRequestErrorCode);
                if (completeCertificateRequestReturnCode != RcsReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Error, "CS-CPF03", "Failed to complete certificate signing request");

                    // Only NoValidCertificateChain gets its own result; any other completion error
                    // becomes CompleteCsrGeneralError.
                    if (completeCertificateRequestErrorCode == CompleteCertificateRequestErrorCodes.NoValidCertificateChain)
                    {
                        return CreatePfxFileReturnCodes.CompleteCsrCertificateChainError;
                    }
                    else
                    {
                        return CreatePfxFileReturnCodes.CompleteCsrGeneralError;
                    }
                }

                // The export reads the same server certificate path used for completion, and the
                // SecureString password is handed on as is.
                var exportCertToPfxData = new ExportCertToPfxData 
                {
                    CertFilePath = createPfxFileData.ServerCertFilePath,
                    PfxFilePath = createPfxFileData.PfxFilePath,
                    PfxPassword = createPfxFileData.SecurePfxFilePassword
                };

                RcsReturnCodes exportServerCertToPfxReturnCode = RcsService.ExportServerCertToPfx(exportCertToPfxData);
                if (exportServerCertToPfxReturnCode != RcsReturnCodes.Success)
                {
                    Log.Write(LogLevelEnum.Error, "CS-CPF04", "Failed to export certificate to a PFX file");

                    return CreatePfxFileReturnCodes.ExportToPfxFileError;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "CS-CPF05", "Exception encountered in the process of completing the CSR and exporting certificate to a PFX file");

                Log.Write(LogLevelEnum.Error, ex, "CS-CPF05");   // RemoteProvisioningAPI.CertificateSetup.CreatePfxFile

                return CreatePfxFileReturnCodes.GeneralError;
            }

            // Reached only when both RCS calls returned Success and nothing threw.
            return CreatePfxFileReturnCodes.Success;
        }

        #region Public Property Accessors

        /// <summary>
        /// Nothing is cached here, so every read reflects whatever the data accessor currently
        /// holds.
        /// </summary>
        public string FileNameOfLastCreatedCsrFile
        {
            get { return RemoteProvisioningDataAccessor.GetFileNameOfLastCreatedCsrFileValue(); }
            set { RemoteProvisioningDataAccessor.SetFileNameOfLastCreatedCsrFileValue(value); }
        }

        /// <summary>
        /// Carried as a string; its format is whatever the data accessor stores and returns.
        /// </summary>
        public string DateTimeOfLastCreatedCsrFile
        {
            get { return RemoteProvisioningDataAccessor.GetDateTimeOfLastCreatedCsrFileValue(); }
            set { RemoteProvisioningDataAccessor.SetDateTimeOfLastCreatedCsrFileValue(value); }
        }

        /// <summary>
        /// The file name of the last created PFX file - value is retrieved from or saved via the DataAccess layer
        /// </summary>
        public string FileNameOfLastCreatedPfxFile
        {
            get { return RemoteProvisioningDataAccessor.GetFileNameOfLastCreatedPfxFileValue(); }
            set { RemoteProvisioningDataAccessor.SetFileNameOfLastCreatedPfxFileValue(value); }
        }

        /// <summary>
        /// The date and time of the last created PFX file - value is retrieved from or saved via the DataAccess layer
        /// </summary>
        public string DateTimeOfLastCreatedPfxFile
        {
            get { return RemoteProvisioningDataAccessor.GetDateTimeOfLastCreatedPfxFileValue(); }
            set { RemoteProvisioningDataAccessor.SetDateTimeOfLastCreatedPfxFileValue(value); }
        }

        #endregion
    }

    /// <summary>
    /// Data object for CreateCsrFileString method
    /// </summary>
    public struct CreateCsrFileStringData
    {
        /// <summary>
        /// As a struct, an unset instance has every property null, and CreateCsrFileString forwards
        /// those nulls to the certificate service.
        /// </summary>
        public string PrivateKeyContainerName { get; set; }
        public string CommonName { get; set; }
        public string OrganizationName { get; set; }
        public string CityOrLocality { get; set; }
        public string StateOrProvince { get; set; }
        /// <summary>
        /// Passed to the CSR request without any length or format check in this class.
        /// </summary>
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Data object for CreatePfxFile method
    /// </summary>
    public struct CreatePfxFileData
    {
        public string ServerCertFilePath { get; set; }
        public string PfxFilePath { get; set; }
        /// <summary>
        /// The struct holds only a reference, so copying a CreatePfxFileData copies the reference
        /// and both copies share one SecureString.
        /// </summary>
        public SecureString SecurePfxFilePassword { get; set; }
    }
}
