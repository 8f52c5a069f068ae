using Torritix.CommonFramework.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// Utilities helpful in conjunction with the Windows ADK.
    /// </summary>
    public class TorritixIntegrationKitADKUtils
    {
        #region Constants
        /// <summary>
        /// This is the default path for the client extensions setup directory.
        /// </summary>
        public const string TorritixSetupFolderPath = @"XmlStorage\Extensions\bin\Deployment\Torritix\Client\setup";
        /// <summary>
        /// root registry hive for Windows Assessment an Deployment Kit (ADK)
        /// </summary>
        public const string RegistryRoot = @"HKEY_LOCAL_MACHINE";
        /// <summary>
        /// Kit version configuration file
        /// </summary>
        public const string EmbeddedResourceConfigFile = "Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.KitVersions.xml";
        /// <summary>
        /// Kit version configuration xsd file
        /// </summary>
        public const string EmbeddedResourceXsdFile = "Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.KitVersions.xsd";
        /// <summary>
        /// Kit XML Element
        /// </summary>
        public const string KitElement = "Kit";
        /// <summary>
        /// type XML Attribute
        /// </summary>
        public const string TypeAttribute = "type";
        /// <summary>
        /// existSequence XML Attribute
        /// </summary>
        public const string ExistSequenceAttribute = "existSequence";
        /// <summary>
        /// osMajor XML Attribute
        /// </summary>
        public const string OSMajorAttribute = "osMajor";
        /// <summary>
        /// osMinor XML Attribute
        /// </summary>
        public const string OSMinorAttribute = "osMinor";
        /// <summary>
        /// registrypath XML Attribute
        /// </summary>
        public const string RegistryPathAttribute = "registrypath";
        /// <summary>
        /// registrykey XML Attribute
        /// </summary>
        public const string RegistryKeyAttribute = "registrykey";
        #endregion

        /// <summary>
        /// Object that installs the new client command objects
        /// </summary>
        private SccmObjectInstaller sccmObjInstallerObj = new SccmObjectInstaller();

        /// <summary>
        /// A log folder is only set and created when the admin UI directory is known. Otherwise the
        /// installer keeps its own default LogDir.
        /// </summary>
        public TorritixIntegrationKitADKUtils()
        {
            string adminUiDir = IntegrationKitUtilities.GetAdminUIDir();

            if (!string.IsNullOrEmpty(adminUiDir))
            {
                sccmObjInstallerObj.LogDir = adminUiDir + TorritixSetupFolderPath;
                Directory.CreateDirectory(sccmObjInstallerObj.LogDir);
            }
        }

        #region ADK installation related methods
        /// <summary>
        /// This function finds the imagex.exe file (or tries to) in the ADK Install directory
        /// </summary>
        /// <param name="archType">Since imagex is over-architecture, this parameter is the 
        /// architecture type that is needed. Please use "amd64" or "x86" or "ia64"</param>
        /// <returns>The full path to the executable if it's found, null otherwise.</returns>
        public string GetADKImagexPath(string archType)
        {
            Log.Write(LogLevelEnum.Debug, "DIKAK-GAIP01", "Entering");
            try
            {
                // Validating the architecture first avoids the registry and XML work in GetADKPath
                // for bad input.
                if (!IsADKArchStringValid(archType))
                {
                    // Log error already produced by IsADKArchStringValid()
                    return null;
                }

                // Get the path to the current ADK installation.
                string adkFolder = GetADKPath();

                if (string.IsNullOrEmpty(adkFolder))
                {
                    //Log error.
                    Log.Write(LogLevelEnum.Error, "DIKAK-GAIP02", "Could not get the path to the ADK utilities.");
                    return null;
                }

                // This returns the tools architecture for the host, not the image architecture.
                // The path segment is therefore "amd64" or "x86", never "ia64".
                string tempString = GetADKToolsArchitecture(archType); // IMPORTANT: Since we are working with the tools
                // directory, we need to pass in the architecture of the machine itself, NOT the architecture of the
                // image we are servicing!

                // Get the full file name of imagex.exe
                string imagexFullFileName = Path.Combine(
                    adkFolder,
                    @"Assessment and Deployment Kit\Deployment Tools" + Path.DirectorySeparatorChar + tempString +
                    Path.DirectorySeparatorChar + @"DISM" + Path.DirectorySeparatorChar + @"imagex.exe");

                // Check the existence of the imagex.exe file
                if (!File.Exists(imagexFullFileName))
                {
                    // File not found! Can't continue.
                    Log.Write(LogLevelEnum.Error, "DIKAK-GAIP03", "Could not find the imagex.exe utility at : " + imagexFullFileName);
                    return null;
                }

                return imagexFullFileName;
            }
            catch (Exception ex)
            {
                //Set the output result string to the the error string and return null.
                Log.Write(LogLevelEnum.Error, "DIKAK-GAIP04", "Exception occurred in GetADKImagexPath:" + ex.StackTrace);
                return null;
            }
        }




        /// <summary>
        /// This function finds the dism.exe file (or tries to) in the ADK Install directory
        /// </summary>
        /// <param name="archType">The architecture type that is needed. Please use "amd64" or "x86" or "ia64"</param>
        /// <returns>The full path to the executable if it's found, null otherwise.</returns>
        public string GetADKDismPath(string archType)
        {
            Log.Write(LogLevelEnum.Debug, "DIKAU-GADP01", "Entering");
            try
            {
                if (!IsADKArchStringValid(archType))
                {
                    // Log error already produced by IsADKArchStringValid()
                    return null;
                }

                // Get the path to the current ADK installation.
                string adkFolder = GetADKPath();

                if (string.IsNullOrEmpty(adkFolder))
                {
                    //Log error.
                    Log.Write(LogLevelEnum.Error, "DIKAU-GADP02", "Could not get the path to the ADK utilities.");
                    return null;
                }

                string tempString = GetADKToolsArchitecture(archType); // IMPORTANT: Since we are working with the tools
                // directory, we need to pass in the architecture of the machine itself, NOT the architecture of the
                // image we are servicing!

                // Get the full file name of dism.exe
                string dismFullFileName = Path.Combine(
                    adkFolder,
                    @"Assessment and Deployment Kit\Deployment Tools" + Path.DirectorySeparatorChar + tempString +
                    Path.DirectorySeparatorChar + @"DISM" + Path.DirectorySeparatorChar + @"dism.exe");

                // Check the existence of the dism.exe file
                if (File.Exists(dismFullFileName))
                {
                    Log.Write(LogLevelEnum.Debug, "DIKAU-GADP03", "Found the dism.exe utility at : " + dismFullFileName);
                    return dismFullFileName;
                }
                else
                {
                    // File not found! Can't continue.
                    Log.Write(LogLevelEnum.Error, "DIKAU-GADP04", "Could not find the dism.exe utility at : " + dismFullFileName);
                    return null;
                }
            }
            catch (Exception ex)
            {
                //Set the output result string to the the error string and return null.
                Log.Write(LogLevelEnum.Error, "DIKAU-GADP05", "Exception occurred" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Returns true if ADK is installed.
        /// </summary>
        public bool AdkIsInstalled()
        {
            // GetADKPath rethrows any exception, so this method can throw instead of returning
            // false.
            return !string.IsNullOrWhiteSpace(this.GetADKPath());
        }






        /// <summary>
        /// This function gets the path to the Windows ADK install directory as stored in the registry
        /// </summary>
        /// <returns>The ADK install directory if it's found, an empty string otherwise.</returns>
        public string GetADKPath()
        {
            Log.Write(LogLevelEnum.Debug, "DIKAU-GAP01", "Entering");
            try
            {
                // Load and validate KitVersions.xml
                XmlSchemaSet sc = new XmlSchemaSet();
                // Both the schema and the kit list come from embedded resources. If a resource
                // name no longer matches, GetManifestResourceStream returns null, and the failure
                // surfaces as an exception that is logged and rethrown below.
                XmlSchema xsd = XmlSchema.Read(Assembly.GetExecutingAssembly().GetManifestResourceStream(EmbeddedResourceXsdFile), null);
                sc.Add(xsd);

                Stream xmlFileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(EmbeddedResourceConfigFile);
                XDocument doc = XDocument.Load(xmlFileStream);

                bool errors = false;
                string valError = string.Empty;
                // A schema error does not stop the load. It sets a flag, and only the last message
                // is kept for the log.
                doc.Validate(sc, (o, ex) =>
                {
                    // Item does not validate
                    errors = true;
                    valError = ex.Message;
                });
                // The same stream is parsed a second time into an XElement, so it has to be
                // rewound after XDocument.Load has read it to the end.
                xmlFileStream.Position = 0;
                // Kits are tried from the highest existSequence down, and the first registry entry
                // that has a non-blank value wins. For example, with sequences 1, 2 and 3, the
                // value for kit 3 is used if present, otherwise kit 2, and so on. Equal sequences
                // keep their file order because OrderByDescending is a stable sort.
                if (!errors)
                {
                    // Logic to find sequential ADK
                    var com = XElement.Load(xmlFileStream).Elements(KitElement).Select(kit => new Kit
                    {
                        Type = kit.Attribute(TypeAttribute).Value,
                        ExistSequence = int.Parse(kit.Attribute(ExistSequenceAttribute).Value),
                        OSMajor = kit.Attribute(OSMajorAttribute).Value,
                        OSMinor = kit.Attribute(OSMinorAttribute).Value,
                        RegistryPath = kit.Attribute(RegistryPathAttribute).Value,
                        RegistryKey = kit.Attribute(RegistryKeyAttribute).Value,
                    }).ToList().OrderByDescending(o => o.ExistSequence).ToList();
                    foreach (Kit k in com)
                    {
                        string adkPath = IntegrationKitUtilities.GetSafeRegistryStringValue(RegistryRoot, k.RegistryPath, k.RegistryKey);
                        if (!string.IsNullOrWhiteSpace(adkPath))
                        {
                            return adkPath;
                        }
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GAP02", "Error validating KitVersions xml file.  Error: " + valError);
                }
                // An empty string means that no kit was found or that validation failed. Callers
                // test for this with IsNullOrEmpty or IsNullOrWhiteSpace.
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Log and re-throw to allow calling method to handle.
                Log.Write(LogLevelEnum.Error, "DIKAU-GAP03", "Exception occurred in GetADKPath(): " + ex.Data + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace + "\n" + ex.TargetSite);
                throw;
            }
        }

        /// <summary>
        /// This function gets a FileInfo object pointing to the boot WIM file located in the ADK directory.
        /// </summary>
        /// <param name="archType">IA64, AMD64, or x86</param>
        /// <returns>FileInfo object pointing to WinPE.wim if it's found, null otherwise</returns>
        public FileInfo GetADKBootWim(string archType)
        {
            Log.Write(LogLevelEnum.Debug, "DIKAU-GABW01", "Entering");

            try
            {
                if (!IsADKArchStringValid(archType))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GABW02", "archType parameter (" + archType + " was invalid.");
                    return null;
                }

                // Get the path to where the ADK is installed
                string adkPath = GetADKPath();

                if (string.IsNullOrEmpty(adkPath))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GABW03", "Could not get the path to the ADK utilities.");
                    return null;
                }

                // Build a path to the boot WIM
                string winpeFullFileName = Path.Combine(adkPath,
                    @"Assessment and Deployment Kit\Windows Preinstallation Environment" + Path.DirectorySeparatorChar + archType + Path.DirectorySeparatorChar + @"en-us" + Path.DirectorySeparatorChar + @"winpe.wim");

                // Get a file info for the boot WIM indicated
                FileInfo winPeWimFileInfo = new FileInfo(winpeFullFileName);

                // new FileInfo never returns null, so only the File.Exists test decides this
                // branch.
                if ((!File.Exists(winpeFullFileName)) || (winPeWimFileInfo == null))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GABW04", "Could not get file info for the winpe.wim file ( " + winpeFullFileName + ")");
                    return null;
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "DIKAU-GABW05", "Found the winpe.wim file ( " + winPeWimFileInfo.FullName + ")");
                    return winPeWimFileInfo;
                }
            }
            catch (Exception ex)
            {
                // Log error
                Log.Write(LogLevelEnum.Error, "DIKAU-GABW06", "Exception occurred in GetADKBootWim:" + ex.StackTrace);
                return null;
            }
        }
        #endregion


        #region Package-related methods


        /// <summary>
        /// This verifies that the string passed in is one of the possible values we would expect for an architecture type.
        /// </summary>
        /// <param name="archType">Prospective string which contains a valid architecture (hopefully)</param>
        /// <returns>True if archType contains a valid architecture, false otherwise</returns>
        private bool IsADKArchStringValid(string archType)
        {
            try
            {
                // The comparison ignores case, so "AMD64" passes. Callers that build paths from
                // archType keep the caller's casing, which does no harm on a case-insensitive file
                // system.
                if ((string.Compare(archType, "x86", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(archType, "amd64", StringComparison.OrdinalIgnoreCase) == 0) ||
                    (string.Compare(archType, "ia64", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    return true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-IAASV01", "Error! Architecture type specified (" + archType + ") was not valid.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DIKAU-IAASV01", "Error! Exception occurred:" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// This function finds the an ADK Package's CAB file (or tries to) in the ADK Install directory, in the 
        /// "Winpe-ocs" sub-directory.
        /// </summary>
        /// <param name="packageName">The package to get a full path for, without the file extension.</param>
        /// <param name="archType">The architecture type to get the package for.</param>
        /// <returns>The full path to the package CAB if it's found, null otherwise.</returns>
        public string GetADKPackagePath(string packageName, string archType)
        {
            Log.Write(LogLevelEnum.Debug, "DIKAU-GAPP01", "Entering");

            try
            {
                if (string.IsNullOrEmpty(packageName))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GAPP02", "package name was not specified!");
                    return null;
                }

                if (!IsADKArchStringValid(archType))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GAPP03", "architecture type specified (" + archType + ") was not valid.");
                    return null;
                }

                // Get the path to the current ADK installation.
                string adkFolder = GetADKPath();

                if (string.IsNullOrEmpty(adkFolder))
                {
                    //Log error.
                    Log.Write(LogLevelEnum.Error, "DIKAU-GAPP04", "Could not get the path to the ADK utilities.");
                    return null;
                }


                // Package files do NOT contain the "-Package" portion of the name - we use those names internally only.
                packageName = packageName.Replace("-Package", string.Empty);

                // Package files do NOT contain the "WAIK30-" portion of the name either - we use those names internally only.
                packageName = packageName.Replace("WAIK30-", string.Empty);

                // Get the full file name of the provided package
                string packageFullFileName = Path.Combine(
                    adkFolder,
                    @"Assessment and Deployment Kit\Windows Preinstallation Environment", archType, @"WinPE_OCs", packageName + ".cab");

                // Check the existence of the package file
                if (!File.Exists(packageFullFileName))
                {
                    // File not found! Can't continue.
                    Log.Write(LogLevelEnum.Error, "DIKAU-GAPP05", "Package file name specified (" + packageFullFileName + ") could not be found!");
                    return null;
                }

                return packageFullFileName;
            }
            catch (Exception ex)
            {
                //Set the output result string to the the error string and return null.
                Log.Write(LogLevelEnum.Error, "DIKAU-GAPP06", "Exception occurred in GetADKPackagePath:" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// This function gets the ADK version information by examining the version info from dism.exe.
        /// </summary>
        /// <returns>Version object for the ADK if its version could be determined, null otherwise.</returns>
        public Version GetADKVersion()
        {
            Log.Write(LogLevelEnum.Debug, "DIKAU-GAV01", "Entering");
            try
            {
                // Get the version of dism.exe, which is done by checking the version of a current file in the ADK.
                FileVersionInfo dismFileVersionInfo = FileVersionInfo.GetVersionInfo(
                    GetADKDismPath(IntegrationKitUtilities.GetCPUArchitecture()));

                string ver = dismFileVersionInfo.ProductVersion;  // ProductVersion property gives the best results in this case.
                // new Version throws on a missing or non-numeric ProductVersion, and the catch
                // block turns that into null.
                Version retVal = new Version(ver);

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DIKAU-GAV02", "Exception occurred" + ex.StackTrace);
                // There are circumstances where this version detection may fail. Return null in that case.
                return null;
            }
        }

        /// <summary>
        /// This function gets the tools architecture string. Since the ADK is unlike older WAIK, it does not have amd64 tools available for ia64
        /// and the x86 tools are cross-platform. Use this function when looking in ADK version folders for the proper tools, as it will provide the expected architecture.
        /// </summary>
        /// <param name="imageArchitecture">Type of image being serviced: x86 amd64 or ia64 architecture.</param>
        /// <returns>ADK Tools architecture that matches the image</returns>
        public string GetADKToolsArchitecture(string imageArchitecture)
        {
            // Host and image combinations map to tools as follows: amd64 on amd64 uses amd64, ia64
            // on ia64 uses amd64, and every other pairing, including x86 images on a 64-bit host,
            // uses x86.
            try
            {
                if (!(IsADKArchStringValid(imageArchitecture)))
                {
                    Log.Write(LogLevelEnum.Error, "DIKAU-GATA01", "Error! archType parameter (" + imageArchitecture + ") was invalid.");
                    return null;
                }

                // The result of GetCPUArchitecture is compared as "amd64" or "ia64", even though
                // the variable name says 64-bit.
                string arch64Bit = IntegrationKitUtilities.GetCPUArchitecture();
                if (string.Compare(arch64Bit, "amd64", StringComparison.OrdinalIgnoreCase) == 0
                    && string.Compare(imageArchitecture, "amd64", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // On AMD64, for AMD64 use AMD64 tools.
                    return "amd64";
                }
                else if (string.Compare(arch64Bit, "ia64", StringComparison.OrdinalIgnoreCase) == 0
                    && string.Compare(imageArchitecture, "ia64", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // On IA64, for IA64 use AMD64 tools.
                    return "amd64";
                }
                else
                {
                    // On any other combination, use X86 tools.
                    return "x86";
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DIKAU-GATA01", "Error! Exception occurred: " + ex.Message);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Private class for storage of parsed XML configuration file content
        /// </summary>
        private class Kit
        {
            public string Type;
            public int ExistSequence;
            public string OSMajor;
            public string OSMinor;
            public string RegistryPath;
            public string RegistryKey;
        }
    }
}
