using System.Diagnostics;

namespace Torritix.CommonFramework.Activity
{
    /// <summary>
    /// Provides access to Activity Tracker which is used to log statements to activity log file
    /// </summary>
    public class ActivityTracker
    {
        /// <summary>
        /// Each tracker has its own writer, but every writer shares ActivityManager's static file
        /// lock.
        /// </summary>
        private ActivityToXml _activityMethod = new ActivityToXml();

        /// <summary>
        /// Logs the supplied object to the activity log
        /// </summary>
        /// <param name="activityEntry">the Activity entry object to log</param>
        public void Write(ActivityEntry activityEntry)
        {
            // Write blocks on the shared file lock while other entries are written or read.
            _activityMethod.Write(activityEntry);
        }

        /// <summary>
        /// Logs a string to the activity log file.
        /// </summary>
        /// <param name="msg">the string to log</param>
        /// <param name="activityCategory">the category associated with the log entry</param>
        public void Write(string msg, string activityCategory)
        {
            _activityMethod.Write(msg, activityCategory);
        }
    }
}
