using System.Runtime.InteropServices;
using System.Threading;
using System;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Provides access to Token functionality
    /// </summary>
    /// <typeparam name="T">The type of object to be captured by the token</typeparam>
    [ComVisible(false)]
    public class Token<T> : Token
    {
        /// <summary>
        /// Gets or sets the object being captured
        /// </summary>
        public T Object { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Token{T}"/> class
        /// </summary>
        /// <param name="obj">the object being captured by the token</param>
        /// <param name="srcPath">source path associated with token</param>
        /// <param name="destPath">final destination path associated with token</param>
        /// <param name="size">size associated with token</param>
        /// <param name="md5">md5 associated with token</param>
        public Token(T obj, string srcPath, string destPath, long size = 0, string md5 = "") : base()
        {
            // Protocol policy and security stay at the base defaults, the shared Setting and
            // UnSecure.
            Object = obj;
            SourcePath = srcPath;
            DestinationPath = destPath;
            BytesSize = size;
            MD5Hash = md5;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Token{T}"/> class
        /// </summary>
        /// <param name="obj">the object being captured by the token</param>
        /// <param name="srcPath">source path associated with token</param>
        /// <param name="destPath">final destination path associated with token</param>
        /// <param name="protocols">protocols supported for download</param>
        /// <param name="security">additional security settings associated with the token</param>
        /// <param name="size">size associated with token</param>
        /// <param name="md5">md5 associated with token</param>
        public Token(T obj, string srcPath, string destPath, ProtocolPolicy protocols, ISecurity security, long size = 0, string md5 = "") : base()
        {
            Object = obj;
            SourcePath = srcPath;
            DestinationPath = destPath;
            // A null policy is stored as given, and IsSplitable then returns false.
            ProtocolPolicy = protocols;
            Security = security;
            BytesSize = size;
            MD5Hash = md5;
        }
    }

    /// <summary>
    /// Provides access to Token functionality
    /// </summary>
    [ComVisible(false)]
    public class Token
    {
        private long _bytesDownloaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/> class
        /// </summary>
        public Token()
        {
            // New tokens start Queued with an empty id-free state and a fresh unique TokenId.
            Message = string.Empty;
            Result = Result.Queued;
            DestinationPath = string.Empty;
            SourcePath = string.Empty;
            BytesSize = 0;
            TokenId = GetUniqueId();
            FailureCode = 0;
            MD5Hash = string.Empty;
            // The policy is shared by reference, so changes to Setting through its methods reach
            // every token that holds it; clone it to keep a separate copy.
            ProtocolPolicy = ProtocolPolicy.Setting;
            // By default no signature check is done, because UnSecure always passes.
            Security = new UnSecure();
        }

        /// <summary>
        /// Gets or sets the process message of a token
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the process result of a token
        /// </summary>
        /// <remarks>Failure != Failed. Failure results when initial download failed, Failed results after all attempt to
        /// recover fails and no alternative recovery available.
        /// </remarks>
        public Result Result { get; set; }

        /// <summary>
        /// Gets or sets the failure code of the token
        /// </summary>
        /// <remarks>This could be a number from 1000 to 2000 which determines errors that can happen while downloading component files
        /// or can be a http error response of values 100 or above.</remarks>
        public int FailureCode { get; set; }

        /// <summary>
        /// Gets or sets the download token source path
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// Gets or sets the download token destination path
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Gets or sets the download token unique identifier
        /// </summary>
        public string TokenId { get; set; }

        /// <summary>
        /// Gets or sets the download token reported bytes size
        /// </summary>
        public long BytesSize { get; set; }

        /// <summary>
        /// Gets or sets the download token MD5 hash value
        /// </summary>
        public string MD5Hash { get; set; }

        /// <summary>
        /// Gets or sets a protocol policy for the token
        /// </summary>
        public ProtocolPolicy ProtocolPolicy { get; set; }

        /// <summary>
        /// Gets or sets a security policy for the token
        /// </summary>
        public ISecurity Security { get; set; }

        /// <summary>
        /// Gets the number of bytes downloaded in an interlocked manner
        /// </summary>
        public long BytesDownloaded
        {
            // Interlocked.Read keeps 64-bit reads whole on 32-bit processes while other threads
            // add bytes.
            get { return Interlocked.Read(ref _bytesDownloaded); }
        }

        internal void AddBytesDownloaded(long bytes)
        {
            Interlocked.Add(ref _bytesDownloaded, bytes);
        }

        internal void ResetBytesDownloaded()
        {
            // This reset is a plain write, not interlocked, so it should not run while other
            // threads are still adding bytes.
            _bytesDownloaded = 0;
        }

        /// <summary>
        /// Generates a new unique identifier for a token
        /// </summary>
        /// <returns>the unique identifier</returns>
        public static string GetUniqueId()
        {
            // The id is a GUID without dashes, 32 hex characters long.
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        /// <summary>
        /// Indicates whether the current download token can be splitted for concurrent download
        /// or not.
        /// </summary>
        /// <returns>Token is splitable or not</returns>
        public bool IsSplitable()
        {
            if (ProtocolPolicy != null)
            {
                foreach (Protocol protocol in ProtocolPolicy.Protocols)
                {
                    // The current approach will not work with FTP Passthrough
                    if (protocol == Protocol.FTPPASSTHROUGH) return false;
                }
                // The threshold is 100*1024*1000 = 102,400,000 bytes, and only a larger file can
                // be split.
                return (this.BytesSize > 100 * 1024 * 1000);
            }
            else return false;
        }

        /// <summary>
        /// Reset leaves paths, size, hash and BytesDownloaded unchanged.
        /// </summary>
        public void Reset()
        {
            this.Message = string.Empty;
            this.Result = Result.Queued;
            this.FailureCode = 0;
        }
    }
}
