using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Torritix.CommonFramework.Activity
{
    /// <summary>
    /// Provides an activity to Xml implementation
    /// </summary>
    public class ActivityToXml
    {
        internal string _xmlHeader;
        internal string _xmlFooter;

        internal Encoding _encoder = Encoding.Unicode;

        /// <summary>
        /// Initializes a new instance of <see cref="ActivityToXml"/> class
        /// </summary>
        public ActivityToXml()
        {
            // The header sets the encoding from the encoder, so it must match the bytes actually
            // written.
            this._xmlHeader = "<?xml version=\"1.0\" encoding=\"" + _encoder.WebName + "\" ?>\n<ActivityEntries version=\"" + Utilities.Activity.InternalSettings.Default.ActivityTrackingVersion + "\" appname=\"" + ActivityManager.ProductName + "\" appversion=\"" + ActivityManager.ProductVersion + "\">\n";
            this._xmlFooter = "</ActivityEntries>";
        }

        /// <summary>
        /// Logs the supplied object to the activity log
        /// </summary>
        /// <param name="activityEntry">the Activity entry object to log</param>
        public void Write(ActivityEntry activityEntry)
        {
            lock (ActivityManager._fileLock)
            {
                string activityFilePath = ActivityManager.GetLogPath();
                bool shouldTruncateFile;
                // Appending is done in place; otherwise the file is rewritten with a new header.
                bool shouldAppendEntry = ActivityManager.ShouldAppendEntry(activityFilePath, out shouldTruncateFile);
                if (!shouldAppendEntry)
                {
                    List<string> priorLogs = new List<string>();

                    if (shouldTruncateFile)
                    {
                        // Before truncating, the newest preserved entries are read while the lock
                        // is already held; the Monitor lock can be re-entered on the same thread.
                        priorLogs = ActivityManager.GetRecentActivityEntries(0, Utilities.Activity.InternalSettings.Default.ActivityPreserveEntries);
                        // They are reversed back to oldest first to keep chronological order in
                        // the file.
                        priorLogs.Reverse();
                    }

                    int maxtry = 3;
                    while (maxtry > 0)
                    {
                        try
                        {
                            var directory = Path.GetDirectoryName(activityFilePath);
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }

                            // shouldAppendEntry is always false here, so the file is overwritten.
                            using (StreamWriter output = new StreamWriter(activityFilePath, shouldAppendEntry, _encoder))
                            {
                                output.Write(this._xmlHeader);
                                // You cannot retrieve recent events in reverse chronological order...
                                if (priorLogs.Count > 0)
                                {
                                    foreach (var log in priorLogs)
                                    {
                                        // An entry equal to the footer is skipped so the file does
                                        // not hold a stray closing tag.
                                        if (log != this._xmlFooter)
                                        {
                                            output.WriteLine(log);
                                        }
                                    }
                                }

                                output.Write(activityEntry.ToXml());
                                output.Write(this._xmlFooter);
                                output.Flush();
                                maxtry = 0;
                            }
                        }
                        catch (Exception)
                        {
                            // ignore any exceptions when trying to write
                            // ie: file locked, etc.
                            maxtry = maxtry - 1;
                            // After three failures the entry is dropped with no error.
                            Thread.Sleep(new Random().Next(33, 333));
                        }
                    }
                }
                else
                {
                    int maxtry = 3;
                    while (maxtry > 0)
                    {
                        try
                        {
                            using (FileStream output = new FileStream(activityFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                            {
                                // The write begins where the footer starts, overwriting it, and
                                // then writes the footer again; for example, a 17-character footer
                                // is 34 bytes in UTF-16.
                                long start = _encoder.GetByteCount(this._xmlFooter);
                                start = start * -1;

                                var data = _encoder.GetBytes(activityEntry.ToXml() + this._xmlFooter);

                                output.Seek(start, SeekOrigin.End);
                                output.Write(data, 0, data.Length);
                                output.Flush();
                                maxtry = 0;
                            }
                        }
                        catch (Exception)
                        {
                            // ignore any exceptions when trying to write
                            // ie: file locked, etc.
                            maxtry = maxtry - 1;
                            Thread.Sleep(new Random().Next(33, 333));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs a string to the activity log file
        /// </summary>
        /// <param name="msg">the string to log</param>
        /// <param name="activityCategory">the category associated with the log entry</param>
        public void Write(string msg, string activityCategory)
        {
            ActivityEntry activityEntry = new ActivityEntry();
            activityEntry.Message = msg;
            activityEntry.Category = activityCategory;
            this.Write(activityEntry);
        }

        /// <summary>
        /// Appends the recent entries of the activity log file to the archive log file and deletes the activity log file
        /// </summary>
        /// <param name="logPath">the path to the activity log file</param>
        /// <param name="archivelogPath">the path to the archive log file</param>
        public void ArchiveLogs(string logPath, string archivelogPath)
        {
            if (File.Exists(logPath))
            {
                if (!File.Exists(archivelogPath))
                {
                    // An empty archive is created so AppendAllLines has a target; it gets no XML
                    // header.
                    File.Create(archivelogPath).Close();
                }

                List<string> priorLogs = new List<string>();
               
                    // Entries are newest first, so the archive gains them in reverse order.
                    priorLogs = ActivityManager.GetRecentActivityEntriesForArchive(logPath, 0, Utilities.Activity.InternalSettings.Default.ActivityPreserveEntries);                    

                File.AppendAllLines(archivelogPath, priorLogs);
                // The log is deleted even if reading returned no entries, so unread entries are
                // lost.
                File.Delete(logPath);
            }
        }
    }
}
