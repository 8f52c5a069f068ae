/*
 * Builds a task sequence of two step groups, each conditioned on the RebootStep variable, and
 * inserts a group holding the custom reboot action before them. It then checks the order,
 * conditions and properties of the resulting groups. The provider reads its repository path from
 * WMI_REPOSITORY, which the test sets for its own process during the run and clears afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// The custom reboot step put into a task sequence whose step groups run by the value of the
    /// RebootStep variable, on the stand-in provider (which knows the step's class, as a site does
    /// once the extension's classes are installed).
    /// </summary>
    public class CustomRebootTests
    {
        /// <summary>
        /// The leading comma lets this class follow the distribution point class in the repository
        /// JSON that ConsoleSite builds, so the site knows the reboot action's class and its
        /// properties.
        /// </summary>
        private const string RebootClass = @",
    ""Torritix_CustomRebootAction"": { ""superclass"": ""SMS_TaskSequence_Action"", ""properties"": { ""PackageID"": ""string"", ""Timeout"": ""uint32"",
      ""AlreadyApplied"": ""boolean"", ""AlreadySetGroups"": ""boolean"", ""ChkMessage"": ""boolean"", ""Message"": ""string"", ""MessageTimeout"": ""string"",
      ""StepType"": ""string"", ""WillReboot"": ""boolean"", ""StepNumber"": ""uint32"", ""WillRunFromPxe"": ""boolean"", ""UserAccount"": ""string"", ""UserPassword"": ""string"" } }";

        [Fact]
        public void RebootGroupGoesBeforeTheStepGroupWhichMovesOnANumber()
        {
            using (var site = new ConsoleSite(RebootClass))
            {
                // Connect runs inside this test process, not in the console host, so the
                // repository path is set here rather than passed through RunConsole.
                Environment.SetEnvironmentVariable("WMI_REPOSITORY", site.Repository);
                try
                {
                    WqlConnectionManager connection = IntegrationKitUtilities.Connect(ConsoleSite.Server, null, null);
                    var utils = new CustomRebootUtils();
                    // Gives a group with the given name, conditioned on RebootStep equalling step
                    // unless step is null, in which case the group has no condition.
                    IResultObject Group(string name, string step)
                    {
                        IResultObject group = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence_Group");
                        group["Name"].StringValue = name;
                        return step == null ? group : utils.AddVariableCondition(connection, group, "RebootStep", step, "equals");
                    }
                    IResultObject taskSequence = connection.CreateEmbeddedObjectInstance("SMS_TaskSequence");
                    taskSequence.SetArrayItems("Steps", new List<IResultObject> { Group("Step 1", "1"), Group("Step 2", "2") });

                    IResultObject reboot = utils.CreateRebootAction(connection, "Torritix_CustomRebootAction", "TST00001");
                    // The reboot group carries the same name and condition as the existing second
                    // group, and its only step is the reboot action.
                    IResultObject rebootGroup = Group("Step 2", "2");
                    rebootGroup.SetArrayItems("Steps", new List<IResultObject> { reboot });
                    // With "2" and "3" the asserts expect the groups Step 1, Step 2 and Step 3,
                    // the last conditioned on RebootStep equalling 3.
                    taskSequence = utils.InsertRebootGroupInTaskSequence(taskSequence, rebootGroup, "2", "3");
                    taskSequence = CustomRebootUtils.UpdateUserNameAndPasswordInRebootTask(taskSequence, "Torritix_CustomRebootAction", @"DOM\deploy", "secret");

                    List<IResultObject> groups = taskSequence.GetArrayItems("Steps");
                    Assert.Equal(new[] { "Step 1", "Step 2", "Step 3" }, groups.Select(group => group["Name"].StringValue));
                    Assert.Equal("3", groups[2].GetSingleItem("Condition").GetArrayItems("Operands").Single()["Value"].StringValue);
                    // The second group's one step is the reboot action, so its package ID and the
                    // account set on the line above can be read from it.
                    IResultObject step = groups[1].GetArrayItems("Steps").Single();
                    Assert.Equal("TST00001", step["PackageID"].StringValue);
                    Assert.Equal(@"DOM\deploy", step["UserAccount"].StringValue);
                }
                finally
                {
                    // Cleared so that later tests in this process do not connect to this site's
                    // repository, which is removed when the site is disposed.
                    Environment.SetEnvironmentVariable("WMI_REPOSITORY", null);
                }
            }
        }
    }
}
