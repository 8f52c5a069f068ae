namespace TorritixAWE.Utility
{
    /// <summary>
    /// String helpers the service and the perf storage call, as Utils.HasContent(s) and s.HasContent().
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// True when the string is neither null nor empty.
        /// </summary>
        public static bool HasContent(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
