using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.SccmUtils;
using System.Linq;
using Torritix.CommonFramework.Logging;
using System.Collections;

namespace Torritix.CommandIntegrationSuite.OSDLib
{
    using Utilities = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities;
    /// <summary>
    /// Utility methods relating to handling boot images for the OSD facility.
    /// </summary>
    public class BootImageUtils
    {
        #region SCCM/WQL Results Objects

        // SMS Image Package (boot image)
        private const string RESULT_OBJECT_NAME = "Name";
        private const string RESULT_OBJECT_DEFAULT_IMAGE = "DefaultImage";
        private const string RESULT_OBJECT_ARCHITECTURE = "Architecture";
        private const string RESULT_OBJECT_PACKAGE_ID = "PackageID";
        private const string RESULT_OBJECT_PKG_SOURCE_PATH = "PkgSourcePath";
        private const string RESULT_OBJECT_VERSION = "Version";
        private const string RESULT_OBJECT_DESCRIPTION = "Description";
        private const string RESULT_OBJECT_IMAGE_OS_VERSION = "ImageOSVersion";

        #endregion SCCM/WQL Results Objects

        #region XML Templates

        // Boot image (SMS_ImagePackage) template
        private const string BOOT_IMAGE_XML_TEMPLATE = @"<WinPEImage>
                <DriverCab Architecture=""%ARCHITECTURE%"" version=""%DRIVER_VERSION%"" PackageSourcePath=""%DRIVER_PACKAGE_SOURCE_PATH%""></DriverCab> 
                <BootImagePackage Action=""CreateFromExistingWim"" ID=""OEM_BOOT_IMAGE%ARCHITECTURE%"">
                    <Name>%NAME%</Name>
                    <Description>%DESCRIPTION%</Description>
                    <Version>%BOOT_IMAGE_VERSION%</Version>
                    <Architecture>%ARCHITECTURE%</Architecture>
                    <PackageType>BOOT_IMAGE</PackageType>
                    <PkgSourcePath IsRelative=""false"">%BOOT_IMAGE_PACKAGE_SOURCE_PATH%</PkgSourcePath> 
                    <EnableLabShell>true</EnableLabShell>
                    <MinOsVersion>%MIN_OS_VERSION%</MinOsVersion>
                    <ImageImportPath>%NEW_BOOT_IMAGE_PATH%</ImageImportPath> 
                    <ImportFromWaikOptions><AddPackage>WinPE-HTA-Package</AddPackage></ImportFromWaikOptions> 
                </BootImagePackage>
              </WinPEImage>";

        // Template for injecting drivers into the boot image
        private const string BOOT_IMAGE_PACKAGE_INJECT_CHANGES_XML_TEMPLATE = @"<BootImagePackage_InjectChanges ID=""OEM_BOOT_IMAGE_CHANGES"">
                  <PackageToModify>%NAME%</PackageToModify>
                  <ImportDrivers>%IMPORT_DRIVERS%</ImportDrivers>
              </BootImagePackage_InjectChanges>";

        // Template for a driver import operation
        private const string IMPORT_DRIVER_XML_TEMPLATE = @"<ImportDriver>
                  <DriverSourcePath IsRelative=""false"">%DRIVER_SOURCE_PATH%</DriverSourcePath>
                  <CopyToWimPath>Windows</CopyToWimPath>
              </ImportDriver>";

        #endregion XML Templates

        #region Static Properties

        /// <summary>
        /// The value of the ConnectedSiteCode property of the matching named value dictionary entry
        /// of the SCCM connection manager, or an empty string when no site code could be determined.
        /// </summary>
        public string SiteCode
        {
            get
            {
                string siteCode = string.Empty;
                if (null != Connection)
                {
                    siteCode = (string)Connection.NamedValueDictionary["ConnectedSiteCode"];
                }
                return siteCode;
            }
        }

        /// <summary>
        /// The value of the ServerName property of the matching named value dictionary entry
        /// of the SCCM connection manager, or an empty string when no server name could be determined.
        /// </summary>
        public string ServerName
        {
            get
            {
                string serverName = string.Empty;
                if (null != Connection)
                {
                    serverName = (string)Connection.NamedValueDictionary["ServerName"];
                }
                return serverName;
            }
        }

        /// <summary>
        /// Directory name of the "OS Package" folder under the driver package source directory.
        /// </summary>
        public string OSDriverPackageFolderPath { get { return Properties.Resources.OSDriverPackageFolderPath; } }

        /// <summary>
        /// The product name.
        /// </summary>
        public string ProductName { get { return Properties.Resources.ProductName; } }

        /// <summary>
        /// The manifest file name.
        /// </summary>
        public string ManifestFileName { get { return Properties.Resources.ManifestFileName; } }

        #endregion Static Properties  

        public WqlConnectionManager Connection; // SCCM connection manager, if available.

        private List<CabDriverInformation> _cabDriverInformationList = new List<CabDriverInformation>();

        #region Ctor/Initialization

        /// <summary>
        /// Initialize with an SCCM connection manager.
        /// </summary>
        /// <param name="Connection">SCCM connection manager, if available.</param>
        public BootImageUtils(WqlConnectionManager Connection)
        {
            this.Connection = Connection;
        }

        #endregion Ctor/Initialization   
                
        #region Public Methods


        /// <summary>
        /// Derive the new description entry based on the cab version.
        /// </summary>
        /// <param name="currentDescription">Description entry from boot image object.</param>
        /// <param name="cabVersion">Cab version to be evaluated.</param>
        public string GetBootImageDescription(string currentDescription,string cabVersion)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-GBD01", String.Format("Get boot image description with: {0} {1} ", currentDescription, cabVersion));
            // Lines are split on Environment.NewLine only, so a description that uses bare "\n"
            // stays one line. Empty lines are dropped, so blank lines in the current description
            // are not kept in the result.
            string[] lines = currentDescription.Split(new string[] { Environment.NewLine },
                                                            StringSplitOptions.RemoveEmptyEntries);
            bool appended = false;
            StringBuilder description = new StringBuilder(string.Empty);
            string line;
            foreach (string modelLine in lines)
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-GBD02", String.Format("Checking for version: {0}", modelLine));
                line = modelLine;
                // Only the first line that contains " Version:" gets the cab version, appended
                // after a comma. GetTorritixDriverVersionList later splits that same list on
                // commas, so the two methods must keep the same pattern and separator.
                if (!appended && new Regex(@".* Version:(?<version>.*)$", RegexOptions.Compiled).Match(line).Success)
                {
                    appended = true;
                    line = line + "," + cabVersion;
                    Log.Write(LogLevelEnum.Normal, "OSDLIB-GBD03", String.Format("Match found: {0}", line));
                }
                // Lines are joined with Environment.NewLine and no newline comes after the last
                // one. For "Drivers\r\nCab Version:A01" with cab "A02", the result is
                // "Drivers\r\nCab Version:A01,A02".
                description.Append((description.Length > 0 ? Environment.NewLine : "") + line);
            }
            // When no line matches, the description comes back with its lines as they were and the
            // new version is not recorded. An empty input gives an empty string, which the
            // manifest overload of CreateBootImagePackageXml then replaces with a generated
            // description.
            if(!appended) {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-GBD04", String.Format("No match found: {0}", cabVersion));
            }
            return description.ToString();
        }


        /// <summary>
        /// Gets the boot images from the SCCM connection object.
        /// </summary>
        /// <param name="bootImages">The list to which the boot images are added.</param>
        /// <param name="includeAll">Whether or not to also add boot images whose
        /// properties could not all be read.</param>
        /// <returns>The names of the boot images that could not be read.</returns>
        public List<string> GetBootImages(List<BootImage> bootImages, bool includeAll = false)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-BIM01", String.Format("Add boot images with includeAll: {0}", includeAll.ToString()));
            // Every boot image package is fetched, and each one is converted in its own try block
            // so that one bad entry does not stop the rest.
            List<IResultObject> results = Utilities.GetAllPackagesByType(new SccmObjectInstallerTorritixExtensions(Connection).Connection, Utilities.PackageType.BootImage);
            BootImage tempBootImage = null;
            string tempName = string.Empty;
            List < string > failedBootImages = new List<string>();
            if (results == null || results.Count == 0)
            {
                return failedBootImages;
            }
            foreach (IResultObject image in results)
            {
                try
                {
                    // The name is reset before each read so that a failure at the name lookup does
                    // not record the previous image's name as failed.
                    tempName = string.Empty;
                    tempBootImage = null;
                    tempName = image[RESULT_OBJECT_NAME].StringValue;
                    tempBootImage = new BootImage(tempName, image.Properties[RESULT_OBJECT_ARCHITECTURE].StringValue);
                    tempBootImage.PackageID = image[RESULT_OBJECT_PACKAGE_ID].StringValue;
                    tempBootImage.PkgSourcePath = image[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue;
                    tempBootImage.SourcePkgSourcePath = tempBootImage.PkgSourcePath;
                    tempBootImage.SourceOSVersion = image[RESULT_OBJECT_VERSION].StringValue;
                    tempBootImage.Description = image[RESULT_OBJECT_DESCRIPTION].StringValue;
                    tempBootImage.TorritixDriverVersionList = GetTorritixDriverVersionList(tempBootImage.Description);
                    // The Version constructor throws on a missing or malformed version string. In
                    // that case the image is treated as failed even though its other properties
                    // were already read.
                    tempBootImage.OSVersion = new Version(image[RESULT_OBJECT_VERSION].StringValue);
                    bootImages.Add(tempBootImage);
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM02", String.Format("Boot Image Name: {0}", tempName));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM02", String.Format("Boot Image package id: {0}", tempBootImage.PackageID));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM02", String.Format("Boot Image source path: {0}", tempBootImage.PkgSourcePath));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM02", String.Format("Boot Image OS version: {0}", tempBootImage.SourceOSVersion));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM03", "Successfully added boot image");
                }
                catch (Exception ex)
                {
                    if(includeAll && tempBootImage != null)
                    {
                        // With includeAll the image is added even when it was only partly filled.
                        // If the failure happened before the BootImage was built, nothing is added
                        // and the name is recorded as failed.
                        bootImages.Add(tempBootImage);
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM04", "Adding all boot images");
                    }
                    else
                    {
                        // The returned list holds names only. It can contain an empty string when
                        // the name itself could not be read.
                        failedBootImages.Add(tempName);
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-BIM05", String.Format("An exception occured: {0}", ex.Message));
                    }
                    
                }
            }
            return failedBootImages;
        }

        /// <summary>
        /// Gets the boot images from the SCCM connection object.
        /// </summary>
        public List<BootImage> GetBaseBootImages()
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-BBIM01", String.Format("Add base boot images"));
            List<IResultObject> results = Utilities.GetAllPackagesByType(new SccmObjectInstallerTorritixExtensions(Connection).Connection, Utilities.PackageType.BootImage);
            BootImage tempBootImage = null;
            string tempName = string.Empty;
            List<BootImage> bootImages = new List<BootImage>();
            if (results == null || results.Count == 0)
            {
                return bootImages;
            }
            foreach (IResultObject image in results)
            {
                try
                {
                    tempName = string.Empty;
                    tempName = image[RESULT_OBJECT_NAME].StringValue;
                    tempBootImage = new BootImage(tempName, image.Properties[RESULT_OBJECT_ARCHITECTURE].StringValue);
                    tempBootImage.PackageID = image[RESULT_OBJECT_PACKAGE_ID].StringValue;
                    tempBootImage.PkgSourcePath = image[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue;
                    tempBootImage.SourcePkgSourcePath = tempBootImage.PkgSourcePath;
                    // This reads ImageOSVersion rather than Version, so SourceOSVersion here
                    // differs from the value GetBootImages stores.
                    tempBootImage.SourceOSVersion = image[RESULT_OBJECT_IMAGE_OS_VERSION].StringValue;
                    tempBootImage.Description = image[RESULT_OBJECT_DESCRIPTION].StringValue;
                    tempBootImage.TorritixDriverVersionList = GetTorritixDriverVersionList(tempBootImage.Description);
                    Version osVersion = null;
                    // A missing or unparsable ImageOSVersion becomes Version 0.0 instead of an
                    // error, so images of that kind are still listed. Only other read failures
                    // skip an image.
                    if (String.IsNullOrWhiteSpace(image[RESULT_OBJECT_IMAGE_OS_VERSION].StringValue) ||
                        !Version.TryParse(image[RESULT_OBJECT_IMAGE_OS_VERSION].StringValue, out osVersion))
                    {
                        tempBootImage.OSVersion = new Version();
                    }
                    else
                    {
                        tempBootImage.OSVersion = osVersion;
                    }
                    bootImages.Add(tempBootImage);
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM02", String.Format("Boot Image Name: {0}", tempName));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM02", String.Format("Boot Image package id: {0}", tempBootImage.PackageID));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM02", String.Format("Boot Image source path: {0}", tempBootImage.PkgSourcePath));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM02", String.Format("Boot Image OS version: {0}", tempBootImage.SourceOSVersion));
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM03", "Successfully added boot image");
                }
                catch (Exception ex)
                {
                    // A failed image is logged and left out. No failure list is returned, unlike
                    // GetBootImages.
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-BBIM05", String.Format("An exception occured: {0}", ex.Message));;
                }
            }
            return bootImages;
        }

        /// <summary>
        /// Calculates the name that should be applied to the boot image object
        /// with the specified version and architecture information.
        /// </summary>
        /// <param name="bootImage">The boot image for which the name has to be generated.</param>
        /// <param name="cabInformation">The CAB information for the boot image.</param>
        /// <returns>The name that should be applied to a boot image.</returns>
        public string GenerateBootImageName(BootImage bootImage, CabInformation cabInformation)
        {         
            // Only the major and minor numbers are checked: 6.1 gives a "Win7PE" prefix, 6.0 gives
            // "VistaPE", and every other version keeps "WinPE". For example, with version 6.1, cab
            // "A05" and x64 you get "<prefix with Win7PE> (A05) x64".
            if(bootImage.OSVersion.Major == 6 && bootImage.OSVersion.Minor == 1)
                return Properties.Resources.TorritixWinPEPrefix.Replace("WinPE", "Win7PE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
            else if(bootImage.OSVersion.Major == 6 && bootImage.OSVersion.Minor == 0)
                return Properties.Resources.TorritixWinPEPrefix.Replace("WinPE", "VistaPE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
            else
                return Properties.Resources.TorritixWinPEPrefix.Replace("WinPE", "WinPE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
        }

        /// <summary>
        /// Deletes the specified boot images from SCCM.
        /// </summary>
        /// <param name="sccmObjectInstaller">Utility class containing SCCM methods.</param>
        /// <param name="bootImageList">The boot images that need to be deleted.</param>
        public void DeleteBootImages(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, List<BootImage> bootImageList)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-DBI01", "Deleting boot images");
            Utilities Utilities = new Utilities();
            foreach(BootImage bootImage in bootImageList)
            {             
                OSDActivity.Write(String.Format("Deleting boot image. (Name=\"{0}\")", bootImage.SourceName), OSDActivity.DriverLibraryImportCategories.WinPE);    
                // Deletion goes by source name and source OS version, not by package ID. The
                // package ID is used only in the error message.
                if (!Utilities.DeletePackage(sccmObjectInstaller.Connection, bootImage.SourceName, Utilities.PackageType.BootImage, bootImage.SourceOSVersion))
                {
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-DBI02", String.Format("Failed to delete boot image: {0}", bootImage.SourceName));
                    OSDActivity.Write(String.Format("Unable to delete boot image. (Name=\"{0}\")", bootImage.SourceName), OSDActivity.DriverLibraryImportCategories.WinPE);
                    // The first failure throws, so any images later in the list are not attempted,
                    // while the earlier ones are already gone.
                    throw new Exception("Failed to delete Boot Image: " + bootImage.SourceName + "[" + bootImage.PackageID + "].");
                    
                }
                Log.Write(LogLevelEnum.Warning, "OSDLIB-DBI03", String.Format("Successfully deleted boot image: {0}", bootImage.SourceName));
            }
        }

        /// <summary>
        /// Refreshes the info on a boot image.
        /// </summary>
        /// <param name="bootImage">The boot image that needs to be refreshed.</param>
        public void RefreshBootImage(BootImage bootImage)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI01", "Refresh boot image");
            // The lookup uses the current Name and OSVersion. If the package is not found, the
            // method returns silently and leaves bootImage as it was.
            IResultObject image = Utilities.GetPackageByName(new SccmObjectInstallerTorritixExtensions(Connection).Connection, bootImage.Name, Utilities.PackageType.BootImage, bootImage.OSVersion.ToString());
            if(image == null)
            {
                return;
            }
            bootImage.SetArchitectureUsingCode(image.Properties[RESULT_OBJECT_ARCHITECTURE].StringValue);
            bootImage.PackageID = image[RESULT_OBJECT_PACKAGE_ID].StringValue;
            bootImage.PkgSourcePath = image[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue;
            bootImage.SourceOSVersion = image[RESULT_OBJECT_VERSION].StringValue;
            bootImage.Description = image[RESULT_OBJECT_DESCRIPTION].StringValue;
            bootImage.TorritixDriverVersionList = GetTorritixDriverVersionList(bootImage.Description);
            // OSVersion is overwritten from the package Version property and throws if that
            // property cannot be parsed. The fields assigned above it stay updated.
            bootImage.OSVersion = new Version(image[RESULT_OBJECT_VERSION].StringValue);
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI02", String.Format("Boot Image Package ID: {0}", image[RESULT_OBJECT_PACKAGE_ID].StringValue));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI02", String.Format("Boot Image Package Source Path: {0}", image[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI02", String.Format("Boot Image Source OS Version: {0}", image[RESULT_OBJECT_VERSION].StringValue));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI02", String.Format("Boot Image Description: {0}", image[RESULT_OBJECT_DESCRIPTION].StringValue));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-RBI02", String.Format("Boot Image Source OS Version: {0}", image[RESULT_OBJECT_VERSION].StringValue));
        }

        public bool isAdminUI()
        {
            return false;
        }

        /// <summary>
        /// Creates the infrastructure required for adding a boot image package to the SCCM repository.
        /// </summary>
        /// <param name="bootImage">The boot image for which the package XML is created.</param>
        /// <param name="cabInformation">The CAB information for the boot image.</param>
        /// <param name="NewImageParentDirectory">The parent directory of the new boot image.</param>
        /// <returns>The boot image package XML.</returns>
        public XmlDocument CreateBootImagePackageXml(BootImage bootImage, CabInformation cabInformation, string NewImageParentDirectory)
        {
            OSDActivity.Write(String.Format("Creating boot image package Xml"), OSDActivity.DriverLibraryImportCategories.WinPE);

            StringBuilder inputXml = new StringBuilder();
            string bootImagePackageXml = BOOT_IMAGE_XML_TEMPLATE;
            string relativeTo = "AdminUILocalInstallDir";
            // isAdminUI always returns false, so relativeTo is always "SiteUncShare". The template
            // has no %RELATIVETO% token, so this value never reaches the XML.
            if (!isAdminUI())
            {
                relativeTo = "SiteUncShare";                       
            }

            // The match comes from the CabInformation argument, not from
            // _cabDriverInformationList, which is used only by the manifest overload.
            CabDriverInformation cabDriverInfo = cabInformation.GetCabDriverInformation(bootImage);

            // The description must be computed before Name is regenerated. GetBootImageDescription
            // reads only the existing Description, but GenerateBootImageName overwrites Name on
            // the same object.
            string description = GetBootImageDescription(bootImage.Description, cabInformation.Version);

            // Generate new name
            bootImage.Name = GenerateBootImageName(bootImage, cabInformation);

           
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP01", "Creating boot image package xml");

            bootImagePackageXml = bootImagePackageXml.Replace("%NAME%", bootImage.Name);
            bootImagePackageXml = bootImagePackageXml.Replace("%DESCRIPTION%", SecurityElement.Escape(description));
            bootImagePackageXml = bootImagePackageXml.Replace("%DRIVER_VERSION%", cabInformation.Version);
            bootImagePackageXml = bootImagePackageXml.Replace("%ARCHITECTURE%", bootImage.Architecture);
            // The driver source path is "<OSName><separator><Architecture>".
            // CreateInjectChangesnode later combines it with the expansion directory to find .inf
            // files.
            bootImagePackageXml = bootImagePackageXml.Replace("%DRIVER_PACKAGE_SOURCE_PATH%", SecurityElement.Escape(cabDriverInfo.OSName + Path.DirectorySeparatorChar + cabDriverInfo.Architecture)).Replace("%RELATIVETO%", relativeTo);
            // The new WIM goes to "<parent>\<arch>\OEM_BOOT_IMAGE_<arch>.wim". PkgPath is stored
            // on bootImage so that later steps can find it.
            bootImage.PkgPath = Path.Combine(NewImageParentDirectory, bootImage.Architecture) + Path.DirectorySeparatorChar + "OEM_BOOT_IMAGE_" + bootImage.Architecture + ".wim";
            bootImagePackageXml = bootImagePackageXml.Replace("%BOOT_IMAGE_VERSION%", bootImage.OSVersion.ToString());
            // MinOsVersion is the driver OS version with 4 added to the major number and the minor
            // number kept. For example, driver OS 6.1 gives 10.1.
            bootImagePackageXml = bootImagePackageXml.Replace("%MIN_OS_VERSION%", new Version(cabDriverInfo.OSVersion.Major + 4, cabDriverInfo.OSVersion.Minor).ToString());
            bootImagePackageXml = bootImagePackageXml.Replace("%NEW_BOOT_IMAGE_PATH%", SecurityElement.Escape(bootImage.PkgPath));
            bootImagePackageXml = bootImagePackageXml.Replace("%BOOT_IMAGE_PACKAGE_SOURCE_PATH%", SecurityElement.Escape(bootImage.PkgSourcePath));

            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image package xml information"));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image name: {0}", bootImage.Name));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image description: {0}", description));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image driver version: {0}", cabInformation.Version));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image architecture: {0}", bootImage.Architecture));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image package path: {0}", bootImage.PkgPath));

            XmlDocument bootImagePackageXmlNode = new XmlDocument();
            // The description and paths are XML escaped. A name that contains "<" or "&" makes
            // LoadXml throw here.
            bootImagePackageXmlNode.LoadXml(bootImagePackageXml);
            Log.Write(LogLevelEnum.Warning, "OSDLIB-CBP03", "Successfully created package Xml");
            return bootImagePackageXmlNode;
        }

        /// <summary>
        /// Returns true when the image records no driver versions yet, or when every recorded
        /// version is below the cab version, as the manifest overload allows.
        /// </summary>
        public bool AreDriversAllowedInBootImage(BootImage bootImage, CabInformation cabInformation, out string returnMessage)
        {
            bool isSuccess = false;
            returnMessage = string.Empty;
            try
            {
                if (bootImage != null &&
                bootImage.TorritixDriverVersionList != null &&
                bootImage.TorritixDriverVersionList.Count > 0)
                {
                    Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA01", "Checking driver version");
                    // The first character of the version is dropped before parsing, so "A07"
                    // becomes 7. A version whose remainder is not numeric throws, and the catch
                    // block turns that into false with an exception message.
                    int cabVersion = Int32.Parse(cabInformation.Version.Trim().Substring(1));
                    Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA02", String.Format("CAB version: {0}", cabVersion));

                    bool bAreSame = false;
                    bool bIsLower = false;
                    foreach (string version in bootImage.TorritixDriverVersionList)
                    {
                        // Each recorded version is parsed the same way. A single malformed entry
                        // makes the whole check fail instead of skipping that entry.
                        int torritixVersion = Int32.Parse(version.Substring(1));
                        Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA03", String.Format("Torritix driver version: {0}", torritixVersion));
                        if (cabVersion == torritixVersion)
                        {
                            bAreSame = true;
                        }
                        else if (cabVersion < torritixVersion)
                        {
                            bIsLower = true;
                        }
                    }
                    // An equal version wins over a higher one when both occur, so the message
                    // reports "same" first.
                    if (bAreSame)
                    {
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA04", String.Format("Cannot add drivers from cab file as the driver version is the same as the drivers in the boot image"));
                        returnMessage = "Cannot add Drivers from Cab file because Driver version is same as those in the Boot Image: "
                            + Environment.NewLine + bootImage.SourceName;
                    }
                    else if (bIsLower)
                    {
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA05", String.Format("Cannot add drivers from cab file as the driver version is lower than the drivers in the boot image"));
                        returnMessage = "Cannot add Drivers from Cab file because Driver version is lower than those in the Boot Image: "
                            + Environment.NewLine + bootImage.SourceName;
                    }
                    else
                    {
                        isSuccess = true;
                    }
                }
                else
                {
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                returnMessage = string.Format("An exception occurred: {0}", ex.Message);
                Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA06", returnMessage);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Gets the driver version list from the description.
        /// </summary>
        /// <param name="description">Description entry from boot image object.</param>
        /// <returns>The driver versions listed in the description.</returns>
        public List<string> GetTorritixDriverVersionList(string description)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-GDV01", "Retrieve Torritix driver version");
            // The parsing uses the same line split and regex as GetBootImageDescription. Only the
            // first line containing " Version:" is used.
            string[] lines = description.Split(new string[] { Environment.NewLine },
                                                            StringSplitOptions.RemoveEmptyEntries);
            List<string> driverVersionList = new List<string>();
            foreach (string modelLine in lines)
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-GDV02", "Attempting to extract driver version information");
                Regex re = new Regex(@".* Version:(?<version>.*)$", RegexOptions.Compiled);
                Match m = re.Match(modelLine);
                if (m.Success)
                {
                    string version = m.Result("${version}").Trim();
                    if (string.IsNullOrEmpty(version))
                    {
                        // A matching line with nothing after "Version:" ends the search, so a
                        // later line with a value is never read.
                        break;
                    }
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-GDV03", "Successfully extracted version information");
                    // The versions are separated by commas and trimmed. For example, "A01, A02"
                    // gives ["A01", "A02"]. Empty pieces from ",," are still added as empty
                    // strings.
                    foreach (string tempVersion in version.Split(new char[] { ',' }))
                    {
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-GDV04", string.Format("Version: {0}", tempVersion.Trim()));
                        driverVersionList.Add(tempVersion.Trim());
                    }
                    break;
                }
            }
            Log.Write(LogLevelEnum.Warning, "OSDLIB-GDV05", string.Format("Successfully retrieved driver version list: {0}", driverVersionList.Count));
            return driverVersionList;
        }

        /// <summary>
        /// Invokes the boot image creation method to build the WIM in SCCM.
        /// </summary>
        /// <param name="sccmObjectInstaller">Utility class containing SCCM methods.</param>
        /// <param name="bootImagePackageNode">The boot image package node.</param>
        /// <param name="objFileInfo">The file information passed to the WIM creation.</param>
        public Message CreateBootWim(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, XmlNode bootImagePackageNode, FileInfo objFileInfo)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBW01", "Create Boot WIM");

            Message message = new Message();
            try
            {
                // Any installer result other than Success leaves IsSuccess false and Text empty.
                // Only an exception fills in Text.
                if (sccmObjectInstaller.CreateBootWim(bootImagePackageNode, objFileInfo) == SccmObjectInstaller.InstallerReturnValue.Success)
                {
                    message.IsSuccess = true;
                    Log.Write(LogLevelEnum.Warning, "OSDLIB-CBW02", "Successfully created Boot WIM");
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-CBW03", String.Format("An exception occured: {0}", ex.Message));
                message.Text = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Sets the Image path and Package Source path with the Package Source Path, if the are different
        /// </summary>
        /// <param name="sccmObjectInstaller">Utility class containing SCCM methods.</param>
        /// <param name="bootImage">The boot image to update.</param>
        /// <param name="originalImagePath">Receives the image path before the change.</param>
        /// <returns>Whether or not the image path was set.</returns>
        public bool SetImagePathToPkgSourcePath(SccmObjectInstallerTorritixExtensions sccmObjectInstaller,  BootImage bootImage, ref string originalImagePath)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-SIP01", "Setting image path to package source path");
            // A failed lookup gives a null result. Indexing it then throws inside the try block,
            // and the method returns false.
            IResultObject boot_iamge = Utilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name, Utilities.PackageType.BootImage, bootImage.OSVersion.ToString());
            try
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-SIP02", String.Format("Image Path: {0}", boot_iamge["ImagePath"].StringValue));
                Log.Write(LogLevelEnum.Normal, "OSDLIB-SIP02", String.Format("Package Path: {0}", boot_iamge[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue));
                // The old ImagePath is handed back before the change so that the caller can
                // restore it later with SetImagePath.
                originalImagePath = boot_iamge["ImagePath"].StringValue;
                boot_iamge["ImagePath"].StringValue = boot_iamge[RESULT_OBJECT_PKG_SOURCE_PATH].StringValue;
                // Put writes the change back to the site. The ref value is already set even if Put
                // throws.
                boot_iamge.Put();
                Log.Write(LogLevelEnum.Warning, "OSDLIB-SIP03", "Successfully set image path to package source path");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-SIP04", String.Format("An exception occured: {0}", ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the image path to the provided value.
        /// </summary>
        /// <param name="sccmObjectInstaller">Utility class containing SCCM methods.</param>
        /// <param name="bootImage">The boot image to update.</param>
        /// <param name="imagePath">The new image path.</param>
        /// <returns>Whether or not the image path was set.</returns>
        public bool SetImagePath(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, BootImage bootImage, string imagePath)
        {
            Log.Write(LogLevelEnum.Normal, "OSDLIB-SIQ01", "Set image path");
            IResultObject boot_iamge = Utilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name, Utilities.PackageType.BootImage, bootImage.OSVersion.ToString());
            try
            {
                boot_iamge["ImagePath"].StringValue = imagePath;
                boot_iamge.Put();
                Log.Write(LogLevelEnum.Warning, "OSDLIB-SIQ02", "Successfully set Image path");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-SIQ03", String.Format("An exception occured: {0}", ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if winpe3.x, winpe4.x (WIndows 8), winpe5.x (Windows 8.1) are compatible for CM 2012, CM 2012 SP1 and newer respectively
        /// </summary>
        /// <param name="cabInformation">The CAB information to check.</param>
        /// <returns>Whether or not compatible WinPE drivers are contained.</returns>
        public bool ContainsCompatibleWinPEDrivers(CabInformation cabInformation)
        {
            try
            {
                SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(this.Connection);
                bool isAbove2012 = sccmObjectInstaller.IsConfigMgr2012AndAbove();
                bool isAbove2012SP1 = sccmObjectInstaller.IsConfigMgr2012SP1AndAbove();
                bool isAbove2012R2 = sccmObjectInstaller.IsConfigMgr2012R2AndAbove();

                //WinPE 3.x drivers are not allowed on 2012 SP1 and above
                if (isAbove2012SP1)
                {
                    isAbove2012 = false;
                }

                return (cabInformation.ContainsWinPE3xDrivers() && isAbove2012)
                      || (cabInformation.ContainsWinPE4xDrivers() && isAbove2012SP1)
                      || (cabInformation.ContainsWinPE5xDrivers() && isAbove2012R2);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-CCW01", String.Format("An exception occured: {0}", ex.Message));
                // "throw ex" resets the stack trace to this line. The logged message is the only
                // record of where the failure started.
                throw ex;
            }
        }

        /// <summary>
        /// Method to allow copying of Win7 drivers in SCCM 2012 SP1 and above
        /// </summary>
        /// <param name="containWin7Driver">Whether or not Win7 drivers are contained.</param>
        /// <returns>Whether or not the Win7 drivers may be copied.</returns>
        public bool IsWin7DriverForSCCM2012SP1(bool containWin7Driver)
        {
            try
            {
                SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(this.Connection);
                bool isSccmVersion2012SP1 = sccmObjectInstaller.IsConfigMgr2012SP1AndAbove();

                // The non-short-circuit "&" is used on two bools, so the result is the same as
                // with "&&".
                if ((containWin7Driver & isSccmVersion2012SP1))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-IWD01", String.Format("An exception occured: {0}", ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Method to allow copying of Win8 drivers in SCCM 2012 R2 and above
        /// </summary>
        /// <param name="containWin8Driver">Whether or not Win8 drivers are contained.</param>
        /// <returns>Whether or not the Win8 drivers may be copied.</returns>
        public bool IsWin8DriverForSCCM2012R2(bool containWin8Driver)
        {
            try
            {
                SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(this.Connection);
                // Despite the variable name, this checks for 2012 R2 and above.
                bool isSccmVersion2012SP1 = sccmObjectInstaller.IsConfigMgr2012R2AndAbove();

                if ((containWin8Driver & isSccmVersion2012SP1))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-IWD02", String.Format("An exception occured: {0}", ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Returns the number after the first character, or defaultValue (-1) when the string is
        /// blank, only one character long, or not numeric. Unlike Int32.Parse, this never throws on
        /// bad input, and -1 marks a version as invalid.
        /// </summary>
        private int GetVersionFromTorritixVersionString(string torritixVersion, int defaultValue = -1)
        {
            int retValue = defaultValue;
            if (!string.IsNullOrWhiteSpace(torritixVersion) && !string.IsNullOrEmpty(torritixVersion.Trim().Substring(1)))
            {
                int version = 0;
                if (Int32.TryParse(torritixVersion.Trim().Substring(1), out version))
                {
                    retValue = version;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Checks if the specified boot image is compatible with the OSD driver library manifest.
        /// </summary>
        /// <param name="bootImage">The boot image.</param>
        /// <param name="driverLibraryManifest">The OSD driver library manifest.</param>
        /// <returns>Whether or not the OSD driver library and the specified boot image are compatible.</returns>
        public BootImageDriverErrors AreDriversAllowedInBootImage(BootImage bootImage, DriverLibraryManifest driverLibraryManifest)
        {
            BootImageDriverErrors error = BootImageDriverErrors.None;
            try
            {
                // With no recorded versions or a null manifest, the result is None, which means
                // the drivers are allowed.
                if (bootImage != null &&
                    bootImage.TorritixDriverVersionList != null &&
                    bootImage.TorritixDriverVersionList.Count > 0 &&
                    driverLibraryManifest != null)
                {
                    Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA01", "Checking driver version");

                    int cabVersion = GetVersionFromTorritixVersionString(driverLibraryManifest.Version);

                    // A negative cab version means the manifest version could not be read.
                    // Recorded image versions that cannot be read become -1, which counts as
                    // lower, so they never block an import.
                    if (cabVersion >= 0)
                    {
                        Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA02", String.Format("CAB version: {0}", cabVersion));

                        bool bAreSame = false;
                        bool bIsLower = false;
                        foreach (string version in bootImage.TorritixDriverVersionList)
                        {
                            int torritixVersion = GetVersionFromTorritixVersionString(version);
                            Log.Write(LogLevelEnum.Normal, "OSDLIB-ADA03", String.Format("Torritix driver version: {0}", torritixVersion));
                            if (cabVersion == torritixVersion)
                            {
                                bAreSame = true;
                            }
                            else if (cabVersion < torritixVersion)
                            {
                                bIsLower = true;
                            }
                        }
                        if (bAreSame)
                        {
                            Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA04", String.Format("Cannot add drivers from the driver library manifest: the driver version is the same as the drivers in the boot image"));
                            error = BootImageDriverErrors.BootImageAlreadyHasDrivers;
                        }
                        else if (bIsLower)
                        {
                            Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA05", String.Format("Cannot add drivers from the driver library manifest: the driver version is lower than the drivers in the boot image"));
                            error = BootImageDriverErrors.BootImageHasHigherVersions;
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA06", String.Format("Cannot add drivers from the driver library manifest: the driver library manifest version is invalid"));
                        error = BootImageDriverErrors.InvalidCabVersion;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-ADA07", string.Format("An exception occurred: {0}", ex.Message));
                error = BootImageDriverErrors.Undetermined;
            }
            return error;
        }

        /// <summary>
        /// Creates the name for a boot image from the boot image meta-data.
        /// </summary>
        /// <param name="bootImage">The boot image for which to generate the name.</param>
        /// <param name="cabInformation">The driver library manifest object for the cab from which the boot image drivers are to be imported.</param>
        /// <returns>The name of the compatible OSD boot image.</returns>
        public string GenerateBootImageName(BootImage bootImage, DriverLibraryManifest cabInformation)
        {
            // Unlike the CabInformation overload, this naming ignores the image OS version, so
            // images that differ only in OS version get the same name.
            if (bootImage == null || cabInformation == null) return null;

            return GenerateBootImageName(cabInformation.Version, cabInformation.ReleaseID, bootImage.Architecture);
        }

        /// <summary>
        /// Creates the name for a boot image from the boot image meta-data.
        /// </summary>
        /// <param name="cabVersion">The cab version.</param>
        /// <param name="releaseId">The release ID from the driver library manifest.</param>
        /// <param name="architecture">The architecture.</param>
        /// <returns>The name of the compatible OSD boot image.</returns>
        public string GenerateBootImageName(string cabVersion, string releaseId, string architecture)
        {
            if (string.IsNullOrWhiteSpace(cabVersion) || string.IsNullOrWhiteSpace(releaseId) || string.IsNullOrWhiteSpace(architecture))
            {
                return null;
            }

            // Only the first piece of the release ID before "_" or "-" is used. For example,
            // "ABC_12-3" gives "ABC". A release ID made only of separators leaves the array empty,
            // and indexing it throws.
            string[] releaseSplit = releaseId.Split(new char[] { '_', '-' }, StringSplitOptions.RemoveEmptyEntries);

            // Any underscores left in the joined name are turned into hyphens. For example, WinPE
            // "WinPE", cab "A05", release "ABC_1" and arch "x64" give "WinPE-A05-ABC-x64".
            return string.Join("-", new string[] { Properties.Resources.WinPE, cabVersion, releaseSplit[0], architecture }).Replace("_", "-");
        }

        /// <summary>
        /// Identifies and returns boot images that need to be recreated to receive drivers from the driver library.
        /// </summary>
        /// <param name="bootImageList">The boot images to check.</param>
        /// <param name="cabInformation">The driver library manifest.</param>
        /// <returns>The existing boot images that need to be recreated.</returns>
        public List<BootImage> GetBootImagestoRecreate(List<BootImage> bootImageList, DriverLibraryManifest cabInformation)
        {

            List<BootImage> bootImages = new List<BootImage>();
            // includeAll is true so that images with unreadable properties are still matched by
            // name.
            GetBootImages(bootImages, true);

            List<BootImage> outputList = new List<BootImage>();
            string name;
 
            Hashtable table = new Hashtable();  

            Log.Write(LogLevelEnum.Normal, "OSDLIB-GBR01", "Recreating boot images");
            foreach (BootImage bootImage in bootImageList)
            {           
                // A null name from the overload, for example when the manifest is null, makes
                // Equals return false, so nothing is matched for that image.
                name = GenerateBootImageName(bootImage, cabInformation);
                
                foreach (BootImage existingBootImage in bootImages)
                {
                    // The hashtable keeps each generated name from being added more than once,
                    // even when several existing images or inputs map to it. Matching ignores
                    // case.
                    if (existingBootImage.SourceName.Equals(name, StringComparison.InvariantCultureIgnoreCase) && !table.ContainsKey(name)) 
                    {
                        outputList.Add(existingBootImage);
                        table.Add(name, name);
                        
                        Log.Write(LogLevelEnum.Normal, "OSDLIB-GBR03", String.Format("Successfully recreated boot image: {0}", name));
                    }
                }
            }
            
            return outputList;
        }

        /// <summary>
        /// Checks if winpe3.x, winpe4.x (WIndows 8), winpe5.x (Windows 8.1) are compatible for CM 2012, CM 2012 SP1 and newer respectively
        /// </summary>
        /// <param name="cabInformation">The driver library manifest to check.</param>
        /// <returns>Whether or not compatible WinPE drivers are contained.</returns>
        public bool ContainscompatibleWinPEDrivers(DriverLibraryManifest cabInformation)
        {
            try
            {
                SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(this.Connection);
                bool isAbove2012 = sccmObjectInstaller.IsConfigMgr2012AndAbove();
                bool isAbove2012SP1 = sccmObjectInstaller.IsConfigMgr2012SP1AndAbove();
                bool isAbove2012R2 = sccmObjectInstaller.IsConfigMgr2012R2AndAbove();

                //WinPE 3.x drivers are not allowed on 2012 SP1 and above
                if (isAbove2012SP1)
                {
                    isAbove2012 = false;
                }

                // Only the first operating system of the first system component is checked. An
                // empty manifest throws, and the exception is logged and rethrown.
                return (cabInformation.systemComponent[0].OperatingSystems[0].ContainsWinPE3xDrivers && isAbove2012)
                      || (cabInformation.systemComponent[0].OperatingSystems[0].ContainsWinPE4xDrivers && isAbove2012SP1)
                      || (cabInformation.systemComponent[0].OperatingSystems[0].ContainsWinPE5xDrivers && isAbove2012R2);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Warning, "OSDLIB-CCW01", String.Format("An exception occured: {0}", ex.Message));
                throw ex;
            }
        }

        #region private methods

        /// <summary>
        /// Builds a list of driver cab information entries from the OSD driver library manifest.
        /// </summary>
        /// <param name="driverLibraryManifest">The OSD driver library manifest.</param>
        private void BuildDriverInformationList(DriverLibraryManifest driverLibraryManifest)
        {
            if (driverLibraryManifest != null &&
                driverLibraryManifest.systemComponent != null)
            {
                foreach (SystemComponent systemComponent in driverLibraryManifest.systemComponent)
                {
                    foreach (SystemOS systemOS in systemComponent.OperatingSystems)
                    {
                        CabDriverInformation cabDriverInformation = new CabDriverInformation();
                        cabDriverInformation.Name = Path.GetFileNameWithoutExtension(driverLibraryManifest.FileName);
                        cabDriverInformation.Architecture = systemOS.OSArchitecture;
                        cabDriverInformation.OSName = systemOS.Name;
                        cabDriverInformation.OSType = systemOS.Type;
                        cabDriverInformation.SystemId = systemComponent.SystemID;
                        cabDriverInformation.SystemModelName = systemComponent.Model;
                        // Version(string) throws on a malformed OS version, and that aborts the
                        // whole list build.
                        cabDriverInformation.OSVersion = new Version(systemOS.Version);

                        // The entries are added to a list kept on the instance that is never
                        // cleared, so repeated calls with different manifests mix their entries.
                        // Contains uses CabDriverInformation's own Equals.
                        if (!_cabDriverInformationList.Contains(cabDriverInformation))
                        {
                            _cabDriverInformationList.Add(cabDriverInformation);
                        }
                    }
                }
            }
        }


        #endregion private methods





        /// <summary>
        /// This purpose of this method is to generate the XML used to create a boot image package from WinPE or to update an existing boot image package.
        /// </summary>
        /// <param name="bootImage">The boot image for which the package XML is created.</param>
        /// <param name="driverLibraryManifest">The OSD driver library manifest.</param>
        /// <param name="newImageParentDirectory">The parent directory of the new boot image.</param>
        /// <returns>The boot image package XML.</returns>
        public XmlDocument CreateBootImagePackageXml(BootImage bootImage, DriverLibraryManifest driverLibraryManifest, string newImageParentDirectory)
        {
            string activityMessage = String.Format("Creating boot image package XML.");
            OSDActivity.Write(activityMessage, OSDActivity.DriverLibraryImportCategories.WinPE);

            StringBuilder inputXml = new StringBuilder();
            string bootImagePackageXml = BOOT_IMAGE_XML_TEMPLATE;
            string relativeTo = "AdminUILocalInstallDir";
            if (!isAdminUI())
            {
                relativeTo = "SiteUncShare";
            }

            // The list must be filled before GetCabDriverInformation, because that method reads
            // only _cabDriverInformationList.
            BuildDriverInformationList(driverLibraryManifest);

            // The result is null when the list is empty, and reading OSVersion below then throws.
            CabDriverInformation cabDriverInfo = GetCabDriverInformation(bootImage);

            string description = GetBootImageDescription(bootImage.Description, driverLibraryManifest.Version);

            // If no description found, then build a description
            if(string.IsNullOrWhiteSpace(description))
            {
                StringBuilder descriptionLines = new StringBuilder();
                descriptionLines.AppendLine("Contains Torritix Drivers from " + Path.GetFileName(driverLibraryManifest.FileName));
                descriptionLines.AppendLine(String.Format("Generated by: {0}, {1}", Properties.Resources.ProductName, DateTime.Now.ToLocalTime()));
                description = descriptionLines.ToString();
            }
            // MinOsVersion follows the same rule as the CabInformation overload: major plus 4,
            // minor kept. For example, 6.3 becomes 10.3.
            Version osVersion = new Version(cabDriverInfo.OSVersion.Major + 4, cabDriverInfo.OSVersion.Minor);

            string imageName = String.Format("OEM_BOOT_IMAGE_{0}.wim", bootImage.Architecture);

            // Generate new name
            bootImage.Name = GenerateBootImageName(bootImage, driverLibraryManifest);

            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP01", "Creating boot image package xml");

            string newBootImagePath = Path.Combine(newImageParentDirectory, bootImage.Architecture, imageName);
            bootImage.PkgPath = newBootImagePath;

            bootImagePackageXml = bootImagePackageXml.Replace("%NAME%", bootImage.Name);
            bootImagePackageXml = bootImagePackageXml.Replace("%DESCRIPTION%", SecurityElement.Escape(description));
            bootImagePackageXml = bootImagePackageXml.Replace("%DRIVER_VERSION%", driverLibraryManifest.Version);
            bootImagePackageXml = bootImagePackageXml.Replace("%ARCHITECTURE%", bootImage.Architecture);
            bootImagePackageXml = bootImagePackageXml.Replace("%DRIVER_PACKAGE_SOURCE_PATH%", 
                                                              SecurityElement.Escape(cabDriverInfo.OSName + Path.DirectorySeparatorChar + cabDriverInfo.Architecture)).Replace("%RELATIVETO%", relativeTo);
            bootImagePackageXml = bootImagePackageXml.Replace("%BOOT_IMAGE_VERSION%", bootImage.OSVersion.ToString());
            bootImagePackageXml = bootImagePackageXml.Replace("%MIN_OS_VERSION%", osVersion.ToString());
            bootImagePackageXml = bootImagePackageXml.Replace("%NEW_BOOT_IMAGE_PATH%", SecurityElement.Escape(bootImage.PkgPath));
            bootImagePackageXml = bootImagePackageXml.Replace("%BOOT_IMAGE_PACKAGE_SOURCE_PATH%", SecurityElement.Escape(bootImage.PkgSourcePath));

            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image package xml information"));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image name: {0}", bootImage.Name));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image description: {0}", description));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image driver version: {0}", driverLibraryManifest.Version));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image architecture: {0}", bootImage.Architecture));
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CBP02", String.Format("Boot image package path: {0}", bootImage.PkgPath));

            OSDActivity.Write(String.Format("Boot image name: {0}", bootImage.Name), OSDActivity.DriverLibraryImportCategories.WinPE);
            // This records the old Description on bootImage, not the new description text written
            // into the XML.
            OSDActivity.Write(String.Format("Boot image description: {0}", bootImage.Description), OSDActivity.DriverLibraryImportCategories.WinPE);
            OSDActivity.Write(String.Format("Boot image driver version: {0}", driverLibraryManifest.Version), OSDActivity.DriverLibraryImportCategories.WinPE);
            OSDActivity.Write(String.Format("Boot image architecture: {0}", bootImage.Architecture), OSDActivity.DriverLibraryImportCategories.WinPE);
            OSDActivity.Write(String.Format("Boot image package path: {0}", bootImage.PkgPath), OSDActivity.DriverLibraryImportCategories.WinPE);

            XmlDocument bootImagePackageXmlNode = new XmlDocument();
            bootImagePackageXmlNode.LoadXml(bootImagePackageXml);
            activityMessage = "Successfully created package XML";
            Log.Write(LogLevelEnum.Warning, "OSDLIB-CBP03", activityMessage);
            OSDActivity.Write(activityMessage, OSDActivity.DriverLibraryImportCategories.WinPE);

            return bootImagePackageXmlNode;
        }

        /// <summary>
        /// Gets a cab driver info object from the list of driver info objects.
        /// </summary>
        /// <param name="bootImage">The boot image for which the appropriate drivers cab driver info object has to be matched.</param>
        /// <returns>The cab driver info object to use for bootImage.</returns>
        public CabDriverInformation GetCabDriverInformation(BootImage bootImage)
        {
            CabDriverInformation cabDriverInformation = null;
            // The fallbacks run in order. First comes the same architecture with the same major
            // and minor, then the same architecture with the same major, then any entry of the
            // same architecture. Last comes the first entry in the list, whatever its
            // architecture.
            IEnumerable<CabDriverInformation> exactFilteredList = _cabDriverInformationList.Where(cdi => bootImage.Architecture.Equals(cdi.Architecture, StringComparison.InvariantCultureIgnoreCase));
            // The filters are lazy LINQ queries, so each Count and FirstOrDefault below runs the
            // filter again over the current list.
            IEnumerable<CabDriverInformation> majorOSVersionFilteredList = exactFilteredList.Where(cdi => bootImage.OSVersion.Major == cdi.OSVersion.Major);

            CabDriverInformation exactMatch =
                majorOSVersionFilteredList.Where(cdi => bootImage.OSVersion.Minor == cdi.OSVersion.Minor).
                                           FirstOrDefault();

            if (exactMatch != null)
            {
                cabDriverInformation = exactMatch;
            }
            else if (majorOSVersionFilteredList.Count() > 0)
            {
                cabDriverInformation = majorOSVersionFilteredList.FirstOrDefault();
            }
            else if (exactFilteredList.Count() > 0)
            {
                cabDriverInformation = exactFilteredList.FirstOrDefault();
            }
            else
            {
                // When nothing matches the architecture, drivers built for another architecture
                // may be returned. An empty list gives null.
                cabDriverInformation = _cabDriverInformationList.FirstOrDefault();
            }
            return cabDriverInformation;
        }

        /// <summary>
        /// Invokes ConfigMgr's boot image object to inject drivers into the boot image according to the boot image packageXml.
        /// </summary>
        /// <param name="sccmObjectInstaller">Utility class containing SCCM methods.</param>
        /// <param name="bootImagePackageXml">Boot image package XML.</param>
        /// <param name="bootImage">The boot image being modified.</param>
        /// <param name="completeDestinationDirectory">The complete destination directory where the cab was expanded.</param>
        public void InjectDriversIntoBootImage(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, XmlDocument bootImagePackageXml, BootImage bootImage, 
                                               string completeDestinationDirectory)
        {
            XmlNode bootImagePackageInjectChangesNode = CreateInjectChangesnode(bootImagePackageXml, bootImage, completeDestinationDirectory);

            Log.Write(LogLevelEnum.Warning, "OSDLIB-IIB01", "Injecting drivers into boot image");
            // A null node, returned when an argument is invalid or the XML has no Name, is passed
            // on as it is.
            sccmObjectInstaller.ProcessBootImageInjection(bootImagePackageInjectChangesNode);
            Log.Write(LogLevelEnum.Warning, "OSDLIB-IIB02", "Successfully injected drivers into boot image");
        }


        /// <summary>
        /// Creates an inject changes node to be used in injection of boot image from a driver library.
        /// </summary>
        /// <param name="bootImagePackageXml">Boot image package XML.</param>
        /// <param name="bootImage">The boot image being modified.</param>
        /// <param name="completeDestinationDirectory">The complete destination directory where the cab was expanded.</param>
        /// <returns>The inject changes node, or null if it could not be created.</returns>
        public XmlNode CreateInjectChangesnode(XmlDocument bootImagePackageXml, BootImage bootImage, string completeDestinationDirectory)
        {

            XmlNode injectChangesNode = null;
            string activityMessage = "Creating list of drivers to be injected";
            Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN01", activityMessage);

            OSDActivity.Write(activityMessage, OSDActivity.DriverLibraryImportCategories.WinPE);

            if (bootImagePackageXml == null)
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN02", "Invalid parameter: bootImagePackageXml");
                return injectChangesNode;
            }
            if (bootImage == null)
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN03", "Invalid parameter: bootImage");
                return injectChangesNode;
            }
            if (String.IsNullOrEmpty(completeDestinationDirectory))
            {
                Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN04", "Invalid parameter: completeDestinationDirectory");
                return injectChangesNode;
            }

            StringBuilder inputXml = new StringBuilder();

            // DriverCab node.
            XmlNodeList driverCabNodes = bootImagePackageXml.SelectNodes("/WinPEImage/DriverCab");
            foreach (XmlNode driverCabNode in driverCabNodes)
            {
                // Every .inf file under the driver source folder, including subfolders, becomes
                // its own import entry. A missing folder makes Directory.GetFiles throw.
                string[] infFiles = Directory.GetFiles(Path.Combine(completeDestinationDirectory, Utilities.GetXmlAttribute(driverCabNode, "PackageSourcePath")), "*.inf", SearchOption.AllDirectories);
                foreach (string infFile in infFiles)
                {
                    // The file paths are XML escaped, so a path that contains "&" still parses
                    // in the fragment below.
                    inputXml.Append(IMPORT_DRIVER_XML_TEMPLATE.Replace("%DRIVER_SOURCE_PATH%", SecurityElement.Escape(infFile)));
                    activityMessage = string.Format("Injecting drivers into boot image: {0}", infFile);
                    Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN05", activityMessage);
                    OSDActivity.Write(activityMessage, OSDActivity.DriverLibraryImportCategories.WinPE);
                }
            }

            // BootImagePackage node.
            XmlNode bootImagePackageNameNode = bootImagePackageXml.SelectSingleNode("/WinPEImage/BootImagePackage/Name");
            if (bootImagePackageNameNode != null)
            {
                string bootImagePackageInjectChangesXml = BOOT_IMAGE_PACKAGE_INJECT_CHANGES_XML_TEMPLATE.Replace("%NAME%", bootImagePackageNameNode.InnerText);
                bootImagePackageInjectChangesXml = bootImagePackageInjectChangesXml.Replace("%IMPORT_DRIVERS%", inputXml.ToString());
                XmlDocumentFragment fragment = bootImagePackageXml.CreateDocumentFragment();
                // The fragment belongs to bootImagePackageXml, so the returned node can be used
                // with that document. The node is not attached to the document tree.
                fragment.InnerXml = bootImagePackageInjectChangesXml;

                XmlDocument fileDoc = new XmlDocument();
                // Parsing into a separate document only checks that the XML is well formed.
                // fileDoc is not used afterwards.
                fileDoc.LoadXml(bootImagePackageInjectChangesXml);
                // The template has one root element, so FirstChild is the
                // BootImagePackage_InjectChanges element.
                injectChangesNode = fragment.FirstChild;
                activityMessage = "Successfully created driver injection list";
                Log.Write(LogLevelEnum.Normal, "OSDLIB-CICN06", activityMessage);
                OSDActivity.Write(activityMessage, OSDActivity.DriverLibraryImportCategories.WinPE);
            }
            return injectChangesNode;
        }

        private delegate Message SccmLoggerDelegate(SccmObjectInstallerTorritixExtensions s, XmlNode bootImagePackageNode, FileInfo objFileInfo);
        #endregion Public Methods
    }
}
