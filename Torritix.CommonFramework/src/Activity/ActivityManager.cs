using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace Torritix.CommonFramework.Activity
{
    /// <summary>
    /// Provides an instance of operations for advancing the log file and recycling contents
    /// </summary>
    public class ActivityManager
    {
        /// <summary>
        /// A file smaller than 256 bytes is treated as empty or damaged and is rewritten instead of
        /// appended to.
        /// </summary>
        private const int MINIMUM_FILE_SIZE = 256;

        /// <summary>
        /// Provides a file lock for manipulating contents of the activity log
        /// </summary>
        internal static readonly object _fileLock = new object();

        /// <summary>
        /// UTF-16 gives every character two bytes, and both tag search and footer seek depend on
        /// that width.
        /// </summary>
        private static Encoding _encoder = Encoding.Unicode;

        /// <summary>
        /// Gets or sets the name of the log file.  The name will be combined with <see cref="ActivityManager.LogLocation"/>
        /// </summary>
        public static string LogFileName { get; set; }

        /// <summary>
        ///Gets or sets the name of the archive log file.  The name will be combined with <see cref="ActivityManager.LogLocation"/>
        /// </summary>
        public static string ArchiveLogFileName { get; set; }

        /// <summary>
        /// Gets or sets the log file location
        /// </summary>
        public static string LogLocation { get; set; }

        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        public static string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        public static string ProductVersion { get; set; }

        /// <summary>
        /// Gets the path of the application's own log file
        /// </summary>
        /// <returns>the log file path</returns>
        public static string GetLogPath()
        {
            return Path.Combine(LogLocation, LogFileName);
        }

        /// <summary>
        /// Determines whether data should be appended or overwritten to log file
        /// </summary>
        /// <param name="activityFilePath">the file where data would be appended or overwritten</param>
        /// <param name="shouldTruncateActivityFile">max file size has been reached and file should be truncated</param>
        /// <returns>true, if the file exists, its size is at least 256 and the max file size has not been reached</returns>
        internal static bool ShouldAppendEntry(string activityFilePath, out bool shouldTruncateActivityFile)
        {
            bool status = true;
            shouldTruncateActivityFile = false;

            if (File.Exists(activityFilePath))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(activityFilePath);
                    long fileSize = fileInfo.Length;
                    // The size is compared as a long, so files over 2 GB are measured correctly.
                    bool isFileSizeValid = fileSize >= ActivityManager.MINIMUM_FILE_SIZE;
                    bool firstCondition = Utilities.Activity.InternalSettings.Default.ActivityFileMaxSize == 0;
                    // The maximum is in megabytes, so 5 means 5*1024*1024 = 5,242,880 bytes, and 0
                    // turns the limit off.
                    bool secondCondition = (Utilities.Activity.InternalSettings.Default.ActivityFileMaxSize * 1024 * 1024) < fileSize;

                    // Don't append to the log file but truncate it if the max size predefined limit has been reached.
                    if (!firstCondition && secondCondition)
                    {
                        status = false;
                        shouldTruncateActivityFile = true;
                    }

                    if (!isFileSizeValid)
                    {
                        status = false;
                    }
                }
                catch (FileNotFoundException)
                {
                    status = false;
                }
            }
            else
            {
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Retrieves recent activity log entries
        /// </summary>
        /// <returns>list of recent activity entries</returns>
        public static List<string> GetRecentActivityEntries(int skip, int take)
        {
            var xmlEntries = new List<string>();

            int maxtry = 5;
            string strLogPath;

            try
            {
                // LogLocation or LogFileName being null makes Path.Combine throw, and an empty
                // list is returned.
                strLogPath = GetLogPath();
            }
            catch (Exception)
            {
                return xmlEntries;
            }

            while (maxtry > 0)
            {
                try
                {
                    // Entries come newest first, so skip 0 take 10 returns the ten most recent.
                    xmlEntries = new List<string>(new List<string>(GetElementsReversed(strLogPath)).Skip(skip).Take(take));
                    maxtry = 0;
                }
                catch (FileNotFoundException)
                {
                    maxtry = 0;
                    // We could have truncated the file in the middle of appending an entry, in which case we should overwrite the file with our new entry.
                }
                catch (IOException)
                {
                    // Sharing conflicts are retried up to five times after a random wait of 128 to
                    // 511 ms.
                    Thread.Sleep(new Random().Next(128, 512));
                    maxtry--;
                }
            }

            return xmlEntries;
        }

        /// <summary>
        /// Gets the elements of a file reversed.  It parses the file backwards from the end to retrieve the elements
        /// of a file that are within a start and end tag
        /// </summary>
        /// <param name="filePath">path of the file to parse</param>
        /// <returns>results</returns>
        internal static IEnumerable<string> GetElementsReversed(string filePath)
        {
            // The tags are reversed because the file is scanned backwards a byte at a time.
            char[] startTag = "<ActivityEntry>".Reverse().ToArray();
            var startTagByteArray = _encoder.GetBytes(startTag);

            char[] endTag = "</ActivityEntry>".Reverse().ToArray();
            var endTagByteArray = _encoder.GetBytes(endTag);

            lock (ActivityManager._fileLock)
            {
                // FileShare.None, together with the lock, blocks writers while the file is read.
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    long ordinalPosition = 0;
                    long currentPosition = 0;

                    // Positions are negative offsets from the end, so the loop stops at the start
                    // of the file.
                    while ((currentPosition + stream.Length) >= 0)
                    {
                        bool isStartTagFound = false;
                        bool isEndTagFound = false;
                        bool enumerationDone = false;
                        int currentByteSegment = 0;
                        while (!enumerationDone)
                        {
                            var tagValue = startTagByteArray;
                            if (!isEndTagFound)
                            {
                                tagValue = endTagByteArray;
                            }

                            currentPosition--;
                            if ((currentPosition + stream.Length) >= 0)
                            {
                                stream.Seek(currentPosition, SeekOrigin.End);
                                // A mismatch resets the match without checking the current byte as
                                // the start of a new match.
                                if (stream.ReadByte() == tagValue.ElementAt(currentByteSegment))
                                {
                                    currentByteSegment++;
                                }
                                else
                                {
                                    currentByteSegment = 0;
                                }

                                if (currentByteSegment == tagValue.Length)
                                {
                                    // reset and change state
                                    if (!isEndTagFound)
                                    {
                                        isEndTagFound = true;
                                        currentByteSegment = 0;
                                        // The recorded end is just past the closing tag, where the
                                        // entry ends.
                                        ordinalPosition = currentPosition + tagValue.Length;
                                    }
                                    else
                                    {
                                        enumerationDone = true;
                                    }
                                }
                            }
                            else  // reached beginning of file without finding a match
                            {
                                // Move to beginning of file
                                stream.Seek(0, SeekOrigin.Begin);
                                isStartTagFound = true;
                                break;
                            }
                        }

                        // After the start tag is found, the stream sits right after it, so this
                        // entry's bytes are read from there.
                        int size = (int)(ordinalPosition - currentPosition);
                        if (size <= 0)
                        {
                            yield break;
                        }

                        // Reaching the beginning without a full entry ends the scan, so the header
                        // is never yielded.
                        if ((!enumerationDone || !isEndTagFound) && isStartTagFound)
                        {
                            yield break;
                        }

                        byte[] buffer = new byte[size];
                        stream.Read(buffer, 0, size);

                        // The next entry's end is found scanning back from this entry's start.
                        ordinalPosition = currentPosition;
                        yield return _encoder.GetString(buffer);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves recent activity log entries
        /// </summary>
        /// <returns>list of recent activity entries</returns>
        public static List<string> GetRecentActivityEntriesForArchive(string logFile, int skip, int take)
        {
            var xmlEntries = new List<string>();
            int maxtry = 5;
            while (maxtry > 0)
            {
                try
                {
                    // Unlike GetRecentActivityEntries, this reads any given file, such as one
                    // being archived.
                    xmlEntries = new List<string>(new List<string>(GetElementsReversed(logFile)).Skip(skip).Take(take));
                    maxtry = 0;
                }
                catch (FileNotFoundException)
                {
                    maxtry = 0;
                    // We could have truncated the file in the middle of appending an entry, in which case we should ignore the 
                    // truncated entry and continune
                }
                catch (IOException)
                {
                    Thread.Sleep(new Random().Next(128, 512));
                    maxtry--;
                }
            }
            return xmlEntries;
        }
    }
}
