/*
 * Reads task sequences and boot image packages through a Configuration Manager connection and
 * matches a step selected in the task sequence editor tree against the saved sequence. Editor
 * nodes are flattened by finding the first top-level node with GetSmsTreeNodeTop and walking its
 * siblings, then by a depth-first pass in GetFlatSmsTreeNodeList. GetFlatTaskSequenceStepList
 * flattens the saved step objects in the same parent-before-children order, so FindStepId and
 * TaskSequencesAreEqual can line the two lists up by index and step name. The boot image methods
 * find a package by key, name or image path and return either an existing instance or a new one,
 * and ImportBootWim also sets its properties and saves it.
 */
using System;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.AdminConsole.OsdCommon;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Torritix.CommonFramework.Logging;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// Provides general features and functionality for configuration manager integration kit
    /// </summary>
    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Extracts a task sequence from a given task sequence package (SMS_TaskSequencePackage)
        /// </summary>
        /// <param name="connection">a valid WqlConnectionManager instance</param>
        /// <param name="taskSequencePackage">a valid SMS_TaskSequencePackage instance</param>
        /// <returns>If the parameters are valid and the task sequence contains at least one step, the task sequence instance will be returned. Otherwise returns null.</returns>
        /// <exception cref="System.ArgumentNullException">connection: connection cannot be null<br />-or-<br />taskSequencePackage: taskSequencePackage cannot be null</exception>
        /// <exception cref="System.ArgumentException">taskSequencePackage: A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was " + taskSequencePackage.ObjectClass</exception>
        public static IResultObject GetTaskSequenceFromTSPackage(ConnectionManagerBase connection, IResultObject taskSequencePackage)
        {
            #region Parameter Validations
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (taskSequencePackage == null)
            {
                throw new ArgumentNullException("taskSequencePackage");
            }

            // The class name is compared case-insensitively, so any casing of
            // SMS_TaskSequencePackage passes; any other class is logged and rejected before the
            // connection is used.
            if (String.Compare(taskSequencePackage.ObjectClass, "SMS_TaskSequencePackage", StringComparison.OrdinalIgnoreCase) != 0)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GTSFTSP1", "GetTaskSequenceFromTSPackage: A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was "
                    + taskSequencePackage.ObjectClass);

                throw new ArgumentException("A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was "
                    + taskSequencePackage.ObjectClass);
            }
            #endregion Parameter Validations

            IResultObject sequence = null;
            try
            {
                // The package itself is the only input parameter passed to the server-side
                // GetSequence method.
                Dictionary<string, object> inParams = new Dictionary<string, object>();
                inParams.Add("TaskSequencePackage", taskSequencePackage);

                // The Sequence property is checked first so that an empty package returns null
                // without a call to the server.
                string sequenceText = GetROStringProperty(taskSequencePackage, "Sequence");
                if (String.IsNullOrEmpty(sequenceText))
                {
                    Log.Write(LogLevelEnum.Error, "IKU-GTSFTSP2", "GetTaskSequenceFromTSPackage: Task sequence package was valid, but it currently has no steps");
                    return null;
                }

                IResultObject result = connection.ExecuteMethod("SMS_TaskSequencePackage", "GetSequence", inParams);
                // A null result or any nonzero ReturnValue gives null with no log entry, unlike
                // the empty-sequence and missing-TaskSequence cases.
                if (result != null && result["ReturnValue"].IntegerValue == 0)
                {
                    sequence = result.GetSingleItem("TaskSequence");
                    if (sequence != null)
                    {
                        Log.Write(LogLevelEnum.Info, "IKU-GTSFTSP3", "GetTaskSequenceFromTSPackage: Task sequence found in the task sequence package");
                        return sequence;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Error, "IKU-GTSFTSP4", "GetTaskSequenceFromTSPackage: No task sequence found in the task sequence package");
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GTSFTSP5", "GetTaskSequenceFromTSPackage: Exception occurred reading the task sequence package");
                Log.Write(LogLevelEnum.Error, ex, "IKU-GTSFTSP5");
                // Unlike most methods here, failures are logged and then rethrown, so callers see
                // the original exception rather than null.
                throw;
            }
        }

        /// <summary>
        /// Determines if a given task sequence package step is owned by the supplied task sequence
        /// </summary>
        /// <param name="taskSequence">a valid task sequence (CCM_TaskSequence)</param>
        /// <param name="node">the task sequence package node being evaluated</param>
        /// <returns>True or False - if the node owned by the supplied task sequence</returns>
        public static bool IsSelectedTaskSequence(IResultObject taskSequence, SmsTreeNode node)
        {
            // The selected step is described by its own text plus the texts of its neighbours in
            // the flattened editor tree, and FindStepId looks for that same triple in the saved
            // sequence; a match means the editor is showing this task sequence.
            try
            {
                SmsTreeNode smsNode = null;
                List<SmsTreeNode> nodes = new List<SmsTreeNode>();
                List<SmsTreeNode> flatList = new List<SmsTreeNode>();

                // Neighbours start as empty strings, not null, so FindStepId compares them by
                // name; a step with no neighbour on one side is only matched against a saved step
                // with an empty name there.
                string previousStep = string.Empty;
                string nextStep = string.Empty;
                string currentStep = string.Empty;

                // A null node leaves the list empty, IndexOf then gives -1, and the indexing below
                // throws; the catch turns that into false. A node missing from the tree takes the
                // same path.
                if (node != null)
                {
                    currentStep = node.Text;
                    // Starting from the first top-level node and following NextNode collects every
                    // top-level node in order, so the flattened list covers the whole tree and not
                    // just the selected node's branch.
                    smsNode = GetSmsTreeNodeTop(node);
                    while (smsNode != null)
                    {
                        flatList.Add(smsNode);
                        smsNode = smsNode.NextNode;
                    }
                    nodes = GetFlatSmsTreeNodeList(flatList);
                }

                // Example: for a flattened list [Group, A, B, C] with B selected, idx is 2,
                // previousStep is "A" and nextStep is "C".
                int idx = nodes.IndexOf(node);
                if (idx != 0)
                {
                    if (nodes[idx - 1] != null)
                    {
                        previousStep = nodes[idx - 1].Text;
                    }
                }

                if (idx != (nodes.Count - 1))
                {
                    if (nodes[idx + 1] != null)
                    {
                        nextStep = nodes[idx + 1].Text;
                    }
                }

                // The returned step index is not used; only whether a match was found matters.
                int? stepId = IntegrationKitUtilities.FindStepId(taskSequence, previousStep, currentStep, nextStep);
                if (stepId != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including ones from the editor tree or from FindStepId, is
                // logged and reported as no match.
                Log.Write(LogLevelEnum.Error, ex, "IKU-ISTS01");
                return false;
            }
        }

        /// <summary>
        /// Gets the count of task sequence steps in a given task sequence of a specific type or specific type suffix
        /// </summary>
        /// <param name="connection">a valid WqlConnectionManager instance</param>
        /// <param name="taskSequencePackage">a valid SMS_TaskSequencePackage instance</param>
        /// <param name="stepTypeFullName">type string for a TS step type</param>
        /// <param name="stepTypeEndsWith">suffix for a TS step type</param>
        /// <returns>could be null or int count</returns>
        /// <exception cref="System.ArgumentNullException">connection: connection cannot be null<br />-or-<br />taskSequencePackage: taskSequencePackage cannot be null</exception>
        /// <exception cref="System.ArgumentException">stepTypeFullName, stepTypeEndsWith: Neither of the string values needed for this method were supplied.</exception>
        /// <exception cref="System.ArgumentException">taskSequencePackage: A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was " + taskSequencePackage.ObjectClass</exception>
        public static int? GetNumberOfTaskSequenceStepsOfType(ConnectionManagerBase connection, Microsoft.ConfigurationManagement.ManagementProvider.IResultObject taskSequencePackage, string stepTypeFullName, string stepTypeEndsWith)
        {
            #region Parameter Validations
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (taskSequencePackage == null)
            {
                throw new ArgumentNullException("taskSequencePackage");
            }

            // At least one of the two type strings must be given; the full type name is tried
            // first and the suffix is used only as a fallback.
            if (String.IsNullOrEmpty(stepTypeFullName) && String.IsNullOrEmpty(stepTypeEndsWith))
            {
                Log.Write(LogLevelEnum.Error, "IKU-GNOTSSOT1", "GetNumberOfTaskSequenceStepsOfType: neither of the string values needed for this method were supplied.");
                throw new ArgumentException("Neither of the string values needed for this method were supplied.");
            }

            if (String.Compare(taskSequencePackage.ObjectClass, "SMS_TaskSequencePackage", StringComparison.OrdinalIgnoreCase) != 0)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GNOTSSOT2", "GetNumberOfTaskSequenceStepsOfType: A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was "
                    + taskSequencePackage.ObjectClass);

                throw new ArgumentException("A valid SMS_TaskSequencePackage object was not passed in. Object type of 'taskSequencePackage' was "
                    + taskSequencePackage.ObjectClass);
            }
            #endregion Parameter Validations

            try
            {
                string sequenceText = GetROStringProperty(taskSequencePackage, "Sequence");
                if (String.IsNullOrEmpty(sequenceText))
                {
                    // A package with no sequence text counts as zero matching steps, not as an
                    // error.
                    return 0;
                }

                XmlDocument sequenceData = new XmlDocument();
                sequenceData.LoadXml(sequenceText);

                XmlNodeList exactText = null;
                XmlNodeList stepTypeEndsNodes = null;

                int count = 0;

                if (!String.IsNullOrEmpty(stepTypeFullName))
                {
                    // The full name is inserted into the XPath inside single quotes, so it must
                    // match the step element's type attribute exactly.
                    exactText = GetXmlNodeList(sequenceData, "//step[@type='" + stepTypeFullName + "']");
                    if (exactText != null)
                    {
                        // The full-name count is taken from this list even when it holds no nodes.
                        count = exactText.Count;
                    }
                }

                // The suffix search runs only when no full name was given or the full-name query
                // gave null; a non-null list, even an empty one, skips it.
                if (exactText == null & !String.IsNullOrEmpty(stepTypeEndsWith))
                {
                    // XPath contains() only narrows the candidates, case-sensitively and anywhere
                    // in the type string; the EndsWith check below keeps just the types that end
                    // with the suffix. Example: suffix "Bar" selects "Foo_Bar" and "Bar_Baz", and
                    // only "Foo_Bar" is counted.
                    stepTypeEndsNodes = GetXmlNodeList(sequenceData, "//step[contains(@type, '" + stepTypeEndsWith + "')]");
                    if (stepTypeEndsNodes != null)
                    {
                        foreach (XmlNode node in stepTypeEndsNodes)
                        {
                            string nodeType = GetXmlAttribute(node, "type");
                            if (!String.IsNullOrEmpty(nodeType))
                            {
                                if (nodeType.EndsWith(stepTypeEndsWith, StringComparison.OrdinalIgnoreCase))
                                {
                                    count++;
                                }
                            }
                        }
                    }
                }

                return count;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-GNOTSSOT3");
                // Parsing or query failures give null, which callers must tell apart from a real
                // count of zero.
                return null;
            }
        }

        /// <summary>
        /// Gets the top node from a task sequence node tree (task sequence package node groups)
        /// </summary>
        /// <param name="node">a task sequence package node</param>
        /// <returns>task sequence package node</returns>
        public static SmsTreeNode GetSmsTreeNodeTop(SmsTreeNode node)
        {
            try
            // This code makes sure the proper node is selected when we invoke GetFlatSmsNodeList and Flat list contains the nodes in the right order
            {
                // GetSmsTreeNodeRoot returns the level-0 ancestor, so this loop normally runs
                // once; if that call fails and returns null, reading Level throws and the catch
                // gives null.
                while (node.Level > 0)
                {
                    node = GetSmsTreeNodeRoot(node);
                }

                // Stepping back to the first sibling makes the result the first top-level node, so
                // a NextNode walk from it visits every top-level node in display order.
                while (node.PrevNode != null)
                {
                    node = node.PrevNode;
                }

                return node;

            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-GSTNT01");
                // A null input node also ends here, because reading Level throws.
                return null;
            }

        }

        /// <summary>
        /// Enumerate all nodes in a node tree (task sequence package node groups) and return a list of nodes
        /// </summary>
        /// <param name="nodes">list of TS nodes</param>
        /// <returns>list of TS nodes</returns>
        public static List<SmsTreeNode> GetFlatSmsTreeNodeList(List<SmsTreeNode> nodes)
        {
            try
            {
                List<SmsTreeNode> newNodes = new List<SmsTreeNode>();
                // Flattening is depth-first with each parent placed before its children, recursing
                // into child collections. Example: top-level [G(A, B), C] gives [G, A, B, C].
                for (int i = 0; i < nodes.Count; i++)
                {
                    // Nodes with descendants are added and then followed by their flattened
                    // children; leaf nodes are simply added.
                    if (nodes[i].GetNodeCount(true) > 0)
                    {
                        List<SmsTreeNode> childNodes = new List<SmsTreeNode>();

                        newNodes.Add(nodes[i]);
                        foreach (SmsTreeNode childNode in nodes[i].Nodes)
                        {
                            childNodes.Add(childNode);
                        }
                        newNodes.AddRange(GetFlatSmsTreeNodeList(childNodes));
                    }
                    else
                    {
                        newNodes.Add(nodes[i]);
                    }
                }
                return newNodes;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GFSTNL01", "Failed To enumerate node list: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GFSTNL01");
                return null;
            }
        }

        /// <summary>
        /// Enumerate all nodes in a node tree (task sequence package node groups) and returns the root node level
        /// </summary>
        /// <param name="node">a task sequence package node</param>
        /// <returns>task sequence package node</returns>
        public static SmsTreeNode GetSmsTreeNodeRoot(SmsTreeNode node)
        {
            try
            {
                // Recursion climbs one Parent per call until it reaches level 0, so the depth
                // equals the node's level.
                if (node.Level > 0)
                {
                    return GetSmsTreeNodeRoot(node.Parent);
                }
                else
                {
                    return node;
                }
            }
            catch (Exception ex)
            {
                // A failure shows a message box to the user as well as logging, so this method
                // expects to run on the console UI.
                MessageBox.Show("Exception error during GetSmsTreeNodeRoot\n\n" + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GSTNR01");
                return null;
            }
        }

        /// <summary>
        /// Returns the index of the step in the flattened saved sequence whose name equals
        /// currentStep and whose neighbours match previousStep and nextStep, or null after telling
        /// the user through a message box. Names are compared case-insensitively.
        /// </summary>
        public static int? FindStepId(IResultObject taskSequence, string previousStep, string currentStep, string nextStep)
        {
            try
            {
                bool found_PreviousStep = false;
                bool found_CurrentStep = false;
                bool found_NextStep = false;

                // The order must match GetFlatSmsTreeNodeList for the neighbour names taken from
                // the editor tree to line up with the saved steps.
                List<IResultObject> steps = GetFlatTaskSequenceStepList(taskSequence);

                IResultObject step = null;
                IResultObject sPrev = null;
                IResultObject sNext = null;

                for (int i = 0; i < steps.Count; i++)
                {
                    step = steps[i];

                    // Each step with the current name is tested in turn; a step with the same name
                    // but different neighbours is passed over and the search goes on.
                    if (String.Compare(currentStep, step["Name"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // A name match in the first or last position ends the search at once with
                        // null, even if a later step has the same name.
                        if (i == 0)
                        {
                            MessageBox.Show("The 'Reboot To PXE' step is the first step in the task sequence.\n\nThis action serves no purpose as the first action in a task sequence. Either move or delete this action.");
                            return null;
                        }
                        else if (i > 0 & i == (steps.Count - 1))
                        {
                            MessageBox.Show("The 'Reboot To PXE' step is the last step in the task sequence.\n\nThis action serves no purpose as the last action in a task sequence. Either move or delete this action.");
                            return null;
                        }
                        else
                        {
                            // Past the checks above, i is always between the first and last index,
                            // so both neighbour tests below always run and set their flags for
                            // this step.
                            found_CurrentStep = true;

                            //if i is greater than 0, the current step is NOT the first step in the TS, so try for match against previousStep or check to see if the previous step was a step group
                            if (i > 0)
                            {
                                sPrev = steps[i - 1];
                                // A null neighbour name means "no name to compare", and the match
                                // is accepted only when the neighbouring saved step is a group.
                                if (previousStep == null)
                                {
                                    if (String.Compare("SMS_TaskSequence_Group", sPrev["__CLASS"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        found_PreviousStep = true;
                                    }
                                    else
                                    {
                                        found_PreviousStep = false;
                                    }
                                }
                                else if (String.Compare(previousStep, sPrev["Name"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    found_PreviousStep = true;
                                }
                                else
                                {
                                    found_PreviousStep = false;
                                }
                            }

                            //if i is less than the last index, the current step is NOT the last step in the TS, so try for match against nextStep or check to see if the next step was a step group
                            if (i < (steps.Count - 1))
                            {
                                sNext = steps[i + 1];
                                if (nextStep == null)
                                {
                                    if (String.Compare("SMS_TaskSequence_Group", sNext["__CLASS"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        found_NextStep = true;
                                    }
                                    else
                                    {
                                        found_NextStep = false;
                                    }
                                }
                                else if (String.Compare(nextStep, sNext["Name"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    found_NextStep = true;
                                }
                                else
                                {
                                    found_NextStep = false;
                                }
                            }
                        }

                        // All three flags must be true; otherwise the loop moves on to the next
                        // step with the current name.
                        if (found_CurrentStep)
                        {
                            if (found_PreviousStep)
                            {
                                if (found_NextStep)
                                {
                                    return i;
                                }
                            }
                        }
                    }
                }

                // Reached when no step matched all three names, including when no step has the
                // current name at all.
                MessageBox.Show("Could not verify the task sequence being edited.\n\nPlease save the task sequence first, close and re-open the editor and select \"Reboot to PXE\" again.");
                return null;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-FSI01", "Exception occurred while enumerating the task sequence: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-FSI01");
                return null;
            }
        }

        /// <summary>
        /// Determine If two Task Sequences are equal
        /// </summary>
        /// <param name="taskSequencePackage">the task sequence package (SMS_TaskSequencePackage)</param>
        /// <param name="node">a node of the task sequence being edited</param>
        /// <returns>bool</returns>
        public static bool TaskSequencesAreEqual(IResultObject taskSequencePackage, SmsTreeNode node)
        {
            ArgumentNotNull(taskSequencePackage, "taskSequence");
            ArgumentNotNull(node, "node");

            try
            {
                // Returns true when the editor tree's step nodes match the saved sequence's step
                // elements in order by name, and false on any difference or failure.
                List<SmsTreeNode> flattenedTaskSequenceNodeList = new List<SmsTreeNode>();
                List<SmsTreeNode> tempTaskSequenceNodeList = new List<SmsTreeNode>();
                SmsTreeNode sequenceNode = GetSmsTreeNodeTop(node);
                while (sequenceNode != null)
                {
                    tempTaskSequenceNodeList.Add(sequenceNode);
                    sequenceNode = sequenceNode.NextNode;
                }
                flattenedTaskSequenceNodeList = GetFlatSmsTreeNodeList(tempTaskSequenceNodeList);

                // Container nodes are removed so the tree list holds only the nodes compared to
                // step elements. Stepping i back after a removal keeps the next node from being
                // skipped. Example: [G, A] loses G at index 0, i goes to -1, and the loop then
                // checks A at index 0.
                for (int i = 0; i < flattenedTaskSequenceNodeList.Count; i++)
                {
                    if (flattenedTaskSequenceNodeList[i].IsContainer)
                    {
                        flattenedTaskSequenceNodeList.Remove(flattenedTaskSequenceNodeList[i]);
                        i--;
                    }
                }
                string text = GetROStringProperty(taskSequencePackage, "Sequence");
                // A package with no sequence text is never equal, even to a tree with a single
                // step.
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(text);

                XmlNodeList xmlNodeList = GetXmlNodeList(xmlDocument, "//step");

                // With no saved step elements, a tree holding exactly one step still counts as
                // equal, so a single step just added in the editor is accepted.
                if (xmlNodeList == null)
                {
                    if(flattenedTaskSequenceNodeList.Count == 1)
                    {
                        return true;
                    }
                    return false;
                }

                // When the tree has exactly one step more than the saved sequence, the passed node
                // is taken as that extra unsaved step and dropped before the names are compared;
                // any other count difference means not equal.
                if (flattenedTaskSequenceNodeList.Count != xmlNodeList.Count)
                {
                    if (flattenedTaskSequenceNodeList.Count - 1 == xmlNodeList.Count)
                    {
                        flattenedTaskSequenceNodeList.Remove(node);
                    }
                    else
                    {
                        return false;
                    }
                }
                // Steps are compared by position in document order of the step elements, with a
                // case-insensitive name check under the current culture.
                for (int j = 0; j < flattenedTaskSequenceNodeList.Count; j++)
                {
                    SmsTreeNode smsTreeNode = flattenedTaskSequenceNodeList[j];
                    XmlNode xmlNode = xmlNodeList[j];
                    string xmlAttribute = GetXmlAttribute(xmlNodeList[j], "name");
                    // A step element with no name attribute, or an empty one, matches any tree
                    // node at that position.
                    if (!(string.IsNullOrEmpty(xmlAttribute) || String.Compare(xmlAttribute, smsTreeNode.Text, StringComparison.CurrentCultureIgnoreCase) == 0))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-TSAE01");
                return false;
            }
        }

        /// <summary>
        /// Enumerate all nodes in a Task Sequence step tree (task sequence step groups) and returns a list of nodes
        /// </summary>
        /// <param name="taskSequence">a task sequence or task sequence step group</param>
        /// <returns>list of IResultObject</returns>
        public static List<IResultObject> GetFlatTaskSequenceStepList(IResultObject taskSequence)
        {
            try
            {
                List<IResultObject> steps = new List<IResultObject>();
                // Steps come from the Steps array of the sequence, or of a group when recursing.
                List<IResultObject> rawSteps = taskSequence.GetArrayItems("Steps");
                foreach (IResultObject step in rawSteps)
                {
                    // Groups are found by their WMI class; each group is added before its
                    // flattened children, giving the same parent-first order as
                    // GetFlatSmsTreeNodeList.
                    if (String.Compare("SMS_TaskSequence_Group", step["__CLASS"].StringValue, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        steps.Add(step);
                        steps.AddRange(GetFlatTaskSequenceStepList(step));
                    }
                    else
                    {
                        steps.Add(step);
                    }
                }
                return steps;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GFTSSL01", "Failed To enumerate task sequence items: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GFTSSL01");
                return null;
            }
        }

        /// <summary>
        /// Returns the position of the node in the flattened editor tree, counting group nodes as
        /// well as steps, so it is not always the position among saved steps.
        /// </summary>
        public static int GetCurrentStepNumber(SmsTreeNode node)
        {
            try
            {
                SmsTreeNode smsNode = null;
                List<SmsTreeNode> nodes = new List<SmsTreeNode>();
                List<SmsTreeNode> flatList = new List<SmsTreeNode>();

                // With a null node the list stays empty and IndexOf gives -1 without an exception;
                // a node not in the tree also gives -1.
                if (node != null)
                {
                    smsNode = GetSmsTreeNodeTop(node);
                    while (smsNode != null)
                    {
                        flatList.Add(smsNode);
                        smsNode = smsNode.NextNode;
                    }
                    nodes = GetFlatSmsTreeNodeList(flatList);
                }

                int idx = nodes.IndexOf(node);

                return idx;
            }
            catch (Exception ex)
            {
                // Exceptions show a message box and also give -1, so callers cannot tell a failure
                // from a node that was not found.
                MessageBox.Show("Exception occurred during GetCurrentStepNumber.\n" + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GCSN01");
                return -1;
            }
        }

        public static string GetBootImageOsVersion(WqlConnectionManager connection, string imagePackageId)
        {
            if (connection == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(imagePackageId))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "imagePackageId");
            }

            try
            {
                string version = string.Empty;
                string imageProperties = string.Empty;
                XmlDocument xmlDoc = new XmlDocument();

                IResultObject boot = null;
                // The package is fetched by its key path, built by putting the ID inside single
                // quotes.
                boot = connection.GetInstance("SMS_BootImagePackage.PackageID='" + imagePackageId + "'");
                if (boot != null)
                {
                    imageProperties = GetROStringProperty(boot, "ImageProperty");
                    // A missing package or an empty ImageProperty leaves the result as an empty
                    // string; null is returned only when an exception was caught.
                    if (!string.IsNullOrEmpty(imageProperties))
                    {
                        xmlDoc.LoadXml(imageProperties);

                        // ImageProperty is parsed as XML and the version is read from the Property
                        // element named "OS version".
                        version = GetXmlNodeValue(xmlDoc, "//Property[@name='OS version']");
                    }
                }
                return version;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GBIOV01", "Exception occurred in GetBootImagePackage(). Error: " + ex.Message
                    + "\n" + ex.Data.ToString()
                    + "\n" + (ex.InnerException == null ? "" : ex.InnerException.ToString()));

                Log.Write(LogLevelEnum.Error, ex, "IKU-GBIO01");
                return null;
            }
        }

        public static string GetBootImagePackageIdFromImagePath(WqlConnectionManager connection, string imagePath)
        {
            if (connection == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(imagePath))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "imagePath");
            }

            try
            {
                //Step #1: make sure we can even find the WinPE wim file
                if(!File.Exists(imagePath))
                {
                    Log.Write(LogLevelEnum.Error, "IKU-GBIPIFIP1", "WIM File does not exist: " + imagePath);
                    return string.Empty;
                }

                string returnValue = string.Empty;

                //Format for SMS/WQL: C:\\folder in path\\FILENAME.WIM
                imagePath = imagePath.Replace(@"\", @"\\").Replace("'", @"\'");
                string query = "Select * from SMS_BootImagePackage Where ImagePath='" + imagePath + "'";

                Log.Write(LogLevelEnum.Info, "IKU-GBIPIFIP2", "Query for boot image package: "
                    + query.ToString());

                IResultObject packages = ExecuteNullableQuery(connection, query);

                // Only the first package returned is used; with no match the method returns an
                // empty string, and null only after an exception.
                if (packages != null)
                {
                    Log.Write(LogLevelEnum.Info, "IKU-GBIPIFIP3", "Found a boot image package matching the criteria");

                    foreach (IResultObject package in packages)
                    {
                        Log.Write(LogLevelEnum.Info, "IKU-GBIPIFIP4", "Boot image name: "
                            + GetROStringProperty(package, "Name"));

                        returnValue = GetROStringProperty(package, "PackageID");

                        Log.Write(LogLevelEnum.Info, "IKU-GBIPIFIP05", "PackageID = " + returnValue);

                        break;
                    }
                }

                return returnValue;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-GBIPIFIP06", "Exception occured in GetDriverByPathAndFile().\n" + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GBIPIFIP06");
                return null;
            }
        }

        /// <summary>
        /// Creates a new instance of the SMS_BootImagePackage.
        /// If a package with the specified name already exists, an instance is returned that is representative of that package
        /// otherwise a new instance is marked with the proper name.
        /// 
        /// The new instance is NOT saved and must be saved AFTER the required properties are set.
        /// </summary>
        /// <param name="connection">an instance of the WQL Connection Manager</param>
        /// <param name="bootImageName">the name of the boot image</param>
        /// <returns>A new/found instance of SMS_BootImagePackage</returns>
        /// <exception cref="ArgumentException">connection</exception>
        /// <exception cref="ArgumentException">bootImageName</exception>
        public static IResultObject CreateNewBootImage(WqlConnectionManager connection, string bootImageName)
        {
            #region Parameter Verification
            if (connection == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(bootImageName))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "name");
            }
            #endregion

            try
            {
                IResultObject bootPkg = null;

                // Packages are looked up by name with the boot image package type; only the first
                // result is taken.
                IResultObject existingPackage = GetPackageByName(connection, bootImageName, IntegrationKitUtilities.PackageType.BootImagePackage, null);
                if (existingPackage != null)
                {
                    foreach (IResultObject item in existingPackage)
                    {
                        bootPkg = item;
                        break;
                    }
                }

                if (bootPkg != null)
                {
                    string packageId = GetROStringProperty(bootPkg, "PackageID");
                    // The query result is replaced by an instance fetched by key path; if that
                    // fetch gives null, a new instance is created below instead.
                    if (!String.IsNullOrEmpty(packageId))
                    {
                        Log.Write(LogLevelEnum.Info, "IKU-CNBI01", "Existing package will be updated.");
                        bootPkg = connection.GetInstance("SMS_BootImagePackage.PackageID='" + packageId + "'");
                    }
                }

                // This branch covers no package with the name, a package with an empty PackageID
                // that was not reloaded, and a reload that returned null.
                if (bootPkg == null)
                {
                    //Create an instance of the boot image package
                    bootPkg = connection.CreateInstance(@"SMS_BootImagePackage");
                    if (bootPkg == null)
                    {
                        Log.Write(LogLevelEnum.Error, "IKU-CNBI02", "new package object was null after CreateInstance.");
                        return null;
                    }

                    Log.Write(LogLevelEnum.Info, "IKU-CNBI03", "New package object instance created.");
                }

                return bootPkg;
            }
            catch (Exception ex)
            {
                // Any failure during lookup or creation is logged with its inner exception and
                // gives null.
                Log.Write(LogLevelEnum.Error, "IKU-CNBI04", "Failed to create package. Error: " + ex.Message
                    + "\n" + (ex.Data == null ? "" : ex.Data.ToString())
                    + "\n" + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                Log.Write(LogLevelEnum.Error, ex, "IKU-CNBI04");
                return null;
            }
        }

        /// <summary>
        /// Imports a WIM file into ConfigMgr as a Boot Image
        /// </summary>
        /// <param name="connection">an instance of the WQL Connection Manager</param>
        /// <param name="bootImageName">the name of the boot image</param>
        /// <param name="description">a description of the boot image</param>
        /// <param name="pathToWim">a fully qualified WIM filename on disk</param>
        /// <returns>A new instance of SMS_BootImagePackage</returns>
        /// <exception cref="ArgumentException">connection</exception>
        /// <exception cref="ArgumentException">bootImageName</exception>
        /// <exception cref="ArgumentException">pathToWim</exception>
        public static IResultObject ImportBootWim(WqlConnectionManager connection, string bootImageName, string description, string pathToWim)
        {
            #region Parameter Verification
            if (connection == null)
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "connection");
            }

            if (string.IsNullOrEmpty(bootImageName))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "name");
            }

            if (string.IsNullOrEmpty(pathToWim))
            {
                throw new ArgumentException(Properties.Resources.Error_InvalidParameter, "pathToWim");
            }
            #endregion

            try
            {
                IResultObject bootPkg = null;

                // The lookup and create steps follow the same rules as CreateNewBootImage, with
                // their own log codes.
                IResultObject existingPackage = GetPackageByName(connection, bootImageName, IntegrationKitUtilities.PackageType.BootImagePackage, null);
                if (existingPackage != null)
                {
                    foreach (IResultObject item in existingPackage)
                    {
                        bootPkg = item;
                        break;
                    }
                }

                if (bootPkg != null)
                {
                    string packageId = GetROStringProperty(bootPkg, "PackageID");
                    if (!String.IsNullOrEmpty(packageId))
                    {
                        Log.Write(LogLevelEnum.Info, "IKU-IBW1", "Existing package will be updated.");
                        bootPkg = connection.GetInstance("SMS_BootImagePackage.PackageID='" + packageId + "'");
                    }
                }

                if (bootPkg == null)
                {
                    //Create an instance of the boot image package
                    bootPkg = connection.CreateInstance(@"SMS_BootImagePackage");
                    if (bootPkg == null)
                    {
                        Log.Write(LogLevelEnum.Error, "IKU-IBW2", "new package object was null after CreateInstance.");
                        return null;
                    }

                    Log.Write(LogLevelEnum.Info, "IKU-IBW3", "New package object instance created.");
                }

                Log.Write(LogLevelEnum.Info, "IKU-IBW4", "Created an instance of SMS_BootImagePackage");

                // Name, description and image path are set on new and existing packages alike, so
                // an update overwrites them; description is not checked and may be empty or null.
                bootPkg[@"Name"].StringValue = bootImageName;
                bootPkg[@"Description"].StringValue = description;
                bootPkg[@"ImagePath"].StringValue = pathToWim;
                // Image index, source flag and package type are always set to these fixed values,
                // whatever the existing package held.
                bootPkg[@"ImageIndex"].IntegerValue = 1;
                bootPkg[@"PkgSourceFlag"].IntegerValue = 2;
                bootPkg[@"PackageType"].IntegerValue = 258;

                // AutoCommit is turned on before Put so that the save is committed at once;
                // AutoRefresh is set after the save for later use of the returned instance.
                bootPkg.AutoCommit = true;
                bootPkg.Put();
                bootPkg.AutoRefresh = true;
                return bootPkg;
            }
            catch (Exception ex)
            {
                // A save failure is logged and gives null, so the caller does not receive the
                // unsaved instance.
                Log.Write(LogLevelEnum.Error, "IKU-IBW05", "Failed to create package. Error: " + ex.Message
                    + "\n" + (ex.Data == null ? "" : ex.Data.ToString())
                    + "\n" + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                Log.Write(LogLevelEnum.Error, ex, "IKU-IBW05");
                return null;
            }
        }
    }
}
