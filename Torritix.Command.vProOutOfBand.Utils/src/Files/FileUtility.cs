using System.Linq;
using System.Text;
using System.IO;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Utils.Files
{
    /// <summary>
    /// File Utility
    /// </summary>
    public static class FileUtility
    {
        /// <summary>
        /// Validates the file to make sure it has no invalid characters.
        /// </summary>
        public static string ValidFile(string filename)
        {
            Log.Write(LogLevelEnum.Verbose, "UFILES-VFE1", "Validating file name ");
            var invalidCharacters = Path.GetInvalidFileNameChars();
            // Invalid characters are dropped, not replaced: "a:b?.txt" becomes "ab.txt". A name
            // made only of invalid characters gives an empty string.
            return filename.ToCharArray().Where(c => !invalidCharacters.Contains(c)).Select(s => s).Aggregate(new StringBuilder(), (sb, n) => sb.Append(n)).ToString();
        }
    }
}
