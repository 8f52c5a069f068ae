using System;

namespace Torritix.Command.Warranty.DcwCli
{
    /// <summary>
    /// One switch of the command line. An argument matches when it is the delimiter followed by
    /// the short or the long name, in any letter case, optionally followed by "=value". A Flag
    /// takes no value; the other types may be given without one, and Value is then null.
    /// </summary>
    class CliCommandLineParameter
    {
        private const string ValueSeparator = "=";

        public CliCommandLineParameter(string longName, string shortName, CliParameterType type, string description, bool required = false)
        {
            LongName = longName;
            ShortName = shortName;
            Type = type;
            Description = description;
            Required = required;
        }

        public string LongName { get; }
        public string ShortName { get; }
        public CliParameterType Type { get; }
        public string Description { get; }
        public bool Required { get; }
        public string Delimiter { get; } = "/";

        /// <summary>
        /// The value of the last argument TryParse accepted; everything after the first "=".
        /// </summary>
        public string Value { get; private set; }

        public bool TryParse(string arg)
        {
            if (string.IsNullOrEmpty(arg) || !arg.StartsWith(Delimiter))
            {
                return false;
            }

            var separatorIndex = arg.IndexOf(ValueSeparator, StringComparison.Ordinal);
            var name = separatorIndex < 0 ? arg.Substring(Delimiter.Length) : arg.Substring(Delimiter.Length, separatorIndex - Delimiter.Length);
            if (!string.Equals(name, ShortName, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(name, LongName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (Type == CliParameterType.Flag && separatorIndex >= 0)
            {
                return false;
            }

            Value = separatorIndex < 0 ? null : arg.Substring(separatorIndex + ValueSeparator.Length);
            return true;
        }
    }
}
