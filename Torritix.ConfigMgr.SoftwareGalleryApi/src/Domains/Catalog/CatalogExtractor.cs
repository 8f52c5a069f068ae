/*
 * Turns a catalog path into the path of an XML file to read. An existing .xml file passes through
 * unchanged, a .cab file has one named entry expanded into a new temporary directory, and any
 * other extension raises FileNotFoundException. Every exception is logged with its own code and
 * rethrown.
 */
using System;
using System.IO;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;

namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog
{
    internal class CatalogExtractor
    {
        #region File Extensions
        private const string ExtractedCabExtension = ".XML";
        private const string CatalogArchiveExtension = ".CAB";
        #endregion

        internal string ExtractCabSingleFileToTempDirectory(string cabFilePath, string fileName)
        {
            // Made up front so the catch blocks can log its path, but only created on disk for a
            // CAB.
            TemporaryDirectory cabExtractionDirectory = new TemporaryDirectory(null);
            try
            {
                if (IsXmlFile(cabFilePath))
                {
                    return cabFilePath;
                }
                if (!IsCabArchive(cabFilePath))
                {
                    Log.Write(LogLevelEnum.Info, "CE-EC01", "CAB Catalog file not found: " + cabFilePath);
                    throw new FileNotFoundException("CAB Catalog file not found", cabFilePath);
                }
                Log.Write(LogLevelEnum.Info, "CE-EC02", "Extracting CAB catalog");
                Log.Write(LogLevelEnum.Info, "CE-EC03", "Path: " + cabFilePath);
                cabExtractionDirectory.CreateDirectory();
                CabExtract.ExpandCompressedFile(cabFilePath, fileName, cabExtractionDirectory.Path);
                Log.Write(LogLevelEnum.Info, "CE-EC04", "Successfully ran CAB extraction.");

                // Returns where the entry should be; the caller checks that it exists.
                return Path.Combine(cabExtractionDirectory.Path, fileName);
            }
            catch (ArgumentNullException exception) { Log.Write(LogLevelEnum.Error, "CE-EC05", cabFilePath + " and " + cabExtractionDirectory.Path + " cannot be null."); throw; }
            catch (ArgumentException exception) { Log.Write(LogLevelEnum.Error, "CE-EC06", cabFilePath + " contains invalid characters."); throw; }
            catch (DirectoryNotFoundException exception) { Log.Write(LogLevelEnum.Error, "CE-EC07", cabExtractionDirectory.Path + " could not be found."); throw; }
            catch (FileNotFoundException exception) { Log.Write(LogLevelEnum.Error, "CE-EC08", cabFilePath + " or %SYSTEM%\\expand.exe could not be found."); throw; }
            catch (Exception exception) { Log.Write(LogLevelEnum.Error, "CE-EC09", "An exception occurred while extracting CAB catalog: " + exception.Message); throw; }
        }

        /// <summary>
        /// True only for a non-blank path that exists and whose extension matches
        /// case-insensitively, so catalog.Xml gives .XML and passes.
        /// </summary>
        internal bool IsXmlFile(string catalogPath)
        {
            if (string.IsNullOrWhiteSpace(catalogPath))
            {
                return false;
            }
            bool pathExists = File.Exists(catalogPath);
            bool fileExtensionIsXml = Path.GetExtension(catalogPath).ToUpper() == ExtractedCabExtension;
            return pathExists && fileExtensionIsXml;
        }

        /// <summary>
        /// Checks the extension only, not existence; a null path gives a null extension, so the
        /// result is false.
        /// </summary>
        private bool IsCabArchive(string cabFilePath)
        {
            return Path.GetExtension(cabFilePath)?.ToUpper() == CatalogArchiveExtension;
        }
    }
}
