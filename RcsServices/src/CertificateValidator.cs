/*
 * Checks the outcome of certificate operations by reading a utility's log file and looking for a
 * fixed success phrase, and reads the thumbprint of the single certificate in a password-protected
 * PFX file. Each of the three Validate methods reads the whole log and finds the last occurrence
 * of the run header, so only the most recent run counts. It then searches forward from that header
 * for its own success phrase. No state is kept between calls; every call rereads the file.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using ServiceContracts.Rcs;
using ServiceContracts.Security;

namespace RcsServices
{
    public class CertificateValidator : ICertificateValidator
    {
        /// <summary>
        /// Returns Success only when the add phrase appears after the last run header. A log with
        /// no header, or with the phrase only in an earlier run, gives Invalid. Errors reading the
        /// file propagate from ParseLogText.
        /// </summary>
        public RcsReturnCodes ValidateUsingLogFileCertificateAdded(string logFilePath)
        {
            string logText = ParseLogText(logFilePath);
            int startIndexOfMostRecentLogResult = GetStartIndexOfMostRecentLogResult(logText);

            return CanFindAddCertificateSuccess(logText, startIndexOfMostRecentLogResult);
        }

        public string GetCertificateThumbprint(string certificateFilePath, SecureString certificatePassword)
        {
            X509Certificate2Collection certificates  = new X509Certificate2Collection();
            // The private key is not persisted and is released once the thumbprint is read; the password is turned into
            // a plain string here, so a null SecureString fails before the import.
            certificates.Import(certificateFilePath, certificatePassword.ToUnsecureString(), X509KeyStorageFlags.DefaultKeySet);

            // A file holding several certificates is rejected rather than picking one; every
            // loaded certificate is released before throwing.
            if (certificates.Count > 1)
            {
                ReleaseCertificates(certificates);
                throw new InvalidOperationException("Expected one certificate in pfx file but found more than one; cannot determine which cert to use for thumbprint");
            }

            X509Certificate2Enumerator certEnumerator = certificates.GetEnumerator();

            // With zero certificates MoveNext is false and the method returns null; nothing was
            // loaded, so nothing needs releasing.
            if (certEnumerator.MoveNext())
            {
                // The thumbprint is captured before the release, while the certificate is still
                // loaded.
                string thumbprint = certEnumerator.Current.Thumbprint;
                ReleaseCertificates(certificates);
                return thumbprint;
            }
            return null;
        }
        /// <summary>
        /// Same steps as the add check, but looks for the phrase the utility writes when a
        /// certificate passes the remote PKI validation.
        /// </summary>
        public RcsReturnCodes ValidateUsingLogFileCertificateForRcsPKI(string logFilePath)
        {
            string logText = ParseLogText(logFilePath);
            int startIndexOfMostRecentLogResult = GetStartIndexOfMostRecentLogResult(logText);

            return CanFindValidateCertificateSuccess(logText, startIndexOfMostRecentLogResult);
        }

        public RcsReturnCodes ValidateUsingLogFileCertificateRemoved(string logFilePath)
        {
            string logText = ParseLogText(logFilePath);
            int startIndexOfMostRecentLogResult = GetStartIndexOfMostRecentLogResult(logText);

            return CanFindRemoveCertificateSuccess(logText, startIndexOfMostRecentLogResult);
        }

        private RcsReturnCodes CanFindRemoveCertificateSuccess(string logText, int startIndex)
        {
            // A start index of -1 means no run header exists in the log, so no run can be judged
            // successful.
            if (startIndex == -1)
            {
                return RcsReturnCodes.Invalid;
            }

            string removeCertSuccessIndicator = "Removing the certificate from the user certificate store succeeded";

            // IndexOf with a start index searches only from the most recent header to the end of
            // the text. Example: with the header at 5000 and the phrase only at 1200, the search
            // returns -1 and the result is Invalid.
            if (logText.IndexOf(removeCertSuccessIndicator, startIndex) == -1)
            {
                return RcsReturnCodes.Invalid;
            }
            return RcsReturnCodes.Success;
        }

        private int GetStartIndexOfMostRecentLogResult(string logText)
        {
            // LastIndexOf picks the header of the latest run when several runs are appended to the
            // same log. It returns -1 when no header is present, which every caller maps to
            // Invalid.
            string startOfLogIndicator = "Intel(R) SCS Utils log, running user";

            return logText.LastIndexOf(startOfLogIndicator);
        }

        private RcsReturnCodes CanFindValidateCertificateSuccess(string logText, int startIndex)
        {
            if (startIndex == -1)
            {
                return RcsReturnCodes.Invalid;
            }

            string validCertIndicator = "is valid for Intel(r) RCS remote PKI(ZTC) connection";
            if (logText.IndexOf(validCertIndicator, startIndex) == -1)
            {
                return RcsReturnCodes.Invalid;
            }
            return RcsReturnCodes.Success;
        }

        private RcsReturnCodes CanFindAddCertificateSuccess(string logText, int startIndex)
        {
            if (startIndex == -1)
            {
                return RcsReturnCodes.Invalid;
            }

            string addCertificateSuccessIndicator = "Adding the Certificate succeeded";
            if (logText.IndexOf(addCertificateSuccessIndicator, startIndex) == -1)
            {
                return RcsReturnCodes.Invalid;
            }
            return RcsReturnCodes.Success;
        }

        /// <summary>
        /// Reset releases each certificate's resources; the collection still holds the emptied
        /// instances.
        /// </summary>
        private static void ReleaseCertificates(X509Certificate2Collection certificates)
        {
            foreach (X509Certificate2 certificate in certificates)
            {
                certificate.Reset();
            }
        }

        /// <summary>
        /// Reads the entire file into memory; a missing or locked file throws, and the exception
        /// reaches the public caller.
        /// </summary>
        private string ParseLogText(string logFilePath)
        {
            return File.ReadAllText(logFilePath);
        }
    }
}
