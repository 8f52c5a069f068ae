using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.IO;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// Class to install SCCM objects from an XML document.
    /// </summary>
    public partial class SccmObjectInstaller
    {

        #region DriverPackage Functions

        /// <summary>
        /// Adds or removes the driver in each driver package listed under the driver node,
        /// following each entry's Action attribute, which defaults to Create.
        /// </summary>
        private InstallerReturnValue ProcessDriverPackageTasksForDriver(XmlNode driverNode, IResultObject driver)
        {
            // No DriverPackage children, or a failed lookup, counts as success because packages
            // are optional for a driver.
            XmlNodeList i_driverPackageNodeList = IntegrationKitUtilities.GetXmlNodeList(driverNode, "./DriverPackage");
            if (i_driverPackageNodeList == null ||
                i_driverPackageNodeList.Count == 0)
            {
                //No packages specified. This is not necessarily an error.
                return InstallerReturnValue.Success;
            }
            for (int i = 0; i < i_driverPackageNodeList.Count; i++)
            {
                String actionString = IntegrationKitUtilities.GetXmlAttribute(i_driverPackageNodeList[i], "Action");
                if (String.IsNullOrEmpty(actionString))
                {
                    // A missing or empty Action is treated as Create.
                    actionString = "Create";
                }
                String packageId = IntegrationKitUtilities.GetXmlAttribute(i_driverPackageNodeList[i], "PackageID");
                //It is a problem if we have a ref to a driver package which is not defined somewhere in this xml.
                XmlNode i_driverPackageParentNode = this.LookupObjectFromXmlLog(NodeType.DriverPackage, packageId);
                if (i_driverPackageParentNode == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD01",
                              "Driver Package Xml Name (ID) listed for the driver was not a named package in this XML. Skipping.");
                    // Ends the whole loop rather than moving to the next entry, so DriverPackage
                    // elements after an unresolved reference are never processed, yet the method
                    // still returns Success.
                    break;
                }
                String i_driverPackageName = IntegrationKitUtilities.GetXmlNodeValue(i_driverPackageParentNode, "./Name");
                if (String.IsNullOrEmpty(i_driverPackageName))
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD02", "Unabl;e to determine display name of the driver package. Skipping.");
                    break;
                }
                IResultObject driverPackage = IntegrationKitUtilities.GetPackageByName(this.Connection, i_driverPackageName, IntegrationKitUtilities.PackageType.DriverPackage, null);
                if (driverPackage == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD03",
                              "GetPackageByName returned null. Driver Package could not be found (not fatal). Skipping this package.");
                    break;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD04",
                          "Driver Package was found.");
                IResultObject i_driverPackageResultObject = null;
                // Only the first object returned by the lookup is used; any further packages with
                // the same name are ignored.
                foreach (IResultObject ro in driverPackage)
                {
                    i_driverPackageResultObject = ro;
                    break;
                }

                // Action comparisons ignore case, so "create", "CREATE" and "Create" all behave
                // the same.
                if (String.Compare(actionString, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD05",
                              "Attempting to add driver to driver package : " + packageId);
                    i_driverPackageResultObject = IntegrationKitUtilities.AddDriverToDriverPackage(this.Connection, driver,
                                                                      i_driverPackageResultObject);
                    if (i_driverPackageResultObject == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PDPTFD06",
                                  "Error occurred trying to add the driver to the driver package.");
                        return InstallerReturnValue.Error;
                    }
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD07", "Added driver to package. ");
                    // Records the package under its XML ID so later elements that refer to this ID
                    // can find the package that now holds the driver.
                    WriteXmlLog(NodeType.DriverPackage, i_driverPackageResultObject, packageId);
                }
                else if (String.Compare(actionString, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD08",
                              "Attempting to delete driver from driver package : " + packageId);
                    // A failed removal is logged but not treated as an error.
                    if (!IntegrationKitUtilities.DeleteDriverFromDriverPackage(this.connection, driver, i_driverPackageResultObject))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD09",
                              "Could not successfully remove driver from package. Skipping.");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDPTFD10", "Removed driver from package. ");
                    }
                    // Returns at once, so DriverPackage entries after a Delete entry are not
                    // processed.
                    return InstallerReturnValue.Success;
                }
                else if (String.Compare(actionString, "Update", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PDPTFD11",
                              "Error! Invalid action type specified for DriverPackage node under Driver");
                    return InstallerReturnValue.InvalidParameter;
                }
            }
            return InstallerReturnValue.Success;
        }

        #endregion

        #region BootImageFunctions
        /// <summary>
        /// Process the boot image tasks listed under one Driver Node from the XML file.
        /// </summary>
        /// <param name="bootImageNode">The driver node which contains the BootImage elements.</param>
        /// <param name="driver">The result object from SCCM that represents the driver. This is used to determine the CI_ID of the driver.</param>
        /// <returns>an enumeration indicating the status of the operation.</returns>
        private InstallerReturnValue ProcessBootImageTasksForDriver(XmlNode bootImageNode, IResultObject driver)
        {
            XmlNodeList i_bootImagePackageNodeList = IntegrationKitUtilities.GetXmlNodeList(bootImageNode, "./BootImage");
            if (i_bootImagePackageNodeList == null ||
                i_bootImagePackageNodeList.Count == 0)
            {
                //No packages specified. This is not necessarily an error.
                return InstallerReturnValue.Success;
            }
            for (int i = 0; i < i_bootImagePackageNodeList.Count; i++)
            {
                String actionString = IntegrationKitUtilities.GetXmlAttribute(i_bootImagePackageNodeList[i], "Action");
                if (String.IsNullOrEmpty(actionString))
                {
                    actionString = "Create";
                }
                String packageName = String.Empty;
                String packageRef = IntegrationKitUtilities.GetXmlAttribute(i_bootImagePackageNodeList[i], "BootImageID");
                Log.Write(LogLevelEnum.Debug, "SOI-PBITFD01",
                          "Attempting to add driver to boot image package : " + packageRef);

                // An empty BootImageID ends the loop for all remaining entries, not just this one.
                if (String.IsNullOrEmpty(packageRef))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PBITFD02",
                          "ERROR: Package name in XML (BootImageID) was empty!");
                    break;
                }
                XmlNode i_bootImagePackageNode = this.LookupObjectFromXmlLog(NodeType.BootImagePackage, packageRef);
                // When the ID does not match a boot image logged from this XML, the ID itself is
                // used as the display name to search for in Configuration Manager.
                if (i_bootImagePackageNode == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PBITFD03",
                              "Boot Image Package Xml Name (ID) listed for the driver was not a named package in this XML.");
                    Log.Write(LogLevelEnum.Debug, "SOI-PBITFD03",
                              "Will try to find an existing boot image package in Configuration Manager");
                    //for scenarios where eg- the user runs 'refreshpkgsource' and doesnt have boot image xml entry handy
                    packageName = packageRef;
                }
                else
                {
                    packageName = IntegrationKitUtilities.GetXmlNodeValue(i_bootImagePackageNode, "./Name");
                    if (String.IsNullOrEmpty(packageName))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PBITFD04",
                              "Unable to determine display name of the boot image package. Skipping.");
                        break;
                    }
                }
                IResultObject bootImagePackage = IntegrationKitUtilities.GetPackageByName(this.Connection, packageName, IntegrationKitUtilities.PackageType.BootImagePackage, null);
                if (bootImagePackage == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PBITFD05",
                              "GetPackageByName returned null. Boot Image Package could not be found (not fatal). Skipping this package.");
                    // Ends the loop, so later BootImage entries are not processed, and the method
                    // still returns Success.
                    break;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-PBITFD06",
                          "Boot Image Package was found.\n");
                IResultObject i_bootImagePackageResultObject = null;
                foreach (IResultObject ro in bootImagePackage)
                {
                    i_bootImagePackageResultObject = ro;
                    break;
                }
                // Reading .Value assumes the driver object has a CI_ID; the boot image calls work
                // on the CI_ID and PackageID, not on the result objects.
                int ciid = IntegrationKitUtilities.GetROIntegerProperty(driver, "CI_ID").Value;
                String packageId = IntegrationKitUtilities.GetROStringProperty(i_bootImagePackageResultObject, "PackageID");

                if (String.Compare(actionString, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    i_bootImagePackageResultObject = IntegrationKitUtilities.AddDriverToBootImagePackage(this.Connection,
                                                                                        ciid, packageId);
                    if (i_bootImagePackageResultObject == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PBITFD07",
                                  "Error occurred trying to add the driver to the boot image package.");
                        return InstallerReturnValue.Error;
                    }
                    Log.Write(LogLevelEnum.Debug, "SOI-PBITFD08", "Added driver to boot image package. ");
                    //create the reference in our xml tracker so elements which refer to this package can use its name
                    WriteXmlLog(NodeType.BootImagePackage, i_bootImagePackageResultObject, packageRef);
                }
                else if (String.Compare(actionString, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!IntegrationKitUtilities.DeleteDriverFromBootImagePackage(this.connection,
                                                                                   ciid, packageId))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PBITFD09",
                              "Unable to remove driver from boot image package. Skipping.");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PBITFD10", "Removed driver from boot image package. ");
                    }
                    // Returns at once, so BootImage entries after a Delete entry are not
                    // processed.
                    return InstallerReturnValue.Success;
                }
                else if (String.Compare(actionString, "Update", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PBITFD11",
                              "Error! Invalid action type specified for Boot Image Package node under Driver");
                    return InstallerReturnValue.InvalidParameter;
                }
            }
            return InstallerReturnValue.Success;
        }

        #endregion

        #region Create Folder Functions

        /// <summary>
        /// Move the object specified by packageObject to a folder as specified in folderNode.
        /// </summary>
        /// <param name="packageNode">The XmlNode of the object which exists in SCCM. This contains the Folder element.</param>
        /// <param name="packageObject">The result object of an SCCM object which exists in the database.</param>
        /// <param name="itemType">The type of package that the packageObject refers to.</param>
        /// <returns>InstallerReturnValue.success if the operation succeeded. InstallerReturnValue.Error otherwise.</returns>
        private InstallerReturnValue ProcessFolderTaskForObject(XmlNode packageNode, IResultObject packageObject,
                                                                IntegrationKitUtilities.ContainerItemType itemType)
        {
            XmlNode folderNode = IntegrationKitUtilities.GetXmlNode(packageNode, "./Folder");
            //we now need this ID always - even if we are creating new packages - because we will need the ID later to reference the object
            String pkgId = IntegrationKitUtilities.GetXmlAttribute(packageNode, "ID");
            if (folderNode != null)
            {
                //IF we are actually adding the node to an existing folder, execute the specified action.
                String packageObjectId = IntegrationKitUtilities.GetObjectInstanceID(packageObject, itemType);
                String folderAction = IntegrationKitUtilities.GetXmlAttribute(folderNode, "Action");
                if (String.Compare(folderAction, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Add the package to the folder.
                    Log.Write(LogLevelEnum.Debug, "SOI-PFTFO01",
                              "Now adding the object (type : " + itemType.ToString() + ") to a folder.");
                    // Any result other than Success from the folder move is reported as Error.
                    if (this.AddPackageToFolder(packageObjectId, packageNode, itemType, folderNode) != InstallerReturnValue.Success)
                    {
                        return InstallerReturnValue.Error;
                    }
                }

                else if (String.Compare(folderAction, "Delete", StringComparison.OrdinalIgnoreCase) != 0 &&
                    String.Compare(folderAction, "Update", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PFTFO02",
                              "Error! Invalid action type specified for Folder under SWDPackage : " + folderAction);
                    return InstallerReturnValue.Error;
                }
                WriteXmlLog(NodeType.Package, packageObject, pkgId);
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PFTFO03",
                          "No folder was specified for this package. It will be placed in the root.");
                // Objects with no Folder element are logged here under their XML ID.
                WriteXmlLog(NodeType.Package, packageObject, pkgId);
            }
            return InstallerReturnValue.Success;
        }
        #endregion

        #region Boot Image Functions

        /// <summary>
        /// Create an image in WDS given a Wim file and corresponding drivers in the source path.
        /// Add the boot image to the Configuration Manager Server, and create/refresh a Package
        /// corresponding to it.
        /// </summary>
        /// <param name="bootImageNode">The node in the valid_operating_systems.xml file.</param>
        /// <param name="action">Action to take: CreateFromWaik, CreateFromExistingWim, RefreshDPs, ExportDefault, Delete, Update</param>
        /// <returns></returns>
        private InstallerReturnValue ProcessBootImagePackage(XmlNode bootImageNode, String action)
        {
            // Comments and blank lines in the file are allowed and count as success; any other
            // non-element node is an invalid parameter.
            if (!IntegrationKitUtilities.IsValidXmlElement(bootImageNode))
            {
                //we may see blank lines or comments in this file - this is acceptable. In this case we simply return 
                //success - nothing to do for this element.
                if (bootImageNode.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PBIP01", "Node was a comment - skipping.\n");
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.Error, "SOI-PBIP02",
                          "node parameter passed in to ProcessBootImagePackage was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }
            // The connection is checked before any attribute is read, because every action needs
            // the site.
            if (this.Connection == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PBIP03",
                          "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }


            //Obtain attributes for boot images
            String id = IntegrationKitUtilities.GetXmlAttribute(bootImageNode, "ID");
            String name = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Name");
            String description = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Description");
            String archString = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Architecture");
            // The file may say x64, but the tools use the AMD64 form, so that value is mapped
            // before the check; any other unknown or empty value falls back to x86.
            if (String.Compare(archString, ARCHITECTURE_STRING_X64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                //waik uses 'amd64' instead of 'x64'
                archString = ARCHITECTURE_STRING_AMD64;
            }
            else if (!IsWaikArchStringValid(archString))
            {
                //if the string we got from the file is not valid, use x86 instead.
                archString = ARCHITECTURE_STRING_X86;
            }
            String wimIndexString = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//ImageIndex");
            int wimIndex = 0;
            // A missing or non-numeric ImageIndex means index 1, the first image in the wim.
            if (!Int32.TryParse(wimIndexString, out wimIndex))
            {
                wimIndex = 1;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-PBIP04", "Boot image package:     " + name);
            Log.Write(LogLevelEnum.Debug, "SOI-PBIP04", "Boot image architecture:" + archString);
            Log.Write(LogLevelEnum.Debug, "SOI-PBIP04", "Boot image index number:" + wimIndex.ToString());
            Log.Write(LogLevelEnum.Debug, "SOI-PBIP04", "Action to perform:" + action);

            if (String.Compare(action, "CreateFromWaik", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //Create a new boot image from the WAIK distribution's wim file.
                if (this.CreateBootWim(bootImageNode, this.GetBootWim(archString)) != InstallerReturnValue.Success)
                {
                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-PBIP05",
                          "ProcessBootImagePackages: CreateBootWimFromWaik completed successfully.");
                return InstallerReturnValue.Success;
            }
            else if (String.Compare(action, "CreateFromExistingWim", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //Create a boot image from an existing wim file, from an existing boot image.
                if (this.CreateBootWim(bootImageNode, this.GetExistingBootWim(bootImageNode)) != InstallerReturnValue.Success)
                {
                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-PBIP06",
                          "ProcessBootImagePackages: CreateFromExistingWim completed successfully.");
                return InstallerReturnValue.Success;
            }
            else if (String.Compare(action, "ExportDefault", StringComparison.OrdinalIgnoreCase) == 0
                     || String.Compare(action, "RefreshDPs", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //Nothing further to do for these actions.
            }
            else if (String.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                //Delete all the Torritix boot images
                Log.Write(LogLevelEnum.Debug, "SOI-PBIP07", "Deleting all the Torritix boot images");
                // The outcome of the delete is not checked, so this action reports success even
                // when some images remain.
                this.DeleteAllTorritixImages(bootImageNode);

            }
            else if (String.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) != 0)
            {
                //treat update as identical to 'RefreshDPs'
                Log.Write(LogLevelEnum.Error, "SOI-PBIP08",
                          "node element passed to ProcessBootImagePackages was invalid. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            return InstallerReturnValue.Success;
        }

        private void DeleteAllTorritixImages(XmlNode bootImageNode)
        {
            IResultObject imagePackages = null;
            String oemTag = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Name");
            // Backslashes are doubled before quotes are escaped, so a name such as O'Brien\Lab
            // becomes O\'Brien\\Lab and the WQL string literal stays closed; a missing Name
            // becomes an empty tag.
            String escapedOemTag = (oemTag ?? String.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            // Only boot image packages whose Manufacturer equals the Name value are matched, so
            // the Name element acts as the vendor tag for this action.
            String query = "Select * from SMS_BootImagePackage where Manufacturer = '" + escapedOemTag + "'";
            try
            {
                imagePackages = IntegrationKitUtilities.ExecuteNullableQuery(this.Connection, query);
                if (imagePackages != null)
                {
                    foreach (IResultObject imgPkg in imagePackages)
                    {
                        if (imgPkg != null)
                        {
                            String wimPath = IntegrationKitUtilities.GetROStringProperty(imgPkg, "ImagePath");
                            Log.Write(LogLevelEnum.Debug, "SOI-DADI01",
                                      "Found a boot image to delete." +
                                      "Deleting the boot image " + IntegrationKitUtilities.GetROStringProperty(imgPkg, "Name"));
                            Log.Write(LogLevelEnum.Debug, "SOI-DADI01","Path to the wim file is "+ wimPath);
                            // The package is removed from Configuration Manager before its wim
                            // file, and the path is read first because it cannot be read from a
                            // deleted object.
                            imgPkg.Delete();
                            // Packages with no ImagePath are still deleted; only the file step is
                            // skipped.
                            if (!String.IsNullOrEmpty(wimPath))
                            {
                                DeleteWimFile(wimPath);
                            }
                        }
                    }
                }
            }
            catch (SmsException sms)
            {
                Log.Write(LogLevelEnum.Error, "SOI-DADI02", "Failed to delete boot image: " + sms.Message);
                Log.Write(LogLevelEnum.Error, sms, "SOI-DADI02");
            }
        }
        /// <summary>
        /// Return the Waik architecture string value given the Operating System's archType parameter.
        /// </summary>
        /// <param name="imageArchitecture"></param>
        /// <returns></returns>
        private String GetWaikToolsArchitecture(String imageArchitecture)
        {
            // An invalid architecture returns null, so callers must check before using the result.
            if (!IsWaikArchStringValid(imageArchitecture))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWTA01",
                          "GetWaikToolsArchitecture: archType parameter (" + imageArchitecture + ") was invalid.");
                return null;
            }
            String currentArch = IntegrationKitUtilities.GetCPUArchitecture();
            if (String.Compare(currentArch, ARCHITECTURE_STRING_AMD64, StringComparison.OrdinalIgnoreCase) == 0 &&
                String.Compare(imageArchitecture, ARCHITECTURE_STRING_AMD64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                //we are on 64-bit system and need a 64-bit image, so this is easy.
                return ARCHITECTURE_STRING_AMD64;
            }
            if (String.Compare(currentArch, ARCHITECTURE_STRING_IA64, StringComparison.OrdinalIgnoreCase) == 0 &&
                String.Compare(imageArchitecture, ARCHITECTURE_STRING_IA64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                //again - we are on 64-bit system and need a 64-bit image, so this is easy.
                return ARCHITECTURE_STRING_AMD64;
            }
            //both all other combinations, we must use an x86 version of the WAIK.
            return ARCHITECTURE_STRING_X86;
        }

        /// <summary>
        /// Sites at 2012 SP1 or above take the wim from the ADK; older sites use the WAIK install.
        /// </summary>
        private FileInfo GetBootWim(String archType)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GBW01", "SccmObjectInstaller.GetBootWim: Entering");
            FileInfo wimFileInfo = null;
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(Connection))
            {
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                wimFileInfo = adkUtils.GetADKBootWim(archType);
            }
            else
            {
                wimFileInfo = GetWaikBootWim(archType);
            }
            return wimFileInfo;
        }
        /// <summary>
        /// Search the ProgramFiles directory for the WIM of the specified architecture.
        /// </summary>
        /// <param name="archType">the Operating System's architecture string in the os xml file</param>
        /// <returns></returns>
        private FileInfo GetWaikBootWim(String archType)
        {
            if (!IsWaikArchStringValid(archType)) {
                Log.Write(LogLevelEnum.Error, "SOI-GWBW01", "GetWaikBootWim: archType parameter (" + archType + " was invalid.");
                return null;
            }
            String waikLocation = this.GetWaikPath();
            if (string.IsNullOrEmpty(waikLocation))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWBW02", "GetWaikBootWim: Could not find path to WAIK.");
                return null;
            }

            // The file is expected at Tools\PETools\<arch>\winpe.wim under the WAIK folder, so
            // archType must already be in the form the tools use.
            String wimFilePath = Path.Combine(waikLocation, "Tools"
                                              + Path.DirectorySeparatorChar + "PETools"
                                              + Path.DirectorySeparatorChar + archType
                                              + Path.DirectorySeparatorChar + "winpe.wim");
            FileInfo wimFileInfo = new FileInfo(wimFilePath);
            if (!File.Exists(wimFilePath) || wimFileInfo == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWBW03",
                          "GetWaikBootWim: Could not get file info for the winpe.wim file ( " + wimFilePath + ")");
                return null;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-GWBW04",
                          "GetWaikBootWim: Found the winpe.wim file ( " + wimFileInfo.FullName + ")");
            return wimFileInfo;
        }
        /// <summary>
        /// Get the XML element which points to the existing boot image, and return it (if possible)
        /// </summary>
        /// <param name="bootImageNode">The XmlNode which contains the boot image path.</param>
        /// <returns>A FileInfo object for the existing wim file if possible. null if not possible -
        /// if the path can't be parsed, if the architecture is wrong, or the file doesn't exist.</returns>
        public FileInfo GetExistingBootWim(XmlNode bootImageNode)
        {
            String wimPath = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//PkgSourcePath");
            XmlNode parentNode = IntegrationKitUtilities.GetXmlNode(bootImageNode, ".//PkgSourcePath");
            // Relative paths are resolved against the PkgSourcePath node before any checks.
            wimPath = this.ParseRelativePath(wimPath, parentNode);
            if (String.IsNullOrEmpty(wimPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GEBW01",
                          "ProcessBootImagePackages: Error! existingImage was null after parsing relative path!\n");
                return null;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-GEBW02", "ProcessBootImagePackages: Path to boot image being copied: " + wimPath);
            FileInfo wimFileInfo = new FileInfo(wimPath);
            if (wimFileInfo == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GEBW03",
                          "ProcessBootImagePackages: Error! Existing WIM image does not exist : " + wimPath);
                return null;
            }
            String reqArchString = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//Architecture");
            // Architecture is normalised the same way as in ProcessBootImagePackage, except that
            // an invalid value is inferred from the path: a path containing the x64 string means
            // AMD64, anything else x86.
            if (String.Compare(reqArchString, ARCHITECTURE_STRING_X64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                //waik uses 'amd64' instead of 'x64'
                reqArchString = ARCHITECTURE_STRING_AMD64;
            }
            else if (!IsWaikArchStringValid(reqArchString))
            {
                //if the string we got from the file is not valid, infer from the path
                if (wimPath.Contains(ARCHITECTURE_STRING_X64))
                {
                    reqArchString = ARCHITECTURE_STRING_AMD64;
                }
                else
                {
                    reqArchString = ARCHITECTURE_STRING_X86;
                }
            }
            String wimIndexString = IntegrationKitUtilities.GetXmlNodeValue(bootImageNode, ".//ImageIndex");
            int wimIndex = 0;
            // A missing or non-numeric ImageIndex means index 1.
            if (!Int32.TryParse(wimIndexString, out wimIndex)) {
                wimIndex = 1;
            }
            // The image at that index must report the requested architecture, otherwise null is
            // returned and the caller reports an error.
            if (String.Compare(reqArchString, this.GetWimArchitecture(wimFileInfo.FullName, wimIndex), StringComparison.OrdinalIgnoreCase) != 0)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GEBW04",
                          "ProcessBootImagePackages: Error! Existing WIM image not the same CPU architecture as target WIM : " +
                          reqArchString);
                return null;
            }
            return wimFileInfo;
        }
        #endregion

    }
}
