// Stand-in for the OEM deployment kit's create-task-sequence dialog: what its Create button does,
// making the task sequence package from the template (as edited by the OEM's dialog) on the
// SMS provider.
using System.Collections.Generic;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class CreateTaskSequenceDialog
    {
        /// <summary>The task sequence package the Create button made.</summary>
        public IResultObject CreatedTaskSequencePackage { get; private set; }

        /// <summary>
        /// Makes a task sequence package named as the template's package (or SelectedTaskSequenceName)
        /// whose sequence is the template's SequenceData.
        /// </summary>
        protected IResultObject CreateTaskSequencePackage()
        {
            XmlNode sequence = templateXml?.SelectSingleNode("/SmsTaskSequencePackage/SequenceData/sequence");
            if (Connection == null || sequence == null)
            {
                return null;
            }
            IResultObject loaded = Connection.ExecuteMethod("SMS_TaskSequence", "LoadFromXml",
                new Dictionary<string, object> { { "Xml", sequence.OuterXml } });
            IResultObject taskSequence = loaded.GetSingleItem("ReturnValue");

            IResultObject package = Connection.CreateInstance("SMS_TaskSequencePackage");
            string name = templateXml.SelectSingleNode("/SmsTaskSequencePackage/Name")?.InnerText;
            package["Name"].StringValue = string.IsNullOrEmpty(name) ? SelectedTaskSequenceName : name;
            package["Description"].StringValue = templateXml.SelectSingleNode("/SmsTaskSequencePackage/Description")?.InnerText ?? string.Empty;
            package.Put();
            Connection.ExecuteMethod("SMS_TaskSequencePackage", "SetSequence",
                new Dictionary<string, object> { { "TaskSequence", taskSequence }, { "TaskSequencePackage", package } });
            package.Get();
            CreatedTaskSequencePackage = package;
            return package;
        }
    }
}
