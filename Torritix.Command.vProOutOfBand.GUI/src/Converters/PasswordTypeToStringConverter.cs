using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A value converter to convert from PasswordType to string
    /// </summary>
    [ValueConversion(typeof(PasswordType), typeof(string))]
    public class PasswordTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert PasswordType value to a String
        /// </summary>
        /// <param name="value">value is the handle passed in from the Binding in markup</param>
        /// <param name="targetType">the type of result expected</param>
        /// <param name="parameter">optional parameter</param>
        /// <param name="culture">the culture info.</param>
        /// <returns>value represented as string.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Null or a value of another type gives an empty string, not "unknown".
            var result = string.Empty;
            try
            {
                PasswordType? passwordType = value as PasswordType?;
                if (passwordType != null)
                {
                    string resourceKey = string.Empty;
                    // Any PasswordType other than Administrator or System, including an undefined
                    // numeric value, shows the "unknown" text.
                    switch (passwordType)
                    {
                        case PasswordType.Administrator:
                            resourceKey = "localAdministration";
                            break;

                        case PasswordType.System:
                            resourceKey = "localSystem";
                            break;

                        default:
                            resourceKey = "localUnknown";
                            break;
                    }

                    // The key is never empty here, because the default case sets one.
                    result = App.LoadResource<string>(resourceKey);
                }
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
