using System;
using System.Collections.Generic;
using System.IO;

namespace Torritix.CommonFramework.Logging
{
    /// <summary>
    /// Encapsulates logic for batch writing log entries into a file. Thread safe.
    /// </summary>
    public class LogQueue
    {
        /*
        * Tunables
        */
        private static uint _secondsBetweenFlushes = 5;
        /// <summary>
        /// These are static, so setting them through any instance changes them for the one shared
        /// queue.
        /// </summary>
        private static uint _queueSizeThreshold = 10;
        //**********

        /// <summary>
        /// The amount of seconds that should elapse between each flush. 
        /// If this setting is not specified then the application default will be used.
        /// </summary>
        public uint SecondsBetweenFlushes
        {
            get { return _secondsBetweenFlushes; }
            // Zero is ignored, which keeps the time and count triggers meaningful.
            set { if (value > 0) { _secondsBetweenFlushes = value; } }
        }
        /// <summary>
        /// The queue size in number of entries that is allowed before a flush is processed automatically. 
        /// The app will flush to disk if this condition is met before the timeout occurs.
        /// If this setting is not specified then the application default will be used.
        /// </summary>
        public uint QueueSizeThreshold
        {
            get { return _queueSizeThreshold; }
            set { if (value > 0) { _queueSizeThreshold = value; } }
        }

        private static LogQueue _singletonInstance = null;
        private static Queue<string> _logEntryQueue = null;
        private static string _logPath = string.Empty;
        /// <summary>
        /// This is set at type load, so the first write can flush at once if the process has been
        /// running longer than the interval.
        /// </summary>
        private static DateTime _previousFlush = DateTime.Now;

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="logPath"></param>
        private LogQueue(string logPath)
        {
            _logPath = logPath;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                lock (_logEntryQueue)
                {
                    Flush();
                }
            };
        }

        /// <summary>
        /// Ensure that all messages has been saved to the file before this instance is disposed of.
        /// </summary>
        ~LogQueue()
        {
            // The finalizer locks and flushes; entries still queued when the process ends are
            // also written by the ProcessExit handler registered in the constructor.
            lock (_logEntryQueue)
            {
                Flush();
            }
        }

        /// <summary>
        /// Flush the queue to the file.
        /// </summary>
        private void Flush()
        {
            // The timestamp is reset before the write, so a failed write still delays the next
            // timed flush.
            _previousFlush = DateTime.Now;

            using (FileStream stream = File.Open(_logPath, FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    while (_logEntryQueue.Count > 0)
                    {
                        // WriteLine adds a newline to each entry, so entries are stored one per
                        // line.
                        writer.WriteLine(_logEntryQueue.Dequeue());
                    }
                }
            }
        }

        private static object _lockObject = new object();
        /// <summary>
        /// Gets the singleton instance of this class and also ensures that the logPath is valid.
        /// </summary>
        /// <param name="logPath"></param>
        /// <returns></returns>
        public static LogQueue GetInstance(string logPath)
        {
            // The path checks run only on the first call; later calls return the same instance
            // even for a different logPath.
            if (_singletonInstance == null)
            {
                if (logPath == null) { throw new ArgumentNullException("logPath"); }
                if (logPath.Equals(string.Empty)) { throw new ArgumentException("logPath may not be empty"); }
                // A FileNotFoundException here propagates out of WriteToLog and is caught by Log's
                // outer handler, so that entry is lost.
                if (!new FileInfo(logPath).Exists) { throw new FileNotFoundException("File not found", Path.GetFileName(logPath)); }

                lock (_lockObject)
                {
                    if (_singletonInstance == null)
                    {
                        _singletonInstance = new LogQueue(logPath);
                        // The queue is created before the instance is handed out, but it is
                        // assigned after the instance reference, and an unlocked reader checks the
                        // instance only.
                        _logEntryQueue = new Queue<string>();
                    }
                }
            }
            return _singletonInstance;
        }

        /// <summary>
        /// Add a message to the queue. Once the message has been added to the queue, 
        /// it checks to see if a flush is necessary and does so if necessary.
        /// </summary>
        /// <remarks>
        /// A flush will occur when:
        /// 1) The QueueSizeThreshold has been reached
        /// 2) The SecondsBetweenFlushes have elapsed
        /// </remarks>
        /// <param name="message"></param>
        public void WriteToLog(string message)
        {
            lock (_logEntryQueue)
            {
                _logEntryQueue.Enqueue(message);
                DateTime timeNow = DateTime.Now;

                // Flushing happens only when a new message arrives. For example, with the default
                // threshold of 10, the tenth message flushes, and a lone message can wait until
                // the next one more than five seconds later.
                if ((timeNow - _previousFlush).TotalSeconds >= SecondsBetweenFlushes || _logEntryQueue.Count >= QueueSizeThreshold)
                {
                    Flush();
                }
            }
        }
    }
}
