using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the MemoryType value to a string.
    /// </summary>
    [ValueConversion(typeof(MemoryType), typeof(string))]
    public class MemoryTypeToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a MemoryType enum or an enumeration of MemoryType 
        ///      enums to an string. If the parameter is an enumeration each 
        ///      MemoryType enum will get its own line in the resulting string.
        /// </summary>
        /// <param name="value">
        ///     MemoryType value or an enumeration of MemoryType to be converted.
        /// </param>
        /// <param name="targetType">
        ///     Type is to be converted to (unused).
        /// </param>
        /// <param name="parameter">
        ///     Param - not used
        /// </param>
        /// <param name="culture">
        ///     Culture - not used
        /// </param>
        /// <returns>
        ///     This method returns a string value the converted MemoryType Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Stays empty for a null input or for any value that is neither a MemoryType nor a
            // sequence of them.
            string result = string.Empty;

            // Only convert non-null inputs
            if (value != null)
            {
                // The sequence is checked before the single enum so a list of MemoryType values
                // gets one line per entry.
                if (value is IEnumerable<MemoryType>)
                {
                    IEnumerable<MemoryType> values = (IEnumerable<MemoryType>)value;
                    List<string> results = new List<string>();
                    // Entries are kept in sequence order, and duplicates are listed again, once
                    // per entry.
                    foreach (MemoryType convert in values)
                    {
                        // A failed lookup for one entry adds an empty string, which still takes
                        // its own line, so the line count matches the entry count.
                        results.Add(Convert(convert));
                    }

                    // An empty sequence joins to an empty string; two entries give text, newline,
                    // text.
                    result = String.Join(Environment.NewLine, results);
                }
                else if (value is MemoryType)
                {
                    MemoryType convert = (MemoryType)value;
                    result = Convert(convert);
                }
            }

            return result;
        }

        /// <summary>
        /// Convert an value of type MemoryType into a string relating
        /// to the correct MemoryType.
        /// </summary>
        /// <param name="convert">The MemoryType value to be converted.</param>
        /// <returns>A Memory Type string.</returns>
        private string Convert(MemoryType convert)
        {
            // Stays empty if the lookup or formatting throws.
            string result = string.Empty;

            try
            {
                // Cases load their text directly; each key must exist in the application resources
                // or the lookup fails and the result stays empty.
                switch (convert)
                {
                    case MemoryType.Bram:
                        result = App.LoadResource<string>("localBram");
                        break;

                    case MemoryType.Cdram:
                        result = App.LoadResource<string>("localCdram");
                        break;

                    case MemoryType.Ddr:
                        result = App.LoadResource<string>("localDdr");
                        break;

                    case MemoryType.Ddr2:
                        result = App.LoadResource<string>("localDdr2");
                        break;

                    case MemoryType.Ddr3:
                        result = App.LoadResource<string>("localDdr3");
                        break;

                    case MemoryType.Ddr4:
                        result = App.LoadResource<string>("localDdr4");
                        break;

                    case MemoryType.Dram:
                        result = App.LoadResource<string>("localDram");
                        break;

                    case MemoryType.Edram:
                        result = App.LoadResource<string>("localEdram");
                        break;

                    case MemoryType.Eeprom:
                        result = App.LoadResource<string>("localEeprom");
                        break;
                    case MemoryType.Eprom:
                        result = App.LoadResource<string>("localEprom");
                        break;

                    case MemoryType.Fbd2:
                        result = App.LoadResource<string>("localFbd2");
                        break;

                    case MemoryType.FbDimm:
                        result = App.LoadResource<string>("localFbDimm");
                        break;

                    case MemoryType.Feprom:
                        result = App.LoadResource<string>("localFeprom");
                        break;

                    case MemoryType.Flash:
                        result = App.LoadResource<string>("localFlash");
                        break;

                    case MemoryType.Hbm:
                        result = App.LoadResource<string>("localHbm");
                        break;

                    case MemoryType.Hbm2:
                        result = App.LoadResource<string>("localHbm2");
                        break;

                    case MemoryType.Other:
                        result = App.LoadResource<string>("localOther");
                        break;

                    case MemoryType.Ram:
                        result = App.LoadResource<string>("localRam");
                        break;

                    case MemoryType.Rdram:
                        result = App.LoadResource<string>("localRdram");
                        break;

                    case MemoryType.Rom:
                        result = App.LoadResource<string>("localRom");
                        break;

                    case MemoryType.Sgram:
                        result = App.LoadResource<string>("localSgram");
                        break;

                    case MemoryType.Sdram:
                        result = App.LoadResource<string>("localSdram");
                        break;

                    case MemoryType.Sram:
                        result = App.LoadResource<string>("localSram");
                        break;
                
                    // ThreeDram maps to the key local3dram, which does not follow the enum name.
                    case MemoryType.ThreeDram:
                        result = App.LoadResource<string>("local3dram");
                        break;

                    case MemoryType.Vram:
                        result = App.LoadResource<string>("localVram");
                        break;

                    case MemoryType.LpDdr:
                        result = App.LoadResource<string>("localLpDdr");
                        break;

                    case MemoryType.LpDdr2:
                        result = App.LoadResource<string>("localLpDdr2");
                        break;

                    case MemoryType.LpDdr3:
                        result = App.LoadResource<string>("localLpDdr3");
                        break;

                    case MemoryType.LpDdr4:
                        result = App.LoadResource<string>("localLpDdr4");
                        break;

                    case MemoryType.Unknown:
                        result = App.LoadResource<string>("localUnknown");
                        break;

                    case MemoryType.Ddr5:
                        result = App.LoadResource<string>("localDdr5");
                        break;

                    case MemoryType.LpDdr5:
                        result = App.LoadResource<string>("localLpDdr5");
                        break;

                    // Unlisted values show their numeric code through the format resource, e.g. 99
                    // fills the {0} placeholder of localUnknownHardwareFormat.
                    default:
                        int number = (int)convert;
                        result = String.Format(App.LoadResource<string>("localUnknownHardwareFormat"), number);
                        break;
                }
            }
            catch (Exception)
            {
                // Skip
            }

            return result;
        }
        
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert back a string.
        /// </summary>
        /// <param name="value">
        ///     String value to be converted back (unused).
        /// </param>
        /// <param name="targetType">
        ///     Type is to be converted back to (unused).
        /// </param>
        /// <param name="parameter">
        ///     Param - not used
        /// </param>
        /// <param name="culture">
        ///     Culture - not used
        /// </param>
        /// <returns>
        ///     This method does not return; it always throws since
        ///     it is not implemented.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            /* Not required */
            throw new NotImplementedException();
        }      
    }
}
