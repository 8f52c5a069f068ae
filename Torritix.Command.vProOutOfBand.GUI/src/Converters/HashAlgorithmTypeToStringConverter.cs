using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class  is used to convert
    ///     the HashAlgorithmType value to a string.
    /// </summary>
    [ValueConversion(typeof(HashAlgorithmType), typeof(string))]
    public class HashAlgorithmTypeToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a HashAlgorithmType value to a string.
        /// </summary>
        /// <param name="value">
        ///     HashAlgorithmType value to be converted.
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
        ///     This method returns a string value the converted HashAlgorithmType Value.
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
                    // A value of another type becomes null and shows the unknown label.
                    HashAlgorithmType? convert = value as HashAlgorithmType?;
                    
                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // Only Sha1, Sha256 and Sha384 have keys; every other HashAlgorithmType
                        // value shows as unknown.
                        switch (convert)
                        {
                            case HashAlgorithmType.Sha1:
                                convertedResult = "localHashSha1";
                                break;

                            case HashAlgorithmType.Sha256:
                                convertedResult = "localHashSha256";
                                break;

                            case HashAlgorithmType.Sha384:
                                convertedResult = "localHashSha384";
                                break;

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
