/*
 * Installs and removes certificates in a user's personal, intermediate and root stores, grants or
 * revokes namespace permissions, completes a certificate enrollment response on the machine, and
 * exports a matching machine-store certificate to a PFX file. Personal-store work goes through an
 * external utility whose path is set through RcsUtilsExePath, which checks that the file exists
 * and is Authenticode signed before accepting it. Commands for it are built as quoted argument
 * strings and run with a timeout, and a non-zero exit code becomes an exception. Intermediate and
 * root store work uses X509Store directly, impersonating the named user when one is given. Request
 * completion and export share helpers that look a certificate up in the local machine personal
 * store by issuer and serial number and test it for the IntelOu subject text or the IntelOid
 * enhanced key usage.
 */
using ServiceContracts.Logging;
using ServiceContracts.Rcs;
using ServiceContracts.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Text;

namespace RcsServices
{
    /// <summary>
    /// Every dependency is injected through the constructor. RcsUtilsExePath has no default and
    /// must be assigned before the personal-store methods run, since the command runner reads it
    /// through RcsUtilsStringPath.
    /// </summary>
    public class CertificateService : ICertificateService
    {
        /// <summary>
        /// Reads the utility's log file to decide whether a personal-store add or remove succeeded,
        /// and computes thumbprints for the remove command.
        /// </summary>
        private ICertificateValidator _certificateValidator;
        /// <summary>
        /// Performs and then checks namespace permission changes for a domain-qualified user.
        /// </summary>
        private ISecurityService _securityService;
        private IProvisioningLogger _logger;
        /// <summary>
        /// Consulted only by the RcsUtilsExePath setter, before a new utility path is accepted.
        /// </summary>
        private ISignedBinaryChecker _signedBinaryChecker;
        private Uri _rcsUtilsExePath;
        /// <summary>
        /// Milliseconds passed to WaitForExit for each utility run: 120000 ms is two minutes.
        /// </summary>
        private const int CERTIFICATE_OPERATIONS_TIMEOUT = 120000;
        /// <summary>
        /// Compared against the values in a certificate's enhanced key usage extension by
        /// IsOidInCertEnhancedKeyUsage.
        /// </summary>
        private const string IntelOid = "2.16.840.1.113741.1.2.3";
        /// <summary>
        /// Searched for in certificate subject names with FindBySubjectName, which matches when the
        /// subject contains this text.
        /// </summary>
        private const string IntelOu = "Intel(R) Client Setup Certificate";
        /// <summary>
        /// The same list is passed to both the add and the remove calls, so AddRcsPermissions and
        /// RemoveRcsPermissions always act on the same set of namespaces.
        /// </summary>
        private List<string> _rcsNamespaces = new List<string>() { "Intel_RCS", "Intel_RCS_Editor", "Intel_RCS_Master_Password", "Intel_RCS_Systems" };

        public Uri RcsUtilsExePath
        {
            get
            {
                return _rcsUtilsExePath;
            }
            // The existence check runs first, so a missing file raises ArgumentException before
            // the signature checker is called. The field is assigned only after both checks pass,
            // so a rejected value leaves the previous path in place.
            set
            {
                // Verify the file exists and is authenticode signed
                VerifyFileExists(value);
                VerifyBinaryIsSigned(value);
                _rcsUtilsExePath = value;
            }
        }

        internal string RcsUtilsStringPath
        {
            get
            {
                if (RcsUtilsExePath.IsAbsoluteUri)
                {
                    return RcsUtilsExePath.LocalPath;
                }
                else
                {
                    return RcsUtilsExePath.ToString();
                }
            }
        }

        /// <summary>
        /// Stores the four collaborators without checking them for null, so a missing one only
        /// fails when a method that uses it runs.
        /// </summary>
        public CertificateService(ICertificateValidator certificateValidator,
            ISecurityService securityService, 
            IProvisioningLogger logger,
            ISignedBinaryChecker signedBinaryChecker)
        {
            _certificateValidator = certificateValidator;
            _securityService = securityService;
            _logger = logger;
            _signedBinaryChecker = signedBinaryChecker;
        }

        /// <summary>
        /// Both command strings are built before anything runs, so a failure while building them
        /// (for example in the password conversion) stops the method before the utility is
        /// launched. The add command is retried, the permission command runs once, and the returned
        /// code comes from the validator reading the log file named by /Log File.
        /// </summary>
        public RcsReturnCodes AddCertificateToPersonalStore(AddCertificateData addCertData)
        {
            _logger.Log(LogLevelEnum.Information, "CS-ACTPS01", "Add certificate to personal store for user " + addCertData.RcsUserName);
            var cmd = BuildAddCertificateCommand(addCertData);
            var cmd2 = BuildAddUserPermissionCommand(addCertData);
            // Try up to 3 times to add the certificate (workaround for race condtion)
            var maxAttempts = 3;
            // Trace of the loop: if attempt 1 throws, the catch continues to attempt 2. If attempt
            // 3 also throws, the exception is rethrown and the method ends. The first attempt that
            // returns normally reaches the break, so the add command never runs again after a
            // success.
            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                try
                {
                    if (attempt > 1)
                    {
                        _logger.Log(LogLevelEnum.Information, "CS-ACTPS02", "Attempt #" + attempt);  
                    }
                    ExecuteRcsUtilsCommand(cmd, "add certificate");
                }
                catch (Exception ex)
                {
                    if (attempt == maxAttempts)
                    {
                        throw ex;  // rethrow the exception on the final attempt
                    }
                    continue; // on a failed attempt continue to the next attempt
                }
                break; // on a successful attempt jump out of the retry loop
            }

            // The permission step runs only after the certificate add has succeeded. Its failure
            // is logged and rethrown, so the log-file validation below is not reached.
            try
            {
                _logger.Log(LogLevelEnum.Information, "CS-ACTPS02-1", "Adding User Permission");
                ExecuteRcsUtilsCommand(cmd2, "add user permission");
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevelEnum.Information, "CS-ACTPS02-2", "Adding User Permission failed");
                throw ex;
            }

            // validate that the add was successful
            return _certificateValidator.ValidateUsingLogFileCertificateAdded(addCertData.CertAddLogFilePath);
        }

        /// <summary>
        /// Builds the remove command, which needs the thumbprint read from the certificate file
        /// with its password, and runs it once with no retry. Success is judged by the validator
        /// reading the same log path used for adding.
        /// </summary>
        public RcsReturnCodes RemoveCertificateFromPersonalStore(AddCertificateData addCertData)
        {
            _logger.Log(LogLevelEnum.Information, "CS-RCFPS01", "Remove certificate from personal store for user " + addCertData.RcsUserName);
            var removeCertCmd = BuildRemoveCertificateCommand(addCertData);
            ExecuteRcsUtilsCommand(removeCertCmd, "remove certificate");

            return _certificateValidator.ValidateUsingLogFileCertificateRemoved(addCertData.CertAddLogFilePath);
        }

        /// <summary>
        /// With a blank user name the current process user's CA store is changed directly from the
        /// original file. Otherwise the file is first copied to a temp folder that the named user
        /// can read, the add runs under that user's logon, and the copy is then deleted.
        /// </summary>
        public RcsReturnCodes AddCertificateToIntermediateStore(CertificateData certData)
        {
            if (string.IsNullOrWhiteSpace(certData.RcsUserName))
            {
                _logger.Log(LogLevelEnum.Information, "CS-ACTIS01", "Add certificate to intermediate store of the current user ");
                return AddCertificateToCurrentUserStore(StoreName.CertificateAuthority, certData.CertFilePath);
            }
            else
            {
                RcsReturnCodes result;
                string tempCertPath = string.Empty;

                //copy the cert into temp directory and set the permission on the file.  This is needed in order for remote user to access the cert files (added in rcs_authentication_account)
                var isReadyToProceed = CopyToTempDirAndSetPermissionsToCert(certData, out tempCertPath);
                // If the copy or the permission change failed, the store is not touched and
                // ErrorCondition is returned.
                if (!isReadyToProceed) return RcsReturnCodes.ErrorCondition;

                _logger.Log(LogLevelEnum.Information, "CS-ACTIS03", "Add certificate to intermediate store for user " + certData.RcsUserName);
                // The impersonation is disposed before the temp file is deleted, so the delete
                // runs under the service's own identity rather than the named user's.
                using (new UserLogonImpersonator(certData.RcsUserName, certData.RcsDomainName, certData.SecureRcsPassword))
                {
                    result = AddCertificateToCurrentUserStore(StoreName.CertificateAuthority, tempCertPath);
                }

                if (File.Exists(tempCertPath))
                    File.Delete(tempCertPath);

                return result;
            }
        }

        /// <summary>
        /// Unlike the add path, no temp copy is made. The certificate file is read at its original
        /// path under the impersonated logon, so that user must already be able to read it.
        /// </summary>
        public RcsReturnCodes RemoveCertificateFromIntermediateStore(CertificateData certData)
        {
            if (string.IsNullOrWhiteSpace(certData.RcsUserName))
            {
                _logger.Log(LogLevelEnum.Information, "CS-RCFIS01", "Remove certificate from intermediate store of the current user");
                return RemoveCertificateFromCurrentUserStore(StoreName.CertificateAuthority, certData.CertFilePath);
            }
            else
            {
                _logger.Log(LogLevelEnum.Information, "CS-RCFIS02", "Remove certificate from intermediate store of user " + certData.RcsUserName);
                using (new UserLogonImpersonator(certData.RcsUserName, certData.RcsDomainName, certData.SecureRcsPassword))
                {
                    return RemoveCertificateFromCurrentUserStore(StoreName.CertificateAuthority, certData.CertFilePath);
                }
            }
        }

        /// <summary>
        /// Same flow as AddCertificateToIntermediateStore, but targets the Root store: the current
        /// user directly when no user name is given, otherwise the named user through a temp copy
        /// and impersonation.
        /// </summary>
        public RcsReturnCodes AddCertificateToRootStore(CertificateData certData)
        {
            if (string.IsNullOrWhiteSpace(certData.RcsUserName))
            {
                _logger.Log(LogLevelEnum.Information, "CS-ACTRS01", "Add certificate to root store of the current user");
                return AddCertificateToCurrentUserStore(StoreName.Root, certData.CertFilePath);
            }
            else
            {
                RcsReturnCodes result;
                string tempCertPath = string.Empty;

                //copy the cert into temp directory and set the permission on the file.  This is needed in order for remote user to access the cert files (added in rcs_authentication_account)
                var isReadyToProceed = CopyToTempDirAndSetPermissionsToCert(certData, out tempCertPath);
                if (!isReadyToProceed) return RcsReturnCodes.ErrorCondition;

                _logger.Log(LogLevelEnum.Information, "CS-ACTRS03", "Add certificate to root store for user " + certData.RcsUserName);
                using (new UserLogonImpersonator(certData.RcsUserName, certData.RcsDomainName, certData.SecureRcsPassword))
                {
                    result = AddCertificateToCurrentUserStore(StoreName.Root, tempCertPath);
                }

                if (File.Exists(tempCertPath))
                    File.Delete(tempCertPath);

                return result;
            }

        }

        /// <summary>
        /// Mirrors RemoveCertificateFromIntermediateStore for the Root store, reading the
        /// certificate at its original path.
        /// </summary>
        public RcsReturnCodes RemoveCertificateFromRootStore(CertificateData certData)
        {
            if (string.IsNullOrWhiteSpace(certData.RcsUserName))
            {
                _logger.Log(LogLevelEnum.Information, "CS-RCFRS01", "Remove certificate from root store of the current user");
                return RemoveCertificateFromCurrentUserStore(StoreName.Root, certData.CertFilePath);
            }
            else
            {
                _logger.Log(LogLevelEnum.Information, "CS-RCFRS01", "Remove certificate from root store of user " + certData.RcsUserName);
                using (new UserLogonImpersonator(certData.RcsUserName, certData.RcsDomainName, certData.SecureRcsPassword))
                {
                    return RemoveCertificateFromCurrentUserStore(StoreName.Root, certData.CertFilePath);
                }
            }
        }

        /// <summary>
        /// The returned code comes from the separate validation call, not from the add call, which
        /// returns nothing here.
        /// </summary>
        public RcsReturnCodes AddRcsPermissions(AddRcsPermissionsData addRcsPermissionsData)
        {
            // add user to RCS namespaces
            _logger.Log(LogLevelEnum.Information, "CS-ARP01", "Add RCS Namespace permissions for " + addRcsPermissionsData.RcsDomainAndUserName);
            _securityService.AddToOrRemoveFromRcsNamespaces(addRcsPermissionsData.RcsDomainAndUserName, _rcsNamespaces, true);

            // verify successful
           return _securityService.ValidateRcsPermissionsAddedOrRemoved(addRcsPermissionsData.RcsDomainAndUserName, _rcsNamespaces, true);
        }

        /// <summary>
        /// Same two steps as AddRcsPermissions with the flag set to false, so the validation
        /// confirms that the user is absent from each namespace.
        /// </summary>
        public RcsReturnCodes RemoveRcsPermissions(AddRcsPermissionsData addRcsPermissionsData)
        {
            // remove user from RCS namespaces
            _logger.Log(LogLevelEnum.Information, "CS-RRP01", "Remove RCS Namespace permissions for " + addRcsPermissionsData.RcsDomainAndUserName);
            _securityService.AddToOrRemoveFromRcsNamespaces(addRcsPermissionsData.RcsDomainAndUserName, _rcsNamespaces, false);

            // verify successful
            return _securityService.ValidateRcsPermissionsAddedOrRemoved(addRcsPermissionsData.RcsDomainAndUserName, _rcsNamespaces, false);
        }

        /// <summary>
        /// detailedErrorCode starts as NoError and changes only for the broken-chain COM error, so
        /// every other failure returns ErrorCondition with NoError. When a matching certificate
        /// with a private key is already in the machine store, Success is returned without touching
        /// the enrollment object.
        /// </summary>
        public RcsReturnCodes CompleteCertificateRequest(string certFileName, out CompleteCertificateRequestErrorCodes detailedErrorCode)
        {
            _logger.Log(LogLevelEnum.Information, "CS-CCR01", "Completeing Certificate Request ");
            detailedErrorCode = CompleteCertificateRequestErrorCodes.NoError;
            try
            {
                if(IsRequestAlreadyCompleted(certFileName))
                    return RcsReturnCodes.Success;

                // The enrollment object is initialized in the machine administrator context, so
                // the response is installed for the machine rather than the calling user.
                var certEnroll = new CERTENROLLLib.CX509Enrollment();
                certEnroll.Initialize(CERTENROLLLib.X509CertificateEnrollmentContext.ContextAdministratorForceMachine);

                string certText;
                // An unreadable file and a file that is empty or whitespace both end here with
                // ErrorCondition.
                if (ReadCertFileText(certFileName, out certText) != RcsReturnCodes.Success || string.IsNullOrWhiteSpace(certText))
                {
                    return RcsReturnCodes.ErrorCondition;
                }

                // AllowNoOutstandingRequest lets the response be installed even when no matching
                // pending request is found, and XCN_CRYPT_STRING_ANY lets the library accept the
                // file text in any supported encoding.
                certEnroll.InstallResponse(CERTENROLLLib.InstallResponseRestrictionFlags.AllowNoOutstandingRequest, certText, CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_ANY, string.Empty);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // The HRESULT is formatted as uppercase hexadecimal and compared as text. Only
                // this one value is mapped to BrokenCertificateChain.
                if (e.ErrorCode.ToString("X").ToUpper(CultureInfo.InvariantCulture) == "800B010A")
                {
                    _logger.Log(LogLevelEnum.Error, "CS-CCR02", "Failed to install certificate request due to incomplete/broken certificate chain.");
                    detailedErrorCode = CompleteCertificateRequestErrorCodes.BrokenCertificateChain;
                }
                else
                {
                    _logger.Log(LogLevelEnum.Error, "CS-CCR03", "Failed to install certificate response from request.");
                }
                _logger.Log(LogLevelEnum.Error, e, "CS-CCR04");

                return RcsReturnCodes.ErrorCondition;
            }
            catch (CryptographicException e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-CCRO4", "Unable to complete cert request.  Check cert file.");
                _logger.Log(LogLevelEnum.Error, e, "CS-CCR04");
                return RcsReturnCodes.ErrorCondition;
            }

            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// Looks up the machine-store certificate that matches the file and passes the IntelOu or
        /// IntelOid test, exports it with its private key under PfxPassword, and writes it to
        /// PfxFilePath, replacing any existing file. Only CryptographicException is caught here, so
        /// I/O errors from writing the file reach the caller.
        /// </summary>
        public RcsReturnCodes ExportThirdPartyCertToPfx(ExportCertToPfxData certData)
        {
            _logger.Log(LogLevelEnum.Information, "CS-ETPCTP01", "Exporting cert to PFX");
            if (certData == null)
            {
                _logger.Log(LogLevelEnum.Error, "CS-ETPCTP02", "certData cannot be null.");
                return RcsReturnCodes.ErrorCondition;
            }

            try
            {
                var intelCert = GetIntelCertFromMachineStore(certData.CertFilePath);
                if (intelCert == null)
                {
                    _logger.Log(LogLevelEnum.Error, "CS-ETPCTP03", "Exporting certificate to PFX file failed.");
                    return RcsReturnCodes.ErrorCondition;
                }

                var exportBytes = intelCert.Export(X509ContentType.Pfx, certData.PfxPassword);
                File.WriteAllBytes(certData.PfxFilePath, exportBytes);
                _logger.Log(LogLevelEnum.Information, "CS-ETPCTP04", "Export to PFX successful.");
                return RcsReturnCodes.Success;
            }
            catch (CryptographicException e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-ETPCTP05", "Exporting certificate to PFX file failed. Error: " + e.Message);
                _logger.Log(LogLevelEnum.Error, e, "CS-ETPCTP01");
                return RcsReturnCodes.ErrorCondition;
            }
        }

        /// <summary>
        /// The temp path keeps the original file name inside TempCertFolderPath: a CertFilePath of
        /// D:\certs\ca.cer with a folder of C:\Temp gives C:\Temp\ca.cer. File.Copy does not
        /// overwrite, so an existing file at that path makes the copy throw and the method returns
        /// false. The added rule grants Read only, to the account named by RcsUserName.
        /// </summary>
        private bool CopyToTempDirAndSetPermissionsToCert(CertificateData certData, out string tempCertPath)
        {
            tempCertPath = string.Empty;
            try
            {
                tempCertPath = Path.Combine(certData.TempCertFolderPath, Path.GetFileName(certData.CertFilePath));
                File.Copy(certData.CertFilePath, tempCertPath);

                FileSecurity fSecurity = File.GetAccessControl(tempCertPath);
                fSecurity.AddAccessRule(new FileSystemAccessRule(certData.RcsUserName, FileSystemRights.Read, AccessControlType.Allow));
                File.SetAccessControl(tempCertPath, fSecurity);
                return true;
            }
            catch (Exception e)
            {
                _logger.Log(LogLevelEnum.Error, "CS-CTSP01", "Copying certificate to temp directory and/or setting read access to certificate failed.");
                _logger.Log(LogLevelEnum.Error, e, "CS-CTSP01");
                if (File.Exists(tempCertPath))
                    File.Delete(tempCertPath);

                return false;
            }
        }

        /// <summary>
        /// Opens the current user's store, which is the impersonated user's store when called
        /// inside a logon scope. It returns Success whether or not a matching certificate was found
        /// and removed.
        /// </summary>
        private RcsReturnCodes RemoveCertificateFromCurrentUserStore(StoreName storeName, string certFilePath)
        {
            X509Store storeWithPermissions = OpenCertificateStoreForCurrentUser(storeName);

            X509Certificate2 certToRemove = FindCertificate(storeWithPermissions, certFilePath);
            if (certToRemove != null)
            {
                storeWithPermissions.Remove(certToRemove);
            }
            storeWithPermissions.Close();
            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// The file is loaded with an empty password and matched by thumbprint. Because validOnly
        /// is true, a store copy that fails chain validation is not found, and the first of several
        /// matches is returned.
        /// </summary>
        private X509Certificate2 FindCertificate(X509Store store, string certFilePath)
        {
            X509Certificate2 certToFind = new X509Certificate2(certFilePath, string.Empty, X509KeyStorageFlags.DefaultKeySet);
            X509Certificate2Collection certCollection = store.Certificates.Find(X509FindType.FindByThumbprint, certToFind.Thumbprint, true);
            if (certCollection.Count > 0)
                return certCollection[0];
            else
                return null;
        }

        /// <summary>
        /// Loads the certificate from the file and adds it to the chosen current-user store. Any
        /// load or add failure propagates as an exception rather than a return code.
        /// </summary>
        private RcsReturnCodes AddCertificateToCurrentUserStore(StoreName storeName, string certFilePath)
        {
            X509Store storeWithPermissions = OpenCertificateStoreForCurrentUser(storeName);

            X509Certificate2 cert = new X509Certificate2(certFilePath);
            storeWithPermissions.Add(cert);
            storeWithPermissions.Close();
            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// MaxAllowed together with ReadWrite asks for the highest access the current identity has.
        /// The caller must close the returned store.
        /// </summary>
        private X509Store OpenCertificateStoreForCurrentUser(StoreName storeName)
        {
            X509Store storeWithPermissions = new X509Store(storeName, StoreLocation.CurrentUser);
            StorePermission sp = new StorePermission(PermissionState.Unrestricted);
            sp.Flags = StorePermissionFlags.OpenStore | StorePermissionFlags.RemoveFromStore | StorePermissionFlags.EnumerateCertificates;
            storeWithPermissions.Open(OpenFlags.ReadWrite | OpenFlags.MaxAllowed);
            return storeWithPermissions;
        }

        /// <summary>
        /// Produces arguments of the form: /Certificate Remove &lt;thumbprint&gt; /RCSUser
        /// "&lt;user&gt;" "&lt;password&gt;" /Log File "&lt;path&gt;". The thumbprint is appended
        /// without quotes or escaping, and every other value is escaped and then quoted.
        /// </summary>
        private string BuildRemoveCertificateCommand(AddCertificateData addCertData)
        {
            var certThumbprint = _certificateValidator.GetCertificateThumbprint(addCertData.CertFilePath, addCertData.CertPassword);
            var cmd = new StringBuilder();
            cmd.Append(" /Certificate Remove ");
            cmd.Append(certThumbprint);
            cmd.Append(" /RCSUser");
            cmd.AppendFormat(" \"{0}\"", EscapeArgument(addCertData.RcsUserName));
            cmd.AppendFormat(" \"{0}\"", EscapeArgument(addCertData.RcsPassword.ToUnsecureString()));
            cmd.Append(" /Log File");
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.CertAddLogFilePath));
            return cmd.ToString();
        }

        /// <summary>
        /// Runs the utility with the given argument string and turns a non-zero exit code into an
        /// InvalidOperationException that names the action. This is the exception the retry loop in
        /// AddCertificateToPersonalStore catches.
        /// </summary>
        private void ExecuteRcsUtilsCommand(string command, string actionType)
        {
            var process = new Process() { StartInfo = GetProcessStartInfo(command) };

            process.Start();
            // Closing standard input straight away means the child sees end of input if it tries
            // to read from it.
            process.StandardInput.Close();

            // Standard output is drained asynchronously so the child cannot block on a full pipe
            // while this side waits for it to exit.
            process.BeginOutputReadLine();

            // Waits at most CERTIFICATE_OPERATIONS_TIMEOUT milliseconds before the exit code is
            // read.
            process.WaitForExit(CERTIFICATE_OPERATIONS_TIMEOUT);
            var exitCode = process.ExitCode;
            if (exitCode != 0)
            {
                throw new System.InvalidOperationException(string.Format("Failed to {0} using RCSUtils, exit code {1}", actionType, exitCode));
            }
        }

        /// <summary>
        /// UseShellExecute must be false for the standard streams to be redirected. The executable
        /// path is wrapped in quotes so that a path containing spaces stays a single file name.
        /// </summary>
        private ProcessStartInfo GetProcessStartInfo(string command)
        {
            var fileName = string.Format(" \"{0}\" ", RcsUtilsStringPath);
            return new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = fileName,
                Arguments = command,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
        }

        private string BuildAddCertificateCommand(AddCertificateData addCertData)
        {
            var cmd = new StringBuilder();
            cmd.Append(" /Certificate Add ");
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.CertFilePath));
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.CertPassword.ToUnsecureString()));
            cmd.Append(" /RCSUser ");
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.RcsUserName));
            cmd.Append(" /Log File ");
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.CertAddLogFilePath));
            return cmd.ToString();
        }

        /// <summary>
        /// Produces: /Permissions Add "&lt;user&gt;". It uses the same escaping as the other
        /// builders.
        /// </summary>
        private string BuildAddUserPermissionCommand(AddCertificateData addCertData)
        {
            var cmd = new StringBuilder();
            cmd.Append(" /Permissions Add ");
            cmd.AppendFormat(" \"{0}\" ", EscapeArgument(addCertData.RcsUserName));
            return cmd.ToString();
        }

        // Escapes a value for use inside a double-quoted command line argument
        private static string EscapeArgument(string value)
        {
            // Null or empty input is returned unchanged. The callers wrap the result in quotes, so
            // an empty value becomes an empty quoted argument.
            if (string.IsNullOrEmpty(value)) return value;

            var escaped = new StringBuilder();
            int backslashes = 0;
            // Backslashes are counted and held back until the next character decides how many to
            // write. Before a quote they are doubled and one more is added to escape the quote;
            // before any other character they are written unchanged. For example, a\"b becomes
            // a\\\"b.
            foreach (var ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                    escaped.Append('\\', backslashes * 2 + 1);
                else
                    escaped.Append('\\', backslashes);
                backslashes = 0;
                escaped.Append(ch);
            }
            // Trailing backslashes are doubled because the caller's closing quote follows them.
            // For example, C:\dir\ becomes C:\dir\\, so the final quote still ends the argument.
            escaped.Append('\\', backslashes * 2);
            return escaped.ToString();
        }

        /// <summary>
        /// Uses the same absolute-or-relative path conversion as RcsUtilsStringPath, so the file
        /// that is checked is the file that will later be launched.
        /// </summary>
        private void VerifyFileExists(Uri binaryFileUri)
        {
            var binaryFilePath = binaryFileUri.IsAbsoluteUri ? binaryFileUri.LocalPath : binaryFileUri.ToString();

            if (!File.Exists(binaryFilePath)) { throw new ArgumentException(string.Format("File does not exist: {0}", binaryFilePath)); }
        }

        /// <summary>
        /// Throws instead of returning false, which makes the RcsUtilsExePath setter fail and keep
        /// the old value.
        /// </summary>
        private void VerifyBinaryIsSigned(Uri binaryFileUri)
        {
            _logger.Log(LogLevelEnum.Information, "CS-VBIS01", string.Format("Verifying if file is signed: {0}", binaryFileUri));
            var binaryFilePath = binaryFileUri.IsAbsoluteUri ? binaryFileUri.LocalPath : binaryFileUri.ToString();

            if (!_signedBinaryChecker.IsAuthenticodeSigned(binaryFilePath)) { throw new InvalidOperationException(string.Format("Binary {0} is not authenticode signed and will not be executed", binaryFilePath)); }
        }

        /// <summary>
        /// Returns true only when the machine personal store holds exactly one certificate with the
        /// file's issuer and serial number, and that certificate both passes IsIntelInfoInCert and
        /// has a private key. Any other outcome returns false, which lets enrollment go ahead.
        /// </summary>
        private bool IsRequestAlreadyCompleted(string certFilePath)
        {
            _logger.Log(LogLevelEnum.Information, "CS-IRAC01", "Checking for existing Certificate Request ");
            var requestCert = new X509Certificate2(certFilePath);

            // The identifier is used here only for log messages; the store lookup computes its
            // own.
            var certIdentifier = GetCertificateIdentifier(requestCert);
            X509Certificate2 installedCert;
            if (!TryGetCertFromMachineStore(requestCert, out installedCert) || installedCert == null)
            {
                _logger.Log(LogLevelEnum.Information, "CS-ICI02", "Certificate: " + certIdentifier + "\nis not in machine store.");
                return false;
            }

            if (!(IsIntelInfoInCert(installedCert) && IsCertWithPrivateKey(installedCert)))
            {
                _logger.Log(LogLevelEnum.Information, "CS-ICI02", "Did not find existing certificate: " + certIdentifier + "\n with: " + IntelOu + ", " + IntelOid + ", and private key.");
                return false;
            }

            _logger.Log(LogLevelEnum.Information, "CS-IRAC01", "Certificate: " + certIdentifier+ "\n is already installed.");
            return true;
        }

        /// <summary>
        /// The identifier is the issuer name followed directly by the serial number. It is empty
        /// when either part is blank, and callers treat an empty result as a certificate they
        /// cannot look up.
        /// </summary>
        private string GetCertificateIdentifier(X509Certificate2 cert)
        {
            _logger.Log(LogLevelEnum.Information, "CS-GCI01", "Identifiying Certificate.");

            if (string.IsNullOrWhiteSpace(cert.Issuer) || string.IsNullOrWhiteSpace(cert.SerialNumber))
            {
                _logger.Log(LogLevelEnum.Information, "CS-GCI02", "Could not uniquely identify certificate with Issuer: " + cert.Issuer + " and Serial Number: " + cert.SerialNumber + ".");
                return string.Empty;
            }
            var certificateIdentifier = cert.Issuer + cert.SerialNumber;
            _logger.Log(LogLevelEnum.Information, "CS-GCI03", "Certificate Identified as: " + certificateIdentifier);
            return certificateIdentifier;
        }

        /// <summary>
        /// The single certificate is wrapped in a collection so the same subject-name Find used for
        /// whole stores can test it. The subject check runs first, and the OID check runs only when
        /// no valid subject match is found.
        /// </summary>
        private bool IsIntelInfoInCert(X509Certificate2 cert)
        {
            _logger.Log(LogLevelEnum.Information, "CS-IIIIC01", "Checking for Intel info in Certificate.");
            var certCollection = new X509Certificate2Collection(cert);

            var foundIntelOu = GetValidCertsBySubjectName(certCollection, IntelOu).Count > 0;
            _logger.Log(LogLevelEnum.Information, "CS-IIIIC02", string.Format("Certificate contains \"{0}\" OU: {1}", IntelOu, foundIntelOu));
            return foundIntelOu || IsOidInCertEnhancedKeyUsage(IntelOid, cert);
        }

        private X509Certificate2Collection GetValidCertsBySubjectName(X509Certificate2Collection certs, string subjectName)
        {
            return certs.Find(X509FindType.FindBySubjectName, subjectName, true);
        }

        /// <summary>
        /// Returns false before scanning extensions when the certificate has no usable issuer and
        /// serial number. Otherwise it returns true on the first enhanced key usage entry whose
        /// value equals oidValue.
        /// </summary>
        private bool IsOidInCertEnhancedKeyUsage(string oidValue, X509Certificate2 cert)
        {
            _logger.Log(LogLevelEnum.Information, "CS-IOICEKU01", "Checking for " + oidValue + " in Certificate.");
            var certIdentifier = GetCertificateIdentifier(cert);
            if (string.IsNullOrEmpty(certIdentifier))
            {
                _logger.Log(LogLevelEnum.Information, "CS-IOICEKU02", "Can't Identify Certificate");
                return false;
            }
            foreach (X509Extension extensionObject in cert.Extensions)
            {
                // The extension is recognised by its Enhanced Key Usage OID value, which does not
                // depend on the display language.
                if (extensionObject.Oid.Value == "2.5.29.37")
                {
                    foreach (var usageOID in (extensionObject as X509EnhancedKeyUsageExtension).EnhancedKeyUsages)
                    {
                        if (usageOID.Value == oidValue)
                        {
                            _logger.Log(LogLevelEnum.Information, "CS-IOICEKU02", "Found " + usageOID.Value + " in certificate: " + certIdentifier + ".");
                            return true;
                        }
                    }
                }
            }
            _logger.Log(LogLevelEnum.Information, "CS-IOICEKU03", "Didn't find OID: " + oidValue + " in certificate: " + certIdentifier);
            return false;
        }

        /// <summary>
        /// Returns false with a null result when the certificate cannot be identified. Otherwise it
        /// searches a newly opened machine personal store and reports whether exactly one match
        /// came back.
        /// </summary>
        private bool TryGetCertFromMachineStore(X509Certificate2 cert, out X509Certificate2 foundCert)
        {
            var certIdentifier = GetCertificateIdentifier(cert);
            if (string.IsNullOrWhiteSpace(certIdentifier))
            {
                foundCert = null;
                return false;
            }

            _logger.Log(LogLevelEnum.Information, "CS-ICAIMS01", "Checking Machine Store for Certificate: " + certIdentifier);
            foundCert = GetCertificateFromStore(cert, GetMachinePersonalStore());

            var certIsInStore = foundCert != null;

            _logger.Log(LogLevelEnum.Information, "CS-ICAIMS02", string.Format("Certificate: {0}\n Is in Machine Personal Store: {1}.", certIdentifier, certIsInStore));

            return certIsInStore;
        }

        /// <summary>
        /// The search narrows by issuer distinguished name and then by serial number, keeping only
        /// certificates that pass validation. Exactly one match is required: zero matches, or two
        /// copies of the same certificate, both return null.
        /// </summary>
        private X509Certificate2 GetCertificateFromStore(X509Certificate2 certToFind, X509Store store)
        {
            _logger.Log(LogLevelEnum.Information, "CS-GCFS01", "Getting Certificate from Machine Store.");

            if (certToFind?.SerialNumber == null) { return null; }

            var certIdentifier = GetCertificateIdentifier(certToFind);
            if (string.IsNullOrWhiteSpace(certIdentifier))
            {
                return null;
            }

            _logger.Log(LogLevelEnum.Information, "CS-GCFS02", "Checking Machine Store for Certificate: " + certIdentifier);
            //Certutil query doesn't meet ELC signing chain requirements, this "should" provide equivalent results and doesn't rely on external dependencies.
            X509Certificate2Collection findbyIssuer = store.Certificates.Find(X509FindType.FindByIssuerDistinguishedName, certToFind.Issuer, true);
            X509Certificate2Collection certificates = findbyIssuer.Find(X509FindType.FindBySerialNumber, certToFind.SerialNumber, true);

            var matchCount = certificates.Count;
            _logger.Log(LogLevelEnum.Information, "CS-GCFS03", string.Format("Found {0} matching provided certificate: {1}", matchCount, certIdentifier));
            return matchCount != 1 ? null : certificates[0];
        }

        /// <summary>
        /// Opens the local machine personal store read-only. An ArgumentException is logged and
        /// turned into a null result, while any other exception reaches the caller.
        /// </summary>
        private X509Store GetMachinePersonalStore()
        {
            _logger.Log(LogLevelEnum.Information, "CS-GICFMPS01", "Getting Machine Personal Store.");
            // check local machine store for cert
            try
            {
                var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                return store;
            }
            catch(ArgumentException argEx)
            {
                _logger.Log(LogLevelEnum.Error, argEx, "CS-GICFMPS02");
            }

            return null;
        }

        /// <summary>
        /// A null certificate and a certificate without a private key are both reported as false.
        /// </summary>
        private bool IsCertWithPrivateKey(X509Certificate2 intelCert)
        {
            _logger.Log(LogLevelEnum.Error, "CS-ICI01", "Checking certificate for private key.");
            if (intelCert == null || !intelCert.HasPrivateKey)
            {
                _logger.Log(LogLevelEnum.Error, "CS-ICI01", "The Certificate is missing required Private Key. Please regenerate your CSR with your Certificate Authority.");
                return false;
            }

            _logger.Log(LogLevelEnum.Error, "CS-ICI01", "Found an existing Intel Certificate with a private key.");
            return true;
        }

        /// <summary>
        /// Reads the whole file as text. The catch clauses for PathTooLongException and
        /// DirectoryNotFoundException come before IOException because both derive from it, and the
        /// compiler rejects a derived type caught after its base. Each listed error is logged under
        /// its own code, and any unlisted exception propagates.
        /// </summary>
        private RcsReturnCodes ReadCertFileText(string fileName, out string fileText)
        {
            try
            {
                fileText = File.ReadAllText(fileName);
                return RcsReturnCodes.Success;
            }
            catch (ArgumentException ae)
            {
                _logger.Log(LogLevelEnum.Error, ae, "CS-RCFT00");
            }
            catch (PathTooLongException pe)
            {
                _logger.Log(LogLevelEnum.Error, pe, "CS-RCFT01");
            }
            catch (DirectoryNotFoundException de)
            {
                _logger.Log(LogLevelEnum.Error, de, "CS-RCFT02");
            }
            catch (IOException ie)
            {
                _logger.Log(LogLevelEnum.Error, ie, "CS-RCFT03");
            }
            catch (UnauthorizedAccessException ue)
            {
                _logger.Log(LogLevelEnum.Error, ue, "CS-RCFT04");
            }
            catch (NotSupportedException ne)
            {
                _logger.Log(LogLevelEnum.Error, ne, "CS-RCFT05");
            }
            catch (System.Security.SecurityException se)
            {
                _logger.Log(LogLevelEnum.Error, se, "CS-RCFT06");
            }

            fileText = string.Empty;
            return RcsReturnCodes.ErrorCondition;
        }

        /// <summary>
        /// Returns the installed certificate matching the file only when that same certificate is
        /// among the store's IntelOu or IntelOid certificates. A missing store, no single
        /// issuer-and-serial match, or no such certificate in the store gives null.
        /// </summary>
        private X509Certificate2 GetIntelCertFromMachineStore(string certFilePath)
        {
            _logger.Log(LogLevelEnum.Information, "CS-GICFMS01", "Getting Intel Requests from Machine Store.");
            // check local machine store for cert
            var store = GetMachinePersonalStore();
            if (store == null)
            {
                return null;
            }

            //Get provisioning certificate from machine store
            var certificateToExport = new X509Certificate2(certFilePath);
            X509Certificate2 foundCert = GetCertificateFromStore(certificateToExport, store);
            if (foundCert == null)
            {
                _logger.Log(LogLevelEnum.Information, "CS-GICFMS03", "Supplied certificate wasn't installed.");
                return null;
            }

            var certIdentifier = GetCertificateIdentifier(foundCert);
            if (string.IsNullOrWhiteSpace(certIdentifier))
            {
                return null;
            }

            //Validate provisioning certificate has Intel OU and get matching cert from store
            var intelOUCertCollection = GetIntelOuCerts(store);

            var matchingOidCerts = GetIntelOidCerts(store);
            var intelOidCertCollection = new X509Certificate2Collection();
            intelOidCertCollection.AddRange(matchingOidCerts);

            // A certificate that has both the OU and the OID appears twice in this collection,
            // which does not change the Contains result.
            var combinedIntelCerts = new X509Certificate2Collection();
            combinedIntelCerts.AddRange(intelOidCertCollection); //add Intel OID certs first, prefer certs matching OID due to requirements 
            combinedIntelCerts.AddRange(intelOUCertCollection);

            if (combinedIntelCerts.Count < 1)
            {
                _logger.Log(LogLevelEnum.Information, "CS-GICFMS02", "No Intel Certs found.");
                return null;
            }

            // Contains relies on the certificates' equality, so the found certificate matches its
            // own entry from the same store.
            if (combinedIntelCerts.Contains(foundCert))
                {
                    _logger.Log(LogLevelEnum.Information, "CS-GICFMS04", "Found Intel certificate matching: " + certIdentifier);
                    return foundCert;
                }

            _logger.Log(LogLevelEnum.Information, "CS-GICFMS05", "Found no Intel certificates matching: " + certIdentifier);
            return null;
        }

        /// <summary>
        /// Uses validOnly set to true, so certificates that fail validation are left out even when
        /// their subject contains IntelOu.
        /// </summary>
        private X509Certificate2Collection GetIntelOuCerts(X509Store store)
        {
            _logger.Log(LogLevelEnum.Information, "CS-GFIOUC01", "Looking for valid certs with Intel OU");
            var subjNameCollection = GetValidCertsBySubjectName(store.Certificates, IntelOu);
            _logger.Log(LogLevelEnum.Information, "CS-GFIOUC02", string.Format("Found {0} certs with OU: {1}", subjNameCollection.Count, IntelOu));
            return subjNameCollection;
        }

        /// <summary>
        /// Unlike the OU search, this applies no validity filter: any identifiable certificate in
        /// the store whose enhanced key usage lists IntelOid is included.
        /// </summary>
        private X509Certificate2Collection GetIntelOidCerts(X509Store store)
        {
            _logger.Log(LogLevelEnum.Information, "CS-GIOC01", "Looking for valid certs with Intel Oid");
            var validCertsWithOid = new X509Certificate2Collection();
            foreach (var cert in store.Certificates)
            {
                var certIdentifier = GetCertificateIdentifier(cert);
                if (string.IsNullOrWhiteSpace(certIdentifier)) { continue; }
                if (IsOidInCertEnhancedKeyUsage(IntelOid, cert))
                {
                    _logger.Log(LogLevelEnum.Information, "CS-GFIOIDC02", "Adding certificate: " + certIdentifier+ "\n with OID: " +IntelOid + " ");
                    validCertsWithOid.Add(cert);
                }
            }
            return validCertsWithOid;
        }
    }
}
