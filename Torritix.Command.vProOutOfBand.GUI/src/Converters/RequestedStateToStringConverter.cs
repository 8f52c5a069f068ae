using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class converts the RequestedState
    ///     value to a string.
    /// </summary>
    [ValueConversion(typeof(RequestedState), typeof(string))]
    public class RequestedStateToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a RequestedState value to a string.
        /// </summary>
        /// <param name="value">
        ///     RequestedState value to be converted.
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
        ///     This method returns a string value the converted RequestedState Value.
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
                    // Only RequestedState values convert; any other type becomes null and shows
                    // the unknown label.
                    RequestedState? convert = value as RequestedState?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // The same key names are reused from the EnabledState converter where the
                        // meanings overlap, so editing one resource text changes both displays.
                        switch (convert)
                        {
                            case RequestedState.Deferred:
                                convertedResult = "localDeferred";
                                break;
                            case RequestedState.Disabled:
                                convertedResult = "localDisabled";
                                break;
                            case RequestedState.Enabled:
                                convertedResult = "localEnabled";
                                break;
                            // NoChange has its own key, localNoChange, which no other converter
                            // shown here uses.
                            case RequestedState.NoChange:
                                convertedResult = "localNoChange";
                                break;
                            case RequestedState.NotApplicable:
                                convertedResult = "localNotApplicable";
                                break;
                            case RequestedState.Offline:
                                convertedResult = "localOffline";
                                break;
                            case RequestedState.Quiesce:
                                convertedResult = "localQuiesce";
                                break;
                            case RequestedState.Reboot:
                                convertedResult = "localReboot";
                                break;
                            case RequestedState.Reset:
                                convertedResult = "localReset";
                                break;
                            case RequestedState.ShutDown:
                                convertedResult = "localShutDown";
                                break;
                            case RequestedState.Test:
                                convertedResult = "localTest";
                                break;
                            case RequestedState.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            // Unmatched values fall back to the unknown label instead of the raw
                            // number.
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // Lookup failures are swallowed and return an empty string.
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
