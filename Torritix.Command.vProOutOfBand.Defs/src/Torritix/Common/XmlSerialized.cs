using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Torritix.CommonFramework.Logging;

namespace Torritix.Common
{
    /// <summary>
    /// Base of the classes that are read from an XML file with XmlSerializer.
    /// </summary>
    public abstract class XmlSerialized
    {
        /// <summary>
        /// Reads an instance of T from the XML file; null when the file can't be read or parsed.
        /// External entities and DTDs are not resolved.
        /// </summary>
        public static T LoadFromFile<T>(string path) where T : XmlSerialized
        {
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new XmlTextReader(path) { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit })
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "XS-LFF01");
                return null;
            }
        }
    }
}
