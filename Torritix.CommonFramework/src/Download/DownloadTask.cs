/*
 * Download checks the source address, walks the policy's protocols and calls Fetch in a retry loop
 * for each protocol that accepts the address's scheme. Fetch does one whole transfer and then the
 * file checks, and Fail records each failure. The token passed in is changed in place and
 * returned, carrying Result, FailureCode, Message and the byte count. Only WebException and
 * IOException are caught; any other exception leaves Download.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Torritix.CommonFramework.Logging;
using Utilities.Download;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Downloads the file a token names into the token's destination directory. The protocols of
    /// the token's policy are tried in order (HTTPS serves http and https addresses, FTP and
    /// FTPPASSTHROUGH ftp addresses, SMB file and UNC paths); a transfer that breaks off is tried
    /// again up to the policy's retry count, waiting a little longer each time. The proxy and the
    /// timeouts are the process-wide ones of <see cref="Proxy"/> and <see cref="Defaults"/>. The
    /// downloaded file must match the token's size and MD5 when they are given and pass the token's
    /// security check. On success the token's DestinationPath names the downloaded file.
    /// </summary>
    [ComVisible(false)]
    public class DownloadTask
    {
        public Token Download(Token token)
        {
            token.Reset();
            token.ResetBytesDownloaded();
            token.Result = Result.Started;
            // A token without its own policy uses the shared ProtocolPolicy.Setting.
            ProtocolPolicy policy = token.ProtocolPolicy ?? ProtocolPolicy.Setting;

            Uri source;
            // A drive or UNC path also parses here, as a file URI, which SMB accepts through
            // IsFile.
            if (!Uri.TryCreate(token.SourcePath, UriKind.Absolute, out source))
            {
                return Fail(token, Result.Failure, FailureCode.UnknownProtocol, "Not an absolute source path: " + token.SourcePath);
            }

            bool served = false;
            // FTP and FTPPASSTHROUGH both accept ftp addresses, so a policy listing both gives the
            // same address a second round of attempts.
            foreach (Protocol protocol in policy.Protocols)
            {
                if (!Serves(protocol, source))
                {
                    continue;
                }

                served = true;
                for (int attempt = 1; ; attempt++)
                {
                    try
                    {
                        // Fetch returns the token on success and on a failed check alike; neither
                        // is retried.
                        return Fetch(token, source);
                    }
                    catch (WebException ex) when (ex.Response is HttpWebResponse || ex.Response is FtpWebResponse)
                    {
                        // The server answered with an error: asking again gives the same answer.
                        int code = ex.Response is HttpWebResponse http ? (int)http.StatusCode : (int)((FtpWebResponse)ex.Response).StatusCode;
                        // The server's status code becomes the failure code: HTTP 404 gives
                        // FailureCode 404.
                        return Fail(token, Result.Failure, code, ex.Message);
                    }
                    catch (Exception ex) when (ex is WebException || ex is IOException)
                    {
                        Log.Write(LogLevelEnum.DEBUG, "DT-D01", string.Format("Download attempt {0} of {1} failed: {2}", attempt, token.SourcePath, ex.Message));
                        // Kept so that the final Error result reports the last attempt's message.
                        token.Message = ex.Message;
                        // A RetryCount of 0 or less still allows one attempt; with RetryCount 3
                        // the loop ends after attempt 3 and the next protocol is tried.
                        if (attempt >= Math.Max(1, policy.RetryCount))
                        {
                            break;
                        }
                        // The wait grows linearly: with Delay 5 it sleeps 5 seconds after attempt
                        // 1 and 10 seconds after attempt 2.
                        Thread.Sleep(TimeSpan.FromSeconds(policy.Delay * attempt));
                    }
                }
            }

            // Reached only when no attempt returned: Error if a protocol ran out of attempts,
            // UnknownProtocol if none accepted the scheme.
            return served
                ? Fail(token, Result.Error, FailureCode.UnknownError, token.Message)
                : Fail(token, Result.Failure, FailureCode.UnknownProtocol, "No protocol of the policy serves " + token.SourcePath);
        }

        private static bool Serves(Protocol protocol, Uri source)
        {
            switch (protocol)
            {
                case Protocol.HTTPS:
                    return source.Scheme == Uri.UriSchemeHttps || source.Scheme == Uri.UriSchemeHttp;
                case Protocol.FTP:
                case Protocol.FTPPASSTHROUGH:
                    return source.Scheme == Uri.UriSchemeFtp;
                case Protocol.SMB:
                    return source.IsFile;
                default:
                    return false;
            }
        }

        private static Token Fetch(Token token, Uri source)
        {
            // An address ending in a slash has no file name, so a unique id names the file
            // instead.
            string name = Path.GetFileName(source.LocalPath);
            string file = Path.Combine(token.DestinationPath, string.IsNullOrEmpty(name) ? Token.GetUniqueId() : name);
            // Counting restarts on each attempt, so the bytes of a broken transfer do not count
            // toward the size check.
            token.ResetBytesDownloaded();

            WebRequest request = WebRequest.Create(source);
            // Local and UNC file requests get neither the proxy nor the timeouts.
            if (!source.IsFile)
            {
                request.Proxy = Proxy.WebProxy;
                request.Timeout = new DownloadTimeoutCalculator().CalculateGetResponseTimeout(token.BytesSize, Defaults.DownloadRequestTimeout);
                if (request is HttpWebRequest http)
                {
                    // ReadWriteTimeout takes milliseconds, hence the factor of 1000.
                    http.ReadWriteTimeout = Defaults.DownloadReadTimeout * 1000;
                }
            }

            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (Stream output = File.Create(file))
            {
                // CHUNK_SIZE counts kilobytes: a value of 64 gives a 65,536-byte buffer.
                var buffer = new byte[Defaults.CHUNK_SIZE * 1024];
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    token.AddBytesDownloaded(read);
                    // Checked after each chunk, so the file can pass the limit by up to one buffer
                    // before it is deleted.
                    if (token.BytesDownloaded > Defaults.MAX_DOWNLOAD_SIZE)
                    {
                        // The file is closed first so that it is no longer held open when it is
                        // deleted.
                        output.Close();
                        File.Delete(file);
                        return Fail(token, Result.Failure, FailureCode.MaxDownloadSizeExceeded, "The download exceeds the largest size allowed: " + token.SourcePath);
                    }
                }
            }

            int failure = FailureCode.NoError;
            // A BytesSize of 0 skips this check; the checks run in order, and the first one that
            // fails names the failure.
            if (token.BytesSize > 0 && token.BytesDownloaded != token.BytesSize)
            {
                failure = FailureCode.DownloadFileSizeMismatch;
            }
            else if (!string.IsNullOrEmpty(token.MD5Hash) && !Md5Hash.Verify(token.MD5Hash, file))
            {
                failure = FailureCode.DownloadFileMD5Mismatch;
            }
            else if (token.Security != null && !token.Security.Verify(file))
            {
                failure = FailureCode.DownloadFileSignatureInvalid;
            }

            if (failure != FailureCode.NoError)
            {
                File.Delete(file);
                return Fail(token, Result.Failure, failure, "The downloaded file failed its check (" + failure + "): " + token.SourcePath);
            }

            // DestinationPath changes from the directory to the full file path.
            token.DestinationPath = file;
            token.Result = Result.Success;
            token.FailureCode = FailureCode.NoError;
            token.Message = string.Empty;
            return token;
        }

        private static Token Fail(Token token, Result result, int failureCode, string message)
        {
            Log.Write(LogLevelEnum.NORMAL, "DT-F01", "Download failed: " + message);
            token.Result = result;
            token.FailureCode = failureCode;
            token.Message = message;
            return token;
        }
    }
}
