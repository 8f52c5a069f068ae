namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Interface to providers that verify downloaded files have not been modified.
    /// </summary>
    public interface ISecurity
    {
        /// <summary>
        /// Verifies the file in the argument.
        /// </summary>
        /// 
        /// <param name="strFile">
        /// A string containing a full path and filename to be checked for altered contents.
        /// </param>
        /// 
        /// <returns>
        ///     Returns true when the file is verified as unaltered.
        ///     Returns false when the file has been altered or the test could not be performed.
        /// </returns>
        bool Verify(string strFile);
    }
}
