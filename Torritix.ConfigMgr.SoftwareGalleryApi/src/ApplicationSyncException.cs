/*
 * Declares exception types that each carry only a message string, passed to the Exception base
 * constructor; they add no fields or other constructors. The API class catches
 * DownloadCatalogFailedException around application download, ExtractCatalogFailedException around
 * catalog loading and TempDirectoryCleanupFailedException around temp cleanup. It turns each of
 * these into a logged FAILED result, so an exception of any other type thrown from those calls
 * escapes to the caller.
 */
using System;
using System.Runtime.Serialization;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    [Serializable]
    public class CatalogNotLoadedException : Exception, ISerializable
    {
        public CatalogNotLoadedException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class NetworkOfflineException : Exception, ISerializable
    {
        public NetworkOfflineException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class DownloadCatalogFailedException : Exception, ISerializable
    {
        public DownloadCatalogFailedException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class ExtractCatalogFailedException : Exception, ISerializable
    {
        public ExtractCatalogFailedException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class TempDirectoryCleanupFailedException : Exception, ISerializable
    {
        public TempDirectoryCleanupFailedException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class ApplicationImportException : Exception, ISerializable
    {
        public ApplicationImportException(string error) : base(error)
        {
        }
    }

    [Serializable]
    public class ApplicationSyncException : Exception, ISerializable
    {
        public ApplicationSyncException(string error) : base(error)
        {
        }
    }
}
