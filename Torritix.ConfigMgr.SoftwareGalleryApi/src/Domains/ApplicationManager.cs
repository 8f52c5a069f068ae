/*
 * Downloads an application file over HTTP or HTTPS into a local temporary directory, then moves it
 * into a destination directory. Both steps go through one shared RemoteFileManager.
 * DownloadApplication returns a local path or an empty string.
 * CopyApplicationFilesToDestinationPath copies the file and then deletes the folder it came from.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains
{
    using System;

    using CommonFramework.Logging;

    internal class ApplicationManager
    {
        private readonly RemoteFileManager _fileManager = new RemoteFileManager();

        internal bool CreateDirectoryIfDoesNotExist(string pathDirectory) => this._fileManager.CreateDirectoryIfDoesNotExist(pathDirectory);

        internal string CopyApplicationFilesToDestinationPath(string destinationDirectory, string appLocalFilePath)
        {
            // A blank destination returns null before any copy, so the source file and its folder
            // are left in place.
            if (string.IsNullOrWhiteSpace(destinationDirectory))
            {
                Log.Write(LogLevelEnum.Warning, "AM-CAFTDP01", "Unable to combine destination path and file.");
                return null;
            }

            // Returns the destination directory combined with the file name, or null when the
            // directory cannot be created.
            return this._fileManager.CopyFileAndDeleteOriginal(appLocalFilePath, destinationDirectory);
        }

        internal string DownloadApplication(string applicationUri, System.Net.WebProxy proxy = null, System.Net.ICredentials proxyCredentials = null)
        {
            if (string.IsNullOrWhiteSpace(applicationUri))
            {
                return string.Empty;
            }

            // The Uri constructor throws UriFormatException for text that is not a valid absolute
            // URI; that exception is not caught here.
            var applicationUriObject = new Uri(applicationUri);

            if (!applicationUriObject.IsWellFormedOriginalString())
            {
                return string.Empty;
            }

            // A URI that is not HTTP or HTTPS yields null, and File.Exists(null) is false, so the
            // result becomes an empty string; a failed download throws instead.
            var locallyCachedFilePath = this._fileManager.DownloadHttpOrHttpsFileToLocalTempDirectory(applicationUriObject, proxy, proxyCredentials);
            return this._fileManager.DoesFileExist(locallyCachedFilePath) ? locallyCachedFilePath : string.Empty;
        }
    }
}
