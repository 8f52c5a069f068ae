using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A value converter to convert from ClientSystemStatus to string
    /// </summary>
    [ValueConversion(typeof(ClientSystemStatus), typeof(string))]
    public class ClientSystemStatusToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert ClientSystemStatus value to a string
        /// </summary>
        /// <param name="value">value is the handle passed in from the Binding in markup</param>
        /// <param name="targetType">the type of result expected</param>
        /// <param name="parameter">optional parameter</param>
        /// <param name="culture">the culture information.</param>
        /// <returns>value represented as string.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Exceptions from the lookup are swallowed, and the binding shows an empty string.
            var result = string.Empty;
            try
            {
                // Null or a value of another type becomes null here, so the switch is skipped.
                ClientSystemStatus? clientStatus = value as ClientSystemStatus?;
                // For unmatched values the empty key is still passed to the lookup.
                string resourceKey = string.Empty;
                if (clientStatus != null)
                {
                    switch (clientStatus)
                    {
                        case ClientSystemStatus.Current:
                            resourceKey = "localStatusCurrent";
                            break;
                        case ClientSystemStatus.NotCurrent:
                            resourceKey = "localStatusNotCurrent";
                            break;
                        case ClientSystemStatus.New:
                            resourceKey = "localStatusNew";
                            break;
                        default:
                            break;
                    }
                }

                // This lookup runs for every input. A ClientSystemStatus member with no case falls
                // through with the empty key.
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
            // Two-way bindings on this converter would throw.
            throw new NotImplementedException();
        }
    }
}
