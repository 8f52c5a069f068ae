using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the MachineType value to a string.
    /// </summary>
    [ValueConversion(typeof(MachineType), typeof(string))]
    public class MachineTypeToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a MachineType value to a string.
        /// </summary>
        /// <param name="value">
        ///     MachineType value to be converted.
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
        ///     This method returns a string value the converted MachineType Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Stays empty for a null input, a value that is not a MachineType, or a failed lookup;
            // unlike the other converters there is no unknown fallback for a mismatched type.
            string result = string.Empty;

            // Only convert non-null inputs
            if (value != null)
            {
                try
                {
                    // Here a non-MachineType value becomes null and skips the switch, so the
                    // result stays empty.
                    MachineType? convert = value as MachineType?;
                    if (convert != null)
                    {
                        // Each case loads its text directly instead of picking a key first.
                        switch (convert)
                        {
                            case MachineType.Desktop:
                                result = App.LoadResource<string>("localDesktop");
                                break;
                            
                            case MachineType.Laptop:
                                result = App.LoadResource<string>("localLaptop");
                                break;
                            
                            case MachineType.Notebook:
                                result = App.LoadResource<string>("localNotebook");
                                break;

                            case MachineType.AllInOne:
                                // The key is spelled localAllinOne with a lower-case i, unlike the
                                // enum member.
                                result = App.LoadResource<string>("localAllinOne");
                                break;

                            case MachineType.Tablet:
                                result = App.LoadResource<string>("localTablet");
                                break;
                            
                            case MachineType.Convertible:
                                result = App.LoadResource<string>("localConvertible");
                                break;
                            
                            case MachineType.Detachable:
                                result = App.LoadResource<string>("localDetachable");
                                break;
                            
                            case MachineType.Tower:
                                result = App.LoadResource<string>("localTower");
                                break;

                            case MachineType.Workstation:
                                result = App.LoadResource<string>("localWorkstation");
                                break;

                            // Unlisted values show their numeric code in a format resource instead
                            // of a plain unknown label, e.g. a value of 42 formats as the
                            // localUnknownHardwareFormat text with 42 in place of {0}.
                            default:
                                int number = (int)convert.Value;
                                // If the format resource is missing or has a bad placeholder, the
                                // exception is swallowed and the result stays empty.
                                result = String.Format(App.LoadResource<string>("localUnknownHardwareFormat"), number);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    // Skip and return String.Empty
                }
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
