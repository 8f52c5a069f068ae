using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.Command.vProOutOfBand.Defs.Battery;

namespace Torritix.Command.vProOutOfBand.GUI.Converters
{
    /// <summary>
    ///     This class is used to convert the Chemistry
    ///     value to a string.
    /// </summary>
    [ValueConversion(typeof(Chemistry), typeof(string))]
    public class ChemistryToStringConverter : IValueConverter
    {
        /// <summary>
        ///      This method is an implementation of IValueConverter that allows
        ///      us to convert a Chemistry value to a string.
        /// </summary>
        /// <param name="value">
        ///     Chemistry value to be converted.
        /// </param>
        /// <param name="targetType">
        ///     Type is to be converted to.
        /// </param>
        /// <param name="parameter">
        ///     Param - not used
        /// </param>
        /// <param name="culture">
        ///     Culture - not used
        /// </param>
        /// <returns>
        ///     This method returns a string value the converted Chemistry Value.
        /// </returns>
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Empty string is what the binding shows for a null input or when a resource lookup
            // throws, never a null result.
            string result = string.Empty;
            
            // Only convert non-null inputs
            if (value != null)
            {
                try
                {
                    // The "as" cast to a nullable enum yields null for a value of any other type,
                    // so a mismatched binding falls to the unknown label instead of throwing.
                    Chemistry? convert = value as Chemistry?;

                    string convertedResult = string.Empty;
                    if (convert != null)
                    {
                        // Every case yields a resource key, not display text; the key must exist
                        // in the application resources or the lookup inside the try fails.
                        switch (convert)
                        {
                            case Chemistry.LeadAcid:
                                convertedResult = "localLeadAcid";
                                break;
                            case Chemistry.LithiumIon:
                                convertedResult = "localLithiumIon";
                                break;
                            case Chemistry.LithiumPolymer:
                                convertedResult = "localLithiumPolymer";
                                break;
                            case Chemistry.NickelCadmium:
                                convertedResult = "localNickelCadmium";
                                break;
                            case Chemistry.NickelMetalHydride:
                                convertedResult = "localNickelMetalHydride";
                                break;
                            case Chemistry.Other:
                                convertedResult = "localOther";
                                break;
                            case Chemistry.ZincAir:
                                convertedResult = "localZincAir";
                                break;
                            // Unknown and the default branch share one key, so a Chemistry value
                            // added later shows as unknown until it gets its own case.
                            case Chemistry.Unknown:
                                convertedResult = "localUnknown";
                                break;
                            default:
                                convertedResult = "localUnknown";
                                break;
                        }
                    }
                    else
                    {
                        // Reached when the bound value is not a Chemistry, since null inputs never
                        // get this far.
                        convertedResult = "localUnknown";
                    }
              
                    // Any exception from the resource lookup is swallowed below, leaving the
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
