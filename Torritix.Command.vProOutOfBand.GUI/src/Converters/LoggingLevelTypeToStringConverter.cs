using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A value converter to convert from LogLevelEnum to string
    /// </summary>
    [ValueConversion(typeof(LogLevelEnum), typeof(string))]
    public class LoggingLevelTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert LogLevelEnum value to a string
        /// </summary>
        /// <param name="value">value is the handle passed in from the Binding in markup</param>
        /// <param name="targetType">the type of result expected</param>
        /// <param name="parameter">optional parameter</param>
        /// <param name="culture">the culture information.</param>
        /// <returns>value represented as string.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A failure in the lookup leaves an empty string for the binding.
            var result = string.Empty;
            try
            {
                // Null or a value of another type becomes null and skips the switch.
                LogLevelEnum? logLevelType = value as LogLevelEnum?;
                // Unmatched levels keep the empty key, and it is still looked up.
                string resourceKey = string.Empty;
                if (logLevelType != null)
                {
                    switch (logLevelType)
                    {
                        case LogLevelEnum.None:
                            resourceKey = "localNone";
                            break;
                        case LogLevelEnum.Normal:
                            resourceKey = "localNormal";
                            break;
                        case LogLevelEnum.Debug:
                            resourceKey = "localDebug";
                            break;
                        default:
                            break;
                    }
                }

                // A LogLevelEnum member added without a case is looked up with the empty key.
                result = App.LoadResource<string>(resourceKey);
            }
            catch (Exception)
            {
                //ignore
            }
            return result;
        }

        /// <summary>
        /// This method is not implemented
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotImplementedException();
        }
    }
}
