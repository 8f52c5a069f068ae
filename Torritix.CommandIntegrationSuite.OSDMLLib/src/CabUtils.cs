using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>
    /// Driver library helpers: extraction of a library (CAB through expand, DUP as the zip it is),
    /// the driver packages a library gives, the installer XML nodes that create them and import their
    /// drivers, and the packages already in ConfigMgr.
    /// </summary>
    public class CabUtils
    {
        /// <summary>The kinds of driver file a node imports: an INF driver or an OEM (txtsetup.oem) driver.</summary>
        public enum DriverType
        {
            Driver,
            Oem,
            STORAGE = Driver,
            OEM = Oem
        }

        /// <summary>Console folder the driver packages are put in.</summary>
        public const string DRIVER_PACKAGE_FOLDER = "Torritix Driver Packages";

        private const string DRIVER_PACKAGE_MANUFACTURER = "Torritix";

        public CabUtils(WqlConnectionManager connection)
        {
            Connection = connection;
        }

        public WqlConnectionManager Connection { get; set; }

        /// <summary>The library file being extracted (for progress text).</summary>
        public string CabFileNameOnly { get; set; }

        /// <summary>The share of the progress bar the extraction takes.</summary>
        public int ExtractionPercentage { get; set; }

        /// <summary>Files found in the library being extracted.</summary>
        public int CabinetFile_FilesFound { get; set; }

        public void CabinetFile_FileFoundCounter(object sender, EventArgs e)
        {
            CabinetFile_FilesFound++;
        }

        #region Folders and extraction

        /// <summary>Creates a new folder in the download sandbox and returns its path.</summary>
        public string CreateTempDirectory()
        {
            TemporaryDirectory tempDirectory = new TemporaryDirectory();
            tempDirectory.CreateDirectory();
            return tempDirectory.Path;
        }

        /// <summary>Deletes a folder and all it holds, read-only files included.</summary>
        public void RecursiveDeleteDirectory(string path)
        {
            new TemporaryDirectory(path).DeleteDirectory();
        }

        /// <summary>
        /// Extracts the files of the given name from a CAB into the folder and returns the path of the
        /// first one, or an empty string when the CAB holds none.
        /// </summary>
        public string ExtractFileFromCab(string cabFile, string extractionPath, string fileName)
        {
            Log.Write(LogLevelEnum.Trace, "CABU-EFC01", string.Format("Extracting {0} from {1}", fileName, cabFile));
            CabExtract.ExpandCompressedFile(cabFile, fileName, extractionPath);
            string extracted = Directory.GetFiles(extractionPath, fileName, SearchOption.AllDirectories).FirstOrDefault();
            if (string.IsNullOrEmpty(extracted))
            {
                Log.Write(LogLevelEnum.Error, "CABU-EFC02", string.Format("{0} not found in {1}", fileName, cabFile));
                return string.Empty;
            }
            return extracted;
        }

        /// <summary>Extracts a whole DUP (a self-extracting zip) into the folder.</summary>
        public void ExtractDUP(string dupFile, string extractRootPath)
        {
            using (ZipFile zip = ZipFile.Read(dupFile))
            {
                zip.ExtractAll(extractRootPath, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>Extracts one entry (its path inside the DUP) into the folder; false when the DUP has no such entry.</summary>
        public bool singleFileExtractfromDUP(string dupFile, string extractRootPath, string entryPath)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(dupFile))
                {
                    ZipEntry entry = zip[entryPath.Replace('\\', '/')];
                    if (entry == null)
                    {
                        return false;
                    }
                    entry.Extract(extractRootPath, ExtractExistingFileAction.OverwriteSilently);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "CABU-SFED01");
                return false;
            }
        }

        /// <summary>The folder a library's content is copied to under the destination: the library's name without extension.</summary>
        public string GetDestinationFullFilePath(string destinationPath, string libraryFile)
        {
            return Path.Combine(destinationPath, Path.GetFileNameWithoutExtension(libraryFile));
        }

        /// <summary>
        /// Copies the extracted library to the destination: the folders of the given packages, or
        /// everything when no package list is given.
        /// </summary>
        public void CopyRelevantDriversToPackageFolder(List<DriverPackage> driverPackages, string destinationPath, string extractedPath)
        {
            if (driverPackages == null)
            {
                IntegrationKitUtilities.CopyDirectory(extractedPath, destinationPath);
                return;
            }
            foreach (string rootPath in driverPackages.SelectMany(package => package.PackageRootPaths).Distinct())
            {
                string source = Path.Combine(extractedPath, rootPath);
                if (Directory.Exists(source))
                {
                    IntegrationKitUtilities.CopyDirectory(source, Path.Combine(destinationPath, rootPath));
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CABU-CRD01", string.Format("Driver folder not found in the library: {0}", rootPath));
                }
            }
        }

        /// <summary>The files with the given extensions under the library's content folder.</summary>
        public List<string> GetDriverPackageFiles(string contentPath, string[] extensions, DriverPackage driverPackage)
        {
            List<string> files = new List<string>();
            if (string.IsNullOrEmpty(contentPath) || !Directory.Exists(contentPath))
            {
                return files;
            }
            foreach (string file in Directory.GetFiles(contentPath, "*", SearchOption.AllDirectories))
            {
                if (extensions.Any(extension => string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase)))
                {
                    files.Add(file);
                }
            }
            return files;
        }

        #endregion

        #region Driver packages

        /// <summary>
        /// One driver package per system, operating system and architecture of the selected drivers;
        /// its drivers are the library folder &lt;model&gt;\&lt;OS&gt;\&lt;architecture&gt;, or
        /// &lt;OS&gt;\&lt;architecture&gt; in a WinPE library. With
        /// mergeSameName, selections that give the same package share it.
        /// </summary>
        public List<DriverPackage> GetDriverCabPackages(DriverLibraryManifest manifest, List<CabDriverInformation> selectedDrivers, bool mergeSameName)
        {
            List<DriverPackage> packages = new List<DriverPackage>();
            if (manifest == null || selectedDrivers == null)
            {
                return packages;
            }
            foreach (CabDriverInformation driver in selectedDrivers)
            {
                if (string.IsNullOrEmpty(driver.Architecture))
                {
                    continue;
                }
                string platform = driver.SystemModelName ?? string.Empty;
                string name = string.Join(" ", new[] { platform, driver.OSName, driver.Architecture, manifest.Version }
                    .Where(part => !string.IsNullOrWhiteSpace(part)));
                string rootPath = driver.OSType == OSDImport.WINPE ? Path.Combine(driver.OSName ?? string.Empty, driver.Architecture)
                    : Path.Combine(platform, driver.OSName ?? string.Empty, driver.Architecture);
                DriverPackage package = mergeSameName ? packages.FirstOrDefault(p => p.Name == name) : null;
                if (package == null)
                {
                    package = new DriverPackage
                    {
                        Name = name,
                        Version = manifest.Version,
                        Architecture = driver.Architecture,
                        Platform = platform,
                        OSType = driver.OSName,
                        PackageSourcePath = Path.Combine(manifest.ContentDestinationPath ?? string.Empty, "Packages", name)
                    };
                    packages.Add(package);
                }
                if (!package.PackageRootPaths.Contains(rootPath))
                {
                    package.PackageRootPaths.Add(rootPath);
                }
            }
            return packages;
        }

        /// <summary>The packages of the list that are already in ConfigMgr (same name and version).</summary>
        public List<DriverPackage> GetDriverPackagesToRecreate(List<DriverPackage> driverPackages)
        {
            return driverPackages.Where(package =>
                IntegrationKitUtilities.GetPackageByName(Connection, package.Name, IntegrationKitUtilities.PackageType.DriverPackage, package.Version) != null).ToList();
        }

        public void DeleteDriverPackages(List<DriverPackage> driverPackages)
        {
            IntegrationKitUtilities utilities = new IntegrationKitUtilities();
            foreach (DriverPackage package in driverPackages)
            {
                OSDActivity.Write(string.Format("Deleting driver package: {0}", package.Name), OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                if (!utilities.DeletePackage(Connection, package.Name, IntegrationKitUtilities.PackageType.DriverPackage, package.Version))
                {
                    Log.Write(LogLevelEnum.Error, "CABU-DDP01", string.Format("Failed to delete driver package: {0}", package.Name));
                }
            }
        }

        /// <summary>
        /// Names of the driver packages in ConfigMgr: for DriverCab_WinPE those of WinPE libraries, for
        /// DriverCab_System the others; any other type lists the packages of that type.
        /// </summary>
        public List<string> GetDriverPackagesList(IntegrationKitUtilities.PackageType packageType)
        {
            bool winPE = packageType == IntegrationKitUtilities.PackageType.DriverCab_WinPE;
            bool driverCab = winPE || packageType == IntegrationKitUtilities.PackageType.DriverCab_System;
            List<IResultObject> packages = IntegrationKitUtilities.GetAllPackagesByType(Connection,
                driverCab ? IntegrationKitUtilities.PackageType.DriverPackage : packageType);
            List<string> names = new List<string>();
            if (packages == null)
            {
                return names;
            }
            foreach (IResultObject package in packages)
            {
                string name = package["Name"].StringValue;
                bool isWinPE = name != null && name.IndexOf(OSDImport.WINPE, StringComparison.OrdinalIgnoreCase) >= 0;
                if (!driverCab || isWinPE == winPE)
                {
                    names.Add(name);
                }
            }
            return names;
        }

        #endregion

        #region Installer XML

        private static XmlNode Parse(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        private static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        /// <summary>ID of a package's node in the installer XML, by which its drivers name it.</summary>
        private static string PackageNodeId(DriverPackage driverPackage)
        {
            return "DriverPackage_" + driverPackage.Name;
        }

        /// <summary>The console folder of the driver packages.</summary>
        public XmlNode GetFolderXmlNode(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, DriverPackage driverPackage)
        {
            return Parse(string.Format(
                "<Folders><Folder ID=\"{0}\" Action=\"Create\"><Name>{0}</Name><ObjectType>DriverPackage</ObjectType></Folder></Folders>",
                Escape(DRIVER_PACKAGE_FOLDER)));
        }

        /// <summary>The driver package, created in the console folder of the driver packages.</summary>
        public XmlNode GetDriverPackageXmlNode(DriverPackage driverPackage)
        {
            return Parse(string.Format(
                "<DriverPackage ID=\"{0}\" Action=\"Create\"><Name>{1}</Name><Manufacturer>{2}</Manufacturer><Description>{3}</Description>" +
                "<Version>{4}</Version><PkgSourcePath>{5}</PkgSourcePath><Folder Action=\"Create\" FolderName=\"{6}\" /></DriverPackage>",
                Escape(PackageNodeId(driverPackage)), Escape(driverPackage.Name), DRIVER_PACKAGE_MANUFACTURER,
                Escape(string.Format("{0} {1} drivers for {2}", driverPackage.OSType, driverPackage.Architecture, driverPackage.Platform)),
                Escape(driverPackage.Version), Escape(driverPackage.PackageSourcePath), Escape(DRIVER_PACKAGE_FOLDER)));
        }

        /// <summary>
        /// The import of one driver file (its path relative to the content folder) into the package;
        /// the release names the driver together with the file.
        /// </summary>
        private XmlNode GetDriverXmlNode(string contentPath, DriverPackage driverPackage, string release, string relativeFile, DriverType driverType)
        {
            if (string.IsNullOrEmpty(relativeFile))
            {
                return null;
            }
            // The folder is cut at the last separator rather than taken with Path.GetDirectoryName,
            // which would rewrite a share path (\\server\share) given with mixed separators.
            string fullPath = contentPath + relativeFile;
            string fileName = Path.GetFileName(fullPath);
            string driverPath = fullPath.Substring(0, fullPath.LastIndexOfAny(new[] { '\\', '/' }));
            bool inf = driverType == DriverType.Driver;
            return Parse(string.Format(
                "<Driver ID=\"{0}\" Action=\"{1}\"><DriverPath>{2}</DriverPath><{3}>{4}</{3}><DriverName>{5}</DriverName>" +
                "<DriverPackage PackageID=\"{6}\" /></Driver>",
                Escape(release + relativeFile), inf ? "CreateFromInf" : "CreateFromOem", Escape(driverPath), inf ? "INFFile" : "OEMFile",
                Escape(fileName), Escape(string.Format("{0} {1}", release, fileName).Trim()), Escape(PackageNodeId(driverPackage))));
        }

        public XmlNode GetInfXmlNode(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, CabInformation cabInformation, DriverPackage driverPackage,
            string platform, string relativeFile, DriverType driverType)
        {
            return GetDriverXmlNode(cabInformation.ExtractedPath, driverPackage, platform, relativeFile, driverType);
        }

        public XmlNode GetOemXmlNode(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, CabInformation cabInformation, DriverPackage driverPackage,
            string platform, string relativeFile, DriverType driverType)
        {
            return GetDriverXmlNode(cabInformation.ExtractedPath, driverPackage, platform, relativeFile, driverType);
        }

        public XmlNode GetInfXmlnode(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, DriverLibraryManifest manifest, DriverPackage driverPackage,
            string releaseId, string relativeFile, DriverType driverType)
        {
            return GetDriverXmlNode(manifest.ContentDestinationPath, driverPackage, releaseId, relativeFile, driverType);
        }

        public XmlNode GetOemXmlnode(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, DriverLibraryManifest manifest, DriverPackage driverPackage,
            string releaseId, string relativeFile, DriverType driverType)
        {
            return GetDriverXmlNode(manifest.ContentDestinationPath, driverPackage, releaseId, relativeFile, driverType);
        }

        #endregion
    }
}
