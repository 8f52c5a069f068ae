using Torritix.CommonFramework.Logging;
using System;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Represents a Torritix Update Package (DUP) executable.
    /// </summary>
    public class DUP
    {
        /// <summary>
        /// The entry name must match this exactly, ignoring case, and must sit at the archive root,
        /// because FullName includes any folder path.
        /// </summary>
        const string PACKAGE_XML_NAME = "package.xml";
        const string SCE_EXE_NAME = "cctk.exe";

        const string OMCI_SHORT = "OMCI";
        const string OMCI_LONG = "OpenManage Client Instrumentation";

        const string COMMAND_MONITOR = "COMMAND | MONITOR";
        private string DupFileName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DUP"/> class.
        /// </summary>
        /// <param name="dupFileName">The input DUP executable file name.</param>
        public DUP(string dupFileName)
        {
            DupFileName = dupFileName;
        }

        /// <summary>
        /// Reads the display name from the package xml inside the DUP.
        /// </summary>
        /// <returns>The display name, or null if it cannot be read.</returns>
        private string? GetDupPackageName()
        {
            try
            {
                // The package is opened as a zip archive. A file that is not a zip throws, and the
                // catch turns that into a null name.
                using var archive = ZipFile.Open(DupFileName, ZipArchiveMode.Read);

                var entry = archive.Entries.FirstOrDefault(x => x.FullName.Equals(PACKAGE_XML_NAME, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    return null;
                }

                // Setting XmlResolver to null stops external entities and DTD references in the
                // package XML from being fetched.
                XmlTextReader textReader = new(entry.Open()) { XmlResolver = null };

                XmlDocument payload = new() { XmlResolver = null };
                payload.Load(textReader);

                // Only the first matching Display node is used; later matches are ignored.
                foreach (var node in payload.SelectNodes("//Name/Display")!)
                {
                    var dupName = ((XmlNode)node).InnerText;
                    Log.Write(LogLevelEnum.Info, "SUTILS-GDN02", $"DUP Display Name: {dupName}");
                    return dupName;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info,"SUTILS-GDN01", "An exception occurred: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Check is file present in zip or not
        /// </summary>
        private bool IsFilePresentInZip(string fileName)
        {
            // Unlike GetDupPackageName, this does not catch exceptions, so a missing or invalid
            // archive throws to the caller.
            using var archive = ZipFile.Open(DupFileName, ZipArchiveMode.Read);
            // The match is a suffix match that ignores case and any folder, so "tools/cctk.exe"
            // counts, and so does any name ending in "cctk.exe".
            return archive.Entries.Any(x => x.FullName.EndsWith(fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Checks if the DUP is a valid OMCI DUP.
        /// </summary>
        /// <returns>True if the DUP is a valid OMCI DUP; otherwise, false.</returns>
        public bool IsValidOMCIDup()
        {
            var dupName = GetDupPackageName() ?? string.Empty;
            // The check is a substring test that ignores case. A name containing "omci" anywhere
            // counts as valid, and a missing name counts as invalid.
            var valid = !string.IsNullOrWhiteSpace(dupName) &&
                           (dupName.IndexOf(COMMAND_MONITOR, StringComparison.OrdinalIgnoreCase) >= 0 ||
                           dupName.IndexOf(OMCI_SHORT, StringComparison.OrdinalIgnoreCase) >= 0 ||
                           dupName.IndexOf(OMCI_LONG, StringComparison.OrdinalIgnoreCase) >= 0);
            Log.Write(LogLevelEnum.Info, "SUTILS-IVO01", $"Is valid Torritix Command | Monitor DUP: {dupName} {valid}");
            return valid;
        }

        /// <summary>
        /// Checks if the SCE is a valid CCTK SCE
        /// </summary>
        /// <returns>True if the DUP is a valid CCTK SCE; otherwise, false.</returns>
        public bool IsValidCCTK_SCE()
        {
            if(IsFilePresentInZip(SCE_EXE_NAME))
            {
                Log.Write(LogLevelEnum.Debug, "SUTILS-IVC01", $"Is valid Self-Contained Executable file: true");
                return true;
            }
            Log.Write(LogLevelEnum.Debug, "SUTILS-IVC02", $"Is valid Self-Contained Executable file: false");
            return false;
        }
    }
}
