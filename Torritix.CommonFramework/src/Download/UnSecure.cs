using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Unsecure download implementation.  Verify method will always return true
    /// </summary>
    [ComVisible(false)]
    public class UnSecure : ISecurity
    {
        /// <summary>
        /// Verify is always true for unsecure
        /// </summary>
        /// <param name="strFile">path of the file to verify</param>
        /// <returns>Always true</returns>
        public virtual bool Verify(string strFile)
        {
            // Every file passes, so any check on the path is skipped.
            return true;
        }
    }
}
