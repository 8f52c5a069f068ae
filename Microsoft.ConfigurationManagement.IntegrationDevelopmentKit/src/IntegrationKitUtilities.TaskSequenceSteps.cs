using System;
using System.Management;
using System.Windows.Forms;
using System.Collections.Generic;

using Microsoft.ConfigurationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.AdminConsole.OsdCommon;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Torritix.CommonFramework.Logging;
using System.Xml;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// This library extends the functionality of the SCCM 2007 R3 Admin Console to support the
    /// modification of task sequence objects.
    /// </summary>
    public partial class IntegrationKitUtilities
    {
        /// <summary>
        /// Determines if the task sequence open in the task sequence editor matches the task sequence ResultObject
        /// sent in as a parameter.
        /// </summary>
        /// <param name="editor">TaskSequenceEditorDialog editor = ((TaskSequenceEditorDialog)e);</param>
        /// <param name="conn">Valid WQLConnection</param>
        /// <param name="parentNode">Parent Node object that you are performing the action against</param>
        /// <param name="taskSequencePackage">The IResultObject that represents the current task sequence.</param>
        public static IResultObject GetTaskSequenceOpenInEditor(WqlConnectionManager conn, TaskSequenceEditorDialog editor,
                                                            SmsTreeNode parentNode, out IResultObject taskSequencePackage)
        {
            ArgumentNotNull(editor, "editor");
            ArgumentNotNull(conn, "conn");
            ArgumentNotNull(parentNode, "parentNode");

            try
            {
                // The editor's title text, trimmed, is compared by prefix against each package
                // name, so a package whose name begins the window title counts as a name match.
                string editingTaskSequenceName = editor.Text.Trim();
                List<IResultObject> ts = new List<IResultObject>();
                ts = GetAllPackagesByType(conn, PackageType.TaskSequencePackage);

                IResultObject taskSequenceMatchingSelectedNode = null;
                IResultObject taskSequencePackageResult = null;
                if (ts != null)
                {
                    foreach (IResultObject task in ts)
                    {
                        string pkgName = GetROStringProperty(task, "Name");
                        // A package with an empty or null name is skipped, because every title
                        // would start with an empty string and match it.
                        if (!string.IsNullOrEmpty(pkgName) &&
                                            editingTaskSequenceName.StartsWith(pkgName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // don't let more than one task sequence match with the same name! it will return the wrong package
                            if (taskSequenceMatchingSelectedNode == null)
                            {
                                // A name match alone is not enough; the package must also agree
                                // with the selected tree node before it is accepted.
                                if (TaskSequencesAreEqual(task, parentNode))
                                {
                                    // Only the first package that matches both by name and by node
                                    // is kept, and its sequence is fetched right away so both out
                                    // values describe the same package.
                                    taskSequenceMatchingSelectedNode = task;
                                    taskSequencePackageResult = GetTaskSequenceFromTSPackage(conn, task);
                                }
                            }
                            else
                            {
                                // Once a package has been accepted, every later name match shows
                                // this warning, whether or not it would also agree with the node.
                                MessageBox.Show(Properties.Resources.Error_MultipleTaskSequencesByThisName);
                            }
                        }
                    }
                    if (taskSequenceMatchingSelectedNode != null)
                    {
                        taskSequencePackage = taskSequenceMatchingSelectedNode;
                        return taskSequencePackageResult;
                    }
                    // Neither package matched, so both the out parameter and the return value are
                    // null.
                    taskSequencePackage = null;
                    return null;
                }
                taskSequencePackage = null;
                return null;
            }
            catch (Exception ex)
            {
                // Any failure in the lookup is shown to the user and turned into a null result
                // with a null out parameter, so callers only need to test for null.
                MessageBox.Show(ex.Message);
                taskSequencePackage = null;
                return null;
            }
        }

        /// <summary>
        /// Create a new IResultObject Task Sequence Group
        /// </summary>
        /// <param name="connection">Type: WqlConnectionManager | WQL Connection</param>
        /// <param name="groupName">Type: string |The name of the new group</param>
        /// <param name="groupDesc">Type: string | Description of new group</param>
        /// <param name="enabled">Type: bool | enable group?</param>
        /// <param name="continueOnError">Type: bool | Continue on error?</param>
        public static IResultObject CreateTaskSequenceGroup(WqlConnectionManager connection, string groupName,
                                                        string groupDesc, bool enabled, bool continueOnError)
        {

            try
            {
                IResultObject groupObject = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Group");
                groupObject["Name"].StringValue = groupName;
                groupObject["Description"].StringValue = groupDesc;
                groupObject["Enabled"].BooleanValue = enabled;
                groupObject["ContinueOnError"].BooleanValue = continueOnError;
                return groupObject;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occurred while trying to create the group!\n" + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-CTSG01");
                return null;
            }
        }

        /// <summary>
        /// Joins a start expression to one or more other expressions, taking the first expression to the last expression
        /// and makes them all part of the ConditionExpression.
        /// </summary>
        public static IResultObject JoinTaskSequenceConditionExpressions(WqlConnectionManager connection,
            IResultObject ro, string joinType, int firstExpression, int lastExpression)
        {
            try
            {
                IResultObject currentCondition = null;
                if (ro["Condition"].ObjectValue != null)
                {
                    currentCondition = ro.GetSingleItem("Condition");
                }
                else
                {
                    // With no existing condition there is nothing to join, so ro is returned
                    // unchanged.
                    return ro;
                }

                // The indices are zero based and inclusive of lastExpression, so the list must
                // hold at least lastExpression + 1 operands.
                List<IResultObject> childConditions = currentCondition.GetArrayItems("Operands");
                if (childConditions.Count >= lastExpression + 1)
                {
                    IResultObject newJoinedCondition = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_ConditionOperator");
                    // The selected range is moved under a new operator node. For example, with
                    // five operands, firstExpression 1 and lastExpression 3, operands 1 to 3 go
                    // under the new node.
                    List<IResultObject> newChildren = childConditions.GetRange(firstExpression, lastExpression + 1 - firstExpression);
                    childConditions.RemoveRange(firstExpression, lastExpression + 1 - firstExpression);
                    newJoinedCondition.SetArrayItems("Operands", newChildren);
                    newJoinedCondition["OperatorType"].StringValue = joinType;
                    // The new operator is appended at the end rather than put back at
                    // firstExpression. In the example above, the order becomes operand 0, operand
                    // 4, then the new operator.
                    childConditions.Add(newJoinedCondition);
                    currentCondition.SetArrayItems("Operands", childConditions);
                    // The edited condition has to be written back onto the object, or the change
                    // to the operand list is not kept on ro.
                    ro.SetSingleItem("Condition", currentCondition);
                    return ro;
                }
                else
                {
                    MessageBox.Show("Error during JoinTaskSequenceConditionExpressions: last expression > number of operands");
                    return ro;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-JTSCE01");
                return null;
            }
        }

        /// <summary>
        /// Commits a task sequence group or action item and saves the overall task sequence to the package
        /// </summary>
        public static IResultObject SaveTaskSequenceToPackage(WqlConnectionManager connection, IResultObject taskSequence,
                                                              IResultObject taskSequencePackage)
        {
            try
            {
                Dictionary<String, Object> method_params = new Dictionary<String, Object>();
                method_params.Add("TaskSequence", taskSequence);
                method_params.Add("TaskSequencePackage", taskSequencePackage);
                // SetSequence writes the sequence into the package on the server. Steps built with
                // the other helpers are not stored until this call succeeds.
                IResultObject methodResult = connection.ExecuteMethod("SMS_TaskSequencePackage", "SetSequence", method_params);

                if (methodResult != null)
                {
                    // A ReturnValue of zero means success. On success the package is returned, not
                    // the sequence, so callers can test for null to tell failure apart.
                    if (methodResult["ReturnValue"].IntegerValue == 0)
                    {
                        return taskSequencePackage;
                    }
                    MessageBox.Show("Error applying changes to task sequence! Error occurred at SetSequence.\n\n");
                    return null;
                }

                MessageBox.Show("Error applying changes to task sequence! Error occurred at SetSequence.\n\n");
                return null;
            }
            catch (SmsException ex)
            {
                MessageBox.Show("Failed to save Task Sequence to package: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-STSTP01");
                return null;
            }
        }

        /// <summary>
        /// Exports a task sequence from the SccmPrimaryParentSiteServer as an XML for inspection
        /// </summary>
        public static XmlDocument ExportTaskSequenceXml(WqlConnectionManager connection,
            IResultObject taskSequencePackage)
        {
            try
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }
                if (taskSequencePackage == null)
                {
                    throw new ArgumentNullException("taskSequencePackage");

                }
                XmlDocument xmlDoc = new XmlDocument();
                // The package's Sequence property holds the sequence as XML text. If it is empty,
                // the method fails through the catch below and returns null.
                string xml = GetROStringProperty(taskSequencePackage, "Sequence");
                if (string.IsNullOrEmpty(xml))
                {
                    throw new ArgumentNullException("SMS_TaskSequencePackage.Sequence", "Property 'Sequence' was null.");
                }

                xmlDoc.LoadXml(xml);
                // Text that parses as XML is still rejected unless it contains a sequence element
                // somewhere in the document.
                if (GetXmlNode(xmlDoc, "//sequence") == null)
                {
                    MessageBox.Show(Properties.Resources.Error_FailedToExportTaskSequenceXml);
                    Log.Write(LogLevelEnum.Error, "IKU-ETSX1", Properties.Resources.Error_FailedToExportTaskSequenceXml);
                    return null;
                }
                return xmlDoc;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Resources.Error_FailedToExportTaskSequenceXml);
                Log.Write(LogLevelEnum.Error, ex, "IKU-ETSX01");
                return null;
            }
        }

        /// <summary>
        /// Determines if a specified action is the first action in the main body of a task sequence
        /// </summary>
        /// <param name="connection">Valid SCCM WQLConnection</param>
        /// <param name="tsPackage">The SMS_TaskSequencePackage object</param>
        /// <param name="actionClassFullName">The Fully Qualified name of the actionClass to look for. i.e. SMS_TaskSequence_RunProgramAction</param>
        /// <param name="actionClassEndsWith">The end of actionClass to look for. i.e. RepairOSPackAction</param>
        public static bool IsFirstActionTypeInSequence(WqlConnectionManager connection, IResultObject tsPackage,
                                                       string actionClassFullName, string actionClassEndsWith)
        {
            // At least one of the two class strings must be given, because both are used to match
            // steps.
            if (string.IsNullOrEmpty(actionClassFullName) && string.IsNullOrEmpty(actionClassEndsWith))
            {
                throw new ArgumentException("Neither 'actionClass' string value was supplied");
            }
            // The class name check ignores case, and only an SMS_TaskSequencePackage object is
            // accepted.
            if (tsPackage == null || string.Compare(tsPackage.ObjectClass, "SMS_TaskSequencePackage", StringComparison.OrdinalIgnoreCase) != 0)
            {
                MessageBox.Show(Properties.Resources.Error_TaskSequenceNameNotFound);
                return false;
            }

            // The index of the first step of the given type is used here. A null index means the
            // lookup failed and gives false.
            int? firstActionIndexByType = GetFirstTaskSequenceStepIndexOfType(connection, tsPackage, actionClassFullName, actionClassEndsWith);
            if (!firstActionIndexByType.HasValue)
            {
                return false;
            }

            // True is returned only when the helper reports exactly zero.
            if (firstActionIndexByType.Value == 0)
            {
                return true;
            }
            return false;
        }

        private static int? GetFirstTaskSequenceStepIndexOfType(WqlConnectionManager connection, IResultObject tsPackage,
                                                                string actionClassFullName, string actionClassEndsWith)
        {
            IResultObject taskSequence = GetTaskSequenceFromTSPackage(connection, tsPackage);
            if (taskSequence == null)
            {
                return null;
            }
            List<IResultObject> steps = GetFlatTaskSequenceStepList(taskSequence);
            if (steps == null)
            {
                return null;
            }
            for (int i = 0; i < steps.Count; i++)
            {
                string stepClass = steps[i]["__CLASS"].StringValue;
                if ((!string.IsNullOrEmpty(actionClassFullName) && string.Compare(stepClass, actionClassFullName, StringComparison.OrdinalIgnoreCase) == 0) ||
                    (!string.IsNullOrEmpty(actionClassEndsWith) && stepClass != null && stepClass.EndsWith(actionClassEndsWith, StringComparison.OrdinalIgnoreCase)))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Enumerates Task Sequence Packages
        /// </summary>
        public void EnumerateTaskSequencePackages(WqlConnectionManager connection)
        {
            try
            {
                IResultObject taskSequences = ExecuteNullableQuery(connection,
                    "select * from SMS_TaskSequencePackage");

                foreach (IResultObject taskSequence in taskSequences)
                {
                    // Get reloads each result so that the Sequence property is filled in before it
                    // is logged.
                    taskSequence.Get();
                    Log.Write(LogLevelEnum.Debug, "IKU-ETSP01",
                        taskSequence["Name"].StringValue);
                    Log.Write(LogLevelEnum.Debug, "IKU-ETSP01",
                        taskSequence["Sequence"].StringValue);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-ETSP02");
            }
        }

        /// <summary>
        /// Adds a CommandLine action to the task sequence
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="taskSequence"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="commandLine"></param>
        /// <param name="enabled"></param>
        /// <param name="continueOnError"></param>
        public IResultObject AddCommandLineAction(WqlConnectionManager connection, IResultObject taskSequence, string name,
                string description, string commandLine, bool enabled, bool continueOnError)
        {
            try
            {
                // The command line and the name are required. Without either one, nothing is added
                // and null is returned.
                if (string.IsNullOrEmpty(commandLine))
                {
                    Log.Write(LogLevelEnum.Error, "IKU-ACLA01", "ERROR: commandLine parameter was null");
                    return null;
                }
                if (string.IsNullOrEmpty(name))
                {
                    Log.Write(LogLevelEnum.Error, "IKU-ACLA02", "ERROR: action name parameter was null");
                    return null;
                }
                IResultObject commandLineExecute = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_RunCommandLineAction");
                commandLineExecute["CommandLine"].StringValue = commandLine;
                commandLineExecute["Name"].StringValue = name;
                commandLineExecute["Description"].StringValue = description;
                commandLineExecute["Enabled"].BooleanValue = enabled;
                commandLineExecute["ContinueOnError"].BooleanValue = continueOnError;

                // The new action is appended to the end of the top-level Steps only, not inside a
                // group. The change stays on the object until it is saved to the package.
                List<IResultObject> actionValues = taskSequence.GetArrayItems("Steps");
                actionValues.Add(commandLineExecute);
                taskSequence.SetArrayItems("Steps", actionValues);

                return taskSequence;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-ACLA03",
                    "Failed to add action: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-ACLA03");
                return null;
            }
        }

        /// <summary>
        /// Recurses the task sequence steps and finds any child groups for more steps
        /// </summary>
        /// <param name="taskSequence"></param>
        public static void RecurseTaskSequenceSteps(IResultObject taskSequence, int indent)
        {
            try
            {
                foreach (IResultObject step in taskSequence.GetArrayItems("Steps"))
                {
                    // Each nesting level indents three more spaces, because the recursive call
                    // below adds 3 to indent.
                    for (int i = 0; i < indent; i++)
                    {
                        Console.Write(" ");
                    }
                    if (step["__CLASS"].StringValue == "SMS_TaskSequence_Group")
                    {
                        Console.Write("Group: "); 
                    } 

                    Log.Write(LogLevelEnum.Debug, "IKU-RTSS01", step["Name"].StringValue);

                    if (step["__CLASS"].StringValue == "SMS_TaskSequence_Group")
                    {
                        // Groups hold their own Steps array, so the method recurses into each
                        // group to reach nested steps.
                        RecurseTaskSequenceSteps(step, indent + 3);
                    }
                }
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-RTSS02",
                    "Failed To enumerate task sequence items: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-RTSS02");
            }
        }

        /// <summary>
        /// Reads the task sequence from the package and returns it for review.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="taskSequencePackage">The SMS_TaskSequencePackage ResultObject</param>
        public IResultObject ReadTaskSequence(WqlConnectionManager connection, IResultObject taskSequencePackage)
        {
            try
            {
                Dictionary<String, Object> _params = new Dictionary<String, Object>();
                _params.Add("TaskSequencePackage", taskSequencePackage);

                IResultObject methodResult = connection.ExecuteMethod("SMS_TaskSequencePackage", "GetSequence", _params);
                // GetSequence returns the sequence object embedded in the method result. That
                // object is what the editing helpers and SaveTaskSequenceToPackage work on.
                return methodResult.GetSingleItem("TaskSequence");
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "IKU-RTS01", "failed to hydrate: " + ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-RTS01");

                return null;
            }
        }

        /// <summary>
        /// Adds a variable based condition expression to the ConditionExpression.
        /// ASSUMPTION: This function will not be operating against a ConditionExpression that already contains
        /// a preexisting structure. If you initially apply a ConditionExpressionOperator to an existing ConditionExpression
        /// you will need to create a new ConditionExpression and start over.
        /// </summary>
        public IResultObject AddVariableCondition(WqlConnectionManager connection, IResultObject ro, string variableName,
                                                  string variableValue, string conditionOperator)
        {
            try
            {
                if (ro != null)
                {
                    if (variableName != null && variableValue != null && conditionOperator != null)
                    {
                        IResultObject condition = null;
                        // When ro has no condition yet, a new one is created. Otherwise the new
                        // expression is added to the existing one's operands.
                        if (ro["Condition"].ObjectValue == null)
                        {
                            condition = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Condition");
                        }
                        else
                        {
                            condition = ro.GetSingleItem("Condition");
                        }

                        IResultObject variableConditionExpression = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_VariableConditionExpression");
                        variableConditionExpression["Variable"].StringValue = variableName;
                        variableConditionExpression["Value"].StringValue = variableValue;
                        variableConditionExpression["Operator"].StringValue = conditionOperator;

                        // The variable test is appended as one more operand at the top level of
                        // the condition. Any operator nodes already in the list are left as they
                        // are.
                        List<IResultObject> ccArray = condition.GetArrayItems("Operands");
                        ccArray.Add(variableConditionExpression);
                        condition.SetArrayItems("Operands", ccArray);
                        // The condition is written back so that ro carries the added operand.
                        ro.SetSingleItem("Condition", condition);
                        return ro;
                    }
                    MessageBox.Show("Error! Condition information passed in to AddVariableCondition was null!");
                    return null;
                }
                MessageBox.Show("Error! Object passed in to AddVariableCondition was null!");
                return null;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-AVC01");
                return null;
            }
        }

        /// <summary>
        /// Recurses task sequence steps and displays them in message boxes
        /// </summary>
        /// <param name="taskSequence"></param>
        public void RecurseTaskSequenceSteps(IResultObject taskSequence)
        {
            try
            {
                foreach (IResultObject step in taskSequence.GetArrayItems("Steps"))
                {
                    if (step["__CLASS"].StringValue == "SMS_TaskSequence_Group")
                    {
                        MessageBox.Show("Task Sequence Group: " + step["Name"].StringValue);
                        // Nested groups are walked depth first, so a group's steps are shown
                        // before the group's later siblings.
                        this.RecurseTaskSequenceSteps(step);
                    }
                    else
                    {
                        MessageBox.Show("Task Sequence Step: " + step["Name"].StringValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-RTSS01");
            }
        }

        /// <summary>
        /// Adds a step to a new group
        /// </summary>
        public static List<IResultObject> AddStepToGroup(ConnectionManagerBase connection, IResultObject taskSequence, 
            string groupName, string description, bool enabled, bool continueOnError)
        {
            try
            {
                List<IResultObject> steps = new List<IResultObject>();
                // make a new Group out of the taskSequence being passed
                IResultObject newGroup = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Group");
                // add a step to the new group that is the task sequence itself
                newGroup["Name"].StringValue = groupName;
                newGroup["Description"].StringValue = description;
                newGroup["Enabled"].BooleanValue = enabled;
                newGroup["ContinueOnError"].BooleanValue = continueOnError;

                List<IResultObject> newGroupSteps = new List<IResultObject>();
                // The object passed in becomes the single child of the new group. The result is a
                // one-element list holding only that group.
                newGroupSteps.Add(taskSequence);
                newGroup.SetArrayItems("Steps", newGroupSteps);

                steps.Add(newGroup);
                return steps;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-ASTG01");
            }
            // This is reached only after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Inserts a query based condition in to an existing ConditionExpression structure
        /// ASSUMPTION: This function will not be operating against a ConditionExpression that already contains
        /// a preexisting structure. If you initially apply a ConditionExpressionOperator to an existing ConditionExpression
        /// you will need to create a new ConditionExpression and start over.
        /// </summary>
        public static IResultObject InsertCondition(ConnectionManagerBase connection, IResultObject taskSequence, string variableName,
                                                string variableValue, string operatorValue)
        {
            try
            {
                IResultObject conditionStatement = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Condition");
                List<IResultObject> conditionStatements = new List<IResultObject>();
                IResultObject query = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_VariableConditionExpression");
                query["Variable"].StringValue = variableName;
                query["Operator"].StringValue = operatorValue;
                query["Value"].StringValue = variableValue;

                conditionStatements.Add(query);
                conditionStatement.SetArrayItems("Operands", conditionStatements);
                // SetSingleItem replaces any condition already on the step with a condition that
                // has this one operand.
                taskSequence.SetSingleItem("Condition", conditionStatement);
                return taskSequence;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-IC01");
                return null;
            }
        }

        /// <summary>
        /// ASSUMPTION: This function will not be operating against a ConditionExpression that already contains
        /// a preexisting structure. If you initially apply a ConditionExpressionOperator to an existing ConditionExpression
        /// you will need to create a new ConditionExpression and start over.
        /// </summary>
        public static IResultObject GetWmiConditionObject(ConnectionManagerBase connection, IResultObject taskSequence, string query)
        {
            try
            {
                IResultObject conditionStatement = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Condition");
                List<IResultObject> conditionStatements = new List<IResultObject>();
                IResultObject wmiCondition = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_WMIConditionExpression");
                // The WMI query is always run against the root\cimv2 namespace.
                wmiCondition["Namespace"].StringValue = "root\\cimv2";
                wmiCondition["Query"].StringValue = query;

                conditionStatements.Add(wmiCondition);
                conditionStatement.SetArrayItems("Operands", conditionStatements);
                // Any condition already on the step is replaced by one that holds only this WMI
                // expression.
                taskSequence.SetSingleItem("Condition", conditionStatement);
                return taskSequence;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-GWCO01");
                return null;
            }
        }

        /// <summary>
        /// Given a class name or name string, fetches a task sequence step from the task sequence
        /// </summary>
        public static IResultObject GetTaskStep(ConnectionManagerBase conn, IResultObject taskSequence, string wmiClassName, string nameEndsWith)
        {
            ArgumentNotNull(conn, "connection");
            ArgumentNotNull(taskSequence, "taskSequence");

            // The search runs over a flattened list, so steps inside nested groups are found too.
            List<IResultObject> actionSteps = GetFlatTaskSequenceStepList(taskSequence);

            if (actionSteps == null)
            {
                return null;
            }

            for (int i = 0; i < actionSteps.Count; i++)
            {
                // An exact class name match is checked before the suffix match. The first step in
                // flattened order that satisfies either test is returned.
                if (string.Compare(actionSteps[i]["__CLASS"].StringValue, wmiClassName, StringComparison.OrdinalIgnoreCase) == 0)
                    return actionSteps[i];
                else if (actionSteps[i]["__CLASS"].StringValue.EndsWith(nameEndsWith, StringComparison.OrdinalIgnoreCase))
                    return actionSteps[i];
            }
            return null;
        }

        /// <summary>
        /// Given a class name or name string, fetches a task sequence step from the task sequence
        /// </summary>
        public static List<IResultObject> GetTaskStepsOfType(ConnectionManagerBase conn, IResultObject taskSequence, string wmiClassName, string nameEndsWith)
        {
            ArgumentNotNull(conn, "connection");
            ArgumentNotNull(taskSequence, "taskSequence");

            List<IResultObject> returnResults = new List<IResultObject>();

            List<IResultObject> actionSteps = GetFlatTaskSequenceStepList(taskSequence);

            if (actionSteps == null)
            {
                return null;
            }

            for (int i = 0; i < actionSteps.Count; i++)
            {
                // Each step is added at most once, even when it matches both the exact name and
                // the suffix.
                if (string.Compare(actionSteps[i]["__CLASS"].StringValue, wmiClassName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    returnResults.Add(actionSteps[i]);
                }
                else if (actionSteps[i]["__CLASS"].StringValue.EndsWith(nameEndsWith, StringComparison.OrdinalIgnoreCase))
                {
                    returnResults.Add(actionSteps[i]);
                }
            }

            return returnResults;
        }

        /// <summary>
        /// Determines if a given actionType (i.e. "SMS_TaskSequence_RunProgramAction") is found in the current list of task sequence steps
        /// </summary>
        public static bool IsTaskSequenceActionTypeInStepList(List<IResultObject> actionList, string actionType)
        {
            try
            {
                foreach (IResultObject action in actionList)
                {
                    // This comparison is case sensitive, unlike the ignore-case comparisons used
                    // in GetTaskStep.
                    if (string.Compare(action["__CLASS"].StringValue, actionType) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception occurred while trying to find '" + actionType + "' in the action list.\n" + ex.Message);
                // The error is shown to the user and then rethrown, so callers still see the
                // exception.
                throw;
            }
        }

        /// <summary>
        /// Makes an independent copy of the given Task Sequence Group and returns it with reset field values
        /// </summary>
        public static IResultObject CopyTaskSequenceGroup(ConnectionManagerBase conn, IResultObject group)
        {
            try
            {
                IResultObject newGroup = conn.CreateEmbeddedObjectInstance("SMS_TaskSequence_Group");
                // Only the name, the description and any condition are carried over. Steps are not
                // set, so the copy starts as an empty group.
                newGroup["Name"].StringValue = group["Name"].StringValue;
                newGroup["Description"].StringValue = group["Description"].StringValue;
                // Enabled and ContinueOnError are reset to true and false rather than copied from
                // the source group.
                newGroup["Enabled"].BooleanValue = true;
                newGroup["ContinueOnError"].BooleanValue = false;

                // copy over conditions, if any exist
                if (group["Condition"].ObjectValue != null)
                {
                    IResultObject conditions = group.GetSingleItem("Condition");
                    newGroup.SetSingleItem("Condition", conditions);
                }

                return newGroup;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Copying the group!\n\n" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Recursively counts the steps in a task sequence group
        /// </summary>
        public static int CountStepsInTaskSequenceGroup(IResultObject group, bool deep)
        {
            try
            {
                int iCount = 0;
                foreach (IResultObject action in group.GetArrayItems("Steps"))
                {
                    // Groups count as steps themselves. For example, a group that holds two
                    // actions gives 1 with deep false, and 3 with deep true.
                    iCount += 1;
                    if (action["__CLASS"].StringValue == "SMS_TaskSequence_Group")
                    {
                        if (deep == true)
                        {
                            iCount += CountStepsInTaskSequenceGroup(action, deep);
                        }
                    }
                }
                return iCount;
            }
            catch (SmsException ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "IKU-CSITSG01");
                throw;
            }
        }

        /// <summary>
        /// Gets a given task sequence from the enumerated list by name
        /// </summary>
        /// <param name="connection">Open SCCM connection</param>
        /// <param name="taskSequenceName">String of TS name to look for</param>
        /// <param name="acceptMultiple">Bool if you are okay retrieving more than one matching package</param>
        public static IResultObject GetTaskSequenceByName(ConnectionManagerBase connection, string taskSequenceName, bool acceptMultiple)
        {
            IResultObject taskSequences = null;
            string query = string.Empty;

            try
            {
                // The name is escaped for an = comparison (not a LIKE pattern) before it is put
                // inside the single quotes of the WQL literal.
                query = "Select * from SMS_TaskSequencePackage where Name = '" + EscapeWqlValue(taskSequenceName) + "'";
                taskSequences = ExecuteNullableQuery((WqlConnectionManager)connection, query);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.Write(LogLevelEnum.Error, ex, "IKU-GTSBN01");
                return null;
            }

            if (taskSequences != null)
            {
                int iCount = GetNumberOfChildObjects(taskSequences);
                Log.Write(LogLevelEnum.Debug, "IKU-GTSBN02", "GetTaskSequenceByName: Found (" + iCount + ") task sequences matching the query: " + query);
                if (iCount < 1)
                {
                    Log.Write(LogLevelEnum.Error, "IKU-GTSBN03", "GetTaskSequenceByName: Task sequence not found");
                    return null;
                }
                else if (iCount > 1 && !acceptMultiple)
                {
                    // More than one match is an error unless the caller sets acceptMultiple.
                    throw new RankException("More than one task sequence exists by that name but the method parameters specified a requirement to return only one task sequence.");
                }
                else if (iCount == 1)
                {
                    // A single match is turned into its sequence object. If that lookup gives
                    // null, the method falls through and returns null.
                    foreach (IResultObject taskSequence in taskSequences)
                    {
                        IResultObject returnItem = GetTaskSequenceFromTSPackage(connection, taskSequence);
                        if (returnItem != null)
                        {
                            return returnItem;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "IKU-GTSBN04", "GetTaskSequenceByName: Null value returned from GetTaskSequenceFromTSPackage");
                        }
                    }
                }
                else
                {
                    // return the IResultObject found
                    return taskSequences;
                }
            }
            else
            {
                // A null query result is the only case that shows a message. When zero rows come
                // back, the method only logs the error.
                MessageBox.Show("Found no task sequences found with the name\n '" + taskSequenceName.Trim() + "'. Try saving the task sequence and re-opening.");
            }
            return null;
        }
    } // end class
} // end NameSpace
