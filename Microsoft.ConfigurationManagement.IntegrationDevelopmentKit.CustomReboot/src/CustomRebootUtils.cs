using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot.Properties;





namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    /// <summary>
    /// CustomRebootUtils has utility methods used by the CustomReboot code
    /// </summary>
    [ToolboxItem( false )]
    public class CustomRebootUtils
    {
        /*
         * CustomRebootAction
         * 
         * This is the CustomReboot object
         * It has all the methods used to manipulate XmlDocuments and write them back into objects (which SCCM uses to store Task Sequences)
         */

        /// 
        /// Class Member Variables
        /// 
        private int stepNumber;
        private int totalSteps;
        private string totalRebootSteps;

        // hardcode the default registry root key to localMachine
        private const string defaultRootKey = @"HKEY_LOCAL_MACHINE\";
        // hardcode the default registry value type to string
        private const string defaultValueType = "REG_SZ";

        // define the registry value types
        private const string regBinary = "REG_BINARY";
        private const string regDWord = "REG_DWORD";
        private const string regExpandString = "REG_EXPAND_SZ";
        private const string regMultiString = "REG_MULTI_SZ";
        private const string regNone = "REG_NONE";
        private const string regQword = "REG_QWORD";
        private const string regString = "REG_SZ";

        // define the if statement operators
        private const string ifStatementAndOperator = "and";
        private const string ifStatementOrOperator = "or";
        private const string ifStatementNotOperator = "not";

        // define the evaluation operator statements
        private const string operatorExists = "exists";
        private const string operatorNotExists = "notExists";
        private const string operatorEquals = "equals";
        private const string operatorNotEquals = "notEquals";
        private const string operatorGreaterThan = "greater";
        private const string operatorGreaterEqual = "greaterEqual";
        private const string operatorLessThan = "less";
        private const string operatorLessEqual = "lessEqual";

        private int rebootStepId = -1;

        // defining dummy package IDs without a space so that the template XML files will always be valid
        public const string DUMMY_X86_BOOT_IMAGE_ID = "XXX00000";  /* corresponds to package containing boot.x86 SCCM boot image */
        public const string DUMMY_REBOOT_PACKAGE_ID = "XXX00001";  /* corresponds to package containing CustomReboot.exe */
        public const string DUMMY_OEM_TOOLKIT_PACKAGE_ID = "XXX00002"; /* corresponds to package containing any Win32 apps your company distributes (BIOS updaters etc) */
        public const string DUMMY_OS_INSTALL_PACKAGE_ID = "XXX00003";  /* corresponds to package containing the WIM file and any supporting files for OS Install */
        public const string DUMMY_SMSCLIENT_PACKAGE_ID = "XXX00004";  /* corresponds to package containing files for SMS Client install */
        public const string DUMMY_UNATTEND_PACKAGE_ID = "XXX00005";  /* corresponds to package containing the unattend file for OS Install */
        public const string DUMMY_OS_IMAGE_PACKAGE_ID = "XXX00006";  /* corresponds to package containing the OS Image you wish to distribute **/
        public const string DUMMY_SYSPREP_PACKAGE_ID = "XXX00007";   /* corresponds to package containing the sysprepped OS Image you wish to distribute */
        public const string DUMMY_DATA_IMAGE_PACKAGE_ID = "XXX00008";  /* corresponds to package containing the Data Images (customSettings.ini) you wish to distribute */
        public const string DUMMY_DRIVER_PACKAGE_ID = "XXX00009";  /* corresponds to package containing any drivers required to support the WIM file over Task Sequences*/

        /// 
        /// Get/Set Methods
        /// 
        public int StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
        }

        public int RebootStepId
        {
            get { return rebootStepId; }
            set { rebootStepId = value; }
        }

        public int TotalSteps
        {
            get { return totalSteps; }
            set { totalSteps = value; }
        }

        public string TotalRebootSteps
        {
            get { return totalRebootSteps; }
            set { totalRebootSteps = value; }
        }

        ///
        /// METHOD: MergeTaskSequencesForCustomReboot
        /// 
        /// PURPOSE:
        /// Appends the steps in a 'template' XML (i.e. Custom Reboot template XML) onto those in the supplied
        /// Task Sequence and returns an XML document that is the 'combination' of the 2 XMLs
        /// 
        /// CAUTION:
        /// This method produces a task sequence XML that SCCM will interpret as a 'Reference Task Sequence'.
        /// Modifying the XML in SCCM will cause it to recognize the task sequence as 'Custom' one, and you will lose some or all Custom Reboot functionality!
        /// 
        public static XmlDocument MergeTaskSequencesForCustomReboot(XmlDocument currentTaskSequenceXml, XmlDocument templateXml)
        {
            if (currentTaskSequenceXml == null)
            {
                throw new ArgumentNullException("currentTaskSequenceXml");
            }

            if (templateXml == null)
            {
                throw new ArgumentNullException("templateXml");
            }

            try
            {
                // Every lookup below runs against this one document; the template steps are
                // imported into it, and on success this same instance is returned, changed in
                // place.
                XmlNode sequenceNode = IntegrationKitUtilities.GetXmlNode(currentTaskSequenceXml, "//sequence");
                if (sequenceNode == null)
                {
                    MessageBox.Show("Error getting the 'sequence' node from the current task sequence XML");
                    return null;
                }

                // If the current task sequence has the Restart in WinPE Step, remove it
                XmlNode restartInWinPEStepNode = IntegrationKitUtilities.GetXmlNode(sequenceNode, ".//step" + "[@name='" + Resources.Text_RestartInWinPeName + "']");
                // Only the first step with this name is removed. A step whose parent is null is
                // not attached to the tree, so there is nothing to remove it from.
                if (restartInWinPEStepNode != null && restartInWinPEStepNode.ParentNode != null)
                {
                    restartInWinPEStepNode.ParentNode.RemoveChild(restartInWinPEStepNode);
                }

                // Despite the name, true means the current sequence does have steps to move. It
                // only turns false when the node list comes back null.
                bool taskSequenceHasNoSteps = true;

                // This list is taken before any template steps are appended, so it holds only the
                // original top-level steps and groups. Moving them later does not pick up template
                // nodes.
                XmlNodeList currentTsStepsNodes = IntegrationKitUtilities.GetXmlNodeList(currentTaskSequenceXml, "//sequence/step | //sequence/group");
                if (currentTsStepsNodes == null)
                {
                    taskSequenceHasNoSteps = false;
                }

                // Get the steps of the task sequence template XML document
                XmlNodeList stepNodes = IntegrationKitUtilities.GetXmlNodeList(templateXml, "//sequence/step | //sequence/group");
                if (stepNodes == null)
                {
                    MessageBox.Show("Error: No steps found in the task sequence template XML");
                    return null;
                }
                // Import each step present in the task sequence template XML document and append them to the current task sequence document

                XmlNode osdStepGroup = null;
                XmlNode clonedStep = null;
                // Each template node is deep-imported into this document and appended under the
                // sequence node, after any original steps. The original steps are moved out later,
                // which leaves the template's order at the top level.
                foreach (XmlNode stepNode in stepNodes)
                {
                    clonedStep = currentTaskSequenceXml.ImportNode(stepNode, true);  /* imports node and all its children */
                    if (clonedStep == null)
                    {
                        return null;  /* something critically wrong, return to caller with underlying error */
                    }

                    // the code checks the ..name=".." value to find the Deploy Operating System Group
                    string clonedStepName = IntegrationKitUtilities.GetXmlAttribute(clonedStep, "name");
                    // If several template nodes carry the group name, the last one wins, because
                    // each match overwrites osdStepGroup.
                    if (!String.IsNullOrEmpty(clonedStepName) && String.Compare(clonedStepName, Resources.Text_DeployOperatingSystemGroup, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        // holds the step clone
                        // used to keep track of the "Deploy Operating System Group"
                        // into which the steps of the current task sequence are moved
                        osdStepGroup = clonedStep;
                    }


                    // ImportNode only gives the clone this document as its owner. It is not in the
                    // tree until this append.
                    sequenceNode.AppendChild(clonedStep);
                }

                // if the current task sequence has a step list, move its steps into the
                // "Deploy Operating System Group" of the merged template
                if (taskSequenceHasNoSteps)
                {
                    // The original steps have nowhere to go without the group, so the whole merge
                    // yields null even though the document has already been changed.
                    if (osdStepGroup == null)
                    {
                        return null;  /* something critically wrong, return to caller with underlying error */
                    }

                    // 'current' task sequence steps
                    // loop thru the stepNodes that belong to the current task sequence
                    // insert each before the last child of the "Deploy Operating System Group"
                    //
                    foreach (XmlNode stepNode in currentTsStepsNodes)
                    {
                        // Inserting before LastChild keeps the group's final template child as the
                        // last step, after all moved steps. Since the node already lives in this
                        // document, InsertBefore moves it out of the sequence root rather than
                        // copying it. If the group has no children, LastChild is null and
                        // InsertBefore appends.
                        osdStepGroup.InsertBefore(stepNode, osdStepGroup.LastChild);
                    }

                    // if the task sequence that we are importing from has "Partition and format" step
                    // and the task sequence we merged into has a "Partition and format" step
                    // then port over the one from the task sequence we imported from so that that value is preserved.
                    XmlNode partitionAndFormatNodeFromImportedTaskSequence =
                        IntegrationKitUtilities.GetXmlNode(sequenceNode, "//group[@name='" + Resources.Text_DeployOperatingSystemGroup + "']//step" + "[@type='SMS_TaskSequence_PartitionDiskAction']");

                    if (partitionAndFormatNodeFromImportedTaskSequence != null)
                    {
                        XmlNode partitionAndFormatNodeFromMergedTemplate =
                            IntegrationKitUtilities.GetXmlNode(sequenceNode, "//group[@name='Step 3']//step" + "[@type='SMS_TaskSequence_PartitionDiskAction']");

                        if (partitionAndFormatNodeFromMergedTemplate != null)
                        {
                            XmlNode step3 = IntegrationKitUtilities.GetXmlNode(sequenceNode, "//group[@name='Step 3']");
                            if (step3 != null)
                            {
                                // ReplaceChild only works when the template's partition step is a
                                // direct child of 'Step 3'; a deeper match throws and lands in the
                                // catch below. The imported step is moved, not copied, so it
                                // leaves the deploy group. The return value is the removed node,
                                // which replaces the local step3.
                                step3 = step3.ReplaceChild(
                                    partitionAndFormatNodeFromImportedTaskSequence,
                                    partitionAndFormatNodeFromMergedTemplate);
                            }
                        }
                    }
                }


                if (currentTaskSequenceXml != null)
                {
                    return currentTaskSequenceXml;
                }

                return null;
            }
            catch (Exception ex)
            {
                // Every failure, including XPath errors from resource-built names, ends as a
                // message box and a null result. Callers must treat null as the only failure
                // signal.
                MessageBox.Show("Exception encountered during MergeTaskSequencesForCustomReboot.\n\n" + ex.Message);
                return null;
            }
        }

        /// 
        /// METHOD: InsertRebootGroupInTaskSequence
        /// 
        /// 
        /// PURPOSE:
        /// Insert the RebootGroup in the supplied TaskSequence. The RebootGroup is expected
        /// to have just been appended at the end of the TaskSequence by a prior call to 
        /// MergeTaskSequencesForCustomReboot()
        /// 
        public IResultObject InsertRebootGroupInTaskSequence(IResultObject taskSequence, IResultObject newStepGroup, string currentStepNumber, string newStepNumber)
        {
            if (taskSequence == null)
            {
                throw new ArgumentNullException("taskSequence");
            }
            if (newStepGroup == null)
            {
                throw new ArgumentNullException("newStepGroup");
            }
            if (string.IsNullOrEmpty(currentStepNumber))
            {
                throw new ArgumentNullException("currentStepNumber");
            }
            if (string.IsNullOrEmpty(newStepNumber))
            {
                throw new ArgumentNullException("newStepNumber");
            }
            try
            {
                // Group names are matched as the resource prefix, one space, then the number. For
                // example, prefix "Step" with "4" and "5" renames "Step 4" to "Step 5".
                string groupNameWithCurrentStepNumber = Resources.Text_StepGroupNamePrefix + " " + currentStepNumber;
                string groupNameWithNewStepNumber = Resources.Text_StepGroupNamePrefix + " " + newStepNumber;

                // GetArrayItems is called on each nested group in the recursion too. This assumes
                // every object passed in, groups included, exposes a "Steps" array.
                List<IResultObject> items = taskSequence.GetArrayItems("Steps");
                for (int i = 0; i < items.Count; i++)
                {
                    if (String.Compare(items[i]["__CLASS"].StringValue, "SMS_TaskSequence_Group", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Update the group variable condition values if the group name starts with "Step "
                        items[i] = ChangeGroupVariableConditionValue(items[i], currentStepNumber, newStepNumber);
                        // Call recursively to update sub groups under the group if any
                        items[i] = InsertRebootGroupInTaskSequence(items[i], newStepGroup, currentStepNumber, newStepNumber);

                        // Add reboot group before the given step group (the given 'current' step group number)
                        // and rename the given step group (meaning, increment the group number)
                        // the effect is to insert the reboot group right before the given 'current' step group number
                        // which thereby becomes the given 'new' step group number
                        if (String.Compare(items[i]["Name"].StringValue, groupNameWithCurrentStepNumber, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Rename the current group with new step number
                            items[i]["Name"].StringValue = groupNameWithNewStepNumber;
                            // Add the reboot group before the current group
                            items.Insert(i, newStepGroup);
                            // Increment the index again since the collection has grown by one with Insert()
                            i++;
                        }
                    }

                }
                // Store the new task sequence steps in the TaskSequence object again
                taskSequence.SetArrayItems("Steps", items);
                return taskSequence;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to update group in task sequence.\n" + ex.Message);
                throw;
            }
        }

        ///
        /// METHOD: FixPackageReferencesInTaskSequence
        /// 
        /// 
        /// PURPOSE:
        /// Replaces the string PackageID reference for specific steps (TS calls these 'actions') within the Task Sequence 
        /// These PackageIDs were bound to the XML templates at the time of development and as such, are not valid for your environment
        /// Hence they need to be replaced with the correct PackageID in your environment
        /// 
        /// Once the new task sequence has been fixed up with the correct packageIDs, it will be imported in SCCM with the
        /// CreateNewTaskSequenceFromXml method.
        /// 
        public static XmlDocument FixPackageReferencesInTaskSequence(ConnectionManagerBase connection, XmlDocument taskSequenceXml, XmlDocument configXml)
        {
            try
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }
                if (taskSequenceXml == null)
                {
                    throw new ArgumentNullException("taskSequenceXml");
                }
                if (configXml == null)
                {
                    throw new ArgumentNullException("configXml");
                }
                // The Task Sequence XML has placeholder package IDs
                string packageIdReferences = taskSequenceXml.OuterXml;

                if (String.IsNullOrEmpty(packageIdReferences))
                {
                    return null;
                }

                // If the configuration document contains any package ID replacement rules,
                // we are replacing the corresponding placeholder
                // with the ID based on the package name
                XmlNodeList packageIdReplacementStrings = IntegrationKitUtilities.GetXmlNodeList(configXml, "//CustomRebootOptions/PackageIdReplacement/Package");

                if (packageIdReplacementStrings == null)   /* in case there are no package ID replacement rules in config XML */
                {
                    // With no rules in the config, the method returns null rather than the
                    // unchanged document.
                    return null;
                }

                foreach (XmlNode packageIdReplacementString in packageIdReplacementStrings)
                {
                    string packageId = string.Empty;
                    string packageIdToBeReplaced = IntegrationKitUtilities.GetXmlAttribute(packageIdReplacementString, "ID");
                    string packageName = IntegrationKitUtilities.GetXmlAttribute(packageIdReplacementString, "Title");
                    // Enum.Parse throws on a missing or unknown type name. This aborts all
                    // remaining replacements through the catch below, unlike
                    // GetPackageIdFromReplacementString, which only skips that entry.
                    IntegrationKitUtilities.PackageType packageType = (IntegrationKitUtilities.PackageType)Enum.Parse(typeof(IntegrationKitUtilities.PackageType), IntegrationKitUtilities.GetXmlAttribute(packageIdReplacementString, "PackageType"));
                    string packageVersion = IntegrationKitUtilities.GetXmlAttribute(packageIdReplacementString, "VersionNumber");

                    // A rule runs only when its placeholder still occurs in the text. If an
                    // earlier rule's result contains a later placeholder, that later rule can
                    // match it.
                    if (!String.IsNullOrEmpty(packageIdToBeReplaced) && !String.IsNullOrEmpty(packageName) && packageType > (IntegrationKitUtilities.PackageType)(-1) && packageIdReferences.Contains(packageIdToBeReplaced))
                    {
                        // Obtain the package based on the package name defined in the config document
                        IResultObject package = IntegrationKitUtilities.GetPackageByName((WqlConnectionManager)connection, packageName, packageType, packageVersion);
                        // Both tests together mean the query must have returned exactly one
                        // package. Zero or several matches leave the placeholder unchanged, with
                        // no message.
                        if (package != null && IntegrationKitUtilities.GetNumberOfChildObjects(package) <= 1 && IntegrationKitUtilities.GetNumberOfChildObjects(package) == 1)
                        {
                            foreach (IResultObject package1 in package)
                            {
                                packageId = IntegrationKitUtilities.GetROStringProperty(package1, "PackageID");
                                // Replace original package reference wth actual package ID
                                packageIdReferences = packageIdReferences.Replace(packageIdToBeReplaced, packageId);
                            }
                        }
                    }
                }

                // If at least one package ID is found, create the document again
                if (!String.IsNullOrEmpty(packageIdReferences))
                {
                    // RemoveAll clears the document before LoadXml, so if the replaced text fails
                    // to parse, the caller gets null and the passed-in document is left emptied.
                    taskSequenceXml.RemoveAll();
                    taskSequenceXml.LoadXml(packageIdReferences);
                }

                return taskSequenceXml;
            }
            catch (Exception ex)
            {
                // Only the inner exception is shown, so an exception with no inner one displays an
                // empty detail line.
                MessageBox.Show("Exception occurred in FixPackageReferencesInTaskSequence():\n" + (ex.InnerException?.ToString()));
                return null;
            }
        }

        /// <summary>
        /// Looks up the single config rule for one placeholder ID and resolves it to a real package
        /// ID. It returns null if the rule is missing, its type is invalid, its title is empty, or
        /// the query does not return exactly one package. The ID is placed inside the XPath without
        /// escaping, so an ID containing a quote breaks the query.
        /// </summary>
        public static string GetPackageIdFromReplacementString(
            ConnectionManagerBase connection,
            XmlDocument configXml,
            string packageID)
        {
            XmlNode packageIdReplacement = IntegrationKitUtilities.GetXmlNode(configXml, "//CustomRebootOptions/PackageIdReplacement/Package[@ID='" + packageID + "']");
            if (packageIdReplacement != null)
            {
                string packageName = IntegrationKitUtilities.GetXmlAttribute(packageIdReplacement, "Title");
                IntegrationKitUtilities.PackageType packageType = default(IntegrationKitUtilities.PackageType);
                try
                {
                    packageType = (IntegrationKitUtilities.PackageType)Enum.Parse(typeof(IntegrationKitUtilities.PackageType), IntegrationKitUtilities.GetXmlAttribute(packageIdReplacement, "PackageType"));
                }
                catch (ArgumentException)
                {
                    return null;
                }
                string packageVersion = IntegrationKitUtilities.GetXmlAttribute(packageIdReplacement, "VersionNumber");

                if (!String.IsNullOrEmpty(packageName))
                {
                    // Obtain the package based on the package name defined in the config document
                    IResultObject package = IntegrationKitUtilities.GetPackageByName((WqlConnectionManager)connection, packageName, packageType, packageVersion);
                    if (package != null && IntegrationKitUtilities.GetNumberOfChildObjects(package) == 1)
                    {
                        // The loop returns on its first item; with exactly one match, that is the
                        // only package.
                        foreach (IResultObject idplObj in package)
                        {
                            return IntegrationKitUtilities.GetROStringProperty(idplObj, "PackageID");
                        }
                    }
                }
            }

            return null;
        }


        /// 
        /// METHOD: ChangeGroupVariableConditionValue
        /// 
        /// 
        /// PURPOSE:
        /// Updates the group variable condition with new value. 
        /// 
        public IResultObject ChangeGroupVariableConditionValue(IResultObject group, string currentValue, string newValue)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }
            try
            {
                // Groups without a condition come back unchanged.
                if (group["Condition"].ObjectValue != null)
                {
                    IResultObject conditionObj = group.GetSingleItem("Condition");
                    List<IResultObject> items = conditionObj.GetArrayItems("Operands");

                    for (int i = 0; i < items.Count; i++)
                    {
                        // Process only SMS_TaskSequence_VariableConditionExpression
                        if (items[i].ContainsObjectClass("SMS_TaskSequence_VariableConditionExpression"))
                        {
                            // Process if and only if the variable is '%RebootStep%'
                            if (String.Compare(items[i]["Variable"].StringValue, Resources.RebootStepVariable, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                // If the variable has a matching (search candidate) value, update the variable's value to the new one
                                if (String.Compare(items[i]["Value"].StringValue, currentValue, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // Update variable value
                                    items[i]["Value"].StringValue = newValue;
                                    // Store updated variable array in condition object
                                    conditionObj.SetArrayItems("Operands", items);
                                    // Store updated condition object in the task sequence item again
                                    group.SetSingleItem("Condition", conditionObj);
                                    // Quit the for loop
                                    break;
                                }
                            }
                        }
                    }
                }
                return group;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed To enumerate task sequence items: " + ex.Message);
                throw;
            }
        }

        /// 
        /// METHOD: AddVariableCondition
        /// 
        /// 
        /// PURPOSE:
        /// Add variable condition to the object. 
        /// 
        public IResultObject AddVariableCondition(ConnectionManagerBase conn, IResultObject ro, string variableName, string variableValue, string conditionOperator)
        {
            if (ro != null)
            {
                // Nulls here produce a message box and a null result instead of an exception; an
                // empty string is accepted.
                if (variableName != null && variableValue != null && conditionOperator != null)
                {
                    IResultObject condition = null;
                    // Create condition object if it does not exist
                    if (ro["Condition"].ObjectValue == null)
                    {
                        // A new condition object is only attached to ro by the SetSingleItem
                        // below.
                        condition = conn.CreateEmbeddedObjectInstance("SMS_TaskSequence_Condition");
                    }
                    else
                    {
                        condition = ro.GetSingleItem("Condition");
                    }

                    // Add variable condition while preserving existing ones
                    IResultObject variableCondition = conn.CreateEmbeddedObjectInstance("SMS_TaskSequence_VariableConditionExpression");
                    variableCondition["Variable"].StringValue = variableName;
                    variableCondition["Value"].StringValue = variableValue;
                    variableCondition["Operator"].StringValue = conditionOperator;
                    List<IResultObject> variableConditions = condition.GetArrayItems("Operands");
                    // The new expression is appended even if an identical one already exists, so
                    // repeated calls add duplicates.
                    variableConditions.Add(variableCondition);
                    condition.SetArrayItems("Operands", variableConditions);

                    // Update the object with the latest condition
                    ro.SetSingleItem("Condition", condition);
                    return ro;
                }
                else
                {
                    MessageBox.Show("Error! Condition information passed in to AddVariableCondition was null!");
                    return null;
                }
            }
            else
            {
                MessageBox.Show("Error! Object passed in to AddVariableCondition was null!");
                return null;
            }
        }

        /// 
        /// CreateRebootAction
        /// 
        /// 
        /// PURPOSE:
        /// Creates a Script action (i.e. this runs the customReboot.exe script)
        /// 
        public IResultObject CreateRebootAction(ConnectionManagerBase conn, string wmiClassName, string packageId)
        {
            if (conn == null)
            {
                throw new ArgumentNullException("conn");
            }

            if (string.IsNullOrEmpty(wmiClassName))
            {
                throw new ArgumentNullException("wmiClassName");
            }

            if (string.IsNullOrEmpty(packageId))
            {
                throw new ArgumentNullException("packageId");
            }

            try
            {
                IResultObject rebootAction = conn.CreateEmbeddedObjectInstance(wmiClassName);

                // The class name is checked again, so a class other than the one requested counts
                // as failure.
                if (rebootAction == null || String.Compare(rebootAction.ObjectClass, wmiClassName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    MessageBox.Show("Failed to create Reboot action in Task Sequence\n");
                    return null;
                }

                rebootAction["PackageID"].StringValue = packageId;
                rebootAction["Name"].StringValue = Resources.DefaultDisplay_CustomRebootAction;
                rebootAction["Description"].StringValue = Resources.CRA_RebootStepDescription;
                rebootAction["Enabled"].BooleanValue = true;
                rebootAction["ContinueOnError"].BooleanValue = false;
                rebootAction["SupportedEnvironment"].StringValue = "WinPEandFullOS";
                // Timeout is 300 seconds; a MessageTimeout of "0" together with ChkMessage false
                // means no message is shown.
                rebootAction["Timeout"].IntegerValue = 300;
                rebootAction["AlreadyApplied"].BooleanValue = true;
                rebootAction["AlreadySetGroups"].BooleanValue = true;
                rebootAction["ChkMessage"].BooleanValue = false;
                rebootAction["Message"].StringValue = "";
                rebootAction["MessageTimeout"].StringValue = "0";
                rebootAction["StepType"].StringValue = Resources.CRA_StepTypeReboot;
                rebootAction["WillReboot"].BooleanValue = true;
                rebootAction["StepNumber"].IntegerValue = 0;
                rebootAction["WillRunFromPxe"].BooleanValue = true;
                rebootAction["UserAccount"].StringValue = "";
                // The credentials are left blank here; UpdateUserNameAndPasswordInRebootTask fills
                // them in later.
                rebootAction["UserPassword"].StringValue = "";

                return rebootAction;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to create Reboot action in task sequence\n" + ex.Message);
                return null;
            }
        }
        /// 
        /// METHOD: UpdateUserNameAndPasswordInRebootTask
        /// 
        /// 
        /// PURPOSE:
        /// Updates the username and password in Reboot task. 
        /// 
        public static IResultObject UpdateUserNameAndPasswordInRebootTask(IResultObject taskSequence, string className, string username, string password)
        {
            if (taskSequence == null)
            {
                throw new ArgumentNullException("taskSequence");
            }
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentNullException("className");
            }
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username");
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("password");
            }
            try
            {
                // Groups and sequences without a "Steps" property are returned unchanged, which
                // stops the recursion.
                if (taskSequence.PropertyList.ContainsKey("Steps"))
                {
                    // Get the list of task sequence steps
                    List<IResultObject> items = taskSequence.GetArrayItems("Steps");
                    for (int i = 0; i < items.Count; i++)
                    {

                        string objClass = items[i]["__CLASS"].StringValue;
                        if (String.Compare(objClass, "SMS_TaskSequence_Group", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Groups are searched recursively, so matching steps at any depth get
                            // the credentials.
                            items[i] = UpdateUserNameAndPasswordInRebootTask(items[i], className, username, password);
                        }
                        else if (String.Compare(objClass, className, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // A property missing on a matching step is skipped silently, not
                            // added.
                            if (items[i].PropertyList.ContainsKey("UserAccount"))
                            {
                                items[i]["UserAccount"].StringValue = username;
                            }
                            if (items[i].PropertyList.ContainsKey("UserPassword"))
                            {
                                items[i]["UserPassword"].StringValue = password;
                            }
                        }
                    }

                    taskSequence.SetArrayItems("Steps", items);
                }
                return taskSequence;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to update step in task sequence.\n" + ex.Message);
                throw;
            }
        }
    }
}
