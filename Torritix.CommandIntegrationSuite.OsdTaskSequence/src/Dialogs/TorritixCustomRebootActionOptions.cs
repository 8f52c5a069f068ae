using System.ComponentModel;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using Torritix.CommandIntegrationSuite.OsdTaskSequence.Properties;
namespace Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs
{
    /// <summary>
    /// Class to display custom action options.
    /// </summary>
    [ToolboxItem(false)]
    public class TorritixCustomRebootActionOptions : CustomRebootOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TorritixCustomRebootActionOptions"/> class.
        /// </summary>
        public TorritixCustomRebootActionOptions()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TorritixCustomRebootActionOptions"/> class.
        /// </summary>
        /// <param name="pageData">The page data.</param>
        public TorritixCustomRebootActionOptions(SmsPageData pageData)
            : base(pageData)
        {
            // The title is only replaced in this constructor, after the base constructor has run.
            // The parameterless constructor keeps the base title.
            base.Title = Resources.OptionPageTitle;
        }

        #endregion Constructors
    }
}
