using System;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Class verifies if the .CAB download is signed by Torritix using digital signature.
    /// </summary>
    internal sealed  class CheckSecureCertificate
    {
        /// <summary>
        /// Verifies if the .cab file which was downloaded is digitally signed by Torritix.
        /// </summary>
        /// <param name="fileName">Name of the .cab file to verify</param>
        /// <returns>true if file is digitally signed by Torritix, else false</returns>
        public static bool Verify(string fileName)
        {
            Log.Write(LogLevelEnum.DEBUG, "CSC-V01", "Verifying");
            bool result = false;
            try
            {
                // Any exception counts as not verified, so this method never throws and returns
                // false on every failure.
                result = VerificationProvider.IsTorritixSigned(fileName);
                if (result)
                {
                    Log.Write(LogLevelEnum.DEBUG, "CSC-V02", "Verify result is success");
                }

               else
                {
                    Log.Write(LogLevelEnum.NORMAL, "CSC-V03", string.Format("Verify result is failure",Environment.NewLine));
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "CSC-V04",
                              "Verify failed with exception : {0} ", ex.Message);
            }

            return result;

        }
    }
}
