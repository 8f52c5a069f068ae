using System;
using System.Globalization;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the ChargingStatus value to a string.
    /// </summary>
    [ValueConversion(typeof(ChargingStatus), typeof(string))]
    public class ChargingStatusToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a ChargingStatus value to a string.
        /// </summary>
        /// <param name="value">
        ///     ChargingStatus value to be converted.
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
        ///     This method returns a string value the converted ChargingStatus Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Stays empty for a null input or a failed resource lookup.
            string result = string.Empty;

            // Only convert non-null inputs
            if (value != null)
            {
                try
                {
                    // A value of another type becomes null and shows the unknown label.
                    ChargingStatus? convert = value as ChargingStatus?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // Only Charging, Discharging and Idle have cases; every other
                        // ChargingStatus value goes to the default.
                        switch (convert)
                        {
                            // Shares its key with BatteryStatus.Charging in the battery status
                            // converter.
                            case ChargingStatus.Charging:
                                convertedResult = "localCharging";
                                break;

                            case ChargingStatus.Discharging:
                                convertedResult = "localDischarging";
                                break;

                            case ChargingStatus.Idle:
                                convertedResult = "localIdle";
                                break;

                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // A missing key throws here and is swallowed, so the binding gets an empty
                    // string.
                    result = App.LoadResource<string>(convertedResult);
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
