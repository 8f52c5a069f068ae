/*
 * Holds a title and content string pair for one section of details, with plain get and set access
 * and no validation.
 */
namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// An object to hold details Section's elements
    /// </summary>
    public class DetailsSection
    {
        /// <summary>
        /// Both fields start as empty strings, so a section read before either setter runs yields
        /// "" rather than null.
        /// </summary>
        private string _SectionTitle = string.Empty;
        private string _SectionContent = string.Empty;

        public DetailsSection()
        {

        }

        public string SectionTitle
        {
            get
            {
                return _SectionTitle;
            }
            set
            {
                _SectionTitle = value;
            }
        }

        public string SectionContent
        {
            get
            {
                return _SectionContent;
            }
            set
            {
                _SectionContent = value;
            }
        }
    }
}
