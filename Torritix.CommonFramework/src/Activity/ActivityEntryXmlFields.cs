/*
 * XML names for activity entry lists and each entry's timestamp, message, category and data,
 * shared so writer and reader spell them alike.
 */
namespace Torritix.CommonFramework.Activity
{
    public static class ActivityEntryXmlFields
    {
        // XML element names
        public const string ActivityEntries = "ActivityEntries";
        /// <summary>
        /// The C# name differs from the XML text, which is plain version.
        /// </summary>
        public const string activityversion = "version";
        public const string appname = "appname";
        public const string appversion = "appversion";
        public const string ActivityEntry = "ActivityEntry";
        public const string timestamp = "timestamp";
        public const string message = "message";
        public const string category = "category";
        public const string data = "data";
	}
}
