using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A value converter to convert from ClientSearchCondition to string
    /// </summary>
    [ValueConversion(typeof(ClientSearchCondition), typeof(string))]
    public class ClientSearchConditionToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert ClientSearchCondition value to a string
        /// </summary>
        /// <param name="value">value is the handle passed in from the Binding in markup</param>
        /// <param name="targetType">the type of result expected</param>
        /// <param name="parameter">optional parameter</param>
        /// <param name="culture">the culture information.</param>
        /// <returns>value represented as string.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Any failure in the lookup turns into an empty string for the binding.
            var result = string.Empty;
            try
            {
                // Null or a value that is not a ClientSearchCondition ends up as null here and
                // skips the switch.
                ClientSearchCondition? searchCondition = value as ClientSearchCondition?;
                // The key stays empty for unmatched values but still goes to the lookup below.
                string resourceKey = string.Empty;
                if (searchCondition != null)
                {
                    switch (searchCondition)
                    {
                        case ClientSearchCondition.Matches:
                            resourceKey = "localMatches";
                            break;
                        case ClientSearchCondition.Contains:
                            resourceKey = "localContains";
                            break;
                        case ClientSearchCondition.BeginsWith:
                            resourceKey = "localBeginsWith";
                            break;
                        case ClientSearchCondition.EndsWith:
                            resourceKey = "localEndsWith";
                            break;
                        default:
                            break;
                    }
                }

                // Each new ClientSearchCondition member needs a case above and a matching resource
                // key, or it shows the empty-key result.
                result = App.LoadResource<string>(resourceKey);
            }
            catch (Exception)
            {
                //ignore
            }
            return result;
        }

        /// <summary>
        /// Not implemented.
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
