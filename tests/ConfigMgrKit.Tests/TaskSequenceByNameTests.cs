/*
 * Builds a task sequence package whose name has underscores, on a connection to the local host,
 * and attaches a one-step sequence parsed from XML. It then looks the package up by that name and
 * checks that the flattened step list holds only the one step.
 */
using System.Linq;
using System.Net;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Xunit;

namespace ConfigMgrKit.Tests
{
    public partial class IntegrationKitTests
    {
        [Fact]
        public void ATaskSequenceWhoseNameHasAnUnderscoreIsFoundByName()
        {
            var xml = new XmlDocument();
            xml.LoadXml(@"<SmsTaskSequencePackage><SequenceData><sequence version=""3.00"">
  <step type=""SMS_TaskSequence_RunCommandLineAction"" name=""Deploy""><action>deploy.exe</action></step></sequence></SequenceData></SmsTaskSequencePackage>");
            WqlConnectionManager connection = IntegrationKitUtilities.Connect(Dns.GetHostName(), null, null);
            IResultObject package = IntegrationKitUtilities.CreateTaskSequencePackage(connection);
            package["Name"].StringValue = "Cm_Deploy_TS";
            IntegrationKitUtilities.AddTaskSequenceToPackage(connection, package, IntegrationKitUtilities.CreateTaskSequenceFromXml(connection, xml));

            // The underscores in the name are what this lookup is tested on; the asserts expect
            // the package just added, not null.
            IResultObject taskSequence = IntegrationKitUtilities.GetTaskSequenceByName(connection, "Cm_Deploy_TS", false);

            Assert.NotNull(taskSequence);
            // Flattening gives the steps by name, so a single step named Deploy shows that the
            // sequence attached from the XML is the one found.
            Assert.Equal(new[] { "Deploy" }, IntegrationKitUtilities.GetFlatTaskSequenceStepList(taskSequence).Select(step => step["Name"].StringValue));
        }
    }
}
