/*
 * Installs and removes Configuration Manager driver objects described by XML nodes: drivers
 * imported from INF or OEM files, driver packages and driver categories, and it places created
 * objects into console folders. ProcessDriver is the hub for one driver. After importing it, the
 * method records the result in the installation log and tracks its CI_ID by architecture. It then
 * runs the category, driver-package, folder and boot-image tasks in that order and stops at the
 * first failure. Created objects are written to the installation log, and later steps consult
 * lookups such as LookupObjectFromXmlLog before falling back to the site. Delete branches are
 * lenient: a missing object or failed removal is logged and still returns Success.
 */
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        #region Class Methods

        /// <summary>
        /// Places an already created object into a console folder named by folderNode. The folder's
        /// node ID comes first from an instance ID recorded for that folder during this
        /// installation. If none is recorded, it comes from a site search by folder name, container
        /// type and parent name. When no folder is found the object is left at the root and Success
        /// is returned. A missing object ID, folder name or unparsable node ID returns Error or
        /// InvalidParameter.
        /// </summary>
        private InstallerReturnValue AddPackageToFolder(string objectID, XmlNode objectNode, IntegrationKitUtilities.ContainerItemType containerType, XmlNode folderNode)
        {
            // An empty ID means there is nothing to place, so no later step here can run.
            if (string.IsNullOrEmpty(objectID))
            {
                Log.Write(LogLevelEnum.Error, "SOI-APTF01", "Error! Package ID returned null from new package\n");
                return InstallerReturnValue.Error;
            }

            string nodeId = IntegrationKitUtilities.GetXmlAttribute(objectNode, "ID");
            string instanceId = string.Empty;
            string folderName = string.Empty;
            string parentFolderName = string.Empty;
            folderName = IntegrationKitUtilities.GetXmlAttribute(folderNode, "FolderName");
            // ParentContainerNode is only passed to the database search below; it plays no part
            // when the folder ID comes from the instance lookup.
            parentFolderName = IntegrationKitUtilities.GetXmlAttribute(folderNode, "ParentContainerNode");
            if (string.IsNullOrEmpty(folderName))
            {
                Log.Write(LogLevelEnum.Error, "SOI-APTF02", "Error! folder name in the 'AddToFolder' node was null!\n");
                return InstallerReturnValue.InvalidParameter;
            }

            Log.Write(LogLevelEnum.Debug, "SOI-APTF03", "Adding package to folder '" + folderName + "'");
            Log.Write(LogLevelEnum.Debug, "SOI-APTF03", "Folder parent name : '" + parentFolderName + "'");
            IResultObject folder;
            int? folderNodeId;

            // The parent folder should be the parent node in which to place this driver. As the driver may exist already in the hierarchy,
            // we first check the instance ID attribute first. This is the ID this instance afforded this folder node when created.
            instanceId = GetObjectInstanceIdFromXml(folderName, NodeType.Folder);
            if (string.IsNullOrEmpty(instanceId))
            {
                // The folder node was not created via instance ID. Check the SCCM database.
                Log.Write(LogLevelEnum.Debug, "SOI-APTF04", "The folder was not installed as part of this installation. Looking for the folder name in the SCCM database.");
                // The search is scoped by folder name, container type and parent folder name
                // together.
                folder = IntegrationKitUtilities.GetFolderByName(this.Connection, folderName, containerType, parentFolderName);
                if (folder == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-APTF05", "Folder name was not found in Config Manager. The package will be left in the root node.");
                    // A missing folder is not a failure: the caller still sees Success and the
                    // object remains in the root node of the console.
                    return InstallerReturnValue.Success;
                }
                folderNodeId = IntegrationKitUtilities.GetROIntegerProperty(folder, "ContainerNodeID");
                // The folder object was found but its ContainerNodeID could not be read as an
                // integer; without it no folder item can be created.
                if (!folderNodeId.HasValue)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-APTF06", "An error occurred while parsing the folder node ID. The value was null");
                    return InstallerReturnValue.InvalidParameter;
                }
            }
            else
            {
                // Parse the integer ID from the string
                int nodeInstanceId = 0;
                // The recorded instance ID is held as a string; for example "42" parses to 42,
                // while a value such as "abc" fails here and returns InvalidParameter.
                if (!int.TryParse(instanceId, out nodeInstanceId))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-APTF07", "An error occurred while parsing the folder node ID: " + instanceId);
                    return InstallerReturnValue.InvalidParameter;
                }
                folderNodeId = nodeInstanceId;
            }

            Log.Write(LogLevelEnum.Debug, "SOI-APTF08", "Now writing the object to folder node ID: " + folderNodeId.Value.ToString());
            // Links the object ID to the folder node; folderNodeId holds a value on both paths
            // above, so reading .Value here cannot be reached with an empty one.
            IResultObject newFolderItem = IntegrationKitUtilities.CreateConsoleFolderItem(this.Connection, objectID, containerType, folderNodeId.Value);
            if (newFolderItem == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-APTF09", "CreateConsoleFolderItem() returned a null value");
                return InstallerReturnValue.Error;
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "SOI-APTF10", "Successfully saved the package in the folder.");
                // Store this GUID in the record log
                WriteXmlLog(NodeType.Folder, newFolderItem, folderName);
            }
            return InstallerReturnValue.Success;
        }
        
        /// <summary>
        /// Handles one Driver XML node for the given action. CreateFromInf or CreateFromOem imports
        /// the driver file from a UNC path and then runs the dependent tasks. Delete finds the
        /// matching driver on the site by its file and removes it by CI_ID. Update does nothing,
        /// and so does any action that is neither a Create form nor Delete; both return Success.
        /// </summary>
        public InstallerReturnValue ProcessDriver(XmlNode driverNode, string action)
        {
            if (driverNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PD01", "driverNode parameter passed in to ProcessDriver was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }
            // A driver node with no children cannot carry a DriverPath or file name, so it is
            // rejected early.
            if (!driverNode.HasChildNodes)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PD02", "driverNode parameter passed in had no child nodes. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }
            if (string.IsNullOrEmpty(action))
            {
                Log.Write(LogLevelEnum.Error, "SOI-PD03", "action parameter passed in was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            string nodeId = IntegrationKitUtilities.GetXmlAttribute(driverNode, "ID");
            XmlNode driverPathNode = IntegrationKitUtilities.GetXmlNode(driverNode, "./DriverPath");
            string driverPath = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "./DriverPath");
            // DriverPath may be relative; ParseRelativePath resolves it with the node passed in,
            // and the resolved value is what the UNC check and file lookups use.
            driverPath = ParseRelativePath(driverPath, driverPathNode);
            string driverFileName = string.Empty;
            string driverName = string.Empty;
            IResultObject driver = null;
            IResultObject existingDriver = null;

            // Verify the value of DriverPath looks like it is in UNC format - the SCCM API does not support local directories.
            if (!string.IsNullOrEmpty(driverPath) && !driverPath.StartsWith("\\"))
            {
                // Reached for a non-empty path not starting with a backslash: "\\server\drivers"
                // passes the test above, while "C:\drivers" lands here. An empty path skips this
                // check entirely.
                Log.Write(LogLevelEnum.Error, "SOI-PD04", "Error! Driver path must be in UNC format. Local directories are not permitted" + driverPath);
                return InstallerReturnValue.Error;
            }

            // Only the first six characters are compared, so both CreateFromInf and CreateFromOem
            // enter this branch; the exact action is matched inside.
            if (string.Compare(action.Substring(0, 6), "Create", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PD05", "Creating the driver.");
                // The INF and OEM imports take the same steps and differ only in the XML element
                // naming the file and the import call used.
                if (string.Compare(action, "CreateFromInf", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    driverFileName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "INFFile");
                    if (string.IsNullOrEmpty(driverFileName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PD06", "ERROR: INF file name was blank in XML!");
                        return InstallerReturnValue.InvalidParameter;
                    }
                    driverName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "DriverName");
                    Log.Write(LogLevelEnum.Debug, "SOI-PD07", "Importing a driver (INF) via : " + driverFileName);
                    Log.Write(LogLevelEnum.Debug, "SOI-PD07", "Path to file: " + driverPath);

                    // The file is checked on disk before the site is asked to import it; with
                    // DriverPath "\\srv\drv" and INFFile "net.inf", the path tested is
                    // "\\srv\drv\net.inf".
                    if (!File.Exists(driverPath + Path.DirectorySeparatorChar + driverFileName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PD08", "ERROR: INF file does not exist: " + driverPath + Path.DirectorySeparatorChar + driverFileName);
                        return InstallerReturnValue.InvalidParameter;
                    }

                    // DriverName is passed as read, possibly empty; the name logged afterwards
                    // comes from the imported object's LocalizedDisplayName instead.
                    driver = IntegrationKitUtilities.ImportInfDriver(this.Connection, driverPath, driverFileName, driverName);
                }
                else if (string.Compare(action, "CreateFromOem", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    driverFileName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "OEMFile");
                    if (string.IsNullOrEmpty(driverFileName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PD09", "ERROR: OEM file name was blank in XML!");
                        return InstallerReturnValue.InvalidParameter;
                    }
                    driverName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "DriverName");
                    Log.Write(LogLevelEnum.Debug, "SOI-PD10", "Importing a driver (OEM) via : " + driverFileName);
                    Log.Write(LogLevelEnum.Debug, "SOI-PD10", "Path to file: " + driverPath);

                    if (!File.Exists(driverPath + Path.DirectorySeparatorChar + driverFileName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PD11", "ERROR: OEM file does not exist: " + driverPath + Path.DirectorySeparatorChar + driverFileName);
                        return InstallerReturnValue.InvalidParameter;
                    }

                    driver = IntegrationKitUtilities.ImportOemDriver(this.Connection, driverPath, driverFileName, driverName);
                }

                // Also reached when the action starts with "Create" but is neither known form,
                // because driver is then still null and the method returns Error.
                if (driver == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PD12", "Import Driver returned a null value!");
                    return InstallerReturnValue.Error;
                }
                else
                {
                    driverName = IntegrationKitUtilities.GetROStringProperty(driver, "LocalizedDisplayName");
                    Log.Write(LogLevelEnum.Debug, "SOI-PD13", "Driver successfully imported : " + driverName);
                    // Records the new driver in the installation log under this node's ID before
                    // any dependent task runs, so it stays logged even if a later task fails.
                    WriteXmlLog(NodeType.Driver, driver, nodeId);

                    existingDriver = driver;

                    // Get the driver CI_ID that was returned and track it by architecture.
                    int driverCiId = driver["CI_ID"].IntegerValue;

                    // A CI_ID of zero is not tracked. The architecture comes from the shared
                    // DriverArchFlags setting rather than from the driver, so any value other than
                    // the x86 string sends the ID to the x64 list.
                    if (driverCiId != 0)
                    {
                        if (IntegrationKitUtilities.DriverArchFlags == ARCHITECTURE_STRING_X86)
                        {
                            IntegrationKitUtilities.DriverCI_IDsAddedx86.Add(driverCiId);
                        }
                        else
                        {
                            IntegrationKitUtilities.DriverCI_IDsAddedx64.Add(driverCiId);
                        }
                    }

                    // The dependent tasks run in a fixed order: categories, driver packages,
                    // console folder, then boot images. The first task that does not return
                    // Success ends the method with Error, and later tasks are not attempted. The
                    // imported driver is not removed.
                    if (ProcessCategoryTaskForDriver(driverNode, existingDriver) != InstallerReturnValue.Success)
                    {
                        return InstallerReturnValue.Error;
                    }

                    if (ProcessDriverPackageTasksForDriver(driverNode, existingDriver) != InstallerReturnValue.Success)
                    {
                        return InstallerReturnValue.Error;
                    }

                    if (ProcessFolderTaskForObject(driverNode, existingDriver, IntegrationKitUtilities.ContainerItemType.Driver) != InstallerReturnValue.Success)
                    {
                        return InstallerReturnValue.Error;
                    }

                    // if there were boot images to set, let's set them up now.
                    if (ProcessBootImageTasksForDriver(driverNode, existingDriver) != InstallerReturnValue.Success)
                    { return InstallerReturnValue.Error; }

                }
            }
            else if (string.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Updates are no longer used
            }
            else if (string.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-PD14", "Removing the driver.");
                // The driver to delete is identified by its file, with INFFile first and OEMFile
                // as the fallback, joined to the resolved DriverPath.
                driverFileName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "INFFile");
                if (string.IsNullOrEmpty(driverFileName))
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PD15", "INFFile was null. Trying OEMFile");
                    driverFileName = IntegrationKitUtilities.GetXmlNodeValue(driverNode, "OEMFile");
                }
                if (string.IsNullOrEmpty(driverFileName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PD16", "OEMFile was null. Cannot continue");
                    // Missing file names in a delete are logged as errors but still return
                    // Success, like every other failure in this branch, so a removal never stops
                    // the caller.
                    return InstallerReturnValue.Success;
                }

                Log.Write(LogLevelEnum.Debug, "SOI-PD17", "INFFile/OEMFile value: " + driverFileName);

                FileInfo driverFile = new FileInfo(Path.Combine(driverPath, driverFileName));
                if (driverFile == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PD18", "Could not get INF file info. Cannot continue");
                    return InstallerReturnValue.Success;
                }

                // Matches an installed driver against the file information; no match means there
                // is nothing to remove.
                IResultObject existingInfDriver = IntegrationKitUtilities.GetMatchingDriver(connection, driverFile);
                if (existingInfDriver == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PD19", "Unable to find matching driver. Skipping.");
                    return InstallerReturnValue.Success;
                }

                Log.Write(LogLevelEnum.Debug, "SOI-PD20", "Matching driver returned to ProcessDriver().");

                // Get CI ID and use DeleteDriver()
                int? driverCiId = IntegrationKitUtilities.GetROIntegerProperty(existingInfDriver, "CI_ID");
                if (driverCiId == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PD21", "Unable to find driver CI_ID. Skipping.");
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.Debug, "SOI-PD22", "Attempting to delete driver " + driverCiId.Value.ToString());
                // A failed delete is only logged; the method still reports Success.
                if (!IntegrationKitUtilities.DeleteDriver(connection, driverCiId.Value))
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PD23", "Error while trying to delete the driver. Skipping.");
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PD24", "Successfully deleted the driver.");
                }
                return InstallerReturnValue.Success;
            }
            // Reached by Update, by actions that are neither a Create form nor Delete, and by a
            // Create whose tasks all succeeded.
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Creates or deletes a driver package from a DriverPackage XML node. Comment nodes are
        /// skipped with Success. Any other invalid node, a missing connection, or an empty source
        /// path after relative path resolution stops the method before any action. Unknown actions
        /// return Error here, unlike in ProcessDriver. Exceptions are caught and reported as Error.
        /// </summary>
        protected InstallerReturnValue ProcessDriverPackage(XmlNode packageNode, string action)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(packageNode))
            {
                if (packageNode.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDP01", "Node was a comment - skipping.\n");
                    return InstallerReturnValue.Success;
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PDP02", "Node parameter passed in to ProcessDriverPackage was not a valid XML element. Cannot continue.");
                    return InstallerReturnValue.InvalidParameter;
                }
            }
            if (Connection == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PDP03", "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            try
            {
                string nodeId = IntegrationKitUtilities.GetXmlAttribute(packageNode, "ID");
                IResultObject packageInstance = null;
                // Child values are read with descendant paths, so Name, Manufacturer, Description
                // and Version may sit at any depth under the package node.
                string packageName = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Name");
                string manufacturer = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Manufacturer");
                string packageDesc = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Description");
                string packageVersion = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Version");
                Log.Write(LogLevelEnum.Debug, "SOI-PDP04", "Package Name    : " + packageName);
                Log.Write(LogLevelEnum.Debug, "SOI-PDP04", "Package Version : " + packageVersion);
                XmlNode packageSourcePathNode = IntegrationKitUtilities.GetXmlNode(packageNode, "./PkgSourcePath");
                string packageSourcePath = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//PkgSourcePath");
                // Resolves a relative PkgSourcePath, using its direct child node, into the path
                // used both for the directory and for the package source.
                packageSourcePath = ParseRelativePath(packageSourcePath, packageSourcePathNode);
                Log.Write(LogLevelEnum.Debug, "SOI-PDP04", "Package Path    : " + packageSourcePath);
                if (string.IsNullOrEmpty(packageSourcePath))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PDP05", "Error! packageSourcePath was null after parsing relative path!\n");
                    return InstallerReturnValue.Error;
                }

                if (string.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDP06", "Creating driver package: " + packageName);

                    //
                    // Create the source package directory if it doesn't already exist
                    //
                    if (!Directory.Exists(packageSourcePath))
                    {
                        // The directory is created when absent so the package has a source
                        // location; an existing directory is reused as is.
                        if (Directory.CreateDirectory(packageSourcePath) == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-PDP07", "Error! CreateDriverPackage() could not create the packageSourcepath directory: " + packageSourcePath);
                            return InstallerReturnValue.Error;
                        }
                    }

                    //
                    // Add the package server object
                    //
                    try
                    {
                        // Exceptions from the site call are caught here and logged with message,
                        // stack trace, data and inner exception. They then fall through to the
                        // null check and end as Error rather than reaching the outer handler.
                        packageInstance = IntegrationKitUtilities.CreateDriverPackage(Connection, packageName, packageDesc, packageSourcePath, manufacturer, packageVersion);
                    }
                    catch (Exception e)
                    {
                        packageInstance = null;
                        string innerExceptionString = e.Message + "\n" +
                                                        e.StackTrace + "\n" +
                                                        e.Data?.ToString() + "\n" +
                                                        e.InnerException?.ToString();
                        Log.Write(LogLevelEnum.Error, "SOI-PDP08", innerExceptionString);
                    }

                    if (packageInstance == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PDP09", "Error! CreateDriverPackage() did not return a valid object.");
                        return InstallerReturnValue.Error;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDP10", "Package created successfully.");
                        // The created package is logged under the node's ID; the folder step below
                        // then places it.
                        WriteXmlLog(NodeType.DriverPackage, packageInstance, nodeId);
                    }

                    //
                    // Add it to the folder if we need to
                    //
                    if (ProcessFolderTaskForObject(packageNode, packageInstance, IntegrationKitUtilities.ContainerItemType.DriverPackage) != InstallerReturnValue.Success)
                    {
                        // A folder failure returns Error even though the package already exists on
                        // the site and in the log.
                        return InstallerReturnValue.Error;
                    }
                }
                else if (string.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Updates disabled - no longer used
                }
                else if (string.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PDP11", "Deleting driver package. Name= " + packageName + " - Version: " + packageVersion);
                    // The package to delete is found by name and version with the driver-package
                    // type, not by any ID recorded during creation.
                    IResultObject package = IntegrationKitUtilities.GetPackageByName(connection, packageName, IntegrationKitUtilities.PackageType.DriverPackage, packageVersion);
                    if (package == null)
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDP12", "Could not locate the driver package to delete. Skipping.");
                        return InstallerReturnValue.Success;
                    }
                    Log.Write(LogLevelEnum.Debug, "SOI-PDP13", "GetPackageByName returned a package object.");
                    string packageID = IntegrationKitUtilities.GetROStringProperty(package, "PackageID");
                    if (string.IsNullOrEmpty(packageID))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDP14", "Error! Could not get package ID from the driver package. Skipping");
                        return InstallerReturnValue.Success;
                    }

                    Log.Write(LogLevelEnum.Debug, "SOI-PDP15", "Package ID to delete: " + packageID);
                    // A failed ID lookup or a failed delete is logged and reported as Success, so
                    // deleting a package that is already gone does not fail the run.
                    if (!IntegrationKitUtilities.DeleteDriverPackage(connection, packageID))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDP16", "Error! DeleteDriverPackage() returned an error. Skipping");
                        return InstallerReturnValue.Success;
                    }
                    Log.Write(LogLevelEnum.Debug, "SOI-PDP17", "Package deleted successfully.");
                    return InstallerReturnValue.Success;
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PDP18", "ERROR: Invalid action type used in DriverPackage: " + action);
                    return InstallerReturnValue.Error;
                }

                // Reached only by Create and Update; Delete and unknown actions return earlier.
                WriteXmlLog(NodeType.DriverPackage, packageInstance, nodeId);
                return InstallerReturnValue.Success;
            }
            catch (Exception exception)
            {
                // Only the exception message is logged here, unlike the detailed log written for
                // the package creation call.
                Log.Write(LogLevelEnum.Error, "SOI-PDP19", "ERROR: Exception occurred while processing the driver package.\n" + exception.Message);
                return InstallerReturnValue.Error;
            }
        }

        /// <summary>
        /// Handles a driver category node. Create does not contact the site; it only appends a
        /// DriverCategory element, with the node's ID attribute and a CategoryName child, to the
        /// installation log. ProcessCategoryTaskForDriver later reads back a category's
        /// ./CategoryName through LookupObjectFromXmlLog. Delete removes the category from the site
        /// by name and returns Success either way, and any other action does nothing.
        /// </summary>
        protected InstallerReturnValue ProcessDriverCategory(XmlNode driverCategoryNode, string action)
        {
            if (driverCategoryNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PDC01", "driverCategoriesNode parameter passed in to ProcessDriverCategories was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            try
            {
                string nodeId = IntegrationKitUtilities.GetXmlAttribute(driverCategoryNode, "ID");
                string categoryName = IntegrationKitUtilities.GetXmlAttribute(driverCategoryNode, "CategoryName");
                Log.Write(LogLevelEnum.Debug, "SOI-PDC02", "Processing Category Name: " + categoryName);
                if (string.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The log's InstallationLog element must exist; without it there is nowhere to
                    // record the category, so NoDataFound is returned.
                    XmlNode installedComponentsNode = IntegrationKitUtilities.GetXmlNode(this.InstalledComponentsXml, "//InstallationLog");
                    if (installedComponentsNode == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PDC03", "InstalledComponentsXml not found");
                        return InstallerReturnValue.NoDataFound;
                    }

                    // The tag is the enum member's name, "DriverCategory", the same NodeType value
                    // ProcessCategoryTaskForDriver passes to its lookup.
                    string driverCategoryTag = Enum.GetName(typeof(NodeType), NodeType.DriverCategory);
                    XmlElement newDriverCategoryElement = this.InstalledComponentsXml.CreateElement(driverCategoryTag);
                    newDriverCategoryElement.SetAttribute("ID", nodeId);
                    XmlElement categoryNameElement = this.InstalledComponentsXml.CreateElement("CategoryName");
                    categoryNameElement.InnerText = categoryName;
                    newDriverCategoryElement.AppendChild(categoryNameElement);
                    installedComponentsNode.AppendChild(newDriverCategoryElement);
                }
                else if (string.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (!IntegrationKitUtilities.DeleteDriverCategory(this.connection, categoryName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PDC04", "Did not successfully delete the category: " + categoryName);
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PDC05", "Successfully deleted the category: " + categoryName);
                    }
                }

                return InstallerReturnValue.Success;
            }
            catch
            {
                // The exception is swallowed without detail and reported as Error.
                Log.Write(LogLevelEnum.Error, "SOI-PDC06", "ERROR: Exception occurred while processing the driver category");
                return InstallerReturnValue.Error;
            }
        }

        /// <summary>
        /// Applies a driver's Category child nodes to the just-imported driver. Each name is first
        /// resolved through the installation log, so a category declared in this XML yields the
        /// CategoryName recorded by ProcessDriverCategory. Otherwise the name is used as written.
        /// Create adds the driver to the category, Delete removes the category itself and returns,
        /// Update has no effect, and any other action returns InvalidParameter.
        /// </summary>
        private InstallerReturnValue ProcessCategoryTaskForDriver(XmlNode driverNode, IResultObject driver)
        {
            XmlNodeList categoryList = IntegrationKitUtilities.GetXmlNodeList(driverNode, "./Category");
            // A driver without Category children needs no work and succeeds.
            if (categoryList == null || categoryList.Count == 0)
            {
                // No category attributes
                return InstallerReturnValue.Success;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-PCTFD01", "A total of " + categoryList.Count.ToString() + " categories were listed for this driver.");

            for (int i = 0; i < categoryList.Count; i++)
            {
                XmlNode categoryNode = categoryList[i];
                string action = IntegrationKitUtilities.GetXmlAttribute(categoryNode, "Action");
                // An Action attribute that is absent or empty means Create.
                if (string.IsNullOrEmpty(action))
                {
                    action = "Create";
                }

                string categoryName = IntegrationKitUtilities.GetXmlAttribute(categoryNode, "CategoryName");
                // An empty name fails the whole call with InvalidParameter, leaving any later
                // categories unprocessed.
                if (string.IsNullOrEmpty(categoryName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PCTFD02", "ERROR: Category ID listed for the driver was null.");
                    return InstallerReturnValue.InvalidParameter;
                }

                //
                // Check if this instance created the category
                //
                XmlNode createdCategory = LookupObjectFromXmlLog(NodeType.DriverCategory, categoryName);
                if (createdCategory == null)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PCTFD03", "Category ID listed for the driver was not a named category in this XML.");
                    Log.Write(LogLevelEnum.Debug, "SOI-PCTFD03", "Will try to look up an existing category in Configuration Manager");
                }
                else
                {
                    // Get the category name that was just created
                    categoryName = IntegrationKitUtilities.GetXmlNodeValue(createdCategory, "./CategoryName");
                    // A log entry found without a readable CategoryName ends the method with
                    // Success, skipping this and any remaining categories.
                    if (string.IsNullOrEmpty(categoryName))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PCTFD04", "Category ID listed for the driver was found but could not extract the name. Skipping.");
                        return InstallerReturnValue.Success;
                    }
                }

                if (string.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PCTFD05", "Attempting to add driver to category (display name) : " + categoryName);

                    // The returned object replaces the local driver reference, so the next
                    // category in the loop is added to the updated object; null means the add
                    // failed.
                    driver = IntegrationKitUtilities.AddDriverToCategory(this.Connection, driver, categoryName);
                    if (driver == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-PCTFD06", "Error occurred trying to add the driver to the category.");
                        return InstallerReturnValue.Error;
                    }

                    Log.Write(LogLevelEnum.Debug, "SOI-PCTFD07", "Successfully added driver to category.");
                }
                else if (string.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-PCTFD08", "Attempting to delete category: " + categoryName);

                    // Deletes the category by name from the site, not just the driver's
                    // membership. It then returns Success whatever the outcome, ending the loop.
                    if (!IntegrationKitUtilities.DeleteDriverCategory(connection, categoryName))
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PCTFD09", "Could not delete the category (maybe already deleted?)");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-PCTFD10", "Successfully deleted the category.");
                    }
                    return InstallerReturnValue.Success;
                }
                else if (string.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    // Reached for any action other than Create, Delete or Update; Update passes
                    // through the loop unchanged.
                    Log.Write(LogLevelEnum.Error, "SOI-PCTFD11", "Error! Invalid action type specified for Category node under Driver");
                    return InstallerReturnValue.InvalidParameter;
                }
            }

            // Reached when every category was Create or Update and each succeeded.
            return InstallerReturnValue.Success;
        }
        #endregion
    }
}
