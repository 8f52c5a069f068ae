using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torritix.CommonFramework.Activity
{
    public class ActivityEntry
    {
        private string _message;

        /// <summary>
        ///     Gets or sets the message
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // Double quotes become single quotes; a null message throws here.
                _message = value.Replace("\"", "'");
            }
        }

        /// <summary>
        ///     Gets or Sets the Timestamp
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        ///     Gets or Sets the Category
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        ///     Gets or Sets the key/value pairs (Values should be scrubbed of quotes)
        /// </summary>
        public Dictionary<string, string> Data { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ActivityEntry" />
        /// </summary>
        public ActivityEntry()
        {
            // Local time is used, so entries do not carry a UTC offset.
            this.Timestamp = DateTime.Now;
            this.Data = new Dictionary<string, string>();
        }

        /// <summary>
        ///     Returns the xml string of the entry on the fly
        /// </summary>
        /// <returns>Xml string</returns>
        public string ToXml()
        {
            XElement dataElement = new XElement("data", string.Empty);
            if (this.Data.Keys.Count() > 0)
            {
                // Each key becomes an element name, so a key that is not a valid XML name throws
                // here.
                dataElement = new XElement("data", this.Data.Keys.Select(key =>
                        new XElement(key,
                        this.Data[key])));
            }

            // Each entry ends with a newline, and the reverse reader relies on that layout.
            string myXMLString = new XElement("ActivityEntry",
                                new XElement("timestamp", this.Timestamp),
                                new XElement("message", this.Message),
                                new XElement("category", this.Category),
                                dataElement).ToString() + Environment.NewLine;
            return myXMLString;
        }

        /// <summary>
        ///     Returns formatted log string
        /// </summary>
        /// <returns>formatted log string</returns>
        public override string ToString()
        {
            System.Text.StringBuilder myOutput = new System.Text.StringBuilder();
            myOutput.Append(this.Timestamp);
            myOutput.Append("\t");
            myOutput.Append(this.Message);
            myOutput.Append("\t");

            if (this.Data.Keys.Count() > 0)
            {
                foreach (var key in this.Data.Keys)
                {
                    // Data values appear as key=value separated by tabs; the category is not
                    // included.
                    myOutput.Append(string.Format("{0}={1}\t", key, this.Data[key]));
                }
            }

            return myOutput.ToString();
        }
    }
}
