using System;
using System.Linq;

namespace Torritix.CommonFramework.ExtensionMethods
{
    /// <summary>
    /// Provides Extension Methods for the Object Type
    /// </summary>
    public static class ObjectExtensions
    {
        private const string InnerException = "InnerException";
        private const string Null = "Null";

        /// <summary>
        /// Returns the order property list of the specified object in a string format
        /// </summary>
        /// <param name="obj">Object to get details of</param>
        /// <returns>A formatted string list of all object properties</returns>
        public static string GetObjectDetails(this object obj)
        {
            // Reads every public instance property; a getter that throws stops the whole call. A
            // null obj throws.
            var properties =
                from property in obj.GetType().GetProperties().ToList()
                select new { property.Name, Value = property.GetValue(obj, null) }
                into x
                select string.Format(
                    "{0} = {1}",
                    x.Name,
                    x.Value != null ?
                        x.Name == InnerException ?
                            (Environment.NewLine
                            + GetObjectDetails(x.Value)).Replace(Environment.NewLine, Environment.NewLine + "\t").TrimEnd(
                                new[] { '\r', '\n', '\t' })
                            : x.Value.ToString()
                        : Null);

            // The result always ends with a newline, even when there are no properties.
            return string.Join(Environment.NewLine, properties) + Environment.NewLine;
        }
    }

}
