using System;
using System.IO;
using System.Threading;
using System.Xml;
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
	/// <summary>
	/// Class designed to help install SCCM objects such as boot image packages
	/// </summary>
	public partial class SccmObjectInstaller
	{
		public InstallerReturnValue CreateBootWim(XmlNode bootImageNode, FileInfo sourceWim)
		{
            string sMessage = String.Empty;
            ClearProgressLog();
            if (!IntegrationKitUtilities.IsValidXmlElement(bootImageNode))
            {
                if (bootImageNode.NodeType == XmlNodeType.Comment)
                {
                    sMessage = "Encountered an XML node that is a comment. Skipping creation of WinPE boot image";
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW01", sMessage);

                    // Although we didn't really do anything, we can consider a comment node valid and return success
                    return InstallerReturnValue.Success;
                }

                sMessage = "Error! Encountered an invalid XML node. Cannot continue";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW02", sMessage);
                return InstallerReturnValue.InvalidParameter;
            }
            if (sourceWim == null)
            {
                sMessage = "Error! Source WIM file parameter is invalid";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW03", sMessage);
                return InstallerReturnValue.InvalidParameter;
            }

            sMessage = "Source WIM file: " + sourceWim.FullName;
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW04", sMessage);

            if (this.Connection == null)
            {
                sMessage = "Error! Connection to SCCM server is not valid. Cannot continue";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW05", sMessage);
                return InstallerReturnValue.ConnectionInvalid;
            }

            //
            // Get the path to the imaging tool
            //

            string sImagingToolPath = GetImagingToolPath();
            if (String.IsNullOrEmpty(sImagingToolPath))
            {
                sMessage = "Error! Could not get the path to the imaging utilities";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW06", sMessage);
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW07", "CreateBootWim: Path to imaging tools: " + sImagingToolPath);

            //
            // Get XML-based information about the boot image
            //

            string sBootImageVersion = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Version");
            //

            // Architecture as specified in the XML
            //   Make sure it's valid. Default: x86
            string sBootImageArch = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Architecture");
            if (String.Compare(sBootImageArch, ARCHITECTURE_STRING_X64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                sBootImageArch = ARCHITECTURE_STRING_AMD64;
            }
            else if (!IsWaikArchStringValid(sBootImageArch))
            {
                sBootImageArch = ARCHITECTURE_STRING_X86;
            }
            //
            string sImageIndex = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//ImageIndex");
            int nImageIndex = 0;
            if (!Int32.TryParse(sImageIndex, out nImageIndex))
            {
                nImageIndex = 1;
            }
            string sImagePath = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//ImageImportPath");

            //
            // Validate the new WIM file destination path
            //


            if (String.IsNullOrEmpty(sImagePath))
            {
                LogProgress("Error! Unable to determine the path for the new WIM file");
                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW08", "Error! New WIM file path was null after parsing relative path!");
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW09", "Path to new WIM file after copy: " + sImagePath);

            //
            // Get the directory where the new WIM file will exist
            //

            int nLastSlashLocation = sImagePath.LastIndexOf("\\");
            string sWimFileDir = sImagePath.Substring(0, nLastSlashLocation);
            string sWimFileName = sImagePath.Substring(nLastSlashLocation + 1);

            //
            // If the directory doesn't exist for some reason, create it
            //

            if (!Directory.Exists(sWimFileDir))
            {
                try
                {
                    Directory.CreateDirectory(sWimFileDir);
                }
                catch (Exception excCreateDir)
                {
                    sMessage = "Error! Exception occurred while creating the directory for the new WIM file: " +
                        excCreateDir.Message;
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW10", sMessage);
                    return InstallerReturnValue.Error;
                }
            }

            //
            // Rename the new WIM file, if it already exists
            //

            if (File.Exists(sImagePath))
            {
                // An existing image at the destination is renamed to "<path>.old" and is not
                // deleted, so the previous build survives one rerun. A second rerun replaces that
                // backup, because MoveOldWimFile first removes an existing ".old" file.
                if (MoveOldWimFile(sImagePath, sImagePath + ".old") != InstallerReturnValue.Success)
                {
                    sMessage = "Error! An error occurred while renaming the old WIM file: " + sImagePath;
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW11", sMessage);
                    return InstallerReturnValue.Error;
                }
            }

            //
            // Delete the temporary WIM file if it exists
            //

            string sTempWimFilePath = Path.Combine(sWimFileDir, "temp.wim");
            if (File.Exists(sTempWimFilePath))
            {
                if (DeleteWimFile(sTempWimFilePath) != InstallerReturnValue.Success)
                {
                    sMessage = "Error! An error occurred while deleting the old temp WIM file: " + sTempWimFilePath;
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW12", sMessage);
                    return InstallerReturnValue.Error;
                }
            }

            //
            // Copy the WIM file into the WIM file directory as "temp.wim"
            //
            FileInfo oTempWimFile = null;
            try
            {
                sMessage = "Copying source WIM file to a temporary WIM file";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW13", sMessage);
                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW13", "CreateBootWim: Source: " + sourceWim.FullName);
                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW13", "CreateBootWim: Destination: " + sTempWimFilePath);

                // The copy passes overwrite=true, so a leftover temp.wim that the earlier delete
                // could not remove is still replaced here. A locked file throws, and the catch
                // below turns that into an error.
                oTempWimFile = sourceWim.CopyTo(sTempWimFilePath, true);
                if (oTempWimFile == null)
                {
                    sMessage = "Error! Could not copy the source WIM file to the following temp WIM file" + 
                        oTempWimFile.FullName;
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW14", sMessage);
                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW15", "Source WIM file copied successfully to the temp WIM file");
            }
            catch (Exception excOverwriteFile)
            {
                sMessage = "Error! Exception occurred while copying the source WIM file to the temp WIM file: " +
                    excOverwriteFile.Message;
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW16", sMessage);
                return InstallerReturnValue.Error;
            }

            //
            // Create a temporary mount directory to use to as a mount point
            //

            string sMountPath = CreateTempMountPointDir();
            if (String.IsNullOrEmpty(sMountPath))
            {
                sMessage = "Error! Could not create a temp directory to use to as a mount point for mounting the temp WIM file";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW17", sMessage);
                return InstallerReturnValue.Error;
            }

            //
            // Now, do a wimInfo on the temp.wim and try to extract the 'SystemRoot' tag so we know
            // where to look for the active image within the mounted image
            //

            string sWindowsSystemDirName = GetWimSystemRoot(oTempWimFile.FullName);
            if (String.IsNullOrEmpty(sWindowsSystemDirName))
            {
                sMessage = "Error! Could not locate the system directory from WIM info";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW18", sMessage);
                return InstallerReturnValue.Error;
            }
            // Concatenate the mount path with the system directory to get the full path
            string sMountedSystemDirPath = Path.Combine(sMountPath, sWindowsSystemDirName);
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW19", "Windows system directory in mount path: " + sMountedSystemDirPath);

            //
            // Mount the temp.wim, using the image index from the XML
            //

            sMessage = "Mounting the WIM file";
            LogProgress(sMessage);
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW20", sMessage);
            // After this point the image is mounted. Every failure path that follows must unmount
            // it without committing and delete the mount directory, or the next run finds a stale
            // mount.
            InstallerReturnValue retWinMount = MountWimFile(oTempWimFile.FullName, sMountPath, nImageIndex);
            if (retWinMount != InstallerReturnValue.Success)
            {
                sMessage = "Error! Error [" + retWinMount.ToString() + "] occurred while trying to " +
                    "mount the temp WIM file: " + oTempWimFile.FullName;
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW21", sMessage);
                return InstallerReturnValue.Error;
            }
            // This failure unmounts the image without committing and deletes the temp mount
            // directory before returning. The IOException paths of DeleteWimFile and MoveOldWimFile
            // unmount that fixed temp mount directory.
            if (!Directory.Exists(sMountedSystemDirPath))
            {
                sMessage = "Error! Windows system directory (" + sMountedSystemDirPath + ") was not found in mounted boot image";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW22", sMessage);
                UnMountWimFile(sMountPath, false);
                DeleteTempMountPointDir();
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW23: Windows System directory found in mounted image");

            //
            // Add any packages specified in the XML to the mounted image
            //

            XmlNodeList oPackageList = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, ".//AddPackage");
            if (oPackageList != null)
            {
                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW24", "Adding [" + oPackageList.Count.ToString() + "] " +
                    "packages to the mounted WinPE boot image");

                //
                // Loop through the packages and process each package and add it to the mounted
                // image using the imaging utility
                //

                foreach (XmlNode oPackageNode in oPackageList)
                {
                    string sPackageName = oPackageNode.InnerText;
                    if (String.IsNullOrEmpty(sPackageName))
                    {
                        sMessage = "Error! WinPE package name specified in package-related XML was empty!";
                        LogProgress(sMessage);


                        Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW25", sMessage);
                        return InstallerReturnValue.Error;
                    }

                    //
                    // Add the package to the WinPE image
                    //

                    sMessage = "Adding the package \"" + sPackageName + "\" to the mounted WinPE boot image";
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW26", sMessage);
                    retWinMount = InstallPackageToWinPe(sBootImageArch, sMountPath, sPackageName);
                    if (retWinMount != InstallerReturnValue.Success)
                    {
                        if (retWinMount == InstallerReturnValue.IncompatibleImage)
                        {
                            sMessage = "Error! The selected boot image is not compatible with the installed Windows ADK";
                        }
                        else
                        {
                            sMessage = "Error! An error occurred while trying to add the package to the mounted " +
                                "WinPE boot image";
                        }
                        LogProgress(sMessage);


                        Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW27", sMessage);

                        //
                        // Unmount the mounted WinPE and clean up
                        //

                        Thread.Sleep(1000);

                        sMessage = "Unmounting the mounted WIM file";
                        LogProgress(sMessage);


                        Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW28", sMessage);
                        // The second argument is false here and on the other error paths, and true
                        // only on the success path. The temp mount directory is deleted whatever
                        // the unmount returns.
                        UnMountWimFile(sMountPath, false);
                        DeleteTempMountPointDir();

                        return InstallerReturnValue.Error;
                    }
                    Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW29", "Package added successfully");
                }
            }

            //
            // If there is a scratch size specified, update it
            //

            string sScratchSpace = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//ScratchSpace");
            // An absent or empty ScratchSpace element leaves the image's scratch setting as it is.
            // Any other text is passed on as-is.
            if (!String.IsNullOrEmpty(sScratchSpace))
            {
                sMessage = "Updating scratch space in the mounted WinPE boot image to this setting: " + sScratchSpace;
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW30", sMessage);
                retWinMount = ChangeWinPeScratchSpace(sMountPath, sScratchSpace, sBootImageArch);
                if (retWinMount != InstallerReturnValue.Success)
                {
                    sMessage = "Error! Error [" + retWinMount.ToString() + "] occurred while trying to " +
                        "update scratch space in the mounted WinPE boot image";
                    LogProgress(sMessage);


                    Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW31", sMessage);

                    //
                    // Unmount the mounted WinPE and clean up
                    //

                    UnMountWimFile(sMountPath, false);
                    DeleteTempMountPointDir();

                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW32", "Scratch space updated successfully");
            }

            //
            // Prepare the mounted image
            //

            retWinMount = PrepWinPeImage(sMountPath);
            if (retWinMount != InstallerReturnValue.Success)
            {
                sMessage = "Error! Error [" + retWinMount.ToString() + "] occurred while trying issue a " +
                    "'prep' command on the mounted WinPE boot image";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW33", sMessage);
                UnMountWimFile(sMountPath, false);
                DeleteTempMountPointDir();

                return InstallerReturnValue.Error;
            }

            //
            // Unmount the new WIM file
            //

            sMessage = "Unmounting the mounted WinPE boot image";
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW34", sMessage);
            // This is the only unmount called with true. The temp mount directory is removed
            // before the result is checked, so it is cleaned up even when the unmount fails.
            retWinMount = UnMountWimFile(sMountPath, true);
            DeleteTempMountPointDir();
            if (retWinMount != InstallerReturnValue.Success)
            {
                sMessage = "Error! Error [" + retWinMount.ToString() + "] occurred while trying to " +
                    "unmount the WinPE image";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW35", sMessage);
                return InstallerReturnValue.Error;
            }

            //
            // Export the updated temp.wim to the new WIM file
            //

            sMessage = "Exporting the WIM file to the following new WIM file: " + sImagePath;
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW36", sMessage);
            // Only the configured image index is exported from temp.wim to the final path. The
            // package's ImageIndex below is set to the same value.
            retWinMount = ExportWimFile(sTempWimFilePath, sImagePath, nImageIndex);
            if (retWinMount != InstallerReturnValue.Success)
            {
                sMessage = "Error! Error occurred while trying export the WinPE file";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW37", sMessage);
                return InstallerReturnValue.Error;
            }
            // A success code from the export is not trusted on its own. The destination file must
            // also exist.
            if (!File.Exists(sImagePath))
            {
                sMessage = "Error! The new WIM file does not exist after the export attempt";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW38", sMessage);
                return InstallerReturnValue.Error;
            }

            //
            // All went well with the WIM file manipulation logic. Now, SCCM-specific
            // steps can be completed to create the WIM file there and retrieve the
            // object to pass to the folder assignment routine. First, get all of the
            // remaining XML tags we need
            //

            string sAlias = IntegrationKitUtilities.GetXmlAttribute(bootImageNode, "ID");
            string sPkgName = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Name");
            string sPkgDesc = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Description");

            // Do not assume default value - get this setting from the node otherwise default to false
            bool bEnableLabShell = false;
            string sEnableLabShell = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//EnableLabShell");
            // EnableLabShell becomes true only when the text parses as a Boolean "true", ignoring
            // case. A missing, empty or unparseable value leaves it false.
            if (!String.IsNullOrEmpty(sEnableLabShell))
            {
                bool.TryParse(sEnableLabShell, out bEnableLabShell);
            }

            //
            // Other basic properties -according to the provider documentation:
            //
            // PkgSourceFlag = 2;
            // PackageType = 258;
            //

            string sBackgroundBitmapPath = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//BackgroundBitmapPath");

            //
            // Get extended boot-image related properties
            //

            int nPkgSourceFlag = 2;
            int nPackageType = 258;

            string sManufacturer = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Manufacturer");

            //
            // Now, finally create the boot image package object and start setting the properties in it
            //
            LogProgress("Creating a new SCCM Boot Image package");
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW39", "Creating a new blank instance of SMS_BootImagePackage");
            IResultObject oBootImagePackage = IntegrationKitUtilities.CreateNewBootImage(this.Connection, sPkgName);
            if (oBootImagePackage == null)
            {
                sMessage = "Error! Error occurred while trying to a boot image object. Cannot continue.";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW40", sMessage);
                return InstallerReturnValue.Error;
            }
            oBootImagePackage["Name"].StringValue = sPkgName;
            oBootImagePackage["Description"].StringValue = sPkgDesc;
            oBootImagePackage["ImagePath"].StringValue = sImagePath;
            oBootImagePackage["ImageIndex"].IntegerValue = nImageIndex;
            oBootImagePackage["PkgFlags"].IntegerValue = 1184;
            oBootImagePackage["PkgSourceFlag"].IntegerValue = nPkgSourceFlag;
            oBootImagePackage["PackageType"].IntegerValue = nPackageType;
            oBootImagePackage["EnableLabShell"].BooleanValue = bEnableLabShell;
            oBootImagePackage["Version"].StringValue = sBootImageVersion;
            oBootImagePackage["Manufacturer"].StringValue = sManufacturer;

            // Optional properties
            if (!String.IsNullOrEmpty(sBackgroundBitmapPath))
            {
                oBootImagePackage["BackgroundBitmapPath"].StringValue = sBackgroundBitmapPath;
            }

            //
            // Let's spit out what we've got
            //

            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "SMS_BootImagePackage properties:");
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "Name                 : " + sPkgName);
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "Description          : " + sPkgDesc);
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "ImagePath            : " + sImagePath);
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "ImageIndex           : " + nImageIndex.ToString());
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "PkgSourceFlag        : " + nPkgSourceFlag.ToString());
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "PackageType          : " + nPackageType.ToString());
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "EnableLabShell       : " + bEnableLabShell.ToString());
            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW41", "BackgroundBitmapPath : " + sBackgroundBitmapPath);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW42", "Manufacturer : " + sManufacturer);

            //
            // COMMIT THE CHANGES - AT LAST!
            //

            sMessage = "Committing the SCCM Boot Image package";
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW43", sMessage);
            // A failed Put is logged and returned as an error, before temp.wim is deleted, the XML
            // log is written or the folder is assigned.
            try
            {
                oBootImagePackage.Put();
            }
            catch (Exception excPutObj)
            {
                sMessage = "Error! Exception in committing the package object: " + excPutObj.Message;
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW44", sMessage);
                return InstallerReturnValue.Error;
            }

            //
            // Delete the temp WIM file
            //

            sMessage = "Deleting the WIM file";
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW45", sMessage);
            // temp.wim is kept until after the package is committed. A failed delete here is
            // logged and ignored, and the next run deletes the file before copying.
            InstallerReturnValue retDeleteWim = DeleteWimFile(oTempWimFile.FullName);
            if (retDeleteWim != InstallerReturnValue.Success)
            {
                sMessage = "An error occurred deleting the temp WIM file. This is not fatal and the " +
                    "processing of the WinPE boot image will continue";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW46", sMessage);
            }

            //
            // Write all of the XML logging information out
            //

            WriteXmlLog(NodeType.BootImagePackage, oBootImagePackage, sAlias);

            //
            // Assign the object to the folder as specified in the XML file
            //

            sMessage = "Creating console folder node for the new SCCM Boot Image package";
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW47", sMessage);
            // Folder assignment is the last step. If it fails, the method returns Error even
            // though the WIM was exported and the package was already committed.
            InstallerReturnValue oRetVal = ProcessFolderTaskForObject(bootImageNode, oBootImagePackage, 
                IntegrationKitUtilities.ContainerItemType.BootImagePackage);
            if (oRetVal != InstallerReturnValue.Success)
            {
                sMessage = "Error! An error occurred while creating the console folder node";
                LogProgress(sMessage);


                Log.Write(LogLevelEnum.ERROR, "IDVKIT-CBW48", sMessage);
                return InstallerReturnValue.Error;
            }

            sMessage = "Successfully completed creation of the WinPE boot image";
            LogProgress(sMessage);


            Log.Write(LogLevelEnum.INFORMATION, "IDVKIT-CBW49", sMessage);
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Delete a WIM File. This may be used in cleanup during a WIM file creation or otherwise.
        /// It is assumed that the WIM file passed in this parameter should NOT be mounted to a mount path
        /// </summary>
        /// <param name="wimPath">Path to the WIM file to be deleted. Required</param>
        /// <returns>Returns InstallerReturnValue.Success on success, otherwise returns a Error code</returns>
        private InstallerReturnValue DeleteWimFile(string wimPath)
        {
            if (File.Exists(wimPath))
            {
                Log.Write(LogLevelEnum.INFORMATION, "SOI-DWF01", "DeleteWimFile: Found the existing WIM file to delete (" +
                    wimPath + ").");
                try
                {
                    File.Delete(wimPath);
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-DWF02", "DeleteWimFile: Successfully deleted the existing .wim file");
                    return InstallerReturnValue.Success;
                }
                catch (UnauthorizedAccessException excOverwrite)
                {
                    Log.Write(LogLevelEnum.ERROR, "SOI-DWF03", "DeleteWimFile: Error! Security error trying to remove the old WIM file.\n\n" +
                        excOverwrite.Message + "\n" +
                        excOverwrite.Data?.ToString() + "\n" +
                        excOverwrite.InnerException?.ToString());
                    return InstallerReturnValue.Error;
                }
                catch (IOException excIOException)
                {
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-DWF04", "DeleteWimFile: Exception occurred while trying to delete the WIM file. This may mean the WIM is mounted. Trying to unmount.");
                    // The unmount always targets the shared temp mount directory, not a mount
                    // point derived from wimPath. This works only when the locked WIM was mounted
                    // there.
                    string sTempMountDir = GetTempMountPointDirName();
                    if (UnMountWimFile(sTempMountDir, false) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-DWF05", "DeleteWimFile: Unmount was not successful. Exception info: \n" +
                            excIOException.StackTrace);
                        return InstallerReturnValue.Error;
                    }
                    else
                    {
                        // Everything worked, so try to delete it now
                        try
                        {
                            File.Delete(wimPath);
                            Log.Write(LogLevelEnum.INFORMATION, "SOI-DWF06", "DeleteWimFile: Successfully deleted the existing .wim file");

                            // Delete the temp mount point directory
                            DeleteTempMountPointDir();

                            return InstallerReturnValue.Success;
                        }
                        catch (Exception excOt)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-DWF07", "DeleteWimFile: An exception still occurred trying to move the WIM " +
                                "file. Cannot continue. " +
                                "Exception info: \n" + excOt.StackTrace);
                            return InstallerReturnValue.Error;
                        }
                    }
                }
            }
            else
            {
                Log.Write(LogLevelEnum.INFORMATION, "SOI-DWF08", "Did not find existing WIM file to delete: " + wimPath);
                return InstallerReturnValue.Success;
            }
        }

        /// <summary>
        /// Move old WIM file to a new path (by renaming it) to preserve the old WIM file. Required
        /// </summary>
        /// <param name="currentWimPath">Current path to the WIM file. Required</param>
        /// <param name="newWimPath">New path of the same WIM file, after it is renamed. Required</param>
        /// <returns>Returns InstallerReturnValue.Success on success, otherwise returns a Error code</returns>
        private InstallerReturnValue MoveOldWimFile(string currentWimPath, string newWimPath)
        {
            if (File.Exists(currentWimPath))
            {
                Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF01", "MoveOldWimFile: Found an existing WIM file.");
                Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF01", "MoveOldWimFile: Renaming : " + currentWimPath);
                Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF01", "MoveOldWimFile:       To : " + newWimPath);
                try
                {
                    // Make sure the new file name doesn't already exist. If it does, delete it
                    if (File.Exists(newWimPath))
                    {
                        Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF02", "MoveOldWimFile: Found an existing WIM file with the same name" +
                            " as the target backup name. Will try to delete it.");

                        // Try to delete it. Don't care if it succeeds or not
                        try
                        {
                            // The result of DeleteWimFile is discarded. If the backup still
                            // exists, the File.Move below throws an IOException, which leads into
                            // the unmount-and-retry path.
                            DeleteWimFile(newWimPath);
                        }
                        catch (UnauthorizedAccessException excOverwrite)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-MOWF03", "MoveOldWimFile: Error! Security error trying to remove the old WIM file: " +
                            currentWimPath + "\n" +
                            excOverwrite.Message + "\n" +
                            excOverwrite.Data?.ToString() + "\n" +
                            excOverwrite.InnerException?.ToString());

                            // Just to be safe, we're going to just change the name of the new file
                            newWimPath = "alt_" + newWimPath;
                        }
                    }

                    // Move/Rename it
                    File.Move(currentWimPath, newWimPath);
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF04", "MoveOldWimFile: Successfully renamed the existing .wim file to " + newWimPath);
                    return InstallerReturnValue.Success;
                }
                catch (IOException excIOException)
                {
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF05", "MoveOldWimFile: Exception occurred while trying to rename the WIM file. This may mean it's mounted. Trying to unmount.");
                    string sTempMountDir = GetTempMountPointDirName();
                    // As in DeleteWimFile, only the shared temp mount directory is unmounted,
                    // without committing, and the move is then retried once.
                    if (UnMountWimFile(sTempMountDir, false) != InstallerReturnValue.Success)
                    {
                        Log.Write(LogLevelEnum.ERROR, "SOI-MOWF06", "MoveOldWimFile: Unmount was not successful. Exception info: \n" +
                            excIOException.StackTrace);
                        return InstallerReturnValue.Error;
                    }
                    else
                    {
                        // Delete the temp mount point directory
                        DeleteTempMountPointDir();

                        // Everything worked, so try to rename it now
                        try
                        {
                            File.Move(currentWimPath, newWimPath);
                        }
                        catch (Exception excOt)
                        {
                            Log.Write(LogLevelEnum.ERROR, "SOI-MOWF07", "MoveOldWimFile: An exception still occurred trying to move the " +
                                "WIM file. Cannot continue. " +
                                "Exception info: \n" + excOt.StackTrace);
                            return InstallerReturnValue.Error;
                        }
                        Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF08", "MoveOldWimFile: Successfully renamed the existing .wim file to " + newWimPath);
                        return InstallerReturnValue.Success;
                    }
                }
            }
            else
            {
                Log.Write(LogLevelEnum.INFORMATION, "SOI-MOWF09", "Did not find existing WIM file to move: " + currentWimPath);
                return InstallerReturnValue.Success;
            }
        }

		/// <summary>
		/// Process Boot Image XML node from the assigned XML file
		/// </summary>
		/// <param name="bootImageNode">Boot image node in XML file. Required</param>
		/// <returns>Returns InstallerReturnValue.Success on success, otherwise returns an Error code</returns>
		public InstallerReturnValue CreateBootWimFromWaik(XmlNode bootImageNode)
		{
            //
            // Check input parameters
            //

            if (!IntegrationKitUtilities.IsValidXmlElement(bootImageNode))
            {
                if (bootImageNode.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-CBWFW01", "Node was a comment - skipping.");

                    // Although we didn't really do anything, we can consider a comment node valid and return success
                    return InstallerReturnValue.Success;
                }

                Log.Write(LogLevelEnum.ERROR, "SOI-CBWFW02", "node parameter passed in to ProcessBootImagePackage " +
                    "was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            //
            // Check whether connection is valid
            //

            if (this.Connection == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-CBWFW03", "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            //
            // Make sure the architecture parameter is valid
            //

            string sBootImageArch = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Architecture");
            // The architecture is normalized here only to pick the default WIM. CreateBootWim
            // repeats the same mapping on the node: "x64" in any case becomes amd64, and any value
            // that IsWaikArchStringValid rejects becomes x86.
            if (String.Compare(sBootImageArch, ARCHITECTURE_STRING_X64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                sBootImageArch = ARCHITECTURE_STRING_AMD64;
            }
            else if (!IsWaikArchStringValid(sBootImageArch))
            {
                sBootImageArch = ARCHITECTURE_STRING_X86;
            }

            // GetBootWim may return null. CreateBootWim reports that as InvalidParameter.
            FileInfo oFoundFile = GetBootWim(sBootImageArch);

            //
            // Continue to process the rest of this method since the connection is valid
            //

            return CreateBootWim(bootImageNode, oFoundFile);
        }

        /// <summary>
        /// Create a WinPE Boot Image package using a Boot Image WIM in the source location as the base WIM
        /// </summary>
        /// <param name="bootImageNode">XML boot image node</param>
        /// <returns>Returns InstallerReturnValue.Success on success, otherwise returns an Error code</returns>
        public InstallerReturnValue CreateBootWimFromExistingWim(XmlNode bootImageNode)
        {
            //
            // Check input parameters
            //

            if (!IntegrationKitUtilities.IsValidXmlElement(bootImageNode))
            {
                if (bootImageNode.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.INFORMATION, "SOI-CBWFEW01", "Node was a comment - skipping.\n");

                    // Although we didn't really do anything, we can consider a comment node valid and return success
                    return InstallerReturnValue.Success;
                }

                Log.Write(LogLevelEnum.ERROR, "SOI-CBWFEW02", "node parameter passed in to ProcessBootImagePackage " +
                    "was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            //
            // Check whether connection is valid
            //

            if (this.Connection == null)
            {
                Log.Write(LogLevelEnum.ERROR, "SOI-CBWFEW02", "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            //
            // Make sure the architecture parameter is valid
            //

            string sBootImageArch = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Architecture");
            if (String.Compare(sBootImageArch, ARCHITECTURE_STRING_X64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                sBootImageArch = ARCHITECTURE_STRING_AMD64;
            }
            else if (!IsWaikArchStringValid(sBootImageArch))
            {
                sBootImageArch = ARCHITECTURE_STRING_X86;
            }

            //
            // Continue to process the rest of this method since the connection is valid
            //

            FileInfo oExistingWim = GetExistingBootWim(bootImageNode);
            return CreateBootWim(bootImageNode, oExistingWim);
        }
    }
}
