using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Secure download implementation.
    /// </summary>
    [ComVisible(false)]
    public class Secure : ISecurity
    {
        /// <summary>
        /// Verify the file is appropriately signed.
        /// </summary>
        /// <param name="path">path of the file to verify</param>
        /// <returns>true if verification passed.</returns>
        public virtual bool Verify(string path)
        {
            // A null or empty path fails verification before any certificate check runs.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // The result depends entirely on CheckSecureCertificate.
            return CheckSecureCertificate.Verify(path);
        }
    }
}
