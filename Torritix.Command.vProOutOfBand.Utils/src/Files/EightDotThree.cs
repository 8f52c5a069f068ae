using System.Runtime.InteropServices;
using System.Text;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Utils.Files
{
    /// <summary>
    /// 8.3 Class
    /// </summary>
    public class EightDotThree
    {
        /// <summary>
        /// Get the short path name of a file
        /// </summary>
        /// <param name="pathName">The pathName to get the shortpath name of</param>
        /// <param name="shortName">shortName receives the short path name</param>
        /// <param name="cbShortName">The size of the buffer to receive the null terminate string for the short pathname</param>
        /// <returns>If the return value is zero, GetShortPathName failed. If the return value is nonzero, it is the number of characters copied into the buffer pointed to by lpszShortPath, not including the terminating null character</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetShortPathName(string pathName, StringBuilder shortName, int cbShortName);

        /// <summary>
        /// Converts to short path name.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The shorten path name</returns>
        public string ConvertToShortPathName(string filePath)
        {
            Log.Write(LogLevelEnum.Verbose, "UFILES-CSP1", "Converting file path name ");
            // The buffer holds 512 characters. A zero return, for example for a path that does not
            // exist, gives null.
            StringBuilder sb = new StringBuilder(512);

            if (GetShortPathName(filePath, sb, 512) != 0)
            {
                return sb.ToString();
            }

            return null;
        }
    }
}
