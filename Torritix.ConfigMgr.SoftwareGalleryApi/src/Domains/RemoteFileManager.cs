/*
 * Downloads a remote file into a fresh temporary directory through the CommonFramework download
 * task. It also checks for files and network availability, moves a file into a destination
 * directory, and creates directories. The download path is:
 * DownloadHttpOrHttpsFileToLocalTempDirectory checks the URI scheme, builds an HTTPS protocol
 * policy and calls Download. Download applies proxy and timeout settings to the static Proxy and
 * Defaults before each download, so those values are shared with other downloads. Directory
 * creation failures of the four caught kinds are logged and reported as false instead of thrown.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using CommonFramework.Download;
    using CommonFramework.Files;
    using CommonFramework.Logging;

    internal class RemoteFileManager
    {
        /// <summary>
        /// The prefixes are compared case-insensitively against the start of the absolute URI text.
        /// </summary>
        private const string HttpsPrefix = "HTTPS";
        private const string HttpPrefix = "HTTP";

        internal string DownloadHttpOrHttpsFileToLocalTempDirectory(
            Uri remoteFileUri,
            WebProxy proxy = null,
            ICredentials proxyCredentials = null)
        {
            try
            {
                // Relative URIs and other schemes return null without an exception.
                if (!this.IsHttpOrHttpsUri(remoteFileUri))
                {
                    var msg1 = "Returning null due to not IsHttpOrHttpsUri .";
                    Log.Write(LogLevelEnum.Warning, "RFM-DHOHFTTD01", msg1);
                    return null;
                }

                //// Set up the download service to use a secure protocol policy.
                var security = new Secure();
                // Only HTTPS is listed in the policy, and the retry count comes from Defaults.
                var protocols = new ProtocolPolicy(new[] { Protocol.HTTPS }, Defaults.DownloadRetryCount);

                return this.Download(
                    remoteFileUri.AbsoluteUri,
                    security,
                    protocols,
                    proxy,
                    proxyCredentials);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Warning, e, "RFM-DHOHFTTD02");
                Log.Write(LogLevelEnum.Warning, "RFM-DHOHFTTD02", string.Format("Unable to download catalog for {0}", remoteFileUri));
                // Any failure, including the exception Download rethrows, is rewrapped with only
                // its message; the original exception is not attached.
                throw new DownloadCatalogFailedException(e.Message);
            }
        }

        internal bool DoesFileExist(string filePath) => File.Exists(filePath);

        /// <summary>
        /// This reports whether any network interface is available, not whether a given host can be
        /// reached.
        /// </summary>
        internal bool IsNetworkConnectionOnline() => NetworkInterface.GetIsNetworkAvailable();

        internal bool IsRemoteHttpOrFtpUri(Uri fileLocation)
        {
            try
            {
                // Uri.IsFile throws InvalidOperationException on a relative URI, which is why that
                // exception is caught below.
                var remote = !fileLocation.IsFile;
                var isHttpOrFtp = this.IsHttpOrHttpsUri(fileLocation);

                return remote && isHttpOrFtp;
            }
            catch (InvalidOperationException e)
            {
                Log.Write(LogLevelEnum.Warning, e, "RFM-IRHOFU01");
                Log.Write(LogLevelEnum.Warning, "RFM-IRHOFU01", "Catalog Uri instance only supports absolute Uris");
                throw;
            }
        }

        private string Download(
            string path,
            ISecurity security,
            ProtocolPolicy protocols,
            WebProxy proxy = null,
            ICredentials proxyCredentials = null)
        {
            //// Setting up the download proxy and timeout
            Proxy.Setup(proxy, proxyCredentials);

            // The timeouts are read from UserSettings on every call, overwriting the static
            // Defaults values.
            Defaults.DownloadRequestTimeout = UserSettings.Default.DownloadRequestTimeout;
            Defaults.DownloadReadTimeout = UserSettings.Default.DownloadReadTimeout;

            //// Create a temporary directory for files.
            var temporaryDirectory = new TemporaryDirectory();

            // A new directory is made for each download and is not removed here, even when the
            // download fails; CopyFileAndDeleteOriginal later deletes the folder a file sits in.
            temporaryDirectory.CreateDirectory();

            //// Define the location to download the catalog.
            //// Specifies a protocol policy for the download.
            var token = new Token
            {
                SourcePath = path,
                DestinationPath = temporaryDirectory.Path,
                Security = security,
                ProtocolPolicy = protocols,
            };

            Log.Write(LogLevelEnum.Debug, "RFM-GRF01", "LoadCatalog started");
            Log.Write(LogLevelEnum.Debug, "RFM-GRF01", "Source Path: " + token.SourcePath);
            Log.Write(LogLevelEnum.Debug, "RFM-GRF01", "Destination Path: " + token.DestinationPath);

            var manager = new DownloadTask();

            try
            {
                // The token is replaced by the returned one, whose Result, Message and
                // DestinationPath describe the finished download.
                token = manager.Download(token);

                // Success
                if (token.Result == Result.Success)
                {
                    var downloadTo = token.DestinationPath;

                    Log.Write(LogLevelEnum.Debug, "RFM-GRF02", "LoadCatalog complete");
                    Log.Write(LogLevelEnum.Debug, "RFM-GRF02", "Source Path: " + token.SourcePath);
                    Log.Write(LogLevelEnum.Debug, "RFM-GRF02", "Destination Path: " + token.DestinationPath);

                    // The value returned is the token's DestinationPath after the download, not
                    // the source path.
                    return downloadTo;
                }

                Log.Write(LogLevelEnum.Warning, "RFM-GRF03", "LoadCatalog failed");
                Log.Write(LogLevelEnum.Warning, "RFM-GRF03", "Path: " + token.SourcePath);
                Log.Write(LogLevelEnum.Warning, "RFM-GRF03", "Error: " + token.Message);
                // A non-success result becomes an exception, which the catch below logs a second
                // time and rethrows.
                throw new Exception("LoadCatalog failed");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "RFM-GRF04", "LoadCatalog failed : {0}", ex.Message);
                throw;
            }
        }

        private bool IsHttpOrHttpsUri(Uri remoteFileUri)
        {
            // AbsoluteUri throws on a relative URI, so relative URIs are rejected before it is
            // read.
            if (!remoteFileUri.IsAbsoluteUri)
            {
                return false;
            }

            var remoteFilePath = remoteFileUri.AbsoluteUri;

            return remoteFilePath.StartsWith(HttpPrefix, StringComparison.CurrentCultureIgnoreCase)
                   || remoteFilePath.StartsWith(HttpsPrefix, StringComparison.CurrentCultureIgnoreCase);
        }

        internal string CopyFileAndDeleteOriginal(string sourceFilePath, string destinationDirectory)
        {
            // If the destination cannot be made, null is returned before anything is copied or
            // deleted.
            if (!DirectoryExistIfNotCreateDirectory(destinationDirectory))
            {
                return null;
            }

            // copy the application file to destination directory
            DirectoryUtilities.CopyFile(destinationDirectory, sourceFilePath);
            // Path.GetFileName returns null only for a null path.
            var appName = Path.GetFileName(sourceFilePath);
            if (appName == null)
            {
                Log.Write(LogLevelEnum.Warning, "RFM-CPADO01", "SourceFilePath is null");
                return null;
            }

            Log.Write(LogLevelEnum.Debug, "RFM-CPADO02", "Copied File " + appName + " to destination directory: " + destinationDirectory);
            // The source folder is found by removing the file name text from the path; for
            // example, C:\Temp\abc\app.msi gives C:\Temp\abc\, which is deleted recursively along
            // with anything else in it.
            DirectoryUtilities.RecursiveDeleteDirectory(sourceFilePath.Replace(appName, string.Empty));

            // This path is built from the inputs and is not checked on disk.
            return Path.Combine(destinationDirectory, appName);
        }

        internal bool CreateDirectoryIfDoesNotExist(string pathDirectory)
        {
            return DirectoryExistIfNotCreateDirectory(pathDirectory);
        }

        private static bool DirectoryExistIfNotCreateDirectory(string pathDirectory)
        {
            // An existing directory returns true with only a debug log. Exceptions other than the
            // four caught below, such as IOException when a file already has that name, propagate.
            if (!Directory.Exists(pathDirectory))
            {
                try
                {
                    Directory.CreateDirectory(pathDirectory);
                    Log.Write(LogLevelEnum.Debug, "RFM-DEINCD01", "Destination directory created. Created directory: " + pathDirectory);
                }
                catch (UnauthorizedAccessException ex)
                {
                    Log.Write(LogLevelEnum.Warning, "RFM-DEINCD02", "Caller does not have required permissions to access:" + pathDirectory);
                    Log.Write(LogLevelEnum.Warning, ex, "RFM-DEINCD02");
                    return false;
                }
                catch (DirectoryNotFoundException ex)
                {
                    Log.Write(LogLevelEnum.Warning, "RFM-DEINCD03", "Path is invalid (ex: it is on an unmapped drive): " + pathDirectory);
                    Log.Write(LogLevelEnum.Warning, ex, "RFM-DEINCD03");
                    return false;
                }
                catch (ArgumentException ex)
                {
                    Log.Write(LogLevelEnum.Warning, "RFM-DEINCD04", "Destination contains invalid characters " + string.Format("({0}): ", Path.GetInvalidPathChars()) + "Destination: " + pathDirectory);
                    Log.Write(LogLevelEnum.Warning, ex, "RFM-DEINCD04");
                    return false;
                }
                catch (PathTooLongException ex)
                {
                    Log.Write(LogLevelEnum.Warning, "RFM-DEINCD05", "Path exceeds maximum directory length: " + pathDirectory);
                    Log.Write(LogLevelEnum.Warning, ex, "RFM-DEINCD05");
                    return false;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "RFM-DEINCD06", "Destination directory already exist. Directory: " + pathDirectory);
            }

            return true;
        }
    }
}
