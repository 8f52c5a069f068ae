using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the ProvisioningMode value to a string.
    /// </summary>
    [ValueConversion(typeof(ProvisioningMode), typeof(string))]
    public class ProvisioningModeToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a ProvisioningMode value to a string.
        /// </summary>
        /// <param name="value">
        ///     ProvisioningMode value to be converted.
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
        ///     This method returns a string value the converted ProvisioningMode Value.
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
                    // A value that is not a ProvisioningMode becomes null and shows the unknown
                    // label.
                    ProvisioningMode? convert = value as ProvisioningMode?;
                    
                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        switch (convert)
                        {
                            case ProvisioningMode.Admin:
                                convertedResult = "localAdmin";
                                break;

                            // This enum member maps to the shorter key localHostBased, so the
                            // names don't match one to one.
                            case ProvisioningMode.HostBasedSetupAccessControl:
                                convertedResult = "localHostBased";
                                break;

                            case ProvisioningMode.Manual:
                                convertedResult = "localManual";
                                break;

                            // The keys for Pki and Psk use upper-case suffixes, localPKI and
                            // localPSK, unlike the enum names.
                            case ProvisioningMode.Pki:
                                convertedResult = "localPKI";
                                break;

                            case ProvisioningMode.Psk:
                                convertedResult = "localPSK";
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
