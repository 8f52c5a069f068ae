/*
 * Installs and removes console custom actions described by one installer XML node: it merges
 * ActionDescription elements into action menu XML files, one per entry under ActionXmlInfo/Nodes,
 * and writes or deletes a form XML file in the Forms folder under the Extensions directory.
 * ProcessCustomAction is the entry point. For "Create" it runs AddCustomActionMenu and then
 * AddCustomActionForm. For "Delete" it runs RemoveCustomActionMenu and then
 * RemoveCustomActionForm, and in both cases the second step runs only if the first returned
 * Success. Most failures are logged with an SOI- code and reported as an InstallerReturnValue, and
 * files already written for earlier entries are left as they are.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        /// <summary>
        /// Goes through each entry under ActionXmlInfo/Nodes and makes sure its menu file holds the
        /// new ActionDescription. If the file is missing it is written fresh. If it exists but has
        /// no ActionDescription it is overwritten. Otherwise the new action is merged in by
        /// DisplayName, and for a Group only the named child is merged. The first failing step ends
        /// the method with InvalidParameter, Error or Exception.
        /// </summary>
        private InstallerReturnValue AddCustomActionMenu(XmlNode node)
        {
            if (node == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-ADAM01", "Xml node passed in to AddCustomActionMenu was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // Only a null list is treated as missing input; a non-null empty list skips the loop
            // and the method returns Success having touched no files.
            XmlNodeList actionGroups = IntegrationKitUtilities.GetXmlNodeList(node, ".//ActionXmlInfo/Nodes");
            if (actionGroups == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-ADAM02", "Custom action XML did not contain info about the custom action nodes (ActionXmlInfo). Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            foreach (XmlNode actionNode in actionGroups)
            {
                // The content, FileName and DisplayName are read from node, not from actionNode,
                // so every iteration writes the same ActionDescription under the same file name;
                // only the directory from CreateCustomActionDir differs per entry.
                XmlNode actionContent = IntegrationKitUtilities.GetXmlNode(node, ".//ActionXmlContent/ActionDescription");
                if (actionContent == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ADAM03", "Custom action XML did not contain info about the custom action XML file (ActionXmlContent). Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                DirectoryInfo actionGroupCustomDir = CreateCustomActionDir(actionNode);
                if (actionGroupCustomDir == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ADAM04", "Could not create the custom action directory. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                string targetFileName = IntegrationKitUtilities.GetXmlNodeValue(node, ".//FileName");
                if (string.IsNullOrEmpty(targetFileName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ADAM05", "File name for new custom action XML file not found. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                // Joins the directory and file name with a backslash, e.g. directory
                // "...\Actions\A" and FileName "M.xml" give "...\Actions\A\M.xml".
                string actionFile = actionGroupCustomDir.FullName + "\\" + targetFileName;
                if (!File.Exists(actionFile))
                {
                    Log.Write(LogLevelEnum.Information, "SOI-ADAM06", "Custom action menu XML file (" + actionFile + ") does not exist. Creating a new file");

                    // OuterXml of an element carries no XML declaration, so one is prepended; the
                    // new action element itself becomes the file's root.
                    string newFileContent = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + actionContent.OuterXml.ToString();
                    bool ret = IntegrationKitUtilities.ExportTextFileNoDialog(actionFile, newFileContent);
                    if (ret == false)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-ADAM07", "Could not create the custom action form XML file (" + actionFile + "). Cannot continue.");
                        return InstallerReturnValue.Error;
                    }

                    // Skips the merge and the Save at the end of the loop, since the file just
                    // written already holds the new action.
                    continue;
                }

                Log.Write(LogLevelEnum.Information, "SOI-ADAM08", "Custom action menu XML file (" + actionFile + ") found. Checking current contents.");
                XmlDocument actionFileDoc = new XmlDocument();

                try
                {
                    // A load failure, for example from malformed XML, returns Exception at once;
                    // files handled for earlier entries are not rolled back.
                    actionFileDoc.Load(actionFile);
                }
                catch (Exception exx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ADAM09", "Exception occurred while trying to create open the custom action XML: " + actionFile + "\n" + exx.Data?.ToString());
                    return InstallerReturnValue.Exception;
                }

                // Evaluated from the document node, "./ActionDescription" matches only a root
                // element named ActionDescription; on a null result the file is overwritten with
                // the new content, the same as on the create path.
                XmlNodeList testNodes = IntegrationKitUtilities.GetXmlNodeList(actionFileDoc, "./ActionDescription");
                if (testNodes == null)
                {
                    Log.Write(LogLevelEnum.Information, "SOI-ADAM10", "Custom action XML file exists but did not contain any ActionDescription nodes. Replacing content of the file.");
                    string newFileContent = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + actionContent.OuterXml.ToString();
                    bool ret = IntegrationKitUtilities.ExportTextFileNoDialog(actionFile, newFileContent);
                    if (ret == false)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-ADAM11", "Could not create the custom action form XML file (" + actionFile + "). Cannot continue.");
                        return InstallerReturnValue.Error;
                    }

                    continue;
                }

                Log.Write(LogLevelEnum.Information, "SOI-ADAM12", "Custom action XML file exists and has ActionDescription nodes. Checking to see if this action exists.");
                // DisplayName is the key that decides whether the action is already present, so
                // without it the merge cannot proceed.
                string actionDisplayName = IntegrationKitUtilities.GetXmlAttribute(actionContent, "DisplayName");
                if (string.IsNullOrEmpty(actionDisplayName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ADAM13", "Display name for new action not found. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                // The DisplayName value is placed inside single quotes in the XPath, and only an
                // exact, case-sensitive attribute match counts as an existing action.
                XmlNode existingAction = IntegrationKitUtilities.GetXmlNode(actionFileDoc, "./ActionDescription[@DisplayName='" + actionDisplayName + "']");
                if (existingAction == null)
                {
                    Log.Write(LogLevelEnum.Information, "SOI-ADAM14", "Current action menu XML file does not contain this action. Adding it.");
                    // ImportNode deep-copies the element into actionFileDoc; appending a node
                    // owned by another XmlDocument would throw, so every insert and replace below
                    // imports first.
                    XmlNode importedAction = actionFileDoc.ImportNode(actionContent, true);
                    actionFileDoc.DocumentElement.AppendChild(importedAction);
                }
                else
                {
                    Log.Write(LogLevelEnum.Information, "SOI-ADAM15", "Current action menu XML file already contains this action. Checking any child nodes.");
                    // Class is read from the action already in the file, not from the new content,
                    // so the file's existing structure decides whether this is a group merge.
                    string actionClass = IntegrationKitUtilities.GetXmlAttribute(existingAction, "Class");

                    // The comparison ignores case, so "group" or "GROUP" also takes this branch.
                    // Here the group element is kept and only one child from the new content's
                    // ActionGroups is added or replaced, leaving the group's other children
                    // untouched.
                    if (String.Compare(actionClass, "Group", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // A Group in the file needs a child ActionDescription in the new content;
                        // without one there is nothing to merge and the method returns Error.
                        XmlNode actionChild = IntegrationKitUtilities.GetXmlNode(actionContent, "./ActionGroups/ActionDescription");
                        if (actionChild == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-ADAM16", "Found existing ActionDescription with class=Group, but child 'ActionDescription' element not found in XML. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        string actionChildDisplayName = IntegrationKitUtilities.GetXmlAttribute(actionChild, "DisplayName");
                        if (string.IsNullOrEmpty(actionChildDisplayName))
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-ADAM17", "Display name for new action not found. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        // The existing group must already have an ActionGroups element to receive
                        // the child; the code does not create one.
                        XmlNode existingActionGroup = IntegrationKitUtilities.GetXmlNode(existingAction, "./ActionGroups");
                        if (existingActionGroup == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-ADAM18", "Found existing ActionDescription with class=Group, but 'ActionGroups' element not found in XML. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        // The child is matched by its own DisplayName within the existing
                        // ActionGroups only, not anywhere else in the file.
                        XmlNode existingActionChild = IntegrationKitUtilities.GetXmlNode(existingActionGroup, "./ActionDescription[@DisplayName='" + actionChildDisplayName + "']");
                        if (existingActionChild == null)
                        {
                            Log.Write(LogLevelEnum.Information, "SOI-ADAM19", "Current action menu XML file does not contain the child action. Adding the child node.");
                            XmlNode tempNode = actionFileDoc.ImportNode(actionChild, true);
                            // Appending keeps every sibling already in the group, so several
                            // installs with different child names build up one shared group.
                            existingActionGroup.AppendChild(tempNode);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Information, "SOI-ADAM20", "Current action menu XML file already contains this action. Replacing the content.");
                            XmlNode tempNode = actionFileDoc.ImportNode(actionChild, true);
                            if (tempNode == null)
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-ADAM21", "An error occurred when importing the new action menu element into the existing child action. Cannot continue.");
                                return InstallerReturnValue.Error;
                            }

                            // ReplaceChild swaps the old child for the imported one in the same
                            // position among its siblings.
                            existingActionGroup.ReplaceChild(tempNode, existingActionChild);
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Information, "SOI-ADAM22", "Current action menu XML file already contains this action. Replacing the content.");
                        // For a non-group action the whole existing element is replaced, including
                        // any children it had in the file.
                        XmlNode tempNode = actionFileDoc.ImportNode(actionContent, true);
                        if (tempNode == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-ADAM23", "An error occurred when importing the new action menu element into the existing child action. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        // The replacement goes through the parent, which is the document itself
                        // when the matched action is the root element.
                        existingAction.ParentNode.ReplaceChild(tempNode, existingAction);
                    }
                }

                // Only the merge paths reach this Save; both continue paths above already wrote
                // the file with ExportTextFileNoDialog.
                actionFileDoc.Save(actionFile);
            }

            // Reached after every entry is handled, and also when the Nodes list was empty.
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Reverses AddCustomActionMenu for the same installer XML. It finds each entry's existing
        /// directory and skips any file that is not there. A file with no ActionDescription root is
        /// deleted. Otherwise the matching action, or the matching child of a Group, is removed,
        /// and the file is deleted when that leaves it with no action.
        /// </summary>
        private InstallerReturnValue RemoveCustomActionMenu(XmlNode node)
        {
            if (node == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAM01", "Xml node passed in to AddCustomActionMenu was null. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // Uses the same list and the same node-level ActionXmlContent and FileName as the add
            // path, so it targets exactly the files and actions that path wrote.
            XmlNodeList actionGroups = IntegrationKitUtilities.GetXmlNodeList(node, ".//ActionXmlInfo/Nodes");
            if (actionGroups == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAM02", "Custom action XML did not contain info about the custom action nodes (ActionXmlInfo). Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            foreach (XmlNode actionNode in actionGroups)
            {
                XmlNode actionContent = IntegrationKitUtilities.GetXmlNode(node, ".//ActionXmlContent/ActionDescription");
                if (actionContent == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAM03", "Custom action XML did not contain info about the custom action XML file (ActionXmlContent). Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                // GetCustomActionDir is used here instead of CreateCustomActionDir, and a null
                // directory is an error rather than something to create.
                DirectoryInfo actionGroupCustomDir = GetCustomActionDir(actionNode);
                if (actionGroupCustomDir == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAM04", "Error! Could not get the path to the custom action XML directory.");
                    return InstallerReturnValue.Error;
                }

                // Only null is rejected here; an empty file name passes this check, unlike in
                // AddCustomActionMenu, which also rejects empty.
                string targetFileName = IntegrationKitUtilities.GetXmlNodeValue(node, ".//FileName");
                if (targetFileName == null)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAM05", "Could not get the file name of the action XML file. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                string actionFile = actionGroupCustomDir + "\\" + targetFileName;
                // A missing file is not an error: nothing is installed for this entry, so the loop
                // moves on.
                if (!File.Exists(actionFile))
                {
                    Log.Write(LogLevelEnum.Information, "SOI-RCAM06", "Custom actions XML file (" + actionFile + ") does not exist. Skipping.");
                    continue;
                }

                XmlDocument actionFileDoc = new XmlDocument();

                try
                {
                    Log.Write(LogLevelEnum.Information, "SOI-RCAM07", "Loading the custom actions XML file (" + actionFile + ").");
                    actionFileDoc.Load(actionFile);
                }
                catch (Exception exx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAM08", "Exception occurred while trying to create open the custom action XML: " + actionFile + "\n" + exx.Data?.ToString());
                    return InstallerReturnValue.Exception;
                }

                // "/ActionDescription" is an absolute path to the root element; a null result
                // means the file holds no action and is deleted outright.
                XmlNodeList testNodes = IntegrationKitUtilities.GetXmlNodeList(actionFileDoc, "/ActionDescription");
                if (testNodes == null)
                {
                    try
                    {
                        Log.Write(LogLevelEnum.Information, "SOI-RCAM09", "The file does not have any actions. Removing the file");
                        // The continue sits inside the try, so only a successful delete moves to
                        // the next entry; a failed delete returns Exception.
                        File.Delete(actionFile);
                        continue;
                    }
                    catch (Exception exx)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-RCAM10", "Exception occurred trying to delete the file: " + actionFile + "\n" + exx.Data?.ToString());
                        return InstallerReturnValue.Exception;
                    }
                }

                Log.Write(LogLevelEnum.Information, "SOI-RCAM11", "Custom action XML file exists and has ActionDescription nodes. Checking to see if this action exists.");
                string actionDisplayName = IntegrationKitUtilities.GetXmlAttribute(actionContent, "DisplayName");
                if (string.IsNullOrEmpty(actionDisplayName))
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAM12", "Could not get the display name of the custom action to be removed. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                // Uses the same absolute root lookup, narrowed by the DisplayName taken from the
                // installer content.
                XmlNode existingAction = IntegrationKitUtilities.GetXmlNode(actionFileDoc, "/ActionDescription[@DisplayName='" + actionDisplayName + "']");
                if (existingAction == null)
                {
                    // An action that is not present is logged only; the loop carries on without
                    // saving or deleting the file.
                    Log.Write(LogLevelEnum.Information, "SOI-RCAM13", "The action does not currently exist in this XML file. No action needed.");
                }
                else
                {
                    string actionClass = IntegrationKitUtilities.GetXmlAttribute(existingAction, "Class");
                    // Group case: only the named child is removed and the file saved. If the group
                    // is then empty, the group goes too, and the whole file is deleted when
                    // testNodes held a single entry.
                    if (String.Compare(actionClass, "Group", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        XmlNode actionChild = IntegrationKitUtilities.GetXmlNode(actionContent, "./ActionGroups/ActionDescription");
                        if (actionChild == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-RCAM14", "This was a group but could not get the XML element for the child ActionDescription node. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        string actionChildDisplayName = IntegrationKitUtilities.GetXmlAttribute(actionChild, "DisplayName");
                        if (string.IsNullOrEmpty(actionChildDisplayName))
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-RCAM15", "Could not get the display name of the custom action child node to be removed. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        XmlNode actionGroupNode = IntegrationKitUtilities.GetXmlNode(existingAction, "./ActionGroups");
                        if (actionGroupNode == null)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-RCAM16", "This was a group but could not get the XML element for the ActionGroups node. Cannot continue.");
                            return InstallerReturnValue.Error;
                        }

                        // Not finding the child is treated as already removed and is not an error.
                        XmlNode childAction = IntegrationKitUtilities.GetXmlNode(actionGroupNode, "./ActionDescription[@DisplayName='" + actionChildDisplayName + "']");
                        if (childAction == null)
                        {
                            Log.Write(LogLevelEnum.Information, "SOI-RCAM17", "The action does not currently exist in this XML file. No action needed.");
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Information, "SOI-RCAM18", "Removing the action from the group.");
                            actionGroupNode.RemoveChild(childAction);
                            // Saved straight after removing the child, so the file reflects the
                            // removal even if a later delete of the file fails.
                            actionFileDoc.Save(actionFile);
                            // HasChildNodes counts any child node, comments included, so a group
                            // with anything left in ActionGroups is kept.
                            if (actionGroupNode.HasChildNodes == false)
                            {
                                // A count of 1 is taken to mean this group was the only action,
                                // e.g. one match leads to deleting the file, while two or more
                                // lead to removing just the group element and saving.
                                if (testNodes.Count == 1)
                                {
                                    try
                                    {
                                        Log.Write(LogLevelEnum.Information, "SOI-RCAM19", "The file does not have any remaining actions. Removing the file");
                                        File.Delete(actionFile);
                                        continue;
                                    }
                                    catch (Exception exx)
                                    {
                                        Log.Write(LogLevelEnum.Error, "SOI-RCAM20", "Exception occurred trying to delete the file: " + actionFile + "\n" + exx.Data?.ToString());
                                        return InstallerReturnValue.Exception;
                                    }
                                }
                                else
                                {
                                    // The group element is removed through the document and the
                                    // file saved again.
                                    actionFileDoc.RemoveChild(existingAction);
                                    actionFileDoc.Save(actionFile);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same rule as for groups: a single entry in testNodes means removing this
                        // action would leave nothing, so the file is deleted instead of edited.
                        if (testNodes.Count == 1)
                        {
                            try
                            {
                                Log.Write(LogLevelEnum.Information, "SOI-RCAM21", "The file does not have any remaining actions after removing this one. Removing the file");
                                File.Delete(actionFile);
                                continue;
                            }
                            catch (Exception exx)
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-RCAM22", "Exception occurred trying to delete the file: " + actionFile + "\n" + exx.Data?.ToString());
                                return InstallerReturnValue.Exception;
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Information, "SOI-RCAM23", "Removing the action.");
                            // With more than one entry, only the matched element is removed
                            // through the document and the file is saved.
                            actionFileDoc.RemoveChild(existingAction);
                            actionFileDoc.Save(actionFile);
                        }
                    }
                }
            }

            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Writes the form XML for a custom action into a Forms folder under the Extensions
        /// directory, creating that folder when missing. Any existing file of the same name is
        /// deleted first, and the Form element from ActionFormContent is then written wrapped in an
        /// SmsFormData root.
        /// </summary>
        private InstallerReturnValue AddCustomActionForm(XmlNode node)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                Log.Write(LogLevelEnum.Error, "SOI-ACAF01", "node parameter passed in to ProcessCustomAction was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            // GetExtensionsDir works from the same installer node; a null result stops the method
            // before anything on disk is changed.
            DirectoryInfo extensionsDir = GetExtensionsDir(node);
            if (extensionsDir == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-ACAF02", "Error! Could not get the path to the Extensions directory.");
                return InstallerReturnValue.Error;
            }

            // "Forms\\" is appended directly to FullName, so whether a separator comes before it
            // depends on how FullName ends.
            string targetDir = extensionsDir.FullName + "Forms\\";

            if (!string.IsNullOrEmpty(targetDir))
            {
                if (!Directory.Exists(targetDir))
                {
                    // CreateDirectory also creates any missing parent directories along the path.
                    Directory.CreateDirectory(targetDir);
                    if (targetDir == null)
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-ACAF03", "Error! Could not find base Extensions directory at: " + targetDir);
                        return InstallerReturnValue.Error;
                    }
                }
            }

            // The Form element is required; without it no file is deleted or written.
            XmlNode actionForm = IntegrationKitUtilities.GetXmlNode(node, ".//ActionFormContent/Form");
            if (actionForm == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-ACAF04", "Could not get content XML for form. Cannot continue.");
                return InstallerReturnValue.Error;
            }

            string targetFile = IntegrationKitUtilities.GetXmlNodeValue(node, ".//ActionFormInfo/FileName");
            if (string.IsNullOrEmpty(targetFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-ACAF05", "Error! Could not get the target XML filename for the form XML.");
                return InstallerReturnValue.Error;
            }

            // Deleting first means the write below starts from nothing; if the delete throws, the
            // method returns Exception and the old file stays in place.
            if (File.Exists(targetDir + "\\" + targetFile))
            {
                try
                {
                    File.Delete(targetDir + "\\" + targetFile);
                }
                catch (Exception exx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-ACAF06", "Exception occurred trying to delete the file: " + targetDir + "\\" + targetFile + "\n" + exx.Data?.ToString());
                    return InstallerReturnValue.Exception;
                }
            }


            // The Form element is wrapped in an SmsFormData root with FormatVersion 1.0 and the
            // ConsoleFramework namespace as its default. Unless Form declares its own xmlns, it
            // falls into that namespace when the file is parsed. No XML declaration is written,
            // unlike for the menu files.
            string actionFormXml = "<SmsFormData FormatVersion=\"1.0\" xmlns=\"http://schemas.microsoft.com/SystemsManagementServer/2005/03/ConsoleFramework\">";
            actionFormXml = actionFormXml + actionForm.OuterXml.ToString() + "</SmsFormData>";

            // A false result from ExportTextFileNoDialog is reported as Error, and the earlier
            // delete has already removed any previous form file.
            bool ret = IntegrationKitUtilities.ExportTextFileNoDialog(targetDir + "\\" + targetFile, actionFormXml);
            if (ret == false)
            {
                Log.Write(LogLevelEnum.Error, "SOI-ACAF07", "Could not create the custom action form XML file (" + targetDir + "\\" + targetFile + "). Cannot continue.");
                return InstallerReturnValue.Error;
            }

            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Deletes the form file that AddCustomActionForm writes. The Forms folder must exist, but
        /// a missing file counts as already removed.
        /// </summary>
        private InstallerReturnValue RemoveCustomActionForm(XmlNode node)
        {
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAF01", "node parameter passed in to ProcessCustomAction was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            DirectoryInfo extensionsDir = GetExtensionsDir(node);
            if (extensionsDir == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAF02", "Error! Could not get the path to the Extensions directory.");
                return InstallerReturnValue.Error;
            }

            string targetDir = extensionsDir.FullName + "Forms\\";

            // Unlike the add path, a missing Forms folder is an error here rather than something
            // to create.
            if (!Directory.Exists(targetDir))
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAF03", "Error! Could not find base Extensions directory at: " + targetDir);
                return InstallerReturnValue.Error;
            }

            string targetFile = IntegrationKitUtilities.GetXmlNodeValue(node, ".//ActionFormInfo/FileName");
            if (string.IsNullOrEmpty(targetFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-RCAF04", "Error! Could not get the target XML filename for the form XML.");
                return InstallerReturnValue.Error;
            }

            // When the file is not there the method falls through to Success with nothing to do.
            if (File.Exists(targetDir + "\\" + targetFile))
            {
                try
                {
                    File.Delete(targetDir + "\\" + targetFile);
                }
                catch (Exception exx)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAF05", "Exception occurred trying to delete the file: " + targetDir + "\\" + targetFile + "\n" + exx.Data?.ToString());
                    return InstallerReturnValue.Exception;
                }
            }

            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Dispatches one custom action element by the action string. Menu work comes before form
        /// work both when adding and when removing, and any non-Success result from a step is
        /// reported as Error, so the more specific code appears only in the log.
        /// </summary>
        private InstallerReturnValue ProcessCustomAction(XmlNode node, string action)
        {
            // An XML comment among the action elements is accepted and skipped with Success, so
            // comments in the installer XML do not fail the run.
            if (!IntegrationKitUtilities.IsValidXmlElement(node))
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    return InstallerReturnValue.Success;
                }

                Log.Write(LogLevelEnum.Error, "SOI-RCAF06", "node parameter passed in to ProcessCustomAction was not a valid XML element. Cannot continue.");
                return InstallerReturnValue.InvalidParameter;
            }

            IntegrationKitUtilities.GetXmlAttribute(node, "ID");

            // The ordinal ignore-case comparison lets "create" or "CREATE" match. If the menu step
            // fails, the form is never written. "Update" is also matched below but does nothing
            // and returns Success.
            if (String.Compare(action, "Create", StringComparison.OrdinalIgnoreCase) == 0)
            {
                InstallerReturnValue ret = AddCustomActionMenu(node);
                if (ret != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAF07", "AddCustomActionMenu returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                Log.Write(LogLevelEnum.Information, "SOI-RCAF08", "Successfully added the custom action menu XML data.");

                // Runs only after the menu files were updated, so a form failure here leaves those
                // menu changes in place.
                ret = AddCustomActionForm(node);
                if (ret != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAF09", "AddCustomActionMenu returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                Log.Write(LogLevelEnum.Information, "SOI-RCAF10", "Successfully added the custom action form XML data.");
            }
            else if (String.Compare(action, "Delete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Removal runs in the same order as adding: menu files first, then the form file.
                InstallerReturnValue ret = RemoveCustomActionMenu(node);
                if (ret != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAF11", "RemoveCustomActionMenu returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                Log.Write(LogLevelEnum.Information, "SOI-RCAF12", "Successfully removed the custom action menu XML data.");

                // Runs only if menu removal succeeded, so a menu failure leaves the form file on
                // disk.
                ret = RemoveCustomActionForm(node);
                if (ret != InstallerReturnValue.Success)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-RCAF13", "RemoveCustomActionForm returned an error. Cannot continue.");
                    return InstallerReturnValue.Error;
                }

                Log.Write(LogLevelEnum.Information, "SOI-RCAF14", "Successfully removed the custom action menu XML data.");
            }
            else if (String.Compare(action, "Update", StringComparison.OrdinalIgnoreCase) == 0)
            {
            }
            else
            {
                // Any action string other than Create, Delete or Update returns InvalidParameter,
                // and the log message names the XML element rather than the action string.
                Log.Write(LogLevelEnum.Error, "SOI-RCAF15", "Invalid XML element name specified in ProcessCustomAction: " + node.Name);
                return InstallerReturnValue.InvalidParameter;
            }

            return InstallerReturnValue.Success;
        }
    }
}
