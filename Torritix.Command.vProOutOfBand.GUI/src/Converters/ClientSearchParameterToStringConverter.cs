using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    /// A value converter to convert the value from ClientSearchParameter to string
    /// </summary>
    [ValueConversion(typeof(ClientSearchParameter), typeof(string))]
    public class ClientSearchParameterToStringConverter : IValueConverter
    {
        /// <summary>
        /// Convert ClientSearchParameter value to a string
        /// </summary>
        /// <param name="value">value is the handle passed in from the Binding in markup</param>
        /// <param name="targetType">the type of result expected</param>
        /// <param name="parameter">optional parameter</param>
        /// <param name="culture">the culture information.</param>
        /// <returns>value represented as string.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // If the lookup throws, the binding gets an empty string and the exception goes
            // nowhere.
            var result = string.Empty;
            try
            {
                // The "as" cast to a nullable enum gives null for null, for a value of another
                // type and for a boxed int, so none of these reach the switch.
                ClientSearchParameter? searchBy = value as ClientSearchParameter?;
                // When no case matches, the empty key still goes to App.LoadResource, and whatever
                // comes back for it, or an empty string if it throws, is what shows.
                string resourceKey = string.Empty;
                if (searchBy != null)
                {
                    switch (searchBy)
                    {
                        case ClientSearchParameter.HostName:
                            resourceKey = "localHostName";
                            break;
                        case ClientSearchParameter.DomainName:
                            resourceKey = "localDomainName";
                            break;
                        case ClientSearchParameter.Model:
                            resourceKey = "localModelName";
                            break;
                        case ClientSearchParameter.OsName:
                            resourceKey = "localOsName";
                            break;
                        case ClientSearchParameter.ServiceTag:
                            resourceKey = "localSvcTag";
                            break;
                        default:
                            break;
                    }
                }

                // This lookup runs even for a null or unmatched value, so adding an enum member
                // without a case here shows that empty-key result.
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
            // Bindings that use this converter have to be one-way, because writing back throws.
            throw new NotImplementedException();
        }
    }
}
