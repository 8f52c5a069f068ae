using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class converts the EnabledState
    ///     value to a string.
    /// </summary>
    [ValueConversion(typeof(EnabledState), typeof(string))]
    public class EnabledStateToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a EnabledState value to a string.
        /// </summary>
        /// <param name="value">
        ///     EnabledState value to be converted.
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
        ///     This method returns a string value the converted EnabledState Value.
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
                    // A value of another type becomes null and shows the unknown label.
                    EnabledState? convert = value as EnabledState?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // Keys such as localDeferred, localDisabled and localEnabled are shared
                        // with RequestedStateToStringConverter, so one resource text serves both.
                        switch (convert)
                        {
                            case EnabledState.Deferred:
                                convertedResult = "localDeferred";
                                break;
                            case EnabledState.Disabled:
                                convertedResult = "localDisabled";
                                break;
                            case EnabledState.Enabled:
                                convertedResult = "localEnabled";
                                break;
                            case EnabledState.EnabledButOffline:
                                convertedResult = "localEnabledButOffline";
                                break;
                            case EnabledState.InTest:
                                convertedResult = "localInTest";
                                break;
                            case EnabledState.NotApplicable:
                                convertedResult = "localNotApplicable";
                                break;
                            case EnabledState.Other:
                                convertedResult = "localOther";
                                break;
                            case EnabledState.Quiesce:
                                convertedResult = "localQuiesce";
                                break;
                            case EnabledState.ShuttingDown:
                                convertedResult = "localShuttingDown";
                                break;
                            case EnabledState.Starting:
                                convertedResult = "localStarting";
                                break;
                            case EnabledState.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            // New EnabledState values with no case show as unknown until a key is
                            // added.
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        convertedResult = "localUnknown";
                    }

                    // A missing resource key throws here, is swallowed below, and leaves the
                    // result empty.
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
