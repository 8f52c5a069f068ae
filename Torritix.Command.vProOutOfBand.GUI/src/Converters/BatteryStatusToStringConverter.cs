using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class converts the BatteryStatus
    ///     value to a string.
    /// </summary>
    [ValueConversion(typeof(BatteryStatus), typeof(string))]
    public class BatteryStatusToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a BatteryStatus value to a string.
        /// </summary>
        /// <param name="value">
        ///     BatteryStatus value to be converted.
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
        ///     This method returns a string value the converted BatteryStatus Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Stays empty for a null input or when the resource lookup throws.
            string result = string.Empty;

            // Only convert non-null inputs
            if (value != null)
            {
                try
                {
                    // A value that is not a BatteryStatus becomes null and shows the unknown
                    // label.
                    BatteryStatus? convert = value as BatteryStatus?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // The charging cases share localCharging with
                        // ChargingStatusToStringConverter, so one resource text serves both.
                        switch (convert)
                        {
                            case BatteryStatus.Charging:
                                convertedResult = "localCharging";
                                break;
                            case BatteryStatus.ChargingAndCritical:
                                convertedResult = "localChargingAndCritical";
                                break;
                            case BatteryStatus.ChargingAndHigh:
                                convertedResult = "localChargingAndHigh";
                                break;
                            case BatteryStatus.ChargingAndLow:
                                convertedResult = "localChargingAndLow";
                                break;
                            case BatteryStatus.Critical:
                                convertedResult = "localCritical";
                                break;
                            case BatteryStatus.FullyCharged:
                                convertedResult = "localFullyCharged";
                                break;
                            case BatteryStatus.Low:
                                convertedResult = "localLow";
                                break;
                            case BatteryStatus.Other:
                                convertedResult = "localOther";
                                break;
                            case BatteryStatus.PartiallyCharged:
                                convertedResult = "localPartiallyCharged";
                                break;
                            // Undefined has its own key, distinct from Unknown, so the two display
                            // differently.
                            case BatteryStatus.Undefined:
                                convertedResult = "localUndefined";
                                break;
                            case BatteryStatus.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            // Values with no case show the unknown label.
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // Exceptions from the lookup are swallowed, leaving an empty result.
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
