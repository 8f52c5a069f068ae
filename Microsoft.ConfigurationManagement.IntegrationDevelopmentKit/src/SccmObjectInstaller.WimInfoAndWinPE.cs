/*
 * Runs the external imaging tools against mounted WinPE images and WIM files, and finds the
 * per-node folders used for custom actions. Each WinPE method follows the same path. It validates
 * its inputs, then picks a tool and its argument syntax from the Major.Minor of
 * GetImagingToolVersion. It quotes the paths, runs the command through RunCommandLineWrapper, and
 * turns the exit code into an InstallerReturnValue. The WIM readers (architecture, version, system
 * root) all call GetWimInfo, which runs imagex /info again on every call and parses the XML block
 * from its console output. CreateCustomActionDir and GetCustomActionDir both build on
 * GetExtensionsDir; only the create method makes folders, so it must run before the get method can
 * succeed.
 */
using System;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.IO;
using System.Security.Principal;
using System.Diagnostics;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        #region "WinPE methods"
        #region "Install WinPE package"
        /// <summary>
        /// Installs a WinPE package to a mounted WIM.
        /// </summary>
        /// <param name="mountPath">The path that the WIM file has been mounted to.</param>
        /// <param name="packageName">The name of the WinPE package that we want to install to the mountPath.</param>
        /// <returns>InstallerReturnValue - Success, Error, InvalidParameter, IncompatibleImage</returns>
        private InstallerReturnValue InstallPackageToWinPe(string archType, string mountPath, string packageName)
        {
            // archType is passed on unchecked. The 6.0 branch ignores it, the 6.1 branch uses it
            // for both the DISM path and the package lookup, and the 6.2/6.3/10.0 branch uses it
            // only for the package lookup.
            Log.Write(LogLevelEnum.Debug, "SOI-IPTWP01", "Entering");
            // make sure we got valid parameters
            if (string.IsNullOrEmpty(mountPath) || (!Directory.Exists(mountPath)))
            {
                Log.Write(LogLevelEnum.Error, "SOI-IPTWP02", "mountPath directory (" + mountPath + ") does not exist");
                return InstallerReturnValue.InvalidParameter;
            }
            if (string.IsNullOrEmpty(packageName))
            {
                Log.Write(LogLevelEnum.Error, "SOI-IPTWP03", "packageName parameter was invalid");
                return InstallerReturnValue.InvalidParameter;
            }

            // make sure we have the path to the imaging utils
            if (string.IsNullOrEmpty(GetImagingToolPath()))
            {
                Log.Write(LogLevelEnum.Error, "SOI-IPTWP04", "Error! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }

            // The Major.Minor pair selects the tool family. 6.0 uses PEImg with its own syntax.
            // 6.1 uses an architecture-specific DISM. 6.2, 6.3 and 10.0 use the default DISM plus
            // an ADK package lookup. Any other version is rejected below with Error.
            Version imagingToolVersion = GetImagingToolVersion();
            string programToRun = String.Empty;
            string argumentsString = String.Empty;
            // Wrapping the mount path in quotes keeps a path with spaces as a single argument.
            // Every branch below embeds this already-quoted value, so it must happen before
            // argumentsString is built.
            mountPath = @"""" + mountPath + @"""";

            // WAIK
            if ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 0))
            {
                // On the 6.0 toolset, a package whose name contains "WAIK30" anywhere is refused
                // with InvalidParameter rather than being passed to the tool.
                if (packageName.Contains("WAIK30"))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-IPTWP05", "package specified (" + packageName + ") is not supported by this version of WAIK.");
                    return InstallerReturnValue.InvalidParameter;
                }
                programToRun = GetPeImgPath();
                // The package name goes in unquoted, e.g. packageName "WinPE-WMI-Package" and
                // mount C:\Mount give: /install=WinPE-WMI-Package "C:\Mount".
                argumentsString = @"/install=" + packageName + @" " + mountPath;
            }
            // Win7
            else if ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 1))
            {
                // On 6.1 and later, the XML package is treated as already satisfied
                // (case-insensitive name match). The method returns Success without checking that
                // the tool exists or running anything.
                if (string.Compare(packageName, "WinPE-XML-Package", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return InstallerReturnValue.Success;
                }
                programToRun = GetDismPath(archType);
                // Here the name is resolved to a package file on disk. If no path comes back, the
                // method returns Error without logging a reason at this level.
                string packagePath = this.GetPackagePath(packageName, archType);
                if (string.IsNullOrWhiteSpace(packagePath))
                {
                    return InstallerReturnValue.Error;
                }
                packagePath = "\"" + packagePath + "\"";
                // Both paths end up quoted, e.g. /image="C:\Mount" /Add-Package
                // /PackagePath:"D:\Packages\pkg.cab".
                argumentsString = @"/image=" + mountPath + @" /Add-Package /PackagePath:" + packagePath;
            }
            // Win8 and Win10
            else if (((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 2)) ||
                     ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 3)) ||
                     ((imagingToolVersion.Major == 10) && (imagingToolVersion.Minor == 0)))
            {
                if (string.Compare(packageName, "WinPE-XML-Package", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return InstallerReturnValue.Success;
                }
                // Unlike the 6.1 branch, DISM is located without the architecture; archType only
                // affects which package file is found.
                programToRun = GetDismPath();
                TorritixIntegrationKitADKUtils ADKUtils = new TorritixIntegrationKitADKUtils();
                // For these toolsets the package file comes from the ADK helper rather than
                // GetPackagePath. An empty or whitespace result aborts with Error, as in the 6.1
                // branch.
                string packagePath = ADKUtils.GetADKPackagePath(packageName, archType);
                if (string.IsNullOrWhiteSpace(packagePath))
                {
                    return InstallerReturnValue.Error;
                }
                packagePath = @"""" + packagePath + @"""";
                argumentsString = @"/image=" + mountPath + @" /Add-Package /PackagePath:" + packagePath;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-IPTWP06", "WAIK version is not supported");
                return InstallerReturnValue.Error;
            }

            // make sure the binary is exists
            if (File.Exists(programToRun) == false)
            {
                // This single existence check covers whichever tool the branch above chose, so a
                // PEImg or DISM path that resolves to a missing file fails here before any process
                // starts.
                Log.Write(LogLevelEnum.Error, "SOI-IPTWP07", "Could not find the WAIK utility at: " + programToRun);
                return InstallerReturnValue.Error;
            }

            Log.Write(LogLevelEnum.Debug, "SOI-IPTWP08", "argument string: " + argumentsString);

            // The tool runs with its own folder as the working directory.
            string workingDirectory = GetFileParentDirectory(programToRun);
            string cmdLineStdOutput = string.Empty;
            // 60 seconds is the limit passed to RunCommandLineWrapper. Any return value other than
            // 0 or the special code below ends up as Error.
            int processTimeout = 60; // in seconds
            int processRet = RunCommandLineWrapper(programToRun, workingDirectory, argumentsString, processTimeout, ref cmdLineStdOutput);
            Log.Write(LogLevelEnum.Debug, "SOI-IPTWP09", "Return value from running the command line = " + processRet.ToString());
            // -2146498530 is 0x800F081E read as a signed 32-bit int (2148468766 - 4294967296). It
            // maps to IncompatibleImage so callers can tell it apart from a general Error.
            if (processRet == -2146498530) // HEX: 0x800F081E
            {
                return InstallerReturnValue.IncompatibleImage;
            }
            else if (processRet != 0) // There was an error running the command line, return error
            {
                // The standard output captured in cmdLineStdOutput is not examined; only the
                // numeric return value decides the result.
                return InstallerReturnValue.Error;
            }

            return InstallerReturnValue.Success;
        }
        #endregion

        #region "Change WinPE Scratchspace"
        /// <summary>
        /// Changes the scratchspace size for a mounted WinPE image.
        /// This version defaults the architecture parameter to "x86" 
        /// for backwards-compatibility with previous versions of the Integration Kit
        /// </summary>
        /// <param name="mountPath">The path that the WIM file has been mounted to.</param>
        /// <param name="scratchSize">use 32, 64, 128, 256 or 512</param>
        /// <returns>InstallerReturnValue - Success, Error, InvalidParameter</returns>
        private InstallerReturnValue ChangeWinPeScratchSpace(string mountPath, string scratchSize)
        {
            // Older callers that pass no architecture get the x86 DISM on the 6.1 toolset; the
            // other toolsets do not use the architecture in this method.
            return ChangeWinPeScratchSpace(mountPath, scratchSize, SccmObjectInstaller.ARCHITECTURE_STRING_X86);
        }

        /// <summary>
        /// Changes the scratchspace size for a mounted WinPE image.
        /// </summary>
        /// <param name="mountPath">The path that the WIM file has been mounted to.</param>
        /// <param name="scratchSize">use 32, 64, 128, 256 or 512</param>
        /// <returns>InstallerReturnValue - Success, Error, InvalidParameter</returns>
        private InstallerReturnValue ChangeWinPeScratchSpace(string mountPath, string scratchSize, string archType)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-CWPSS01", "Entering");
            // The tool path is checked before the parameters, so a missing toolset yields Error
            // even when the arguments are also bad. Unlike InstallPackageToWinPe, the tool
            // directory must also exist on disk.
            string imagingToolsPath = GetImagingToolPath();
            // make sure we have the path to the imaging utils
            if (string.IsNullOrEmpty(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS02", "Error! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }
            else if (!Directory.Exists(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS03", "Path to the imaging utilities does not exist.");
                return InstallerReturnValue.Error;
            }
            // make sure we got valid parameters
            if (string.IsNullOrEmpty(scratchSize))
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS04", "scratchSize parameter was null");
                return InstallerReturnValue.InvalidParameter;
            }
            if (string.IsNullOrEmpty(mountPath) || (!Directory.Exists(mountPath)))
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS05", "mountPath directory (" + mountPath + ") does not exist");
                return InstallerReturnValue.InvalidParameter;
            }
            // An unrecognised architecture string fails with InvalidParameter here, whereas
            // GetWimInfo substitutes x86 for the same case.
            if (!IsWaikArchStringValid(archType))
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS06", "Architecture type specified (" + archType + ") was invalid.");
                return InstallerReturnValue.InvalidParameter;
            }
            // make sure scratchSize is valid
            if ((string.Compare(scratchSize, "32") == 0) ||
                (string.Compare(scratchSize, "64") == 0) ||
                (string.Compare(scratchSize, "128") == 0) ||
                (string.Compare(scratchSize, "256") == 0) ||
                (string.Compare(scratchSize, "512") == 0))
            {
                // all set
                Log.Write(LogLevelEnum.Debug, "SOI-CWPSS07", "Scratchspace size " + scratchSize + " is valid");
            }
            else
            {
                // Only the exact strings 32, 64, 128, 256 and 512 pass; forms such as "064", "
                // 128" or "1024" reach this branch and return InvalidParameter.
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS08", "Scratchspace size " + scratchSize + " was invalid");
                return InstallerReturnValue.InvalidParameter;
            }

            // The tool version picks both the program and the syntax, as in InstallPackageToWinPe.
            // The 6.0 branch additionally enforces a minimum build.
            Version imagingToolVersion = GetImagingToolVersion();
            string programToRun = String.Empty;
            string argumentsString = String.Empty;
            mountPath = "\"" + mountPath + "\"";
            // WAIK
            if ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 0))
            {
                // scratchspace can only be set on WAIK28 or later
                Version minVer = new Version("6.0.6001.18000");
                // Version.CompareTo compares field by field, so e.g. a tool reporting 6.0.6000.0
                // is below 6.0.6001.18000 and scratch space is refused with Error.
                if (imagingToolVersion.CompareTo(minVer) < 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-CWPSS09", "Current WAIK version is " + imagingToolVersion.ToString() + " but is required to be at least " + minVer.ToString() + ". Not setting scratchspace.");
                    return InstallerReturnValue.Error;
                }

                programToRun = GetPeImgPath();
                // Example with scratchSize 128 and mount C:\Mount: /scratchspace=128 "C:\Mount".
                argumentsString = @"/scratchspace=" + scratchSize + @" " + mountPath;
            }
            else if ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 1))
            {
                programToRun = GetDismPath(archType);
                // Example: /image="C:\Mount" /Set-ScratchSpace:128. The 6.1 toolset uses the
                // architecture-specific DISM.
                argumentsString = @"/image=" + mountPath + @" /Set-ScratchSpace:" + scratchSize;
            }
            else if (((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 2)) ||
                     ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 3)) ||
                     ((imagingToolVersion.Major == 10) && (imagingToolVersion.Minor == 0)))
            {
                // The same DISM syntax as 6.1, but DISM is found without the architecture.
                programToRun = GetDismPath();
                argumentsString = @"/image=" + mountPath + @" /Set-ScratchSpace:" + scratchSize;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS10", "WAIK version is not supported");
                return InstallerReturnValue.Error;
            }

            // make sure the binary is exists
            if (File.Exists(programToRun) == false)
            {
                Log.Write(LogLevelEnum.Error, "SOI-CWPSS11", "Could not find the WAIK utility at: " + programToRun);
                return InstallerReturnValue.Error;
            }

            Log.Write(LogLevelEnum.Debug, "SOI-CWPSS12", "Running command line: " + programToRun);
            Log.Write(LogLevelEnum.Debug, "SOI-CWPSS12", "argument string: " + argumentsString);

            string workingDirectory = GetFileParentDirectory(programToRun);
            string cmdLineStdOutput = string.Empty;
            int processTimeout = 60; // in seconds
            int processRet = RunCommandLineWrapper(programToRun, workingDirectory, argumentsString, processTimeout, ref cmdLineStdOutput);
            Log.Write(LogLevelEnum.Debug, "SOI-CWPSS13", "Return value from running the command line = " + processRet.ToString());

            // There is no special exit code here: anything other than 0 is Error.
            if (processRet != 0) // There was an error running the command line, return error
            {
                return InstallerReturnValue.Error;
            }

            return InstallerReturnValue.Success;
        }
        #endregion

        #region "Prep WinPE Image"
        /// <summary>
        /// Runs 'prep' on a mounted WinPE image.
        /// </summary>
        /// <param name="mountPath">The path that the WIM file has been mounted to.</param>
        /// <returns>InstallerReturnValue - Success, Error, InvalidParameter</returns>
        private InstallerReturnValue PrepWinPeImage(string mountPath)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-PWPI01", "Entering");
            // make sure we have the path to the imaging utils
            if (string.IsNullOrEmpty(GetImagingToolPath()))
            {
                Log.Write(LogLevelEnum.Error, "SOI-PWPI02", "Error! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }
            // make sure we got valid parameters
            if (string.IsNullOrEmpty(mountPath) || (!Directory.Exists(mountPath)))
            {
                Log.Write(LogLevelEnum.Error, "SOI-PWPI03", "mountPath directory (" + mountPath + ") does not exist");
                return InstallerReturnValue.InvalidParameter;
            }

            // Only the 6.0 toolset needs a prep step. Newer versions return Success immediately,
            // and unknown versions return Error.
            Version imagingToolVersion = GetImagingToolVersion();
            string programToRun = String.Empty;
            string argumentsString = String.Empty;
            string workingDirectory = String.Empty;

            // WAIK
            if ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 0))
            {
                programToRun = GetPeImgPath();
                // The working directory is set inside this branch because it is the only branch
                // that goes on to run a command.
                workingDirectory = GetFileParentDirectory(programToRun);

                // The mount path is quoted inline here rather than reassigned. Example: /prep /f
                // "C:\Mount".
                argumentsString = @"/prep /f """ + mountPath + @"""";
            }
            else if (((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 1)) ||
                   ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 2)) ||
                   ((imagingToolVersion.Major == 6) && (imagingToolVersion.Minor == 3)) ||
                   ((imagingToolVersion.Major == 10) && (imagingToolVersion.Minor == 0)))
            {
                // For 6.1, 6.2, 6.3 and 10.0 the step is skipped with Success, without checking
                // any tool on disk.
                Log.Write(LogLevelEnum.Debug, "SOI-PWPI04", "not required, skipping.");
                return InstallerReturnValue.Success;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-PWPI05", "WAIK version is not supported");
                return InstallerReturnValue.Error;
            }
            // Reached only from the 6.0 branch. Note that the existence of the PEImg file is not
            // checked before it runs.
            Log.Write(LogLevelEnum.Debug, "SOI-PWPI06", "Running : " + programToRun);

            string cmdLineStdOutput = string.Empty;
            // Prep gets 90 seconds, longer than the 60 seconds used for package installs and
            // scratch space.
            int processTimeout = 90; // in seconds
            Log.Write(LogLevelEnum.Debug, "SOI-PWPI07", "argument string : " + argumentsString);
            int processRet = RunCommandLineWrapper(programToRun, workingDirectory, argumentsString, processTimeout, ref cmdLineStdOutput);

            // Return value 2 is treated as "already prepped" and counts as success, so running
            // prep twice on the same image does not fail.
            if (processRet == 2)
            {
                // already been prepped
                Log.Write(LogLevelEnum.Debug, "SOI-PWPI08", "This WinPE image has already run the 'Prep' process. Continuing...");
            }
            else if (processRet != 0) // There was an error running the command line, return error
            {
                Log.Write(LogLevelEnum.Error, "SOI-PWPI09", "Error [" + processRet.ToString() + "] occurred running the command line");
                return InstallerReturnValue.Error;
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PWPI10", "Successfully ran 'prep' on the WinPE image");
            }

            return InstallerReturnValue.Success;
        }
        #endregion
        #endregion

        #region "WIM file methods"

        /// <summary>
        /// Overload that reads WIM metadata with an x86 default architecture. Every WIM reader in
        /// this class calls this one.
        /// </summary>
        private XmlDocument GetWimInfo(string wimFile)
        {
            return GetWimInfo(wimFile, ARCHITECTURE_STRING_X86);
        }

        /// <summary>
        /// Returns the parsed imagex /info XML for wimFile. It returns null on missing tools or
        /// file, a nonzero exit code, or XML that fails to parse. If no XML block is found, it
        /// returns an empty document with no root element.
        /// </summary>
        private XmlDocument GetWimInfo(string wimFile, string architecture)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GWI01", "Entering");
            string imagingToolsPath = GetImagingToolPath();
            // make sure we have the path to the imaging utils
            if (string.IsNullOrEmpty(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWI02", "Error! Could not get the path to the imaging utilities.");
                return null;
            }
            else if (!Directory.Exists(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWI03", "Path to the imaging utilities does not exist.");
                return null;
            }
            // make sure we got valid parameters
            if (string.IsNullOrEmpty(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWI04", "wimFile parameter was null");
                return null;
            }
            else if (!File.Exists(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWI05", "Path to the WAIK utilities does not exist.");
                return null;
            }
            // An invalid architecture is not an error here: it is logged at Debug level and
            // replaced by x86.
            if (!IsWaikArchStringValid(architecture))
            {
                Log.Write(LogLevelEnum.Debug, "SOI-GWI06", "Value of architecture parameter was invalid. Using 'x86' by default.");
                architecture = ARCHITECTURE_STRING_X86;
            }
            // The imagex binary is chosen from the host CPU architecture reported by
            // IntegrationKitUtilities. An empty path returns null without an extra log entry at
            // this level.
            string programToRun = GetImagexPath(IntegrationKitUtilities.GetCPUArchitecture());
            if (string.IsNullOrEmpty(programToRun))
            {
                return null;
            }

            string workingDirectory = GetFileParentDirectory(programToRun);
            // Example: wimFile C:\Images\boot.wim gives the arguments /info "C:\Images\boot.wim".
            string argumentsString = @"/info """ + wimFile + @"""";

            XmlDocument xmldoc = new XmlDocument();
            string wimXml = string.Empty, cmdLineStdOutput = string.Empty;
            int processTimeout = 30; // in seconds
            Log.Write(LogLevelEnum.Debug, "SOI-GWI07", "Running : " + programToRun);
            Log.Write(LogLevelEnum.Debug, "SOI-GWI07", "argument string : " + argumentsString);
            // 30 seconds is the limit for the info query; the full standard output comes back in
            // cmdLineStdOutput.
            int processRet = RunCommandLineWrapper(programToRun, workingDirectory, argumentsString, processTimeout, ref cmdLineStdOutput);
            Log.Write(LogLevelEnum.Debug, "SOI-GWI08", "Return value from running the command line = " + processRet.ToString() + cmdLineStdOutput);

            if (processRet == 0)
            {
                bool startXml = false;
                // Splitting on both CRLF and bare LF handles either line ending.
                // RemoveEmptyEntries drops blank lines so they add nothing to the XML.
                foreach (string cmdLineLine in cmdLineStdOutput.Split(new string[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // the XML output from imagex.exe begins with "<WIM>"
                    if (cmdLineLine.Contains("<WIM>")) // Should normally start at position 0, but not if the console has emitted extra garbage
                    {
                        // Once the opening tag is seen, this line and every later line are
                        // collected; any console text before it is skipped.
                        startXml = true;
                    }
                    if (startXml)
                    {
                        // Append the line to the resulting output
                        wimXml += cmdLineLine.Trim();
                    }
                    // ...and ends with "</WIM>"
                    if (cmdLineLine.Contains("</WIM>"))
                    {
                        // Collection stops at the line with the closing tag; later output is
                        // ignored. Without a closing tag, everything to the end of the output is
                        // kept.
                        break;
                    }
                }
                Log.Write(LogLevelEnum.Debug, "SOI-GWI09", "Output XML from WIM file: \n" + wimXml);
                try
                {
                    // If no block was found, xmldoc stays empty and is still returned. Callers
                    // then get null from their XPath lookups rather than from this method.
                    if (!string.IsNullOrEmpty(wimXml))
                    {
                        xmldoc.LoadXml(wimXml);
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-GWI10", "Output XML from WIM file: is null");
                    }
                }
                catch (Exception e)
                {
                    // A parse failure logs the collected text with the exception message and
                    // returns null, so callers treat it like a failed run.
                    Log.Write(LogLevelEnum.Error, "SOI-GWI11", "Exception occurred trying to load the XML string into the XmlDocument./n" + wimXml + e.Message);
                    return null;
                }
                return xmldoc;
            }
            // A nonzero exit code from imagex returns null without parsing any output.
            return null;
        }

        /// <summary>
        /// Reads the ARCH value of one image through GetWimInfo and converts the numeric code into
        /// one of this class's architecture strings. Returns null on any failure or unknown code.
        /// </summary>
        private string GetWimArchitecture(string wimFile, int index)
        {
            if (string.IsNullOrEmpty(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWA01", "wimFile parameter was null or empty");
                return null;
            }

            XmlDocument xmldoc = GetWimInfo(wimFile);
            if (xmldoc == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWA02", "Could not get XML info from WIM file");
                return null;
            }

            if (index == 0)
            {
                // Index 0 is treated as the first image. Other values are used as given, so a
                // negative index simply finds no IMAGE node.
                index = 1;
            }
            // Example: index 2 gives the XPath //IMAGE[@INDEX='2']/WINDOWS/ARCH, matching the
            // INDEX attribute as text.
            XmlNode archNode = IntegrationKitUtilities.GetXmlNode(xmldoc, "//IMAGE[@INDEX='" + index.ToString() + "']/WINDOWS/ARCH");
            if (archNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWA03", "Could not get architecture for image with an index of [" + index.ToString() + "]");
                return null;
            }

            // "." reads the ARCH node's own value; an empty value is logged and returns null.
            string arch = IntegrationKitUtilities.GetXmlNodeValue(archNode, ".");
            if (string.IsNullOrEmpty(arch))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWA04", "Could not get the value within the 'ARCH' node of the image");
                return null;
            }

            // The mapping follows the code: "0" becomes x86, "9" becomes amd64, "6" becomes ia64.
            // Any other text, including padded forms such as " 9", returns null.
            switch (arch)
            {
                case "0": // WinPE 1.x
                    Log.Write(LogLevelEnum.Debug, "SOI-GWA05", "ARCH = 0. Converting to 'x86'");
                    arch = ARCHITECTURE_STRING_X86;
                    break;
                case "9":
                    Log.Write(LogLevelEnum.Debug, "SOI-GWA06", "ARCH = 9. Converting to 'amd64'");
                    arch = ARCHITECTURE_STRING_AMD64;
                    break;
                case "6":
                    Log.Write(LogLevelEnum.Debug, "SOI-GWA07", "ARCH = 6. Converting to 'ia64'");
                    arch = ARCHITECTURE_STRING_IA64;
                    break;
                default:
                    Log.Write(LogLevelEnum.Debug, "SOI-GWA08", "ARCH = '" + arch + "'. This is an invalid value.");
                    arch = null;
                    break;
            }
            return arch;
        }

        /// <summary>
        /// This function checks to see if a WIM file is a Win7 image or not
        /// </summary>
        /// <param name="wimFile">The WIM file to check</param>
        /// <param name="index">The index of the image within the WIM file</param>
        /// <returns>true if it is, false if it is not</returns>
        private bool IsWin7Wim(string wimFile, int index)
        {
            // File.Exists is false for null or empty paths as well, so those return false here
            // without reaching GetWimVersion.
            if (!File.Exists(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-IW7W01", "WIM file specified (" + wimFile + ") is invalid.");
                return false;
            }

            if (index < 1)
            {
                Log.Write(LogLevelEnum.Error, "SOI-IW7W02", "image index specified was < 1 (value specified = " + index.ToString() + ").");
                return false;
            }

            // GetWimVersion repeats the file and index checks and runs imagex again; a null result
            // falls through to false.
            Version imageVersion = GetWimVersion(wimFile, index);

            // Only Major 6 with Minor 1 counts. Build and service-pack fields are ignored, so
            // 6.1.7600.0 and 6.1.7601.x both return true.
            if ((imageVersion != null) && (imageVersion.Major == 6) && (imageVersion.Minor == 1))
            {
                // we are Win7!
                Log.Write(LogLevelEnum.Debug, "SOI-IW7W03", "image index specified is a Win7 image (version " + imageVersion.ToString() + ")");
                return true;
            }
            // we are not Win7
            Log.Write(LogLevelEnum.Debug, "SOI-IW7W04", "image index specified is a not Win7 image (version " + imageVersion + ")");
            return false;
        }

        /// <summary>
        /// Defaults to the first image in the WIM.
        /// </summary>
        private Version GetWimVersion(string wimFile)
        {
            return GetWimVersion(wimFile, 1); // default to image index 1
        }

        /// <summary>
        /// Builds a four-part Version from the VERSION fields of one image. Returns null if the
        /// file, the index, the WIM info or the IMAGE node is missing.
        /// </summary>
        private Version GetWimVersion(string wimFile, int index)
        {
            if (!File.Exists(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWV01", "WIM file specified (" + wimFile + ") is invalid.");
                return null;
            }

            if (index < 1)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWV02", "image index specified was < 1 (value specified = " + index.ToString() + ").");
                return null;
            }

            // Each call runs imagex /info again through GetWimInfo; nothing is cached between
            // calls.
            XmlDocument wimXml = GetWimInfo(wimFile);
            if (wimXml == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWV03", "Could not get the info from the WIM file: " + wimFile);
                return null;
            }

            // The IMAGE node is looked up by its INDEX attribute, so index 1 means INDEX='1' in
            // imagex's XML, not the first node by position.
            XmlNode imageNode = IntegrationKitUtilities.GetXmlNode(wimXml, "//IMAGE[@INDEX='" + index.ToString() + "']");
            if (imageNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWV03", "Could not find information for image index " + index.ToString());
                return null;
            }

            // The relative ".//" paths search anywhere below this IMAGE node, so the VERSION
            // element does not have to be a direct child.
            string major = IntegrationKitUtilities.GetXmlNodeValue(imageNode, ".//VERSION/MAJOR");
            string minor = IntegrationKitUtilities.GetXmlNodeValue(imageNode, ".//VERSION/MINOR");
            string build = IntegrationKitUtilities.GetXmlNodeValue(imageNode, ".//VERSION/BUILD");
            string spbuild = IntegrationKitUtilities.GetXmlNodeValue(imageNode, ".//VERSION/SPBUILD");

            // Any field that is missing or not an integer becomes "0" so the Version constructor
            // still gets four parts. Example: MAJOR 6, MINOR 1, BUILD 7600 and no SPBUILD give
            // 6.1.7600.0.
            int temp = 0;
            if (!int.TryParse(major, out temp))
            {
                major = "0";
            }
            if (!int.TryParse(minor, out temp))
            {
                minor = "0";
            }
            if (!int.TryParse(build, out temp))
            {
                build = "0";
            }
            if (!int.TryParse(spbuild, out temp))
            {
                spbuild = "0";
            }

            Version wimVersion = new Version(major + "." + minor + "." + build + "." + spbuild);
            return wimVersion;
        }

        /// <summary>
        /// Defaults to the first image in the WIM.
        /// </summary>
        private string GetWimSystemRoot(string wimFile)
        {
            return GetWimSystemRoot(wimFile, 1);
        }

        /// <summary>
        /// Returns the SYSTEMROOT text of one image from the imagex XML, or null on any validation,
        /// tool or lookup failure.
        /// </summary>
        private string GetWimSystemRoot(string wimFile, int index)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GWSR01", "Entering");
            string imagingToolsPath = GetImagingToolPath();
            // make sure we have the path to the imaging utils
            if (string.IsNullOrEmpty(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR02", "Error! Could not get the path to the imaging utilities.");
                return null;
            }
            else if (!Directory.Exists(imagingToolsPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR03", "Path to the imaging utilities does not exist.");
                return null;
            }
            // make sure we got valid parameters
            if (string.IsNullOrEmpty(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR04", "wimFile parameter was null");
                return null;
            }
            else if (!File.Exists(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR05", "Path to the WIM file does not exist.");
                return null;
            }

            if (index < 1)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR06", "image index specified was < 1 (value specified = " + index.ToString() + ").");
                return null;
            }

            // The info query uses GetWimInfo's x86 default; the XML is fetched fresh on each call.
            XmlDocument wimXml = GetWimInfo(wimFile);
            if (wimXml == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR07", "Could not get XML info from WIM file!");
                return null;
            }

            XmlNode imageNode = IntegrationKitUtilities.GetXmlNode(wimXml, "//IMAGE[@INDEX='" + index.ToString() + "']");
            if (imageNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR08", "Could not get the IMAGE (index=" + index.ToString() + ") node from the WIM file XML info output!");
                return null;
            }
            // The value is read from a SYSTEMROOT element anywhere below the chosen IMAGE node. An
            // empty or missing value counts as failure and returns null.
            string systemRoot = IntegrationKitUtilities.GetXmlNodeValue(imageNode, ".//SYSTEMROOT");
            if (string.IsNullOrEmpty(systemRoot))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWSR09", "SYSTEMROOT was empty in WIM file XML info!");
                return null;
            }

            return systemRoot;
        }
        #endregion

        /// <summary>
        /// Returns the base Extensions folder under the admin UI directory. The node is only
        /// validated; its content does not affect the path.
        /// </summary>
        private DirectoryInfo GetExtensionsDir(XmlNode node)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                // XML comments are skipped silently with null. Other invalid nodes are logged as
                // errors, so callers iterating over child nodes can pass comments without noise.
                if (node.NodeType == XmlNodeType.Comment)
                {
                    return null;
                }
                Log.Write(LogLevelEnum.Error, "SOI-GED01", "node parameter passed in to ProcessCustomAction was not a valid XML element. Cannot continue.");
                return null;
            }
            string packageXmlBasePath = string.Empty;

            packageXmlBasePath = IntegrationKitUtilities.GetAdminUIDir();
            // The trailing backslash matters: the callers append "Actions\" directly to FullName,
            // which keeps this separator.
            packageXmlBasePath += "\\XmlStorage\\Extensions\\";
            if (!Directory.Exists(packageXmlBasePath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GED02", "Error! Could not find base Extensions directory at: " + packageXmlBasePath);
                return null;
            }
            return new DirectoryInfo(packageXmlBasePath);
        }
        /// <summary>
        /// Ensures the folder Extensions\Actions\&lt;NodeGuid&gt; exists for this node, creating
        /// the Actions folder and the node folder as needed, and returns it.
        /// </summary>
        private DirectoryInfo CreateCustomActionDir(XmlNode node)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    return null;
                }
                Log.Write(LogLevelEnum.Error, "SOI-CCAD01", "node parameter passed in to CreateCustomActionDir was not a valid XML element. Cannot continue.");
                return null;
            }

            DirectoryInfo extensionsDir = this.GetExtensionsDir(node);
            if (extensionsDir == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-CCAD02", "Error! Could not get the path to the Extensions directory.");
                return null;
            }

            // Example: an admin UI directory of C:\AdminUI gives
            // C:\AdminUI\XmlStorage\Extensions\Actions\ here.
            string ActionRootPath = extensionsDir.FullName + "Actions\\";
            if (!Directory.Exists(ActionRootPath))
            {
                if (Directory.CreateDirectory(ActionRootPath) == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-CCAD03", "Error! Could not find base Extensions directory at: " + ActionRootPath);
                    return null;
                }
            }

            DirectoryInfo customActionDir = null;

            // The folder name is the text of the NodeGuid element found anywhere below the node,
            // appended as given.
            string nodeGuid = IntegrationKitUtilities.GetXmlNodeValue(node, ".//NodeGuid");

            if (!Directory.Exists(ActionRootPath + nodeGuid))
            {
                try
                {
                    // Exceptions from folder creation (access, invalid name, IO) are logged and
                    // turned into null, so callers see one failure value.
                    customActionDir = Directory.CreateDirectory(ActionRootPath + nodeGuid);
                }
                catch (Exception exx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-CCAD04", "Exception occurred while trying to create the custom action directory: " + ActionRootPath + nodeGuid + "\n" + exx.Data);
                    return null;
                }
            }
            else
            {
                // An existing folder is reused as is, so repeated calls for the same node return
                // the same folder without error.
                customActionDir = new DirectoryInfo(ActionRootPath + nodeGuid);
            }

            return customActionDir;
        }

        /// <summary>
        /// Lookup-only counterpart of CreateCustomActionDir. It builds the same
        /// Actions\&lt;NodeGuid&gt; path but never creates anything, and returns null if the folder
        /// is absent.
        /// </summary>
        private DirectoryInfo GetCustomActionDir(XmlNode node)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    return null;
                }
                Log.Write(LogLevelEnum.Error, "SOI-GCAD01", "node parameter passed in to GetCustomActionDir was not a valid XML element. Cannot continue.");
                return null;
            }

            DirectoryInfo extensionsDir = this.GetExtensionsDir(node);
            if (extensionsDir == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GCAD02", "Error! Could not get the path to the Extensions directory.");
                return null;
            }

            DirectoryInfo customActionDir = null;

            string nodeGuid = IntegrationKitUtilities.GetXmlNodeValue(node, ".//NodeGuid");

            string customActionDirPath = extensionsDir.FullName + "Actions\\" + nodeGuid;
            // A missing folder means CreateCustomActionDir has not run for this NodeGuid. It is
            // logged as an error and returns null.
            if (!Directory.Exists(customActionDirPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GCAD03", "Custom action directory not found : " + customActionDirPath);
                return null;
            }

            customActionDir = new DirectoryInfo(customActionDirPath);

            return customActionDir;
        }
    }
}
