using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class converts the HelthState
    ///     value to a string.
    /// </summary>
    [ValueConversion(typeof(OperationalStatus), typeof(string))]
    public class HealthStateToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a HealthState value to a string.
        /// </summary>
        /// <param name="value">
        ///     HealthState value to be converted.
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
        ///     This method returns a string value the converted HealthState Value.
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
                    // Although the attribute names OperationalStatus, only HealthState values
                    // convert here; anything else becomes null and shows the unknown label.
                    HealthState? convert = value as HealthState?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        switch (convert)
                        {
                            // Critical, Major and Minor map to failure keys whose names differ
                            // from the enum members, so renaming either side needs both updated.
                            case HealthState.Critical:
                                convertedResult = "localCriticalFailure";
                                break;
                            case HealthState.Degraded:
                                convertedResult = "localDegraded";
                                break;
                            case HealthState.Major:
                                convertedResult = "localMajorFailure";
                                break;
                            case HealthState.Minor:
                                convertedResult = "localMinorFailure";
                                break;
                            // Shares its key with OperationalStatus.NonRecoverableError, so both
                            // converters show the same text.
                            case HealthState.NonRecoverable:
                                convertedResult = "localNonRecoverableError";
                                break;
                            case HealthState.Ok:
                                convertedResult = "localOk";
                                break;
                            case HealthState.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            // Unlisted values show the unknown label rather than the raw number.
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // Exceptions here are swallowed and the binding gets an empty string.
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
