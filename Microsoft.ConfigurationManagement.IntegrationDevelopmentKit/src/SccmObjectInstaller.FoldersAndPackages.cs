/*
 * Applies install-time changes described by XML nodes. It edits the admin console's
 * dialogshelpinfo.xml help mapping, creates or deletes console folders, creates, deletes or
 * updates software distribution packages over the Configuration Manager connection, and assigns
 * programs to packages. Each method reads its inputs from the given node through
 * IntegrationKitUtilities and picks a branch from the action string "Create", "Delete" or
 * "Update", matched without regard to case. Results go back as InstallerReturnValue codes, with
 * log entries tagged by short codes. The folder and package methods use the instance's
 * Connection/connection, and the package method also uses serverName, siteCode and
 * integrationUtils; both folder and package methods return ConnectionInvalid when Connection is
 * null.
 */
using System;
using System.IO;
using Microsoft.ConfigurationManagement.ManagementProvider;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Torritix.Common;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using System.ComponentModel.Design;
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.Properties;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        /// <summary>
        /// Backs up the dialogshelpinfo.xml file and creates, deletes or updates its help entries.
        /// </summary>
        /// <param name="helpUpdates">XmlNodeList containing updates to make.</param>
        private InstallerReturnValue UpdateDialogsHelpInfo(XmlNodeList helpUpdates)
        {
            // The outer try turns any exception not handled by an inner catch into Error after
            // logging its stack trace, so callers get a return value instead of an exception.
            try
            {
                Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI01", Resources.Installer_Section_MOF);
                // An empty list is rejected the same way as null, before anything on disk is
                // touched, so at least one update node is required.
                if (helpUpdates == null || helpUpdates.Count == 0)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-UDHI02", "helpUpdates parameter passed in to UpdateDialogsHelpInfo was null. Cannot continue.");
                    return InstallerReturnValue.InvalidParameter;
                }
                Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI03", "Found " + helpUpdates.Count.ToString() + " changes to process.");

                // Process each node in the 'helpUpdates' list
                for (int x = 0; x < helpUpdates.Count; x++)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI04", "Now processing update " + (x + 1).ToString() + " of " + helpUpdates.Count.ToString());
                    // Each node must carry ClassName, HelpId and Action attributes. The first node
                    // missing one stops the run with InvalidParameter; updates already written by
                    // earlier iterations stay in the file and later nodes are not applied.
                    string dialogName = IntegrationKitUtilities.GetXmlAttribute(helpUpdates[x], "ClassName");
                    string helpId = IntegrationKitUtilities.GetXmlAttribute(helpUpdates[x], "HelpId");
                    string action = IntegrationKitUtilities.GetXmlAttribute(helpUpdates[x], "Action");
                    if (string.IsNullOrEmpty(dialogName))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI05", "ClassName parameter in XML was null. Cannot continue.");
                        return InstallerReturnValue.InvalidParameter;
                    }
                    if (string.IsNullOrEmpty(helpId))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI06", "HelpId parameter in XML was null. Cannot continue.");
                        return InstallerReturnValue.InvalidParameter;
                    }
                    if (string.IsNullOrEmpty(action))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI07", "Action parameter in XML was null. Cannot continue.");
                        return InstallerReturnValue.InvalidParameter;
                    }
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI08", "Action to perform: " + action);

                    // Create/update the dialogshelpinfo.xml file
                    string adminUIDir = IntegrationKitUtilities.GetAdminUIDir();
                    // The directory lookup, backup check and file load are repeated for every
                    // node, so each iteration reads the file as the previous iteration wrote it.
                    if (string.IsNullOrEmpty(adminUIDir))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI09", "Error! Admin UI directory was not found in the registry.");
                        return InstallerReturnValue.Error;
                    }
                    // The file path is fixed under the admin UI directory; for example, X:\AdminUI
                    // becomes X:\AdminUI\XmlStorage\Other\dialogshelpinfo.xml.
                    string xmlFilename = adminUIDir + "\\XmlStorage\\Other\\dialogshelpinfo.xml";
                    if (File.Exists(xmlFilename) == false)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI10", "Could not find the dialogshelpinfo.xml file! : " + xmlFilename);
                        return InstallerReturnValue.Error;
                    }
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI11", "backing up the XML file: " + xmlFilename);
                    // back it up
                    try
                    {
                        // The .bak copy is made only when none exists yet, so the first backup is
                        // kept through later iterations and repeated runs. A failed copy is logged
                        // and the update goes on.
                        if (File.Exists(xmlFilename + ".bak") == false)
                        {
                            File.Copy(xmlFilename, xmlFilename + ".bak");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI12", "ERROR (non-fatal): Exception while backing up the dialogshelpinfo.xml file.\n" + ex.StackTrace);
                        // Don't fail just because of this
                    }
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI13", "Loading the XML file: " + xmlFilename);
                    // Load it as an XML file
                    XmlDocument dialogsHelpInfo = new XmlDocument();
                    try
                    {
                        // A file that cannot be read or parsed ends the whole run with Error;
                        // nodes already processed keep their changes.
                        dialogsHelpInfo.Load(xmlFilename);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-UDHI14", "ERROR: Could not load the dialogshelpinfo.xml file into an XMLDocument!\n" + ex.StackTrace);
                        return InstallerReturnValue.Error;
                    }

                    // Add, delete, or update the node
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI15", "Action to perform: " + action);
                    // Actions are compared ordinally without case, so "create" and "CREATE" both
                    // select this branch. An action matching none of the three names makes no
                    // change, and the loop moves on without an error.
                    if (String.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Create a new XML element and insert it into the file
                        Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI16", "Attempting to create a new element in the XML file");
                        // The XPath selects a HelpInfo element whose DialogID child text equals
                        // the class name, built by concatenation; for example, ClassName
                        // "MyDialog" gives //HelpInfo[DialogID='MyDialog'].
                        XmlNode currNode = IntegrationKitUtilities.GetXmlNode(dialogsHelpInfo, "//HelpInfo[DialogID='" + dialogName + "']");
                        // An existing entry is left unchanged and the run continues, so Create
                        // never alters a HelpID; only the Update branch does that.
                        if (currNode != null)
                        {
                            Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI17", "Cannot create a new node - the node for this DialogId already exists. (non-fatal)");
                        }
                        else
                        {
                            // The new entry is appended as the last child of the first
                            // AllDialogsHelpInfo element found anywhere in the document; without
                            // one, the run stops with Error and nothing is written for this node.
                            currNode = IntegrationKitUtilities.GetXmlNode(dialogsHelpInfo, "//AllDialogsHelpInfo");
                            if (currNode == null)
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-UDHI18", "ERROR: Cannot locate the AllDialogsHelpInfo node! Cannot append new node!");
                                return InstallerReturnValue.Error;
                            }
                            // create some new elements
                            XmlElement newEntry = dialogsHelpInfo.CreateElement("HelpInfo");
                            // Builds
                            // <HelpInfo><DialogID>class</DialogID><HelpID>id</HelpID></HelpInfo>,
                            // with DialogID appended before HelpID.
                            XmlElement newDialogId = dialogsHelpInfo.CreateElement("DialogID");
                            XmlElement newHelpId = dialogsHelpInfo.CreateElement("HelpID");
                            newHelpId.InnerText = helpId;
                            newDialogId.InnerText = dialogName;
                            newEntry.AppendChild(newDialogId);
                            newEntry.AppendChild(newHelpId);
                            currNode.AppendChild(newEntry);
                            // FileMode.Truncate empties the existing file and the whole document
                            // is written back as OuterXml, without indentation. The 8 is the
                            // buffer size and true requests asynchronous I/O; Close flushes the
                            // writer.
                            StreamWriter newFile = new StreamWriter(new FileStream(xmlFilename, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite, 8, true));
                            newFile.Write(dialogsHelpInfo.OuterXml);
                            newFile.Close();
                        }
                    }
                    else if (String.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Delete the XML elements in the file
                        Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI19", "Attempting to delete an element in the XML file - //HelpInfo[/DialogID='" + dialogName + "']");
                        // Uses the same DialogID lookup as Create; a missing entry is logged and
                        // skipped, not treated as an error.
                        XmlNode currNode = IntegrationKitUtilities.GetXmlNode(dialogsHelpInfo, "//HelpInfo[DialogID='" + dialogName + "']");
                        if (currNode == null)
                        {
                            Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI20", "Cannot delete the node - the node for this DialogId does not exist. (non-fatal)");
                        }
                        else
                        {
                            // The match is removed through the AllDialogsHelpInfo node.
                            // RemoveChild only accepts a direct child, so a HelpInfo found
                            // elsewhere makes it throw, and the outer catch returns Error.
                            XmlNode parentNode = IntegrationKitUtilities.GetXmlNode(dialogsHelpInfo, "//AllDialogsHelpInfo");
                            if (parentNode == null)
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-UDHI21", "ERROR: Cannot locate the AllDialogsHelpInfo node! Cannot delete child node!");
                                return InstallerReturnValue.Error;
                            }
                            // The removal is done in memory only; the truncating rewrite below
                            // saves it to the file.
                            parentNode.RemoveChild(currNode);
                            StreamWriter newFile = new StreamWriter(new FileStream(xmlFilename, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite, 8, true));
                            newFile.Write(dialogsHelpInfo.OuterXml);
                            newFile.Close();
                        }

                    }
                    else if (String.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Update the XML elements in the file
                        Log.Write(LogLevelEnum.MajorInfo, "SOI-UDHI22", "Attempting to modify an existing element in the XML file - //HelpInfo[/DialogID='" + dialogName + "']");
                        // Unlike Create and Delete, Update treats a missing entry as fatal and
                        // returns Error.
                        XmlNode currNode = IntegrationKitUtilities.GetXmlNode(dialogsHelpInfo, "//HelpInfo[DialogID='" + dialogName + "']");
                        if (currNode == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-UDHI23", "Cannot edit the node - the node for this DialogId does not exist.");
                            return InstallerReturnValue.Error;
                        }
                        XmlNode dialogIdNode = currNode;
                        // Only the text of the entry's HelpID child is replaced; its DialogID
                        // stays the same.
                        XmlNode dialogNode = IntegrationKitUtilities.GetXmlNode(dialogIdNode, "HelpID");
                        dialogNode.InnerText = helpId;
                        // Writes the whole document back in the same way as the Create and Delete
                        // branches.
                        StreamWriter newFile = new StreamWriter(new FileStream(xmlFilename, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite, 8, true));
                        newFile.Write(dialogsHelpInfo.OuterXml);
                        newFile.Close();
                        // Nothing follows in the loop body, so this continue works the same as
                        // falling through to the next node.
                        continue;
                    }
                }
                // Success covers every node handled, including skipped duplicates, missing Delete
                // targets and unknown actions.
                return InstallerReturnValue.Success;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "SOI-UDHI24", "Exception occurred in UpdateDialogsHelpInfo ");
                Log.Write(LogLevelEnum.Error, "SOI-UDHI24", " " + ex.StackTrace);
                return InstallerReturnValue.Error;
            }
        }

        /// <summary>
        /// Creates or deletes a console folder described by node and returns Success for Update
        /// without any server call. Comment nodes are accepted as Success, so folder lists can
        /// contain XML comments.
        /// </summary>
        private InstallerReturnValue ProcessFolder(XmlNode node, string action)
        {
            // Only non-element nodes reach the comment check; any other kind of node returns
            // InvalidParameter.
            if (IntegrationKitUtilities.IsValidXmlElement(node) == false)
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.Error, "SOI-PF01", "node parameter passed in to ProcessFolder was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }
            if (Connection == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PF02", "Connection to Configuration Manager server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            // Get the info within this node
            string id = IntegrationKitUtilities.GetXmlAttribute(node, "ID");
            // The .// paths match descendants at any depth. Only Name and ObjectType are required;
            // ParentFolder and SearchString may be empty.
            string folderName = IntegrationKitUtilities.GetXmlNodeValue(node, ".//Name");
            string objType = IntegrationKitUtilities.GetXmlNodeValue(node, ".//ObjectType");
            string parentFolder = IntegrationKitUtilities.GetXmlNodeValue(node, ".//ParentFolder");
            string searchString = IntegrationKitUtilities.GetXmlNodeValue(node, ".//SearchString");
            string newParentFolder = IntegrationKitUtilities.GetXmlNodeValue(node, ".//NewParentFolder");
            // A missing Name or ObjectType returns InvalidParameter without a log entry.
            if (string.IsNullOrEmpty(folderName))
            {
                return InstallerReturnValue.InvalidParameter;
            }
            if (string.IsNullOrEmpty(objType))
            {
                return InstallerReturnValue.InvalidParameter;
            }

            IntegrationKitUtilities.ContainerItemType objTypeEnum;
            try
            {
                // Enum.Parse with ignoreCase accepts a ContainerItemType member name in any case,
                // and also a numeric string. An unknown name throws, and that is reported as
                // InvalidParameter.
                objTypeEnum = (IntegrationKitUtilities.ContainerItemType)Enum.Parse(typeof(IntegrationKitUtilities.ContainerItemType), objType, true);
            }
            catch
            {
                Log.Write(LogLevelEnum.Error, "SOI-PF03", "Invalid objectType parameter specified during ProcessFolders: " + objType);
                return InstallerReturnValue.InvalidParameter;
            }

            // A parent folder that cannot be resolved becomes container ID 0, so the folder is
            // created at the root instead of failing.
            int? parentContID = GetParentFolderID(parentFolder, objTypeEnum);
            if (parentContID == null)
            {
                parentContID = 0; // Assume root if we cant find it
            }
            Log.Write(LogLevelEnum.MajorInfo, "SOI-PF04", "Folder Name: " + folderName + " / Container Type: " + objTypeEnum.ToString());
            Log.Write(LogLevelEnum.MajorInfo, "SOI-PF04", "Action to perform: " + action);

            IResultObject newFolderObj = null;
            if (String.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A null result from CreateConsoleFolder is the failure signal and is reported as
                // InvalidParameter.
                newFolderObj = IntegrationKitUtilities.CreateConsoleFolder(Connection, folderName, objTypeEnum, (int)parentContID, searchString);
                if (newFolderObj == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PF05", "An error occurred while creating the folder.");
                    return InstallerReturnValue.InvalidParameter;
                }
                // The name and ContainerNodeID are read back from the created object, so the log
                // and WriteXmlLog show what the server stored. The folder is recorded under the
                // node's ID attribute.
                folderName = IntegrationKitUtilities.GetROStringProperty(newFolderObj, "Name");
                int? newFolderID = IntegrationKitUtilities.GetROIntegerProperty(newFolderObj, "ContainerNodeID");
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PF06", "Successfully created the folder: " + folderName + " / ID = " + newFolderID.Value.ToString());
                WriteXmlLog(NodeType.Folder, newFolderObj, id) ;
            }
            else if (String.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Find the folder, if it exists, and delete it
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PF07", "Finding the folder on the Config Mgr server");
                // Delete finds the folder by name, type and the parent folder name from the XML,
                // not by the parent ID resolved above. A folder that is not found counts as
                // already deleted.
                IResultObject oldFolderObj = IntegrationKitUtilities.GetFolderByName(connection, folderName, objTypeEnum, parentFolder);
                if (oldFolderObj == null)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PF08", "Could not locate the folder on the Config Mgr server. No need to delete.");
                    return InstallerReturnValue.Success;
                }
                int? folderID = IntegrationKitUtilities.GetROIntegerProperty(oldFolderObj, "ContainerNodeID");
                // If the found folder has no readable ContainerNodeID, nothing is deleted and the
                // method still returns Success.
                if (folderID != null)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PF09", "Located the folder: " + folderName + " / ID = " + folderID.ToString());
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PF09", "Attempting to delete the folder.");

                    // A failed delete is logged as information and returns Success, so a folder
                    // removal never fails the install.
                    if (IntegrationKitUtilities.DeleteConsoleFolder(connection, (int)folderID) == false)
                    {
                        Log.Write(LogLevelEnum.MajorInfo, "SOI-PF10", "Error deleting the folder. Skipping.");
                        return InstallerReturnValue.Success;
                    }
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PF11", "Deleted the folder : " + folderName);
                }
            }
            else if (String.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Renaming or moving folders is not supported
            }
            else
            {
                // Any other action returns InvalidParameter; the log entry names the node's
                // element name.
                Log.Write(LogLevelEnum.Error, "SOI-PF12", "Invalid XML element name specified in ProcessFolders: " + node.Name);
                return InstallerReturnValue.InvalidParameter;
            }

            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Creates, deletes or updates a software distribution package in Configuration Manager.
        /// </summary>
        /// <param name="packageNode">XmlNode of Package information.</param>
        private InstallerReturnValue ProcessSWDPackage(XmlNode packageNode, string action)
        {
            // A comment node is logged and skipped as Success; any other non-element node returns
            // InvalidParameter.
            if (IntegrationKitUtilities.IsValidXmlElement(packageNode) == false)
            {
                if (packageNode.NodeType == XmlNodeType.Comment)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP01", "Node was a comment - skipping.\n");
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.Error, "SOI-PSP02", "node parameter passed in to ProcessFolder was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }
            if (Connection == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-PSP03", "Connection to SCCM server is not valid. Cannot continue.");
                return InstallerReturnValue.ConnectionInvalid;
            }

            // Get the info within this node
            string id = IntegrationKitUtilities.GetXmlAttribute(packageNode, "ID");
            // packObj holds the package that is created or re-fetched, and it is passed on to the
            // folder step.
            IResultObject packObj = null;
            // Name, Manufacturer, Description and Version are read from descendants and passed
            // through unchecked; they may be empty.
            string packageName = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Name");
            string packageManufacturer = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Manufacturer");
            string packageDesc = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Description");
            string packageVersion = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//Version");
            // The PkgSourcePath node and its text both go to ParseRelativePath, and its result is
            // the path used by every action below.
            XmlNode pkgSourceNode = IntegrationKitUtilities.GetXmlNode(packageNode, ".//PkgSourcePath");
            string packageSourcePath = IntegrationKitUtilities.GetXmlNodeValue(packageNode, ".//PkgSourcePath");
            packageSourcePath = ParseRelativePath(packageSourcePath, pkgSourceNode);

            // For these two package IDs, the site server's SMS share prefix is removed with a
            // case-sensitive replace. For example, with serverName "SRV1" and siteCode "ABC",
            // \\SRV1\SMS_ABC\Pkgs\X becomes \Pkgs\X.
            if (id == "OMCI_PACKAGE" || id == "CCTK_PACKAGE")
            {
                string test = @"\\" + serverName + @"\SMS_" + siteCode + @"\";
                packageSourcePath = packageSourcePath.Replace(test, @"\");
                Log.Write(LogLevelEnum.Error, "SOI-PSP24", "PackageSourcePath of " + id + "is: " + packageSourcePath);
            }


            // The check runs after path parsing, so an empty result stops Create, Delete and
            // Update alike with Error.
            if (string.IsNullOrEmpty(packageSourcePath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-PSP04", "Error! packageSourcePath was null after parsing relative path!");
                return InstallerReturnValue.Error;
            }

            // Run a command to create/delete/update the package
            if (String.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP05", "Adding package '" + packageName + "' to Configuration Manager");
                // Create/import package
                if (Directory.Exists(packageSourcePath) == false)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PSP06", "Error: Could not locate the packageSourcePath directory: " + packageSourcePath);
                    return InstallerReturnValue.Error;
                }
                try
                {
                    // An exception from CreatePackage is logged with its message, stack, Data and
                    // inner exception and then treated as a null result, so a throw and a null
                    // return both end in Error below.
                    packObj = integrationUtils.CreatePackage((WqlConnectionManager)connection,
                        packageName,
                        packageDesc,
                        packageSourcePath,
                        packageManufacturer,
                        packageVersion);
                }
                catch (Exception ex)
                {
                    packObj = null;
                    string errMsg = ex.Message + "\n" + ex.StackTrace + "\n" + ex.Data?.ToString() + "\n" + ex.InnerException?.ToString();
                    Log.Write(LogLevelEnum.Error, "SOI-PSP07", errMsg);
                }
                if (packObj == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PSP08", "Error! CreatePackage() did not return a valid object.");
                    return InstallerReturnValue.Error;
                }
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP09", "Package created successfully.");
                // The package node and new object go to ProcessFolderTaskForObject for folder
                // placement. A non-Success result there returns Error, but the package has already
                // been created on the server.
                InstallerReturnValue folderResult = ProcessFolderTaskForObject(packageNode, packObj, IntegrationKitUtilities.ContainerItemType.Package);

                if (folderResult != InstallerReturnValue.Success)
                {
                    return InstallerReturnValue.Error;
                }
            }
            else if (String.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Find the package
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP10", "Package to delete: " + packageName);
                // Delete looks a package up by name and version. A package that is not found, a
                // missing PackageID or a false return from DeletePackage is logged and returns
                // Success, so a package deletion never fails the install.
                IResultObject oldPackObj = IntegrationKitUtilities.GetPackageByName(connection, packageName, IntegrationKitUtilities.PackageType.SWDPackage, packageVersion);
                if (oldPackObj == null)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP11", "Could not locate package to delete. Skipping.");
                    return InstallerReturnValue.Success; // assumed to be no need to delete
                }
                // Get the PackageID 
                string packageID = IntegrationKitUtilities.GetROStringProperty(oldPackObj, "PackageID");
                if (String.IsNullOrEmpty(packageID))
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP12", "Error! Could not get package ID from the driver package. Skipping.");
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP13", "Located package to delete. PackageID = " + packageID);
                // Delete it
                if (integrationUtils.DeletePackage((WqlConnectionManager)connection, packageID) == false)
                {
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP14", "Error! DeletePackage() returned an error. Skipping.");
                    return InstallerReturnValue.Success;
                }
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP15", "Package deleted successfully.");
                return InstallerReturnValue.Success;
            }
            else if (String.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
            {
                Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP16", "Package to update: " + packageName);
                // SmsQueryException and other exceptions from the Update steps are caught below
                // and return Exception, not Error.
                try
                {
                    IResultObject oldPackObj = null;
                    // Update looks up by name only, with an empty version. The result is
                    // enumerated below and only its first item is used.
                    IResultObject getObj = IntegrationKitUtilities.GetPackageByName(connection, packageName, IntegrationKitUtilities.PackageType.SWDPackage, string.Empty);
                    if (getObj == null)
                    {
                        // Create the package in SCCM if it does not exist yet
                        try
                        {
                            // When no package has that name, Update creates one with the same
                            // arguments as Create, but without the directory check. oldPackObj
                            // then stays null, so the property edit below is skipped for the new
                            // package.
                            packObj = integrationUtils.CreatePackage((WqlConnectionManager)connection,
                            packageName,
                            packageDesc,
                            packageSourcePath,
                            packageManufacturer,
                            packageVersion);
                        }
                        catch (Exception ex)
                        {
                            packObj = null;
                            string errMsg = ex.Message + "\n" + ex.StackTrace + "\n" + ex.Data?.ToString() + "\n" + ex.InnerException?.ToString();
                            Log.Write(LogLevelEnum.Error, "SOI-PSP17", errMsg);
                        }
                        if (packObj == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-PSP19", "Error! CreatePackage() did not return a valid object.");
                            return InstallerReturnValue.Error;
                        }
                    }
                    else
                    {
                        // The first enumerated result is taken and the loop breaks. If nothing is
                        // enumerated, oldPackObj stays null and no package properties are changed.
                        foreach (var item in getObj)
                        {
                            oldPackObj = (IResultObject)item;
                            break; // assume only one
                        }
                    }
                    if (oldPackObj != null)
                    {
                        // Get the PackageID property
                        string packageID = IntegrationKitUtilities.GetROStringProperty(oldPackObj, "PackageID");
                        // A found package without a PackageID is logged and returns Success, and
                        // the folder step is skipped.
                        if (String.IsNullOrEmpty(packageID))
                        {
                            Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP18", "Error! Could not get package ID from the SWD package. Skipping.");
                            return InstallerReturnValue.Success;
                        }
                        // The package is fetched again by key as an SMS_Package instance so it can
                        // be written. Only PkgSourcePath and Version are changed; name,
                        // description and manufacturer keep their values on the server.
                        packObj = connection.GetInstance("SMS_Package.PackageID='" + packageID + "'");
                        packObj["PkgSourcePath"].StringValue = packageSourcePath;
                        packObj["Version"].StringValue = packageVersion;

                        // Put sends the changes to the server. Get then reloads the instance, so
                        // packObj holds the stored state before it goes to the folder step.
                        packObj.AutoCommit = true;
                        packObj.Put();
                        packObj.AutoRefresh = true;
                        packObj.Get();

                        if (packObj == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-PSP19", "Error! CreatePackage() did not return a valid object.");
                            return InstallerReturnValue.Error;
                        }
                    }
                    Log.Write(LogLevelEnum.MajorInfo, "SOI-PSP20", "Package created successfully.");
                    // Both an updated and a newly created package go through the same folder step;
                    // a non-Success result returns Error.
                    InstallerReturnValue folderResult = ProcessFolderTaskForObject(packageNode, packObj, IntegrationKitUtilities.ContainerItemType.Package);
                    if (folderResult != InstallerReturnValue.Success)
                    {
                        return InstallerReturnValue.Error;
                    }
                }
                catch (SmsQueryException myEx)
                {
                    // SmsQueryException is caught before the general handler so that its extended
                    // status code and Details are logged as well.
                    Log.Write(LogLevelEnum.Error, "SOI-PSP21", "Exception occurred in CreatePackage() : " + myEx.ExtendStatusErrorCode.ToString()
                        + "\n" + myEx.Details + "\n" + myEx.Data?.ToString() + "\n" + myEx.TargetSite?.ToString()
                        + "\n" + myEx.InnerException?.ToString() + "\n" + myEx.Message + "\n" + myEx.StackTrace);
                    Log.Write(LogLevelEnum.Error, myEx, "SOI-PSP21");
                    return InstallerReturnValue.Exception;
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-PSP22", "Exception occured in CreatePackage().\n" + ex.Message);
                    Log.Write(LogLevelEnum.Error, ex, "SOI-PSP22");
                    return InstallerReturnValue.Exception;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-PSP23", "Error! Invalid action used in ProcessSWDPackage(): " + action);
                return InstallerReturnValue.InvalidParameter;
            }
            // Reached only by the Create and Update branches after their folder step succeeds.
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Processes the program node of a package.
        /// </summary>
        /// <param name="programNode">XmlNode of Program information for a specific Package.</param>
        private InstallerReturnValue AddProgramToPackage(XmlNode programNode)
        {
            // Each child of programNode is stored under its node name with its inner text. A later
            // child with the same name overwrites an earlier one.
            var values = new Dictionary<string, string>();
            // The pattern matches text containing a percent-wrapped run of uppercase letters, such
            // as "%PROGRAMFILES%\App" or "%%". Lowercase names such as "%windir%" do not match
            // because the pattern is case-sensitive.
            Regex regex = new Regex(@".*%[A-Z]*%.*");
            foreach (XmlNode node in programNode)
            {
                // Children whose text matches the pattern are left out of the dictionary entirely
                // rather than stored with an empty value.
                if (node.InnerText != null && !regex.IsMatch(node.InnerText))
                {
                    values[node.Name] = node.InnerText;
                }
            }

            // With no usable values, the assignment is not attempted. An empty dictionary and a
            // false result from AssignProgramToSoftwarePackage both return Exception.
            if (values.Count > 0 && IntegrationKitUtilities.AssignProgramToSoftwarePackage(Connection, values))
            {
                return InstallerReturnValue.Success;
            }
            return InstallerReturnValue.Exception;
        }
    }
}
