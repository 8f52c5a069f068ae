/*
 * Pairs the name of a BIOS attribute read from a client with a BIOSElements that keeps each of its
 * CIM_BIOSAttribute properties as a string.
 */
using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    /// One CIM_BIOSAttribute of a client: its name and the values read from the instance.
    /// </summary>
    internal class BIOSAttribute
    {
        /// <summary>
        /// Stores both arguments as given; neither is checked for null.
        /// </summary>
        public BIOSAttribute(string attributeName, BIOSElements biosElementsValues)
        {
            AttributeName = attributeName;
            BiosElementsValues = biosElementsValues;
        }

        public string AttributeName { get; set; }

        public BIOSElements BiosElementsValues { get; set; }
    }

    /// <summary>
    /// The properties of a CIM_BIOSAttribute instance, as text.
    /// </summary>
    internal class BIOSElements
    {
        public BIOSElements()
        {
            // Starts as an empty list, so a reader can enumerate the possible values without a
            // null check until the setter replaces the list.
            PossibleValues = new List<string>();
        }

        public string AttributeName { get; set; }
        public string CurrentValue { get; set; }
        public string PendingValues { get; set; }
        public string DefaultValue { get; set; }
        public string InstanceID { get; set; }
        public string IsreadOnly { get; set; }
        public string IsSet { get; set; }
        public string LowerBound { get; set; }
        public string UpperBound { get; set; }
        public string ScalarIncrement { get; set; }
        public string MaxLength { get; set; }
        public string MinLength { get; set; }
        public string PasswordEncoding { get; set; }
        /// <summary>
        /// Keeps each possible value as its own string, unlike the single-string properties above
        /// it.
        /// </summary>
        public List<string> PossibleValues { get; set; }
    }
}
